namespace Briletro
{
	/// <summary>
	/// Canvas numbers of the menu layers: the menu itself, the model preview in front of it, and
	/// a layer in front of every screen.
	/// </summary>
	public enum UICanvasCamera
	{
		NormalWorld = 8,
		NormalModel = 9,
		FixedNormal = 30,
	}
}
