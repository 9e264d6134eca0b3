/*
 * Holds one fish row for the fish list, adding size, rarity, counter and book-number fields to the
 * shared list data. The defaults give an unselected, enabled fish row with tag -1 and bookNo 0,
 * which the list shows with the default description.
 */
namespace Briletro
{
    public class UIFishData : UIDirectData
    {
        public int maxSize;

        public int minSize;

        public int baseSize;

        public int rarity;

        public int avatarId;

        public int bookNo;

        public string previewDesc;

        public FishingUtil.FishSizeRank sizeRankLarge;

        public FishingUtil.FishSizeRank sizeRankSmall;

        public int fishingCounter;

        public UIFishData()
        {
            selected = false;
            disable = false;
            iconType = IconType.FISH;
            tag = -1;
            bookNo = 0;
            sizeRankLarge = FishingUtil.FishSizeRank.Normal;
            sizeRankSmall = FishingUtil.FishSizeRank.Normal;
            fishingCounter = 0;
        }
    }
}
