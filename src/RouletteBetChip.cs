/*
 * Holds one betting chip on the roulette table and eases it between a start and a goal position
 * each frame. The constructor and SetNewPositionCount derive the goal from the bet rule, the spot
 * index and the chip's stack height, while StartOutAnimation and StartRewardAnimation send the
 * same lerp to another goal. Update must run before Draw each frame, because Draw only submits the
 * mesh at whatever positions the last update left. IncreaseForReward adds extra copies around the
 * chip, with a count that depends on the bet rule, and these copies then follow the main chip's
 * easing toward the goal.
 */
using UnityEngine;

namespace Briletro
{
    public class RouletteBetChip
    {
		public RouletteBetChip(
			Mesh mesh,
			Material material,
			Transform parent,
			CasinoRouletteBetPointParameter betPoint,
			int positionCount,
			bool IsInAnimationPlay,
			int positionID)
		{
			this.betPoint= betPoint;
			_positionCount = positionCount;
			_mesh = mesh;
			_material = material;
			//基礎位置	テーブルのベット位置により一定	y座標だけ常時変化注意		
			Vector3 pos = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(betPoint.rule, betPoint.index);
			pos += RouletteUtility.GetOffsetByBettingRuleForBetChip(betPoint.rule);
			// Each chip below raises this one by 0.01, so positionCount 3 puts the goal 0.03 above
			// the spot's base position.
			pos += Vector3.up * 0.01f * _positionCount;
			// Chips drop in from five steps (0.05) above their goal; with positionCount 3 the chip
			// starts 0.08 above the base.
			Vector3 startPos = pos + Vector3.up * 0.01f * 5.0f;
			_startPos = startPos;
			_goalPos = pos;
			//アニメーションするか
			_isAnimation = IsInAnimationPlay;
			// When animating, _position keeps its default value until the first
			// UpdateMoveAnimation, so Update must run before the first Draw.
			if (!_isAnimation)
			{
				_position = _goalPos;
			}
			//アニメーションの進行時間を0に初期化
			_animationTimeCount = 0.0f;
			//アニメーションの終了時間を設定
			_animationAllTime = 0.5f;
			
			//増殖オブジェクトが無いと初期化する
			_isIncreased = false;
		}
		
		/// <summary>
		/// Does nothing; the mesh and material are passed in by the caller and are not released
		/// here.
		/// </summary>
		public void Destroy()
		{
		}
		
		public bool GetIsAnimation()
		{
			return _isAnimation;
		}
		
		public Vector3 GetPosition()
		{
			return _position;
		}
		
		public void Update()
		{
			//アニメーション更新
			//Drawの直前に行う
			UpdateMoveAnimation();
		}
		
		public void Draw()
		{
			DrawMesh();
		}
		private void UpdateMoveAnimation()
		{
			//count進める
			if (!_isAnimation)
			{
				return;
			}
			_animationTimeCount += Time.deltaTime;
			// Progress is clamped to 0..1 before easing, so an overshooting frame lands exactly on
			// _goalPos; with 0.5 s total and 0.52 s elapsed the ratio clamps to 1.
			_position = MathHelper.Lerp(_startPos, _goalPos,EaseHelper.CubicEaseInOut(Mathf.Clamp01(_animationTimeCount / _animationAllTime)));
			// Copies are moved in the same tick with the same eased ratio, so they reach the goal
			// together with the main chip.
			IncreasedObjectsPositionUpdate();
			//アニメーション終了判定
			if (_animationAllTime < _animationTimeCount)
			{
				//フラグを倒してアニメーションしないように設定
				_isAnimation = false;
			}
		}
		
		private void DrawMesh()
		{
			// The main chip and every copy share this 180-degree turn about Y and layer 13;
			// Graphics.DrawMesh renders for a single frame only, so Draw has to be called every
			// frame.
			Quaternion quaternion = Quaternion.AngleAxis(180, Vector3.up);
			Graphics.DrawMesh (_mesh, _position, quaternion, _material, 13);
			
			//増殖オブジェクトの描画
			if (_isIncreased)
			{
				// Loops over the start array's length; every IncreaseByRate method allocates both
				// arrays with the same size.
				for (int i = 0; i < _increasedObjectStartPos.Length; i++)
				{
					Graphics.DrawMesh(_mesh,_increasedObjectPos[i], quaternion, _material, 13);
				}
			}
		}
		/// <summary>
		/// Restacks the chip at a new height over a 1 s animation, after chips below it were
		/// removed; only the goal is recomputed, by the same formula as the constructor.
		/// </summary>
		public void SetNewPositionCount(int positionCount)
		{
			_positionCount = positionCount;
			_isAnimation = true;
			_animationTimeCount = 0.0f;
			_animationAllTime = 1.0f;
			Vector3 pos = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(betPoint.rule, betPoint.index);
			pos += RouletteUtility.GetOffsetByBettingRuleForBetChip(betPoint.rule);
			pos += Vector3.up * 0.01f * _positionCount;
			_goalPos = pos;
		}
		
		/// <summary>
		/// Sends the chip toward a fixed point over 2 s: 2 units along -X from AREA_CENTER_OF_ONE
		/// in landscape, 2 units along +Z from AREA_CENTER otherwise. The chip is not removed here.
		/// </summary>
		public void StartOutAnimation()
		{
			_isAnimation = true;
			_animationTimeCount = 0.0f;
			_animationAllTime = 2.0f;
			if (Hardware.IsLandscape())
			{
				_goalPos = RouletteUtility.AREA_CENTER_OF_ONE + new Vector3(-2,0,0);	
			}
			else
			{
				_goalPos = RouletteUtility.AREA_CENTER + new Vector3(0, 0, 2);
			}
		}
		
		/// <summary>
		/// Sends the chip, and any copies made earlier by IncreaseForReward, to goalPos over 2 s.
		/// </summary>
		public void StartRewardAnimation(Vector3 goalPos)
		{
			_isAnimation = true;
			_animationTimeCount = 0.0f;
			_animationAllTime = 2.0f;
			_goalPos = goalPos;
		}
		//増殖したオブジェクトの描画を更新する
        private void IncreasedObjectsPositionUpdate()
		{
			if (!_isIncreased)
			{
				return;
			}
			
			// Each copy eases from its own offset start to the shared main goal, so all copies
			// converge onto one point.
			for (int i = 0; i < _increasedObjectStartPos.Length; i++)
			{
				_increasedObjectPos[i] = MathHelper.Lerp(_increasedObjectStartPos[i], _goalPos, EaseHelper.CubicEaseInOut(Mathf.Clamp01(_animationTimeCount / _animationAllTime)));
			}		
		}
		//当選金獲得演出開始前呼び出し
		public void IncreaseForReward()
        {
			// Rules are grouped by the number of extra copies: 1 for Red, Black, Odd, Even, High
			// and Low, 2 for dozens and columns, 3 for Line, 4 for Corner, 5 for Street, 6 for
			// splits and 7 for Single.
			switch (betPoint.rule)
			{
				case BettingRule.Red:
				case BettingRule.Black:
				case BettingRule.Odd:
				case BettingRule.Even:
				case BettingRule.High:
				case BettingRule.Low:	IncreaseByRate2();	break;
				
				case BettingRule.DozenFirst:
				case BettingRule.DozenSecond:
				case BettingRule.DozenThird:
				case BettingRule.ColumnLeft:
				case BettingRule.ColumnCenter:
				case BettingRule.ColumnRight:	IncreaseByRate3();	break;
				
				case BettingRule.Line:	IncreaseByRate6();	break;
				
				case BettingRule.Corner:	IncreaseByRate9();	break;
				
				case BettingRule.Street:	IncreaseByRate12();	break;
				
				case BettingRule.VerticalSplit:
				case BettingRule.HorizontalSplit:	IncreaseByRate18();	break;
				
				case BettingRule.Single:	IncreaseByRate36();	break;
			}
            // Set after the arrays are filled, so DrawMesh and IncreasedObjectsPositionUpdate read
            // them only once they exist.
            _isIncreased = true;
        }
		/// <summary>
		/// Copies start from the chip's current _position, so this must run while the chip sits
		/// where the reward animation should begin; each copy is pushed BET_CHIP_DEPLICATE_MOVE
		/// (0.07) in one direction.
		/// </summary>
		private void IncreaseByRate2()
		{
			//メモリ確保
			Vector3[] tmp1 = new Vector3[1];
			_increasedObjectStartPos = tmp1;
			//メモリ確保
			Vector3[] tmp2 = new Vector3[1];
			_increasedObjectPos = tmp2;
			
			for (int i = 0; i < _increasedObjectStartPos.Length; i++)
			{
				_increasedObjectStartPos[i] = _position;
			}

			_increasedObjectStartPos[0] += Vector3.left * BET_CHIP_DEPLICATE_MOVE;
		}
		private void IncreaseByRate3()
		{
			//メモリ確保
			Vector3[] tmp1 = new Vector3[2];
			_increasedObjectStartPos = tmp1;
			//メモリ確保
			Vector3[] tmp2 = new Vector3[2];
			_increasedObjectPos = tmp2;
			
			for (int i = 0; i < _increasedObjectStartPos.Length; i++)
			{
				_increasedObjectStartPos[i] = _position;
			}

			_increasedObjectStartPos[0] += Vector3.left * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[1] += Vector3.right * BET_CHIP_DEPLICATE_MOVE;
		}
		private void IncreaseByRate6()
		{
			//メモリ確保
			Vector3[] tmp1 = new Vector3[3];
			_increasedObjectStartPos = tmp1;
			//メモリ確保
			Vector3[] tmp2 = new Vector3[3];
			_increasedObjectPos = tmp2;
			
			for (int i = 0; i < _increasedObjectStartPos.Length; i++)
			{
				_increasedObjectStartPos[i] = _position;
			}

			_increasedObjectStartPos[0] += Vector3.left * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[1] += Vector3.right * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[2] += Vector3.back * BET_CHIP_DEPLICATE_MOVE;
		}
		private void IncreaseByRate9()
		{
			//メモリ確保
			Vector3[] tmp1 = new Vector3[4];
			_increasedObjectStartPos = tmp1;
			//メモリ確保
			Vector3[] tmp2 = new Vector3[4];
			_increasedObjectPos = tmp2;
			
			for (int i = 0; i < _increasedObjectStartPos.Length; i++)
			{
				_increasedObjectStartPos[i] = _position;
			}

			_increasedObjectStartPos[0] += Vector3.left * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[1] += Vector3.right * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[2] += Vector3.back * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[3] += Vector3.forward * BET_CHIP_DEPLICATE_MOVE;
		}
		private void IncreaseByRate12()
		{
			//メモリ確保
			Vector3[] tmp1 = new Vector3[5];
			_increasedObjectStartPos = tmp1;
			//メモリ確保
			Vector3[] tmp2 = new Vector3[5];
			_increasedObjectPos = tmp2;
			
			for (int i = 0; i < _increasedObjectStartPos.Length; i++)
			{
				_increasedObjectStartPos[i] = _position;
			}

			_increasedObjectStartPos[0] += Vector3.left * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[1] += Vector3.right * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[2] += Vector3.back * BET_CHIP_DEPLICATE_MOVE;
			// Diagonal offsets add two axes: back plus left puts this copy 0.07 behind and 0.07
			// left of the chip, about 0.099 away.
			_increasedObjectStartPos[3] += Vector3.back *BET_CHIP_DEPLICATE_MOVE + Vector3.left * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[4] += Vector3.forward * BET_CHIP_DEPLICATE_MOVE;
		}
		private void IncreaseByRate18()
		{
			//メモリ確保
			Vector3[] tmp1 = new Vector3[6];
			_increasedObjectStartPos = tmp1;
			//メモリ確保
			Vector3[] tmp2 = new Vector3[6];
			_increasedObjectPos = tmp2;
			
			for (int i = 0; i < _increasedObjectStartPos.Length; i++)
			{
				_increasedObjectStartPos[i] = _position;
			}

			_increasedObjectStartPos[0] += Vector3.left * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[1] += Vector3.right * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[2] += Vector3.back * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[3] += Vector3.back *BET_CHIP_DEPLICATE_MOVE + Vector3.left * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[4] += Vector3.back * BET_CHIP_DEPLICATE_MOVE + Vector3.right * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[5] += Vector3.forward * BET_CHIP_DEPLICATE_MOVE;
		}
		/// <summary>
		/// Seven copies: left, right and back, plus the four diagonals; unlike the smaller spreads
		/// there is no plain forward copy.
		/// </summary>
		private void IncreaseByRate36()
		{
			//メモリ確保
			Vector3[] tmp1 = new Vector3[7];
			_increasedObjectStartPos = tmp1;
			//メモリ確保
			Vector3[] tmp2 = new Vector3[7];
			_increasedObjectPos = tmp2;
			
			for (int i = 0; i < _increasedObjectStartPos.Length; i++)
			{
				_increasedObjectStartPos[i] = _position;
			}

			_increasedObjectStartPos[0] += Vector3.left * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[1] += Vector3.right * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[2] += Vector3.back * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[3] += Vector3.back *BET_CHIP_DEPLICATE_MOVE + Vector3.left * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[4] += Vector3.back * BET_CHIP_DEPLICATE_MOVE + Vector3.right * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[5] += Vector3.forward * BET_CHIP_DEPLICATE_MOVE + Vector3.left * BET_CHIP_DEPLICATE_MOVE;
			_increasedObjectStartPos[6] += Vector3.forward * BET_CHIP_DEPLICATE_MOVE + Vector3.right * BET_CHIP_DEPLICATE_MOVE;
		}
        
        /// <summary>
        /// Distance along each axis between the chip and each reward copy.
        /// </summary>
        private const float BET_CHIP_DEPLICATE_MOVE = 0.07f;
        
       	public CasinoRouletteBetPointParameter	betPoint;
       	
        /// <summary>
        /// Stack height index used for the goal's vertical offset.
        /// </summary>
        private int _positionCount;

		
		private Vector3 _startPos;
        
        private Vector3 _goalPos;
		
		/// <summary>
		/// UpdateMoveAnimation moves the chip and its copies only while this is true.
		/// </summary>
		private bool _isAnimation;
		
		private float _animationTimeCount;
		
		private float _animationAllTime;
		
		private Vector3 _position;
        
        private Mesh _mesh;
        
        private Material _material;
        
        //増殖オブジェクトを存在しているか
        private bool _isIncreased;
        
        //増殖オブジェクト用座標配列
        private Vector3[] _increasedObjectPos;
        
        //増殖オブジェクトの開始座標
        private Vector3[] _increasedObjectStartPos;
    }
}
