/*
 * Holds received records for NPC player characters and finds them by slot index and gender. The
 * constructor fixes the expected slot count and fills npcPcIndexes with 0 to count-1. IsReady is
 * true once at least that many records have arrived.
 */
using System.Collections.Generic;

namespace Briletro {

public class NpcPcList
{
	public byte[] npcPcIndexes;
	private List<NpcPcEvent> _npcPcList;

	public NpcPcList(int count)
	{
		this._npcPcList = new List<NpcPcEvent>();

		this.npcPcIndexes = new byte[count];
		for(int i = 0; i < this.npcPcIndexes.Length; i++){
			this.npcPcIndexes[i] = (byte) i;
		}
	}

	public void Add(NpcPcEvent packet)
	{
		if( packet.avatarType==EntrantAvatarType.Human && string.IsNullOrEmpty(packet.Name) ) {
			// 名前のないキャラクタ情報はPresetアバターで表示する
			packet.avatarType = EntrantAvatarType.Preset;
		}
		this._npcPcList.Add(packet);
	}

	public void Clear()
	{
		this._npcPcList.Clear();
	}

	public bool IsReady()
	{
		return this._npcPcList.Count >= this.npcPcIndexes.Length;
	}

	/// <summary>
	/// Records are keyed by slot*2 + gender, so slot 3 with gender value 1 looks for NpcIndex 7.
	/// The first matching record decides: a record that is not Human ends the search with false and
	/// null outputs.
	/// </summary>
	public bool TryGetNpcPc(int npcPcIndex, GenderType gender, out HumanAvatarData humanAvatar, out string name)
	{
		int npcIndex = npcPcIndex * 2 + (int)gender;
		for(int i = 0, max = this._npcPcList.Count; i < max; i++){
			NpcPcEvent packet = this._npcPcList[i];
			if(packet.NpcIndex == npcIndex){
				if(packet.avatarType == EntrantAvatarType.Human){
					HumanAvatarData avatar = new HumanAvatarData();
					avatar.FromPacket(packet.humanAvatar);
					humanAvatar = avatar;
					name = packet.Name;
					return true;
				}else{
					break;
				}
			}
		}

		humanAvatar = null;
		name = null;
		return false;
	}

	/// <summary>
	/// Picks one record at random. An empty list or a pick that is not Human gives an empty string,
	/// without trying another record.
	/// </summary>
	public string GetRandomNpcPcName()
	{
		if(this._npcPcList.Count > 0){
			var packet = this._npcPcList[UnityEngine.Random.Range(0, this._npcPcList.Count)];
			if(packet.avatarType == EntrantAvatarType.Human){
				return packet.Name;
			}
		}

		return string.Empty;
	}
}

}
