/*
 * Turns a received action event packet into client-side action data. FromPacket copies the header
 * ids, converts each replace-skill entry to a ReplaceSkillData, and rebuilds every action result
 * together with its unpacked parameter effects. ActionResultData holds the result for one target;
 * FromPacket leaves its hit-point and sync fields at their defaults.
 */
namespace Briletro
{
	public class ActionData
	{
		/// <summary>
		/// 差し替え前のアクション行為レスポンス
		/// </summary>
		public ActionResponse originalActionResponse;

		/// <summary>
		/// 差し替え後のアクション行為レスポンス
		/// </summary>
		public ActionResponse actionResponse;

		public int attackerId;
		public int subAttackerId;
		public int actionId;
		public int targetId;        //actionResponseからコピー
		public int attackCount;

		public ReplaceSkillData[] replaceSkills;

		public ActionResultData[] results;

		public int actionRevision;
		
		public ActionData()
		{
		}

		public void FromPacket(ActionEvent packet)
		{

			// Both fields start from the same packet value, so the two stay equal until something
			// assigns a new actionResponse.
			originalActionResponse = packet.actionResponse;
			actionResponse = packet.actionResponse;
			attackerId = packet.attackerId;
			subAttackerId = packet.subAttackerId;
			actionId = packet.actionId;
			targetId = packet.targetId;
			attackCount = packet.attackCount;

			// Arrays are sized from the packet's arrays, so an empty packet array gives an empty
			// array here, not null.
			replaceSkills = new ReplaceSkillData[packet.replaceSkills.Length];
			for (int i = 0; i < replaceSkills.Length; i++) {
				ActionReplaceSkillPacket actionReplaceSkill = packet.replaceSkills[i];
				replaceSkills [i] = new ReplaceSkillData (actionReplaceSkill.usedSkillId, actionReplaceSkill.addSkillId);
			}
			
			results = new ActionResultData[packet.actionResults.Length];
			for (int i = 0; i < results.Length; i++) {
				ActionResultPacket i_result = packet.actionResults[i];
				ParameterEffectInfo[] i_effectInfos = new ParameterEffectInfo[i_result.effectInfos.Length];
				for (int j = 0; j < i_effectInfos.Length; j++) {
					ParameterEffectInfoPacket j_effectInfo = i_result.effectInfos[j];
					
					ParameterEffectInfo jj_effectInfo;
					jj_effectInfo = new ParameterEffectInfo();
					// The packed type word splits into three fields: the low 16 bits are the
					// effect type, bits 16–23 are groupId1 and bits 24–31 are groupId2. For
					// example, 0x03020005 gives type 5, groupId1 2 and groupId2 3.
					jj_effectInfo.type = (ParameterEffectType)(j_effectInfo.type & 0xffff);
					jj_effectInfo.groupId1 = (j_effectInfo.type >> 16) & 0xff;
					jj_effectInfo.groupId2 = (j_effectInfo.type >> 24) & 0xff;
					jj_effectInfo.index = j_effectInfo.index;
					jj_effectInfo.value1 = j_effectInfo.value1;
					jj_effectInfo.value2 = j_effectInfo.value2;
					// Any nonzero byte counts as true.
					jj_effectInfo.critical = (j_effectInfo.critical == 0) ? false : true;
					jj_effectInfo.weak = (j_effectInfo.weak == 0) ? false : true;
					
					i_effectInfos[j] = jj_effectInfo;
				}
				
				ActionResultData jj_result = new ActionResultData ();
				jj_result.targetId = i_result.targetId;
				jj_result.effectInfos = i_effectInfos;
				jj_result.chainCount = i_result.chainCount;

				results [i] = jj_result;
			}

			actionRevision = 0;
		}
	}

	public class ActionResultData
	{
		public int targetId;                        //効果を受けるユニットのID
		public int targetHitPointBefore;            //効果が発生する前の受ける側のHP
		public int targetHitPointAfter;             //効果発生後の受ける側のHP

		public bool actionSynced;                   //同期済みフラグ

		public ParameterEffectInfo[] effectInfos;
		public int chainCount;

		public ActionResultData()
		{
		}
	}
}
