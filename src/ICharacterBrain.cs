namespace Briletro
{
	// キャラクターの自律行動 (Character が毎フレーム Update を呼ぶ)
	public interface ICharacterBrain
	{
		void Update(float deltaTime);
	}
}
