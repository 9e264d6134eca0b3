// Fishing helpers: crown rank of a caught size within the fish's size range, size class, size text.
namespace Briletro
{
	public static class FishingUtil
	{
		/// <summary>Crown of a record size: None shows no crown, Gold the gold one, Normal the other.</summary>
		public enum FishSizeRank
		{
			None,
			Normal,
			Gold,
		}

		public enum SpeciesSizeRank
		{
			Small,
			Medium,
			Large,
		}

		/// <summary>The last tenth of a fish's range earns a crown (gold at the end of the range).</summary>
		private const float CrownRangeRate = 0.1f;

		public static FishSizeRank CalcSizeRankLarge(int size, int minSize, int maxSize)
		{
			if (size <= 0)
			{
				return FishSizeRank.None;
			}
			if (size >= maxSize)
			{
				return FishSizeRank.Gold;
			}
			if (size >= maxSize - (maxSize - minSize) * CrownRangeRate)
			{
				return FishSizeRank.Normal;
			}
			return FishSizeRank.None;
		}

		public static FishSizeRank CalcSizeRankSmall(int size, int minSize, int maxSize)
		{
			if (size <= 0)
			{
				return FishSizeRank.None;
			}
			if (size <= minSize)
			{
				return FishSizeRank.Gold;
			}
			if (size <= minSize + (maxSize - minSize) * CrownRangeRate)
			{
				return FishSizeRank.Normal;
			}
			return FishSizeRank.None;
		}

		/// <summary>Size class by length: under 30 cm small, under 1 m medium, else large.</summary>
		public static SpeciesSizeRank CalcSpeciesSizeRank(int sizemm)
		{
			if (sizemm < 300)
			{
				return SpeciesSizeRank.Small;
			}
			if (sizemm < 1000)
			{
				return SpeciesSizeRank.Medium;
			}
			return SpeciesSizeRank.Large;
		}

		/// <summary>A length in mm as text: mm under 10 cm, cm under 1 m (one decimal when needed), m above.</summary>
		public static string Sizemm(int sizemm, Message message)
		{
			if (sizemm < 100)
			{
				return sizemm + message.GetMessage(FishingDictionaryMsgNo.SIZE_MM);
			}
			if (sizemm < 1000)
			{
				string cm = (sizemm % 10 == 0) ? (sizemm / 10).ToString() : (sizemm / 10f).ToString("0.0");
				return cm + message.GetMessage(FishingDictionaryMsgNo.SIZE_CM);
			}
			return (sizemm / 1000f).ToString("0.##") + message.GetMessage(FishingDictionaryMsgNo.SIZE_M);
		}
	}
}
