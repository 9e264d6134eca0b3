/*
 * Builds and searches an in-memory list of gacha entries from parsed JSON dictionaries, a step-up
 * detail object and ticket master data. AddGachaList keeps only purchasable entries that have at
 * least one set, and turns each entry's sets into a GachaParam with a single-draw slot and a
 * continuous-draw slot. SetGachaDetail later writes purchase limits onto an entry already in
 * records, so it has an effect only after an add method has stored that gacha_id.
 * AddStepUpGachaDetail and AddTicketGachaList append their own kinds of entry, and Unload empties
 * the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// One gacha entry: the server fields plus the gachaType and gachaParam that GachaDataList's
	/// add methods derive. Every add path leaves gachaSets non-null, which GetGachaSetData relies
	/// on.
	/// </summary>
	public class GachaData
	{
		public int gacha_id;
		public string name;
		public string category;
		public string gacha_type;
		public bool newFlag;
		public bool campainFlag;
		public bool recommendFlag;
		public bool popularFlag;
		public int gacha_icon_id1;
		public string explainText;
		/// <summary>
		/// Raw "unix_close_dt" text; the parsers replace a missing value with the empty string, so
		/// it is not null after parsing.
		/// </summary>
		public string LimitTime = string.Empty;
		public bool purchaseAvailable;
		public int freeRemaining;
		public GachaSetData[] gachaSets;
		public bool limitedGachaFlag;
		public int groupGachaId;
		public int siteGroupGachaId;
		/// <summary>
		/// 1-based position of the current lineup item, set only for step-up entries and left at 0
		/// for the others.
		/// </summary>
		public int step;
		/// <summary>
		/// Set by the add methods to Default, Free, Stepup or Ticket, while gacha_type keeps the
		/// server string.
		/// </summary>
		public GachaType gachaType;
		public GachaParam gachaParam;
		public bool tutorialFlag;
		public bool soldoutFlag;
		/// <summary>
		/// These four are written only by SetGachaDetail and mirror the limit fields of gachaParam.
		/// </summary>
		public bool limitOnce;
		public bool limitContinuous;
		public int remainOnce;
		public int remainContinuous;
		/// <summary>
		/// Set only for ticket entries, which copy the master id here so they can be sorted.
		/// </summary>
		public int subIndex;
		
		/// <summary>
		/// Linear search by setId; the first match wins and null means no set has that id.
		/// </summary>
		public GachaSetData GetGachaSetData(int setId)
		{
			for (int i = 0; i < this.gachaSets.Length; i++)
			{
				GachaSetData data = this.gachaSets[i];
				if (data.setId == setId)
				{
					return data;
				}
			}
			return null;
		}

		/// <summary>
		/// Descending order for List.Sort: one.subIndex 3 and another.subIndex 5 give 2, a positive
		/// result, so 5 sorts first.
		/// </summary>
		public static int CompareBySubIndex(GachaData one, GachaData another)
		{
			//subIndex降順
			return -one.subIndex + another.subIndex;
		}
	}

	public class GachaDataList
	{
		/// <summary>
		/// Display order: AddGachaList puts campaign entries at index 0 and appends the others, and
		/// the step-up and ticket methods append.
		/// </summary>
		public List<GachaData> records = new List<GachaData>();

		public void Unload()
		{
			this.records.Clear();
		}

		/// <summary>
		/// Returns the first record with this gacha_id, or null when none matches.
		/// </summary>
		public GachaData GetByGachaId(int id)
		{
			for (int i = 0, count = this.records.Count; i < count; i++)
			{
				GachaData record = this.records[i];
				if (record.gacha_id == id)
				{
					return record;
				}
			}
			return null;
		}

		/// <summary>
		/// Only step-up entries set groupGachaId; the others keep 0, so an id of 0 can match any of
		/// them.
		/// </summary>
		public GachaData GetByGroupGachaId(int id)
		{
			for (int i = 0, count = this.records.Count; i < count; i++)
			{
				GachaData record = this.records[i];
				if (record.groupGachaId == id)
				{
					return record;
				}
			}
			return null;
		}

		/// <summary>
		/// Each element is parsed as a dictionary; entries that are not purchasable or have no sets
		/// are skipped and never stored.
		/// </summary>
		public void AddGachaList(List<object> jsonArray)
		{
			for (int i = 0; i < jsonArray.Count; i++)
			{
				GachaData data = DeserializeGachaDataForGachaList(jsonArray.GetObject(i));
				if (!data.purchaseAvailable)
				{
					continue;
				}

				// Free replaces Default whenever any free draws remain.
				data.gachaType = GachaType.Default;

				if (data.freeRemaining > 0)
				{
					data.gachaType = GachaType.Free;
				}

				// A missing "gacha_set" parses to an empty array, so such entries are dropped
				// here.
				if (data.gachaSets.Length > 0)
				{
					GachaParam param = new GachaParam();

					param.GachaId = data.gacha_id;

					// Both slots start disabled and each set found re-enables its own slot, so a
					// gacha with only a stack-1 set keeps noContinuous true.
					param.LotParams = new GachaLotParam[0];
					param.noSingle = true;
					param.noContinuous = true;
					param.freeFlag = false;

					// ガチャ文言
					param.GachaName = data.name;

					for (int j = 0; j < data.gachaSets.Length; j++)
					{
						GachaSetData gachaSetData = data.gachaSets[j];
						int id = gachaSetData.setId;
						int price = gachaSetData.price;
						int stack = gachaSetData.stack;
						WebCoinType coinType = gachaSetData.coinType;

						// Stack 1 fills the single slot and any other stack fills the continuous
						// slot; if two sets land in one slot, the later one wins.
						if (stack == 1)
						{
							/// 1回
							param.GachaSetId_Once = id;
							param.OncePrice = price;
							param.coinType_Once = coinType;
							param.noSingle = false;

							// For a free gacha the single set also drives the continuous slot at
							// price 0, and its single price is zeroed as well.
							if (data.gachaType == GachaType.Free)
							{
								/// もう1回ボタンに使用
								param.GachaSetId_Continuation = id;
								param.ContinuationPrice = 0;
								param.OncePrice = 0;
								param.Continuation = stack;
								param.coinType_Continuation = coinType;
								param.freeFlag = true;
							}
						}
						else
						{
							/// 11回
							param.GachaSetId_Continuation = id;
							param.ContinuationPrice = price;
							param.Continuation = stack;
							param.coinType_Continuation = coinType;
							param.noContinuous = false;
							
							// A free multi-draw set keeps its id in the continuous slot but draws
							// one at price 0. Example: free sets stack 1 (id 10) then stack 11 (id
							// 11) end with GachaSetId_Continuation 11 and Continuation 1; in the
							// reverse order they end with 10.
							if (data.gachaType == GachaType.Free)
							{
								/// 1回
								param.ContinuationPrice = 0;
								param.Continuation = 1;
								param.freeFlag = true;
							}
						}
					}

					data.gachaParam = param;

					// Campaign entries go to the front, so later ones end up ahead of earlier
					// ones: A (campaign), B, C (campaign) added to an empty list are stored as C,
					// A, B.
					if (data.campainFlag)
					{
						this.records.Insert(0, data);
					}
					else
					{
						this.records.Add(data);
					}
				}
			}
		}

		/// <summary>
		/// Patches purchase limits onto the record with this gacha_id; an unknown id or a missing
		/// "gacha_set" changes nothing. It only turns limits on and never clears one set earlier.
		/// </summary>
		public void SetGachaDetail(Dictionary<string, object> jsonObject)
		{
			int gachaId = jsonObject.GetInt("gacha_id");
			List<object> gachaSetArray = jsonObject.GetArray("gacha_set");

			GachaData gachaData = GetByGachaId(gachaId);
			if (gachaData == null)
			{
				return;
			}

			if (gachaSetArray != null)
			{
				for (int j = 0; j < gachaSetArray.Count; j++)
				{
					Dictionary<string, object> gachaSetObject = gachaSetArray.GetObject(j);
					int set_id = gachaSetObject.GetInt("set_id");
					int stack = gachaSetObject.GetInt("stack");
					bool buy_limit_flg = gachaSetObject.GetBool("buy_limit_flg");
					int buy_limit_remain = gachaSetObject.GetInt("buy_limit_remain");
							
					// 購入制限あり
					if (buy_limit_flg)
					{
						// 購入可能フラグ更新
						GachaSetData gachaSetData = gachaData.GetGachaSetData(set_id);
						// The set-level fields change only when set_id matches a stored set, while
						// the entry-level limits below are applied either way.
						if(gachaSetData != null)
						{
							gachaSetData.buyLimitFlag = buy_limit_flg;
							gachaSetData.buyLimitRemain = buy_limit_remain;
						}
						
						// As in AddGachaList, stack 1 means the single slot and any other stack
						// the continuous one; every add method sets gachaParam, so it is present
						// here.
						if (stack == 1)
						{
							gachaData.limitOnce = true;
							gachaData.remainOnce = buy_limit_remain;
							gachaData.gachaParam.limitOnceFlag = true;
							gachaData.gachaParam.limitOnceRemain = buy_limit_remain;
						}
						else
						{
							gachaData.limitContinuous = true;
							gachaData.remainContinuous = buy_limit_remain;
							gachaData.gachaParam.limitContinuousFlag = true;
							gachaData.gachaParam.limitContinuousRemain = buy_limit_remain;
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds one step-up entry from a detail object and appends it unless it has no
		/// "gacha_set" or its current step is sold out.
		/// </summary>
		public void AddStepUpGachaDetail(Dictionary<string, object> jsonObject)
		{
			GachaData data = new GachaData();
			data.LimitTime = jsonObject.GetString("unix_close_dt");
			if (data.LimitTime == null)
			{
				data.LimitTime = string.Empty;
			}
			data.gacha_id = jsonObject.GetInt("gacha_id");
			data.groupGachaId = jsonObject.GetInt("group_gacha_id");
			data.siteGroupGachaId = jsonObject.GetInt("site_group_gacha_id");
			data.name = jsonObject.GetString("name");
			data.category = jsonObject.GetString("gacha_category");
			data.gacha_type = jsonObject.GetString("group_gacha_condition_type");

			string explainText1 = jsonObject.GetString("explain1");

			List<object> gachaLineupArray = jsonObject.GetArray("gacha_lineup");
			List<object> gachaSetArray = jsonObject.GetArray("gacha_set");

			data.gachaType = GachaType.Stepup;

			// Exact, case-sensitive match on the first explanation text.
			if (explainText1 == "Limited")
			{
				data.limitedGachaFlag = true;
			}
			else
			{
				data.limitedGachaFlag = false;
			}

			// Only lineup items flagged is_current_gacha override name, icon and text; if several
			// are flagged the last wins, and if none is, step stays 0 and the group name is kept.
			if (gachaLineupArray != null)
			{
				for (int i = 0; i < gachaLineupArray.Count; i++)
				{
					Dictionary<string, object> gachaLineup = gachaLineupArray.GetObject(i);
					bool currentGachaFlag = gachaLineup.GetBool("is_current_gacha");
					if (!currentGachaFlag)
					{
						continue;
					}
					data.name = gachaLineup.GetString("gacha_name");
					data.gacha_icon_id1 = gachaLineup.GetInt("gacha_icon_id1");
					data.explainText = gachaLineup.GetString("explain1");
					if (data.explainText == "Soldout")
					{
						data.soldoutFlag = true;
					}
					else
					{
						data.soldoutFlag = false;
					}
					// 1-based: a current item at index 2 gives step 3.
					data.step = i + 1;
				}
			}

			if (gachaSetArray != null)
			{
				GachaParam param = new GachaParam();
				param.stepupFlag = true;
				param.GachaId = data.gacha_id;

				param.LotParams = new GachaLotParam[0];
				param.groupGachaId = data.groupGachaId;
				param.siteGroupGachaId = data.siteGroupGachaId;

				// ガチャ文言
				param.GachaName = data.name;

				data.gachaSets = new GachaSetData[gachaSetArray.Count];
				for (int i = 0; i < gachaSetArray.Count; i++)
				{
					GachaSetData gachaSetData = DeserializeGachaSetDataForStepUpGachaDetail(gachaSetArray.GetObject(i));
					data.gachaSets[i] = gachaSetData;
					int id = gachaSetData.setId;
					int price = gachaSetData.price;
					int stack = gachaSetData.stack;
					WebCoinType coinType = gachaSetData.coinType;

					// Unlike AddGachaList, both branches write the continuous slot, so it ends on
					// whichever set comes last; a stack-1 set also fills the single slot.
					if (stack == 1)
					{
						/// 1回
						param.GachaSetId_Once = id;
						param.OncePrice = price;
						param.coinType_Once = coinType;

						/// もう1回ボタンに使用
						param.GachaSetId_Continuation = id;
						param.ContinuationPrice = price;
						param.Continuation = stack;
						param.coinType_Continuation = coinType;
					}
					else
					{
						/// もう１回ボタンに使用
						param.GachaSetId_Continuation = id;
						param.ContinuationPrice = price;
						param.Continuation = stack;
						param.coinType_Continuation = coinType;
                    }
				}

				data.gachaParam = param;

				// Sold-out entries are built but not stored.
				if (!data.soldoutFlag)
				{
					records.Add(data);
				}
			}
		}

		/// <summary>
		/// Adds one ticket entry per ticketDic key found in the ticket master; the key is the
		/// lookup id and the value becomes param.ticketId. The new entries are sorted and appended
		/// after the existing records.
		/// </summary>
		public void AddTicketGachaList(Dictionary<int, int> ticketDic, GachaParam[] gameServerGachaList, MasterDatas masterDatas)
		{
			List<GachaData> sortList = new List<GachaData>();
			foreach (KeyValuePair<int, int> pair in ticketDic)
			{
				TicketGachaData masterData = masterDatas.masterTicketGachaData.GetById(pair.Key);
				if (masterData == null)
				{
					continue;
				}
				GachaData data = new GachaData();
				data.gachaType = GachaType.Ticket;
				data.subIndex = masterData.id;
				data.explainText = masterData.url;
				data.gacha_icon_id1 = masterData.gacha_icon_id;
				data.name = masterData.name;
				// Takes the first game-server gacha whose GachaId equals the master id; a null
				// list means none is found.
				GachaParam gameServerGacha = null;
				if (gameServerGachaList != null)
				{
					for (int i = 0; i < gameServerGachaList.Length; i++)
					{
						GachaParam gacha = gameServerGachaList[i];
						if (gacha.GachaId == masterData.id)
						{
							gameServerGacha = gacha;
							break;
						}
					}
				}
				// With a rotation pattern each rotation becomes a set; otherwise there is one set
				// with id 0, price 1 and the master num as its draw count.
				if (gameServerGacha != null && gameServerGacha.rotationPattern != null)
				{
					data.gachaSets = new GachaSetData[gameServerGacha.rotationPattern.Length];
					for (int i = 0; i < data.gachaSets.Length; i++)
					{
						GachaRotationPatternParameter rotationPattern = gameServerGacha.rotationPattern[i];
						GachaSetData setData = new GachaSetData();
						setData.setId = rotationPattern.rotationId;
						setData.price = rotationPattern.costNumber;
						setData.stack = rotationPattern.continuation;
						data.gachaSets[i] = setData;
					}
				}
				else
				{
					data.gachaSets = new GachaSetData[1];
					GachaSetData setData = new GachaSetData();
					setData.setId = 0;
					setData.price = 1;
					setData.stack = masterData.num;
					data.gachaSets[0] = setData;
				}
				GachaParam param = new GachaParam();
				param.GachaId = masterData.id;
				param.gameServerGachaFlag = true;
				param.ticketId = pair.Value;

				// Same slot rule as the step-up path: a stack-1 set fills both slots, others only
				// the continuous one, and the last set wins.
				for (int i = 0; i < data.gachaSets.Length; i++)
				{
					GachaSetData setData = data.gachaSets[i];
					int id = setData.setId;
					int price = setData.price;
					int stack = setData.stack;
					if (stack == 1)
					{
						param.GachaSetId_Once = id;
						param.OncePrice = price;
						param.GachaSetId_Continuation = id;
						param.ContinuationPrice = price;
						param.Continuation = stack;
					}
					else
					{
						param.GachaSetId_Continuation = id;
						param.ContinuationPrice = price;
						param.Continuation = stack;
					}
				}
				data.gachaParam = param;
				sortList.Add(data);
			}
			// Sorting makes the result independent of dictionary order: master ids 3, 7, 5 are
			// appended as 7, 5, 3.
			sortList.Sort(GachaData.CompareBySubIndex);
			for (int i = 0; i < sortList.Count; i++)
			{
				records.Add(sortList[i]);
			}
		}

		/// <summary>
		/// Maps one list element to GachaData; gachaSets is never null here, being empty when
		/// "gacha_set" is absent.
		/// </summary>
		private static GachaData DeserializeGachaDataForGachaList(Dictionary<string, object> jsonObject)
		{
			GachaData data = new GachaData();
			data.LimitTime = jsonObject.GetString("unix_close_dt");
			if (data.LimitTime == null)
			{
				data.LimitTime = string.Empty;
			}
			data.gacha_id = jsonObject.GetInt("gacha_id");
			data.name = jsonObject.GetString("name");
			data.category = jsonObject.GetString("category");
			data.gacha_type = jsonObject.GetString("gacha_type");
			data.campainFlag = jsonObject.GetBool("campaign_flg");
			data.gacha_icon_id1 = jsonObject.GetInt("gacha_icon_id1");
			data.explainText = jsonObject.GetString("explain1");
			data.purchaseAvailable = jsonObject.GetBool("is_purchase_available");
			data.freeRemaining = jsonObject.GetInt("free_remaining");

			List<object> gachaSetArray = jsonObject.GetArray("gacha_set");

			if (gachaSetArray != null)
			{
				data.gachaSets = new GachaSetData[gachaSetArray.Count];
				for (int gachaIndex = 0; gachaIndex < gachaSetArray.Count; gachaIndex++)
				{
					GachaSetData gachaSetData = DeserializeGachaSetDataForGachaList(gachaSetArray.GetObject(gachaIndex));
					data.gachaSets[gachaIndex] = gachaSetData;
				}
			}
			else
			{
				data.gachaSets = new GachaSetData[0];
			}

			return data;
		}

		private static GachaSetData DeserializeGachaSetDataForGachaList(Dictionary<string, object> jsonObject)
		{
			GachaSetData data = new GachaSetData();
			data.setId = jsonObject.GetInt("set_id");
			data.price = jsonObject.GetInt("price");
			data.stack = jsonObject.GetInt("stack");

			// Coin codes map exactly: "free" to Free, "paid" to Paid, and anything else, including
			// a missing code, to Both.
			string coinType = jsonObject.GetString("coin_expense_type_code");
			if (coinType == "free")
			{
				data.coinType = WebCoinType.Free;
			}
			else if (coinType == "paid")
			{
				data.coinType = WebCoinType.Paid;
			}
			else
			{
				data.coinType = WebCoinType.Both;
			}

			return data;
		}

		/// <summary>
		/// Parses a set exactly like DeserializeGachaSetDataForGachaList, with the same coin code
		/// mapping.
		/// </summary>
		private static GachaSetData DeserializeGachaSetDataForStepUpGachaDetail(Dictionary<string, object> jsonObject)
		{
			GachaSetData data = new GachaSetData();
			data.setId = jsonObject.GetInt("set_id");
			data.price = jsonObject.GetInt("price");
			data.stack = jsonObject.GetInt("stack");

			string coinType = jsonObject.GetString("coin_expense_type_code");
			if (coinType == "free")
			{
				data.coinType = WebCoinType.Free;
			}
			else if (coinType == "paid")
			{
				data.coinType = WebCoinType.Paid;
			}
			else
			{
				data.coinType = WebCoinType.Both;
			}
			return data;
		}
	}
}
