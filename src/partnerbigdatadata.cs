/*
 * A record with a group id and question-id and answer arrays that start null; nothing here fills
 * them.
 */
using UnityEngine;

namespace Briletro
{
public class PartnerBigdataData : IdData
{
	public ushort groupId = 0;
	public ushort[] questionIds = null;
	public byte[] answers = null;
}

}
