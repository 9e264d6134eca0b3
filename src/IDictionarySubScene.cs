namespace Briletro
{
	/// <summary>
	/// A scene run by DictionarySelectMain; ForceRelease asks it to stop and answers whether it
	/// agreed.
	/// </summary>
	public interface IDictionarySubScene
	{
		void Start(FieldContext fieldContext, CharacterManager characterManager, CharacterLoader characterLoader, MasterDatas masterDatas, SaveData saveData, LegacyUICreator uiCreator);
		void Update();
		bool IsFinished();
		void Destroy();
		bool ForceRelease();
	}
}
