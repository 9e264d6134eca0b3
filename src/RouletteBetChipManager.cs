/*
 * Manages every seated player's bet chips on the roulette table. It holds a chip resource cache
 * loaded through Load and IsLoadEnd, a root GameObject passed to each player entry, and one
 * RoulettePlayerBetInfo per character. Update and Draw forward to every entry, and about once a
 * second Update asks a single entry, in round-robin order, to run CheckBetChipEnableConvert.
 * AddBetChip splits each bet amount into chip denominations, and the result-phase methods forward
 * to every entry to clear or animate out losing chips and to create or animate reward chips.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro {
	public class RouletteBetChipManager {
		private GameObject _rootObject;
		private List<RoulettePlayerBetInfo> _playerBetInfo;
		private CasinoBetChipResourceCache _resource;

		/// <summary>
		/// Round-robin position of the next entry to check.
		/// </summary>
		private int _nextCheckIndex;

		/// <summary>
		/// Seconds left until the next conversion check.
		/// </summary>
		private float _checkInterval = 1.0f;


		public RouletteBetChipManager() {
			_rootObject = new GameObject();
			_rootObject.transform.localPosition = Vector3.zero;
			_playerBetInfo = new List<RoulettePlayerBetInfo>();
			_resource = new CasinoBetChipResourceCache();
		}

		public void Load() {
			_resource.Load();
		}

		public bool IsLoadEnd() {
			// チップ等
			if( !_resource.IsLoadEnd() ) {
				return false;
			}

			return true;
		}

		public void Destroy() {
			for( int i = 0; i < _playerBetInfo.Count; ++i ) {
				_playerBetInfo[i].Destroy();
			}
			_playerBetInfo.Clear();

			if( _rootObject != null ) {
				GameObject.Destroy( _rootObject );
				_rootObject = null;
			}

			if( _resource != null ) {
				_resource.Destroy();
				_resource = null;
			}
		}

		public void Update() {
			for( int i = 0; i < _playerBetInfo.Count; ++i ) {
				_playerBetInfo[i].Update();
			}


			// When the countdown goes below zero, one entry is checked and the countdown resets to
			// 1 second; with four players, each is checked about every 4 seconds.
			if( 0.0f > _checkInterval ) {
				if( _playerBetInfo.Count == 0 ) {
					return;
				}

				// Taking the modulo before use keeps the index in range after ExitPlayer has
				// shortened the list.
				_nextCheckIndex = ( _nextCheckIndex % _playerBetInfo.Count );
				_playerBetInfo[_nextCheckIndex].CheckBetChipEnableConvert();
				_nextCheckIndex++;
				_nextCheckIndex = ( _nextCheckIndex % _playerBetInfo.Count );

				_checkInterval = 1.0f;
			}
			else {
				_checkInterval -= Time.deltaTime;
			}
		}

		public void Draw() {
			for( int i = 0; i < _playerBetInfo.Count; ++i ) {
				_playerBetInfo[i].Draw();
			}
		}

		public void AddBetChip( CasinoRoulettePlayerParameter betInfo ) {
			if( betInfo.betPoint == null ) {
				return;
			}

			for( int infoIndex = 0; infoIndex < _playerBetInfo.Count; ++infoIndex ) {
				if( _playerBetInfo[infoIndex].GetCharacterID() == betInfo.characterId ) {
					// For each bet entry, chip types 3 down to 0 are tried in turn, adding as many
					// chips of each type's value as still fit. Any remainder smaller than the
					// type-0 value adds no chip.
					for( int betCount = 0, num = ( betInfo.betPoint.Length ); betCount < num; ++betCount ) {
						int bet = betInfo.betPoint[betCount].betMedal;
						for( int convertID = 3; convertID >= 0; convertID-- ) {
							CasinoChipType chipType = ( CasinoChipType )convertID;
							int chipValue = CasinoUtility.GetValueByChipType( chipType );
							while( chipValue <= bet ) {
								CasinoRouletteBetPointParameter param = new CasinoRouletteBetPointParameter();
								param.betMedal = chipValue;
								param.rule = betInfo.betPoint[betCount].rule;
								param.index = betInfo.betPoint[betCount].index;
								bet -= chipValue;
								_playerBetInfo[infoIndex].AddBetChip( param );
							}
						}
					}
				}
			}
		}

		public void AddPlayer( int characterID, int positionID ) {
			// ID 0 means no character and is ignored. An ID already in the list is ignored too, so
			// each character has at most one entry.
			if( characterID == 0 ) {
				return;
			}

			if( IsAlreadyExistPlayer( characterID ) ) {
				return;
			}

			_playerBetInfo.Add( new RoulettePlayerBetInfo( characterID, positionID, _resource, _rootObject.transform ) );
		}

		public void ExitPlayer( int characterID ) {
			if( IsAlreadyExistPlayer( characterID ) ) {
				for( int i = 0; i < _playerBetInfo.Count; ++i ) {
					if( _playerBetInfo[i].GetCharacterID() == characterID ) {
						_playerBetInfo[i].Destroy();
						// Stops after the first match, so the loop never goes on over the indices
						// shifted by the removal.
						_playerBetInfo.Remove( _playerBetInfo[i] );
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns null when no entry has that character ID.
		/// </summary>
		public RoulettePlayerBetInfo GetRouletteBetPlayerInfo( int characterID ) {
			for( int i = 0; i < _playerBetInfo.Count; ++i ) {
				if( _playerBetInfo[i].GetCharacterID() == characterID ) {
					return _playerBetInfo[i];
				}
			}

			return null;
		}

		public void ClearBetInfoWithOutHitBetInfo( int rouletteResult ) {
			for( int i = 0; i < _playerBetInfo.Count; ++i ) {
				_playerBetInfo[i].ClearBetChipWithNotHitBetInfo( rouletteResult );
			}
		}

		public void CreateHitBetChipForReward() {
			for( int i = 0; i < _playerBetInfo.Count; ++i ) {
				_playerBetInfo[i].CreateHitBetChipForReward();
			}
		}

		/// <summary>
		/// Calls Destroy on every entry without removing any from the list.
		/// </summary>
		public void ClearBetInfo() {
			for( int i = 0; i < _playerBetInfo.Count; ++i ) {
				_playerBetInfo[i].Destroy();
			}
		}

		public void ClearBetInfo( int characterID ) {
			if( IsAlreadyExistPlayer( characterID ) ) {
				for( int i = 0; i < _playerBetInfo.Count; ++i ) {
					if( _playerBetInfo[i].GetCharacterID() == characterID ) {
						_playerBetInfo[i].Destroy();
						break;
					}
				}
			}
		}
	
		private bool IsAlreadyExistPlayer( int characterID ) {
			for( int i = 0; i < _playerBetInfo.Count; ++i ) {
				if( _playerBetInfo[i].GetCharacterID() == characterID ) {
					return true;
				}
			}

			return false;
		}

		public void StartOutAnimationWithNotHitBetInfo( int rouletteResult ) {
			for( int i = 0; i < _playerBetInfo.Count; ++i ) {
				_playerBetInfo[i].StartOutAnimationWithNotHitBetChip( rouletteResult );
			}
		}

		/// <summary>
		/// The index is the entry's place in the list (join order), not its seat position. An index
		/// past the end is ignored.
		/// </summary>
		public void StartRewardAnimation( int index, Vector3 goalPos ) {
			if( _playerBetInfo.Count <= index ) {
				return;
			}
			_playerBetInfo[index].StartRewardAnimation( goalPos );
		}

		/// <summary>
		/// True as soon as any one entry reports an animation in progress.
		/// </summary>
		public bool GetIsAnimation() {
			bool isAnimation = false;
			for( int i = 0; i < _playerBetInfo.Count; ++i ) {
				if( _playerBetInfo[i].GetIsAnimation() ) {
					isAnimation = true;
					break;
				}
			}

			return isAnimation;
		}
	}
}
