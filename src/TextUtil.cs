// Text helpers the screens share: message place holders (<x0>, <x1>, ...), number and time text,
// chat command lookup, icon file names.
using System;
using System.Text;

namespace Briletro
{
	public static class TextUtil
	{
		private static string[] _placeHolders;

		public static void Initialize()
		{
			_placeHolders = new string[10];
			for (int i = 0; i < _placeHolders.Length; i++)
			{
				_placeHolders[i] = "<x" + i + ">";
			}
		}

		/// <summary>
		/// Puts args[i] where the text holds &lt;xi&gt;.
		/// </summary>
		public static string Replace(string text, params object[] args)
		{
			if (text == null)
			{
				return string.Empty;
			}
			if (_placeHolders == null)
			{
				Initialize();
			}
			var sb = new StringBuilder(text);
			for (int i = 0; i < args.Length; i++)
			{
				string key = i < _placeHolders.Length ? _placeHolders[i] : "<x" + i + ">";
				sb.Replace(key, args[i] == null ? string.Empty : args[i].ToString());
			}
			return sb.ToString();
		}

		public static string GetNumberTextWithComma(long value)
		{
			return value.ToString("#,0");
		}

		public static string GetNumberTextwWithZoroFill(int value, int digit)
		{
			return value.ToString().PadLeft(digit, '0');
		}

		public static string CommonFraction(long numerator, long denominator)
		{
			return numerator + "/" + denominator;
		}

		public static string GetTimeStringHM(int hour, int minute)
		{
			return hour.ToString("00") + ":" + minute.ToString("00");
		}

		public static string GetTimeStringMS(int minute, int second)
		{
			return minute.ToString("00") + ":" + second.ToString("00");
		}

		public static string GetTimeStringYMD(int year, int month, int day)
		{
			return year.ToString("0000") + "/" + month.ToString("00") + "/" + day.ToString("00");
		}

		public static string GetPlaceName(MapData mapData, Message placeNameMessage)
		{
			if (mapData == null)
			{
				return string.Empty;
			}
			return placeNameMessage.GetMessage(mapData.nameId);
		}

		/// <summary>
		/// The text's common error for a network error code: codes follow the unknown-error
		/// message number.
		/// </summary>
		public static string GetCommonErrorMsg(ErrorCode errorCode, Message commonMessage)
		{
			return commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ERROR_UNKNOWN_CONTENT + (int)errorCode);
		}

		/// <summary>
		/// The stamp whose chat command is the whole text, or null.
		/// </summary>
		public static StampData TextCommandAnalysisForStamp(string text, MasterStampData masterStampData)
		{
			if (string.IsNullOrEmpty(text) || masterStampData.records == null)
			{
				return null;
			}
			foreach (var record in masterStampData.records)
			{
				if (!string.IsNullOrEmpty(record.command) && record.command == text)
				{
					return record;
				}
			}
			return null;
		}

		/// <summary>
		/// The emotion whose chat command is the whole text, or null.
		/// </summary>
		public static EmotionData TextCommandAnalysisForEmotion(string text, MasterEmotionData masterEmotionData)
		{
			if (string.IsNullOrEmpty(text) || masterEmotionData.records == null)
			{
				return null;
			}
			foreach (var record in masterEmotionData.records)
			{
				if (!string.IsNullOrEmpty(record.command) && record.command == text)
				{
					return record;
				}
			}
			return null;
		}

		public static string GetSkillIconFilename(int skillId)
		{
			return "ui/103skillicon_" + skillId;
		}

		public static string GetJobIconFilename(int jobId)
		{
			return "ui/103jobicon_" + jobId;
		}

		public static string GetAchieveIconFilename(int iconId)
		{
			return "ui/103achieveicon_" + iconId;
		}

		public static string GetEquipItemIconFilename(ItemData itemData, GenderType gender)
		{
			return "ui/103equipicon_" + itemData.GetEquipDisplayId(gender);
		}

		/// <summary>
		/// The date row of a talk log: the message's day as year/month/day.
		/// </summary>
		public static string GetDateString(DateTime now, DateTime date, Message fieldMessage)
		{
			return GetTimeStringYMD(date.Year, date.Month, date.Day);
		}

		/// <summary>
		/// The passive names of an equip slot core at a build-up level (the core level's ability, named
		/// by the equip passive table), joined; empty when the core gives none.
		/// </summary>
		public static string GetCorePassiveName(ItemData coreItemData, int buildup, FieldMessageResource message, MasterDatas masterDatas)
		{
			if (coreItemData == null)
			{
				return string.Empty;
			}
			var effects = masterDatas.masterAbilityEffectData.GetById(CharacterStatusUtil.GetCoreAbilityId(coreItemData, buildup, masterDatas));
			var passive = (effects != null && effects.Count > 0) ? masterDatas.masterEquipPassiveData.GetById(effects[0].id) : null;
			if (passive == null || passive.names == null)
			{
				return string.Empty;
			}
			return string.Join("、", Array.FindAll(passive.names, n => !string.IsNullOrEmpty(n)));
		}

		public static string GetCorePassiveName(UniqueItemData coreItem, FieldMessageResource message, MasterDatas masterDatas)
		{
			return coreItem == null ? string.Empty : GetCorePassiveName(coreItem.GetItemData(masterDatas), coreItem.buildup, message, masterDatas);
		}
	}
}
