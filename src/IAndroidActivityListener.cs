using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Android の Activity の結果を受け取るリスナー
	/// </summary>
	public interface IAndroidActivityListener
	{
		bool OnActivityResult(int requestCode, int resultCode, AndroidJavaObject data);
	}
}
