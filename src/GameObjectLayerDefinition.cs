namespace Briletro
{
	/// <summary>
	/// GameObject のレイヤー番号 (14 はフィールド、15 はカジノのルーレット台)
	/// </summary>
	public enum GameObjectLayerDefinition
	{
		BallAndNumber = 15,
	}
}
