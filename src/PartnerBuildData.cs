/*
 * Holds a partner's build-up status taken from a PartnerBuildStateEvent. FromPacket fills
 * buildState in place, overwrites the four counters and reads buildValue from the packet's
 * buildCount.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 仲間のビルドアップステータス一時セーブ用データ.
	/// </summary>
	public class PartnerBuildData {
		public PartnerBuildData()
		{
		}

		public void FromPacket (PartnerBuildStateEvent packet)
		{
			buildState.FromPacket (packet.buildState);
			buildLimit = packet.buildLimit;
			limitBreak = packet.limitBreak;
			maxLimitBreakCnt = packet.maxLimitBreakCnt;
			buildValue = packet.buildCount;
		}

		public CharacterStatusBaseParameter buildState = new CharacterStatusBaseParameter();
		public int buildLimit;		// ビルドアップ限界値
		public int limitBreak;		// リミットブレイク回数
		public int buildValue;		// ビルドアップ素材格納値
		public int maxLimitBreakCnt;
	}
}
