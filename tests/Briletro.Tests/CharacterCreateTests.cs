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

	static string Page(CharacterCreateMain create)
	{
		var machine = Field(create, "_stateMachine");
		return machine.GetType().GetMethod("GetCurrentState").Invoke(machine, null).GetType().Name;
	}

	// Each click as the button's pointer-up hands it on; frames until the page is still.
	static void Click(LegacyUIButton button)
	{
		button.pointerUpInside(button, null);
		for (int i = 0; i < 20; i++) EngineLoop.Step(1f / 30);
	}

	[Fact]
	public void CreationFromGameMainBuildsTheScreenAndTurnsThePagesOfTheChoices()
	{
		var main = NewGameMain();
		var setState = typeof(GameMain).GetMethod("SetState", BindingFlags.NonPublic | BindingFlags.Instance);
		setState.Invoke(main, new[] { System.Enum.Parse(setState.GetParameters()[0].ParameterType, "CharacterCreate") });
		var create = (CharacterCreateMain)Field(main, "characterCreate");
		for (int i = 0; i < 200 && Page(create) != "StateGender"; i++) EngineLoop.Step(1f / 30);
		var ui = (CharacterCreateMenuUI)Field(create, "_menuUI");
		var right = ui._pageControl.buttons[1];
		Click(right);
		Assert.Equal("StateGender", Page(create));	// no gender chosen: the page stays
		Click(ui._genderWindow.buttons[1]);
		Click(right);
		Click(ui._presetWindow.buttons[0]);
		Click(right);
		Click(ui._modeSelectWindow.buttons[0]);
		var pages = new System.Collections.Generic.List<string>();
		for (int i = 0; i < 8; i++) { Click(right); pages.Add(Page(create)); }
		Object.DestroyImmediate(main.gameObject);

		Assert.Equal(GenderType.Female, ((HumanAvatarData)Field(create, "_currentAvatarData")).gender);
		Assert.Equal(new[] { "StateAge", "StateFace", "StatePage", "StatePage", "StatePage", "StatePage", "StateVoice", "StatePage" }, pages);
		Assert.True(ui._nameWindow.gameObject.activeSelf);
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
