// Stands in for the missing BattlePopupReserveList and BattlePopupReserveData: buff/debuff messages a character has waiting to pop up,
// each shown after its delay through the battle's damage list.
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public class BattlePopupReserveData
	{
		public UIBattleDamage.PopupType popupType;
		public Character attacker;
		public Character target;
		public string msg;
		public float delay;		// 表示までの残り時間 (秒)
	}

	public class BattlePopupReserveList
	{
		public UIBattleDamageList uiDamageList;		// 表示先 (バトル開始時に設定)
		private List<BattlePopupReserveData> _reserves = new List<BattlePopupReserveData>();

		public void Add(BattlePopupReserveData reserve)
		{
			_reserves.Add(reserve);
		}

		public void Update()
		{
			for (int i = 0; i < _reserves.Count; i++)
			{
				BattlePopupReserveData reserve = _reserves[i];
				reserve.delay -= Time.deltaTime;
				if (reserve.delay > 0f || uiDamageList == null) continue;
				uiDamageList.createNewPopupReserve(reserve);
				_reserves.RemoveAt(i--);
			}
		}

		public void Clear()
		{
			_reserves.Clear();
		}
	}
}
