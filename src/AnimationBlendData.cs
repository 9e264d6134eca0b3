/*
 * One animation blend entry: the target animation group and its blend time.
 */
namespace Briletro
{
	//
	// アニメーションブレンドデータ
	//
	
	public class AnimationBlendData : IdData
	{
		public int nextAnimGroupId;
		public float blendTime;
	}
}
