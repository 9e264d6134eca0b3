// Roulette table rules (European single zero): which numbers a bet covers, what it pays, and where each bet
// area lies on the 2.52 x 0.9 table (numbers 1-36 in 12 columns of 3 along X, 0 at the left end).
using UnityEngine;

namespace Briletro
{
	public static class RouletteUtility
	{
		/// <summary>The wheel's pockets in order round the wheel.</summary>
		public static readonly int[] EUROPEAN_STYLE_LINE = new int[]
		{
			0, 32, 15, 19, 4, 21, 2, 25, 17, 34, 6, 27, 13, 36, 11, 30, 8, 23, 10,
			5, 24, 16, 33, 1, 20, 14, 31, 9, 22, 18, 29, 7, 28, 12, 35, 3, 26,
		};

		public static readonly Vector3 AREA_CENTER = new Vector3(0f, 0.8f, 0f);
		public static readonly Vector3 AREA_CENTER_OF_ONE = AREA_CENTER + new Vector3(-0.99f, 0f, 0f);

		private const float CELL = 0.18f;
		private const float LEFT = -1.26f;		// table's left edge (X), the zero's cell starts here
		private const float TOP = 0.45f;		// table's far edge (Z)
		private const float LINE_HIT = 0.03f;	// a tap this close to a line between numbers bets on the line

		private static readonly int[] RED_NUMBERS = new int[] { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };

		public static bool IsRed(int number)
		{
			return System.Array.IndexOf(RED_NUMBERS, number) >= 0;
		}

		public static bool IsOdd(int number)
		{
			return number % 2 == 1;
		}

		public static bool IsHigh(int number)
		{
			return number >= 19 && number <= 36;
		}

		public static bool IsDozenFirst(int number) { return number >= 1 && number <= 12; }
		public static bool IsDozenSecond(int number) { return number >= 13 && number <= 24; }
		public static bool IsDozenThird(int number) { return number >= 25 && number <= 36; }

		public static bool IsColumnLeft(int number) { return number >= 1 && number % 3 == 1; }
		public static bool IsColumnCenter(int number) { return number >= 1 && number % 3 == 2; }
		public static bool IsColumnRight(int number) { return number >= 1 && number % 3 == 0; }

		/// <summary>Street index 0-11: the three numbers 3i+1 to 3i+3.</summary>
		public static bool IsInStreet(int index, int number)
		{
			return number >= 1 && (number - 1) / 3 == index;
		}

		/// <summary>Line index 0-10: the six numbers 3i+1 to 3i+6.</summary>
		public static bool IsInLine(int index, int number)
		{
			return number >= 3 * index + 1 && number <= 3 * index + 6;
		}

		/// <summary>Corner index 2c+r (c 0-10, r 0-1): n, n+1, n+3, n+4 with n = 3c+r+1.</summary>
		public static bool IsInCorner(int index, int number)
		{
			int n = 3 * (index / 2) + index % 2 + 1;
			return number == n || number == n + 1 || number == n + 3 || number == n + 4;
		}

		/// <summary>Vertical split index 3c+r (c 0-10, r 0-2): n and n+3 side by side, n = 3c+r+1.</summary>
		public static bool IsInVerticalSplit(int index, int number)
		{
			int n = index + 1;
			return number == n || number == n + 3;
		}

		/// <summary>Horizontal split index 2c+r (c 0-11, r 0-1): n and n+1 in one column, n = 3c+r+1.</summary>
		public static bool IsInHorizontalSplit(int index, int number)
		{
			int n = 3 * (index / 2) + index % 2 + 1;
			return number == n || number == n + 1;
		}

		public static int GetMaxIndexByBettingRule(BettingRule rule)
		{
			switch (rule)
			{
				case BettingRule.Single: return 36;
				case BettingRule.Street: return 11;
				case BettingRule.Line: return 10;
				case BettingRule.Corner: return 21;
				case BettingRule.VerticalSplit: return 32;
				case BettingRule.HorizontalSplit: return 23;
				default: return 0;
			}
		}

		/// <summary>What a winning bet returns, as a multiple of the medals bet (the bet included).</summary>
		public static int GetRateByBettingRule(BettingRule rule)
		{
			switch (rule)
			{
				case BettingRule.Single: return 36;
				case BettingRule.VerticalSplit:
				case BettingRule.HorizontalSplit: return 18;
				case BettingRule.Street: return 12;
				case BettingRule.Corner: return 9;
				case BettingRule.Line: return 6;
				case BettingRule.DozenFirst:
				case BettingRule.DozenSecond:
				case BettingRule.DozenThird:
				case BettingRule.ColumnLeft:
				case BettingRule.ColumnCenter:
				case BettingRule.ColumnRight: return 3;
				default: return 2;
			}
		}

		/// <summary>Whether the bet wins when the ball stops on result; 0 wins only a single bet on 0.</summary>
		public static bool GetIsHit(CasinoRouletteBetPointParameter betPoint, int result)
		{
			int index = betPoint.index;
			if (result == 0)
			{
				return betPoint.rule == BettingRule.Single && index == 0;
			}
			switch (betPoint.rule)
			{
				case BettingRule.Red: return IsRed(result);
				case BettingRule.Black: return !IsRed(result);
				case BettingRule.Odd: return IsOdd(result);
				case BettingRule.Even: return !IsOdd(result);
				case BettingRule.High: return IsHigh(result);
				case BettingRule.Low: return !IsHigh(result);
				case BettingRule.DozenFirst: return IsDozenFirst(result);
				case BettingRule.DozenSecond: return IsDozenSecond(result);
				case BettingRule.DozenThird: return IsDozenThird(result);
				case BettingRule.ColumnLeft: return IsColumnLeft(result);
				case BettingRule.ColumnCenter: return IsColumnCenter(result);
				case BettingRule.ColumnRight: return IsColumnRight(result);
				case BettingRule.Line: return IsInLine(index, result);
				case BettingRule.Corner: return IsInCorner(index, result);
				case BettingRule.Street: return IsInStreet(index, result);
				case BettingRule.VerticalSplit: return IsInVerticalSplit(index, result);
				case BettingRule.HorizontalSplit: return IsInHorizontalSplit(index, result);
				case BettingRule.Single: return index == result;
			}
			return false;
		}

		private static float ColumnX(int column) { return LEFT + CELL * (column + 1.5f); }
		private static float RowZ(int row) { return TOP - CELL * (2.5f - row); }

		/// <summary>The world centre of a bet area or of the line or corner a bet sits on.</summary>
		public static Vector3 GetCenterPositionByBettingRuleAndIndex(BettingRule rule, int index)
		{
			float x = 0f, z = 0f;
			switch (rule)
			{
				case BettingRule.Single:
					if (index == 0)
					{
						x = LEFT + CELL * 0.5f;
						z = RowZ(1);
					}
					else
					{
						x = ColumnX((index - 1) / 3);
						z = RowZ((index - 1) % 3);
					}
					break;
				case BettingRule.VerticalSplit:
					x = ColumnX(index / 3) + CELL * 0.5f;
					z = RowZ(index % 3);
					break;
				case BettingRule.HorizontalSplit:
					x = ColumnX(index / 2);
					z = RowZ(index % 2) + CELL * 0.5f;
					break;
				case BettingRule.Corner:
					x = ColumnX(index / 2) + CELL * 0.5f;
					z = RowZ(index % 2) + CELL * 0.5f;
					break;
				case BettingRule.Street:
					x = ColumnX(index);
					z = RowZ(0) - CELL * 0.5f;
					break;
				case BettingRule.Line:
					x = ColumnX(index) + CELL * 0.5f;
					z = RowZ(0) - CELL * 0.5f;
					break;
				case BettingRule.ColumnLeft:
				case BettingRule.ColumnCenter:
				case BettingRule.ColumnRight:
					x = ColumnX(12);
					z = RowZ(rule - BettingRule.ColumnLeft);
					break;
				case BettingRule.DozenFirst:
				case BettingRule.DozenSecond:
				case BettingRule.DozenThird:
					x = ColumnX(4 * (rule - BettingRule.DozenFirst)) + CELL * 1.5f;
					z = RowZ(-1);
					break;
				default:
					x = ColumnX(2 * OutsideSlot(rule)) + CELL * 0.5f;
					z = RowZ(-2);
					break;
			}
			return AREA_CENTER + new Vector3(x, 0f, z);
		}

		// Low, Even, Red, Black, Odd, High along the near row, two columns each.
		private static int OutsideSlot(BettingRule rule)
		{
			switch (rule)
			{
				case BettingRule.Low: return 0;
				case BettingRule.Even: return 1;
				case BettingRule.Red: return 2;
				case BettingRule.Black: return 3;
				case BettingRule.Odd: return 4;
				default: return 5;
			}
		}

		private static readonly BettingRule[] OUTSIDE_RULES = new BettingRule[]
		{
			BettingRule.Low, BettingRule.Even, BettingRule.Red, BettingRule.Black, BettingRule.Odd, BettingRule.High,
		};

		public static Vector3 GetScaleByBettingRule(BettingRule rule)
		{
			switch (rule)
			{
				case BettingRule.Single:
				case BettingRule.ColumnLeft:
				case BettingRule.ColumnCenter:
				case BettingRule.ColumnRight: return new Vector3(CELL, 1f, CELL);
				case BettingRule.DozenFirst:
				case BettingRule.DozenSecond:
				case BettingRule.DozenThird: return new Vector3(CELL * 4f, 1f, CELL);
				case BettingRule.Red:
				case BettingRule.Black:
				case BettingRule.Odd:
				case BettingRule.Even:
				case BettingRule.High:
				case BettingRule.Low: return new Vector3(CELL * 2f, 1f, CELL);
				default: return new Vector3(LINE_HIT * 2f, 1f, LINE_HIT * 2f);
			}
		}

		/// <summary>Chips on an area sit towards its near left corner; chips on a line or corner sit on it.</summary>
		public static Vector3 GetOffsetByBettingRuleForBetChip(BettingRule rule)
		{
			switch (rule)
			{
				case BettingRule.VerticalSplit:
				case BettingRule.HorizontalSplit:
				case BettingRule.Corner:
				case BettingRule.Street:
				case BettingRule.Line: return Vector3.zero;
				default: return new Vector3(-CELL * 0.25f, 0f, -CELL * 0.25f);
			}
		}

		/// <summary>The bet a tap at a world point on the table makes; false off the table.</summary>
		public static bool GetBetPointByTapPosition(Vector3 position, out CasinoRouletteBetPointParameter betPoint)
		{
			betPoint = new CasinoRouletteBetPointParameter();
			Vector3 local = position - AREA_CENTER;
			float cx = (local.x - LEFT) / CELL;		// 0 at the left edge, 14 at the right
			float cz = (TOP - local.z) / CELL;		// 0 at the far edge, 5 at the near edge
			if (cx < 0f || cx >= 14f || cz < 0f || cz >= 5f)
			{
				return false;
			}
			int cellX = (int)cx;
			int cellZ = (int)cz;
			float near = LINE_HIT / CELL;
			if (cellX >= 1 && cellX <= 12 && cz > 3f - near && cz < 3f + near)
			{
				// on the line below the numbers: a street, or a line where two streets meet
				int street = cellX - 1;
				float sx = cx - cellX;
				if (sx > 1f - near && street < 11) return SetBet(betPoint, BettingRule.Line, street);
				if (sx < near && street > 0) return SetBet(betPoint, BettingRule.Line, street - 1);
				return SetBet(betPoint, BettingRule.Street, street);
			}
			if (cz < 3f)
			{
				if (cellX == 0) return SetBet(betPoint, BettingRule.Single, 0);
				if (cellX == 13) return SetBet(betPoint, BettingRule.ColumnLeft + (2 - cellZ), 0);
				int column = cellX - 1;
				int row = 2 - cellZ;
				float fx = cx - cellX;
				float fz = cz - cellZ;
				bool onRight = fx > 1f - near && column < 11;
				bool onLeft = fx < near && column > 0;
				bool onAbove = fz < near && row < 2;
				bool onBelow = fz > 1f - near && row > 0;
				if (onLeft) { column--; onRight = true; }
				if (onBelow) { row--; onAbove = true; }
				if (onRight && onAbove) return SetBet(betPoint, BettingRule.Corner, column * 2 + row);
				if (onRight) return SetBet(betPoint, BettingRule.VerticalSplit, column * 3 + row);
				if (onAbove) return SetBet(betPoint, BettingRule.HorizontalSplit, column * 2 + row);
				return SetBet(betPoint, BettingRule.Single, column * 3 + row + 1);
			}
			if (cellX == 0 || cellX == 13)
			{
				return false;
			}
			if (cellZ == 3)
			{
				return SetBet(betPoint, BettingRule.DozenFirst + (cellX - 1) / 4, 0);
			}
			return SetBet(betPoint, OUTSIDE_RULES[(cellX - 1) / 2], 0);
		}

		private static bool SetBet(CasinoRouletteBetPointParameter betPoint, BettingRule rule, int index)
		{
			betPoint.rule = rule;
			betPoint.index = (byte)index;
			return true;
		}
	}
}
