using System.Reflection;
using Briletro;
using Xunit;

public class CharacterCreateTests
{
	static object Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	[Fact]
	public void CreationStartedAsGameMainStartsItEntersLoading()
	{
		var saveData = new SaveData();
		var create = new CharacterCreateMain();
		create.Start(CharacterCreateType.Default, true, new LegacyUICanvasAutorotation(), MapManager.GetInstance(), null, null, false, new MasterDatas(),
			saveData, null, new Message(), null);

		var machine = Field(create, "_stateMachine");
		var state = machine.GetType().GetMethod("GetCurrentState").Invoke(machine, null);
		Assert.Equal("StateLoad", state.GetType().Name);
		Assert.False(create.IsFinished());
		Assert.Equal(CharacterCreateType.Default, create.GetBootType());
	}

	[Fact]
	public void BeautySalonEditsTheExistingCharacter()
	{
		var create = new CharacterCreateMain();
		create.Start(CharacterCreateType.BeautySalonForPlayer, false, new LegacyUICanvasAutorotation(), MapManager.GetInstance(), null, null, true, new MasterDatas(),
			new SaveData(), null, new Message(), null);
		var method = typeof(CharacterCreateMain).GetMethod("GetCreatingCharacterData", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.NotNull(method.Invoke(create, null));
	}
}
