/*
 * An interactive map object whose OnActivate behavior depends on its CharacterType. It can trade
 * over the network, start an action event, switch to fishing or mining, or toggle a housing
 * gimmick open and shut. The setters supply what each type needs and must be called before
 * activation: sendBuffer for chests, harvests and treasures, field and event data for action
 * events, and field with fishingData or miningData for the two modes. The model is optional and is
 * assigned by MapActionPointManager.
 */
using UnityEngine;

namespace Briletro
{
	public class MapActionPoint
	{
		public const string AnimOpenName = "open";
		public const string AnimCloseName = "close";

		public int objectId;

		CharacterType characterType;
		Vector3 position;
		string name;
		GameObject model;
		AnimationSystem animation;
		bool destroy;

		Character leaderCharacter;
		Character partnerCharacter;
		MapActionEventData leaderActionEventData;
		MapActionEventData partnerActionEventData;
		FishingData fishingData;
		MiningData miningData;
		FieldMain field;

		NetworkCommandBuffer sendBuffer;

		RareClass rareRank;

		bool iconVisible;
		bool isOpened;

		Collider collider;

		public MapActionPoint(int id, CharacterType characterType, Vector3 position, string name, RareClass rareRank)
		{
			objectId = id;
			this.characterType = characterType;
			this.position = position;
			this.name = name;
			this.rareRank = rareRank;
		}

		/// <summary>
		/// DestroyImmediate removes the model at once, and later SetActive calls do nothing because
		/// model is null.
		/// </summary>
		public void Destroy()
		{
			if (model != null)
			{
				GameObject.DestroyImmediate(model);
				model = null;
			}

			destroy = true;
		}

		public void SetActive(bool b)
		{
			if (model != null)
			{
				model.SetActive(b);
			}
		}

		public void SetModel(GameObject model)
		{
			this.model = model;
		}

		/// <summary>
		/// Builds the AnimationSystem from the model on first use, so a model must be set by then.
		/// While a motion is playing, the new one cross-fades in instead of cutting.
		/// </summary>
		public void PlayAnimation(string motionName)
		{
			if (animation == null)
			{
				animation = new AnimationSystem();
				animation.Create(model);
			}
			if (animation.IsPlaying())
			{
				animation.CrossFade(motionName);
			}
			else
			{
				animation.Play(motionName);
			}
		}

		/// <summary>
		/// Looks up and keeps the first collider found on the model or its children the first time
		/// it is called.
		/// </summary>
		void EnableCollider(bool b)
		{
			if (collider == null)
			{
				collider = model.GetComponentInChildren<Collider>();
			}
			collider.enabled = b;
		}

		public Vector3 GetPosition()
		{
			return position;
		}

		public string GetDisplayName()
		{
			return name;
		}

		public RareClass GetRareRank()
		{
			return rareRank;
		}

		public void SetIconVisible(bool b)
		{
			iconVisible = b;
		}

		public bool IsIconVisible()
		{
			return iconVisible;
		}

		public void SetLeaderCharacter(Character character)
		{
			leaderCharacter = character;
		}

		public void SetPartnerCharacter(Character character)
		{
			partnerCharacter = character;
		}

		public void SetLeaderActionEventData(MapActionEventData data)
		{
			leaderActionEventData = data;
		}

		public void SetPartnerActionEventData(MapActionEventData data)
		{
			partnerActionEventData = data;
		}

		public void SetFishingData(FishingData fishingData)
		{
			this.fishingData = fishingData;
		}

		public void SetMiningData(MiningData miningData)
		{
			this.miningData = miningData;
		}

		public void SetField(FieldMain field)
		{
			this.field = field;
		}

		public void SetSendBuffer(NetworkCommandBuffer sendBuffer)
		{
			this.sendBuffer = sendBuffer;
		}

		/// <summary>
		/// Types not listed here do nothing. DropChest and Treasure play the open animation locally
		/// right after sending the trade.
		/// </summary>
		public virtual void OnActivate()
		{
			switch (characterType)
			{
				case CharacterType.DropChest:
					SoundManager.PlaySE(2105);
					sendBuffer.SendDropChestTrade(objectId);
					PlayAnimation(AnimOpenName);
					break;
				case CharacterType.Harvest:
					sendBuffer.SendHarvestTrade(objectId);
					break;
				case CharacterType.Treasure:
					SoundManager.PlaySE(2105);
					sendBuffer.SendTreasureTrade(objectId);
					PlayAnimation(AnimOpenName);
					break;
				case CharacterType.ActionEvent:
					if (leaderCharacter != null)
					{
						leaderCharacter.SetCharacterActionEvent(leaderActionEventData, this, field);
					}
					if (partnerCharacter != null)
					{
						partnerCharacter.SetCharacterActionEvent(partnerActionEventData, this, field);
					}
					field.TransitionActionEvent(objectId, leaderActionEventData);
					break;
				case CharacterType.Fishing:
					field.sceneDirector.TransitionFishingMode(false,
					                                          fishingData.fishingPointId,
					                                          fishingData.waterPosition,
					                                          fishingData.encountPosition,
					                                          fishingData.waterEffectType);
					break;
				case CharacterType.Mining:
					field.sceneDirector.TransitionMiningMode(this, miningData);
					break;
				case CharacterType.HousingGimmick:
					// Each activation flips the state; the collider is off while open and on again
					// when closed.
					if (isOpened)
					{
						isOpened = false;
						PlayAnimation(AnimCloseName);
						EnableCollider(true);
					}
					else
					{
						isOpened = true;
						PlayAnimation(AnimOpenName);
						EnableCollider(false);
					}
					break;
			}
		}

		/// <summary>
		/// Only the leader receives the action event; there is no partner update and no field
		/// transition.
		/// </summary>
		public void OnActivateForOther(Character leader)
		{
			if (leader != null)
			{
				leader.SetCharacterActionEvent(leaderActionEventData, this, field);
			}
		}

		/// <summary>
		/// A point without a model can always be activated; with a model, this follows whether the
		/// model object itself is active.
		/// </summary>
		public bool CanActivate()
		{
			if (model != null)
			{
				return model.activeSelf;
			}
			return true;
		}

		public bool IsOpened()
		{
			return isOpened;
		}
	}
}
