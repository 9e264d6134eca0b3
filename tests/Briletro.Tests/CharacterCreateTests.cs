using System.IO;
using System.Reflection;
using Briletro;
using Briletro.Tests;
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
		Assert.Equal(new[] { "StateAge", "StateFace", "StatePage", "StatePage", "StatePage", "StatePage", "StateVoice", "StateNameInput" }, pages);
		Assert.True(ui._nameWindow.gameObject.activeSelf);
	}

	// Jobs 6 and 7 as the player goes from the title: choices, a typed name (an empty one is refused: no confirm alert),
	// the alert's Yes; the character registered with the server is found by the check and leads in the field.
	[Fact]
	public void CreationRegistersTheNamedCharacterWhichEntersTheFieldAsLeader()
	{
		GameMain main = Play.SignIn("13800000002", "CharacterCreate");
		var create = (CharacterCreateMain)Play.Get(main, "characterCreate");
		Play.Until(main, () => Page(create) == "StateGender");
		Play.Frames(20);
		var ui = (CharacterCreateMenuUI)Field(create, "_menuUI");
		LegacyUIButton right = ui._pageControl.buttons[1];
		foreach (var button in new[] { ui._genderWindow.buttons[1], right, ui._presetWindow.buttons[0], right, ui._modeSelectWindow.buttons[0], right, right, right, right, right, right, right, right }) {
			Play.Click(button.gameObject);
			Play.Frames(20);
		}
		Play.Keys("");
		Play.Frames(10);
		bool refused = !ui._alert.gameObject.activeSelf && Page(create) == "StateNameInput";
		Play.Keys("Mio");
		Play.Frames(10);
		Play.Click(ui._alert.transform.GetChild(0).GetChild(2).gameObject);	// the alert's labels: title, No, Yes
		FieldMain field = null;
		Play.Until(main, () => (field = Play.Get(main, "field") as FieldMain) != null && field.GetState() == FieldState.WalkNormal, 1500);
		GameServer.World.Character registered = GameServer.Server.World.FindCharacter("norvelinpf_13800000002");
		Character leader = field.GetLeaderCharacter();
		Play.Stop(main);

		Assert.True(refused);
		Assert.Equal("Mio", registered.name);
		Assert.Equal(registered.objectId, leader.NetworkId);
		Assert.Equal("Mio", field.saveData.GetPlayer().name);
	}

	// Job 6 from the title: the female preset chosen gives the avatar and the edited model the values it holds (system/
	// character_preset.txt); on the detail page the hair colour's sliders open at the hair's colour with their labels, and the
	// value slider, dragged by its thumb, sets the hair's colour; the restore button puts it back.
	[Fact]
	public void PresetGivesItsValuesAndAColourSliderSetsTheHairColour()
	{
		GameMain main = Play.SignIn("13800000002", "CharacterCreate");
		var create = (CharacterCreateMain)Play.Get(main, "characterCreate");
		Play.Until(main, () => Page(create) == "StateGender");
		Play.Frames(20);
		var ui = (CharacterCreateMenuUI)Field(create, "_menuUI");
		HumanAvatarData preset = ((HumanAvatarData[])Field(create, "_femaleAvatarDatas"))[2];
		var held = (preset.faceId, preset.hairId, preset.age, preset.height, (Color)preset.hairColor, (Color)preset.skinColor);
		LegacyUIButton right = ui._pageControl.buttons[1];
		foreach (var button in new[] { ui._genderWindow.buttons[1], right, ui._presetWindow.buttons[2], right, ui._modeSelectWindow.buttons[0], right, right, right, right, ui._detailWindow.buttons[0] }) {
			Play.Click(button.gameObject);
			Play.Frames(20);
		}
		var avatar = (HumanAvatarData)Field(create, "_currentAvatarData");
		var model = (CharacterCreateModel)Play.Get(Field(create, "_editModel"), "baseModel");
		var applied = (avatar.faceId, avatar.hairId, avatar.age, avatar.height, (Color)avatar.hairColor, (Color)avatar.skinColor);
		Color before = model.GetHairColor();
		LegacyUICharacterCreateSlider[] sliders = ui._hairColorWindow.sliders;
		ColorExtension.GetHSV(ref before, out Color beforeHsv);
		var opened = (sliders[2].slider.GetValue(), sliders[3].slider.GetValue(), ((CustomText)Play.Get(sliders[0], "_label")).text);
		var thumb = ((Component)Play.Get(sliders[2].slider, "_targetImage")).gameObject;
		Play.Drag(thumb, GameObject.Find("UICamera").GetComponent<Camera>().WorldToScreenPoint(thumb.transform.position), new Vector2(20, 0), 2);
		ColorExtension.SetHSV(sliders[0].slider.GetValue() / 360, sliders[1].slider.GetValue() / 360, sliders[2].slider.GetValue() / 360, out Color expected);
		Color after = model.GetHairColor();
		Play.Click(ui._restoreButton.gameObject);
		Color restored = model.GetHairColor();
		Play.Stop(main);

		Assert.Equal(held, applied);
		Assert.Equal((preset.faceId, true, preset.age), (model.GetFace(), before == (Color)preset.hairColor, model.custom.GetAge()));
		Assert.Equal((beforeHsv.b * 360, before.a * 360, "色相"), opened);
		Assert.NotEqual(before, after);
		Assert.Equal((expected.r, expected.g, expected.b), (after.r, after.g, after.b));
		Assert.True(restored == before);
	}

	// Job 5: a setting changed before creation (at the character check) is in the save data's config file once GameMain
	// has passed the settings scene to creation.
	[Fact]
	public void SettingsMadeBeforeCreationAreKeptInTheSaveData()
	{
		GameMain main = Play.SignIn("13800000002", "CharacterCreatedCheck");
		bool duel = !GlobalData.saveData.configData.IsDuelEnable();
		GlobalData.saveData.configData.SetDuelEnable(duel);
		Play.Until(main, () => Play.Get(main, "state").ToString() == "CharacterCreate");
		var saved = new ConfigData();
		saved.LoadBinary(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "config.dat")));
		Play.Stop(main);
		Assert.Equal(duel, saved.IsDuelEnable());
	}

	// Job 12: the Beautician's script opens the beauty salon on the leader; a face chosen and confirmed is sent, the server
	// keeps it and the field walks again with the leader's new look and old name.
	[Fact]
	public void BeautySalonFromTheFieldKeepsTheNewLook()
	{
		FieldMain field = Play.ToField(out GameMain main);
		Play.Walk('d', 60);
		Play.Click(GameObject.Find("FieldTouchPanel"));
		CharacterCreateMain create = null;
		Play.Until(main, () => (create = field.sceneList.characterCreate) != null && Page(create) == "StateModeSelect");
		Play.Frames(20);
		var ui = (CharacterCreateMenuUI)Field(create, "_menuUI");
		LegacyUIButton left = ui._pageControl.buttons[0], right = ui._pageControl.buttons[1];
		var face = ((LegacyUIScrollButtons)Field(create, "_maleFaceWindow")).buttons[1];	// male faces 1, 6, 9: face 6
		var hair = ((LegacyUIScrollButtons)Field(create, "_maleHairWindow")).buttons[1];	// hair 4
		// the detail page's hair colour, its swatches (Exchange) and the fifth; on the last page its right arrow is gone, left and right come back to it
		foreach (var button in new[] { ui._modeSelectWindow.buttons[0], right, right, face, right, hair, right, ui._detailWindow.buttons[0], ui._exchangeButton,
			ui._simpleHairColorWindow.buttons[4], right, right, right, right, right, left, right, ui._finalConfirmWindow }) {
			Play.Click(button.gameObject);
			Play.Frames(20);
		}
		Play.Click(ui._alert.transform.GetChild(0).GetChild(2).gameObject);
		Play.Until(main, () => field.sceneList.characterCreate == null && field.GetState() == FieldState.WalkNormal && GameServer.Server.World.FindCharacter("norvelinpf_13800000001").look != null);
		var look = GameServer.Server.World.FindCharacter("norvelinpf_13800000001").look;
		CharacterData player = field.saveData.GetPlayer();
		Play.Stop(main);
		Assert.Equal(new object[] { 6, 4 }, ((object[])look.Parameters[26])[0..2]);	// HumanAvatarPacket's body parts: face, hair
		Assert.Equal((6, 4, "Rika"), (player.humanAvatar.faceId, player.humanAvatar.hairId, player.name));
		Assert.Equal(new Color32(230, 230, 235, 255), player.humanAvatar.hairColor);	// the swatch (0.90, 0.90, 0.92)
	}

	// Job 12: the Dresser's script opens the dresser with the bag's dresser equipment (铁剑); chosen, decided and confirmed,
	// it leaves the bag for the dresser (client and server) and the result's OK closes back to the field.
	[Fact]
	public void DresserFromItsNpcMovesTheChosenEquipmentIntoTheDresser()
	{
		FieldMain field = ToDresserWith(out GameMain main, 0);
		var c = GameServer.Server.World.FindCharacter("norvelinpf_13800000001");
		int inServerBag = GameServer.Server.BagOf(c).items.FindAll(i => i.id == 200001).Count;
		int inClientBag = field.userData.inventory.bag.CheckExistCountByMstId(200001);
		Play.Stop(main);
		Assert.Equal(1, inServerBag);	// of the two 铁剑 (the second for the blacksmith's limit break)
		Assert.Equal(1, inClientBag);
	}

	// Job 12 on: the dresser takes the costume (布衣); the status menu's avatar page (服装, flag 9) lists it from the
	// dresser on the top slot and 装备 wears it: the leader's avatar equipment on the client and the server.
	[Fact]
	public void CostumeFromTheDresserIsWornFromTheAvatarPage()
	{
		FieldMain field = ToDresserWith(out GameMain main, 1);
		Play.StatusMenu(main, field);
		Play.ClickText("服装");
		Play.Frames(10);
		Play.Click(GameObject.Find("UIEquipPartsMenu").transform.GetChild(3).GetChild(2).gameObject);	// the top slot
		Play.UntilStatusMenuReady(main, field);
		Play.Click(GameObject.Find("EquipTabWindow").transform.GetChild(3).GetChild(2).gameObject);	// 装备
		Play.Until(main, () => GameServer.Server.World.FindCharacter("norvelinpf_13800000001").avatarEquips[3] != 0);	// the server keeps it
		long worn = field.saveData.GetCharacterStatus(field.saveData.GetPlayer().id).avatarData.itemUniqueIds[3];
		long serverWorn = GameServer.Server.World.FindCharacter("norvelinpf_13800000001").avatarEquips[3];
		Play.Stop(main);
		Assert.Equal(8, worn);	// 布衣's unique id: its place in the world's bag
		Assert.Equal(8, serverWorn);
	}

	// To the field, the Dresser NPC's tap, then the dresser list's row chosen, decided and confirmed, back to the field.
	static FieldMain ToDresserWith(out GameMain main, int row)
	{
		FieldMain field = Play.ToField(out main);
		GameMain game = main;
		Play.Walk('a', 60);
		Play.Click(GameObject.Find("FieldTouchPanel"));
		Play.Until(game, () => GameObject.Find("ItemList") != null, 60);
		Play.Frames(10);
		Play.ClickRow(row);
		Play.ClickText("选择决定");
		Play.Frames(10);
		ClickPopup("是");
		Play.Frames(30);
		ClickPopup("OK");
		Play.Until(game, () => field.GetState() == FieldState.WalkNormal, 60);
		return field;
	}

	// A popup window's button: the button object two before its label.
	static void ClickPopup(string label)
	{
		foreach (var t in Object.FindObjectsOfType<UnityEngine.UI.Text>())
			if (t.text == label && t.gameObject.activeInHierarchy) { Play.Click(t.transform.parent.GetChild(t.transform.GetSiblingIndex() - 2).gameObject); return; }
		throw new System.ArgumentException("no popup button " + label);
	}
}
