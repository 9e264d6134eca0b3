namespace Briletro
{
	/// <summary>
	/// トリガー範囲の形状
	/// </summary>
	public enum TriggerVolumeType
	{
		/// <summary> 立方体 </summary>
		Cube = 0,
		/// <summary> 球 </summary>
		Sphere = 1,
		/// <summary> 円柱 </summary>
		Cylinder = 2,
		/// <summary> Y軸回転のみの立方体 </summary>
		CubeAxisY = 100,
		/// <summary> カプセル </summary>
		Capsule = 101,
	}
}
