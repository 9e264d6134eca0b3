/*
 * Keeps the current map and a resizable list of quest announce icons for the minimap.
 * SetAnnounceIconSize first grows or shrinks the list to the wanted count, keeping entries that
 * already exist, then callers fill each slot by index, either tied to a character or pinned at an
 * x/z spot.
 */
using System.Collections.Generic;

namespace Briletro
{
	// フィールドのミニマップ: 今のマップと、クエストのお知らせアイコンの置き場所
	public class UIFieldMiniMap
	{
		public class AnnounceIcon
		{
			public int characterId;
			public float x;
			public float z;
			public QuestOutsideOption type;
		}

		public List<AnnounceIcon> announceIcons = new List<AnnounceIcon>();
		private MapData _mapData;

		public void SetMapData(MapData mapData)
		{
			_mapData = mapData;
		}

		// ダンジョンの階層 (floor が 0 でないマップ) にいるか
		public bool CheckInDungeon()
		{
			// With no map set this is false.
			return _mapData != null && _mapData.floor != 0;
		}

		public void SetAnnounceIconSize(int length)
		{
			// Example: 1 entry and length 3 adds two blank icons; 5 entries and length 3 removes
			// indexes 3 and 4. A negative length makes RemoveRange throw.
			while (announceIcons.Count < length)
			{
				announceIcons.Add(new AnnounceIcon());
			}
			if (announceIcons.Count > length)
			{
				announceIcons.RemoveRange(length, announceIcons.Count - length);
			}
		}

		/// <summary>
		/// The index must be below the size last set; the slot's x and z keep their old values.
		/// </summary>
		public void SetAnnounceIconByCharacterId(int index, int characterId, QuestOutsideOption type)
		{
			AnnounceIcon icon = announceIcons[index];
			icon.characterId = characterId;
			icon.type = type;
		}

		public void SetAnnounceIconToPosition(int index, float x, float z, QuestOutsideOption type)
		{
			AnnounceIcon icon = announceIcons[index];
			// characterId is reset to 0 so the slot no longer refers to a character set earlier.
			icon.characterId = 0;
			icon.x = x;
			icon.z = z;
			icon.type = type;
		}
	}
}
