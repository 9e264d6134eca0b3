using System.Reflection;
using Briletro;
using UnityEngine;
using Xunit;

[Collection("GameMain")]
public class CharacterCreateTests
{
	static object Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	// GameMain made as the player makes it: its Awake sets up the canvas, UI and game data.
	static GameMain NewGameMain()
	{
		return new GameObject("GameMain").AddComponent<GameMain>();
	}

	[Fact]
	public void CreationStartedAsGameMainStartsItEntersLoading()
	{
		var main = NewGameMain();
		var setState = typeof(GameMain).GetMethod("SetState", BindingFlags.NonPublic | BindingFlags.Instance);
		setState.Invoke(main, new[] { System.Enum.Parse(setState.GetParameters()[0].ParameterType, "CharacterCreate") });
		var create = (CharacterCreateMain)Field(main, "characterCreate");
		Object.DestroyImmediate(main.gameObject);

		var machine = Field(create, "_stateMachine");
		var state = machine.GetType().GetMethod("GetCurrentState").Invoke(machine, null);
		Assert.Equal("StateLoad", state.GetType().Name);
		Assert.False(create.IsFinished());
		Assert.Equal(CharacterCreateType.Default, create.GetBootType());
	}

	[Fact]
	public void BeautySalonEditsTheExistingCharacter()
	{
		var main = NewGameMain();
		var uiCreator = (LegacyUICreator)Field(main, "uiCreator");
		// As the field starts it: resources inherited, the field's loading screen handed over.
		var loading = new UILoadingScreen(UICanvasManager.getInstance().getCanvas((int)UICanvasManager.CANVAS.FULL_SCREEN_FRONT), new Message(), new MasterDatas(), new SaveData(), uiCreator);
		loading.setSuspendImmediately();
		UIGlobal.uiManager.instantiateAndAdd(loading);
		var create = new CharacterCreateMain();
		create.Start(CharacterCreateType.BeautySalonForPlayer, false, (LegacyUICanvasAutorotation)Field(main, "mainCanvasOrientation"), MapManager.GetInstance(), null, loading, true, new MasterDatas(),
			new SaveData(), null, new Message(), uiCreator);
		Object.DestroyImmediate(main.gameObject);
		var method = typeof(CharacterCreateMain).GetMethod("GetCreatingCharacterData", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.NotNull(method.Invoke(create, null));
	}
}
