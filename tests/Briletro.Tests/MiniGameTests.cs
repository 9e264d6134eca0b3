using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	public class MiniGameTests
	{
		static CasinoRouletteBetPointParameter Bet(BettingRule rule, int index)
		{
			return new CasinoRouletteBetPointParameter { rule = rule, index = (byte)index };
		}

		[Fact]
		public void RouletteBetsPayByWhatTheyCover()
		{
			Assert.True(RouletteUtility.GetIsHit(Bet(BettingRule.Single, 17), 17));
			Assert.Equal(36, RouletteUtility.GetRateByBettingRule(BettingRule.Single));
			// 0 loses every bet but a single on 0
			Assert.False(RouletteUtility.GetIsHit(Bet(BettingRule.Black, 0), 0));
			Assert.False(RouletteUtility.GetIsHit(Bet(BettingRule.Even, 0), 0));
			Assert.True(RouletteUtility.GetIsHit(Bet(BettingRule.Single, 0), 0));
			Assert.True(RouletteUtility.GetIsHit(Bet(BettingRule.Red, 0), 32));
			Assert.Equal(2, RouletteUtility.GetRateByBettingRule(BettingRule.Red));
			Assert.True(RouletteUtility.GetIsHit(Bet(BettingRule.DozenThird, 0), 36));
			Assert.Equal(3, RouletteUtility.GetRateByBettingRule(BettingRule.ColumnRight));
			// corner 0 covers 1, 2, 4, 5
			Assert.True(RouletteUtility.GetIsHit(Bet(BettingRule.Corner, 0), 5));
			Assert.False(RouletteUtility.GetIsHit(Bet(BettingRule.Corner, 0), 3));
			Assert.Equal(9, RouletteUtility.GetRateByBettingRule(BettingRule.Corner));
		}

		[Fact]
		public void RouletteTapOnAnAreaBetsOnThatArea()
		{
			foreach (var (rule, index) in new[] { (BettingRule.Single, 23), (BettingRule.Single, 0), (BettingRule.Corner, 7),
				(BettingRule.VerticalSplit, 10), (BettingRule.HorizontalSplit, 5), (BettingRule.Street, 4), (BettingRule.Line, 9),
				(BettingRule.DozenSecond, 0), (BettingRule.Odd, 0), (BettingRule.ColumnCenter, 0) })
			{
				Vector3 at = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(rule, index);
				Assert.True(RouletteUtility.GetBetPointByTapPosition(at, out var bet));
				Assert.Equal(rule, bet.rule);
				Assert.Equal(index, bet.index);
			}
			Assert.False(RouletteUtility.GetBetPointByTapPosition(RouletteUtility.AREA_CENTER + new Vector3(2f, 0f, 0f), out _));
		}

		[Fact]
		public void CardDeckIsCompleteWithFiveCardsAndComparesByCards()
		{
			var deck = new AlstCardDeck();
			for (int id = 1; id <= 6; id++)
			{
				deck.AddCardByCardID(id);
			}
			Assert.True(deck.GetIsDeckCompleted());
			Assert.False(deck.GetIsContainsByCardID(6));
			var copy = new AlstCardDeck(deck);
			Assert.False(copy.GetIsDifference(deck));
			copy.RemoveCardByCardID(3);
			Assert.False(copy.GetIsDeckCompleted());
			Assert.True(copy.GetIsDifference(deck));
		}

		[Fact]
		public void FishRecordEarnsACrownAtTheEndsOfItsRange()
		{
			Assert.Equal(FishingUtil.FishSizeRank.Gold, FishingUtil.CalcSizeRankLarge(500, 100, 500));
			Assert.Equal(FishingUtil.FishSizeRank.Normal, FishingUtil.CalcSizeRankLarge(470, 100, 500));
			Assert.Equal(FishingUtil.FishSizeRank.None, FishingUtil.CalcSizeRankLarge(300, 100, 500));
			Assert.Equal(FishingUtil.FishSizeRank.Gold, FishingUtil.CalcSizeRankSmall(100, 100, 500));
			Assert.Equal(FishingUtil.FishSizeRank.None, FishingUtil.CalcSizeRankSmall(0, 100, 500));
		}

		[Fact]
		public void HousingGridNumbersAndTurnsRoundTrip()
		{
			var size = new HousingGridPosition(HousingUtility.HousingRoomGradeToSizeFlag(HousingRoomGrade.Small));
			Assert.Equal(10, size.X);
			var pos = new HousingGridPosition(3, 2, 7);
			int n = HousingUtility.GridPositionToObjPosNumber(pos, size);
			var back = HousingUtility.ObjPosNumberToGridPosition(n, size);
			Assert.Equal((3, 2, 7), (back.X, back.Y, back.Z));
			// a 2x1x1 shape turned four quarter turns is itself again, turned once it lies along Z
			var shape = new HousingObjectShapeData(2, 1, 1);
			var once = HousingUtility.RotationShape(shape, 1);
			Assert.Equal((0, 1), (once.maxPosX, once.maxPosZ));
			var full = HousingUtility.RotationShape(shape, 4);
			Assert.Equal((1, 0), (full.maxPosX, full.maxPosZ));
			Assert.False(HousingUtility.IsInGrid(new HousingGridPosition(9, 0, 0), shape, size));
			Assert.True(HousingUtility.IsInGrid(new HousingGridPosition(8, 0, 0), shape, size));
		}
	}
}
