// Stands in for the missing SkillScriptCommands: the Lua command table a skill script (SkillScriptResource) is given. Each command
// reads its arguments in the order of the SkillScriptPlayer method of the same name (a Vector3 as 3 numbers, a Color as 4, an enum
// as its number) and calls it on the player running the hook (SkillScriptSingleton.instance). The skill's own camera commands are
// named Skill* so that the camera script's commands registered beside them keep their names.
using KeraLua;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The native functions a skill script can call. Each entry pairs a Lua name with a static
	/// function that reads the arguments from the Lua stack, calls the matching SkillScriptPlayer
	/// method and returns how many values it pushed: 0 for commands, 1 for queries.
	/// </summary>
	public static class SkillScriptCommands
	{
		/// <summary>
		/// These names are what scripts call. The camera entries are named SkillCamera* but call
		/// the player's Camera* methods, so a rename on either side breaks the script calls.
		/// </summary>
		public static readonly LuaNativeFunctionEntry[] Commands = new LuaNativeFunctionEntry[] {
			new LuaNativeFunctionEntry("SetEffectRotation", SetEffectRotation),
			new LuaNativeFunctionEntry("SetEffectScale", SetEffectScale),
			new LuaNativeFunctionEntry("GetAttackerNum", GetAttackerNum),
			new LuaNativeFunctionEntry("GetTargetNum", GetTargetNum),
			new LuaNativeFunctionEntry("IsControllingCharacter", IsControllingCharacter),
			new LuaNativeFunctionEntry("IsEnemy", IsEnemy),
			new LuaNativeFunctionEntry("CalcCharactersDistance", CalcCharactersDistance),
			new LuaNativeFunctionEntry("GetGender", GetGender),
			new LuaNativeFunctionEntry("GetWeaponMotionCategoryType", GetWeaponMotionCategoryType),
			new LuaNativeFunctionEntry("SetGlobalPosition", SetGlobalPosition),
			new LuaNativeFunctionEntry("PlayScriptTime", PlayScriptTime),
			new LuaNativeFunctionEntry("SetMapRenderFlag", SetMapRenderFlag),
			new LuaNativeFunctionEntry("SetOneShotKillRenderFlag", SetOneShotKillRenderFlag),
			new LuaNativeFunctionEntry("CharacterSetPosition", CharacterSetPosition),
			new LuaNativeFunctionEntry("CharacterSetPositionForCharaBone", CharacterSetPositionForCharaBone),
			new LuaNativeFunctionEntry("CharacterSetRotation", CharacterSetRotation),
			new LuaNativeFunctionEntry("CharacterMoveNearAttackPosition", CharacterMoveNearAttackPosition),
			new LuaNativeFunctionEntry("CharacterMoveFarAttackPosition", CharacterMoveFarAttackPosition),
			new LuaNativeFunctionEntry("CharacterMoveYAxisDirection", CharacterMoveYAxisDirection),
			new LuaNativeFunctionEntry("CharacterMoveZAxisDirection", CharacterMoveZAxisDirection),
			new LuaNativeFunctionEntry("CharacterStartBackStep", CharacterStartBackStep),
			new LuaNativeFunctionEntry("CharacterLookAtGlobalPosition", CharacterLookAtGlobalPosition),
			new LuaNativeFunctionEntry("CharacterPlayDamage", CharacterPlayDamage),
			new LuaNativeFunctionEntry("CharacterPlayDamageByIndex", CharacterPlayDamageByIndex),
			new LuaNativeFunctionEntry("CharacterPlayDamageContinuous", CharacterPlayDamageContinuous),
			new LuaNativeFunctionEntry("CharacterPlayDamageContinuousByIndex", CharacterPlayDamageContinuousByIndex),
			new LuaNativeFunctionEntry("CharacterPlayMotion", CharacterPlayMotion),
			new LuaNativeFunctionEntry("CharacterOverrideMotion", CharacterOverrideMotion),
			new LuaNativeFunctionEntry("CharacterSetRenderFlag", CharacterSetRenderFlag),
			new LuaNativeFunctionEntry("CharacterSetOneShotKillFlag", CharacterSetOneShotKillFlag),
			new LuaNativeFunctionEntry("CharacterAttachWeapon", CharacterAttachWeapon),
			new LuaNativeFunctionEntry("CharacterWeaponForCharaBoneTrace", CharacterWeaponForCharaBoneTrace),
			new LuaNativeFunctionEntry("CharacterWeaponForCharaBoneDetrace", CharacterWeaponForCharaBoneDetrace),
			new LuaNativeFunctionEntry("EffectPlayForCharaBone", EffectPlayForCharaBone),
			new LuaNativeFunctionEntry("EffectPlayForCharaBoneTrace", EffectPlayForCharaBoneTrace),
			new LuaNativeFunctionEntry("EffectPlayForCharaBoneTraceByName", EffectPlayForCharaBoneTraceByName),
			new LuaNativeFunctionEntry("EffectPlayForPresetPosition", EffectPlayForPresetPosition),
			new LuaNativeFunctionEntry("EffectPlayForGlobalPosition", EffectPlayForGlobalPosition),
			new LuaNativeFunctionEntry("EffectMoveForCharaBone", EffectMoveForCharaBone),
			new LuaNativeFunctionEntry("EffectMoveForPresetPosition", EffectMoveForPresetPosition),
			new LuaNativeFunctionEntry("EffectEnd", EffectEnd),
			new LuaNativeFunctionEntry("SkillCameraSetPosition", SkillCameraSetPosition),
			new LuaNativeFunctionEntry("SkillCameraSetInheritPosition", SkillCameraSetInheritPosition),
			new LuaNativeFunctionEntry("SkillCameraMoveTo", SkillCameraMoveTo),
			new LuaNativeFunctionEntry("SkillCameraMoveToFollow", SkillCameraMoveToFollow),
			new LuaNativeFunctionEntry("SkillCameraMoveToFollowAndMaintain", SkillCameraMoveToFollowAndMaintain),
			new LuaNativeFunctionEntry("SkillCameraToNormal", SkillCameraToNormal),
			new LuaNativeFunctionEntry("SkillCameraPlayShake", SkillCameraPlayShake),
			new LuaNativeFunctionEntry("PlaySE", PlaySE),
			new LuaNativeFunctionEntry("StopSE", StopSE),
			new LuaNativeFunctionEntry("ImageColorTo", ImageColorTo),
		};

		/// <summary>
		/// Read on every call, so each command acts on whichever player
		/// SkillScriptSingleton.instance holds at that moment.
		/// </summary>
		private static SkillScriptPlayer Player { get { return SkillScriptSingleton.instance; } }

		/// <summary>
		/// I, F and B each read one stack slot through LuaHelper.FromStack. The index is the
		/// 1-based Lua argument position, so I(vm, 2) reads the script's second argument.
		/// </summary>
		private static int I(LuaState vm, int index) { int v; LuaHelper.FromStack(vm, out v, index); return v; }
		private static float F(LuaState vm, int index) { float v; LuaHelper.FromStack(vm, out v, index); return v; }
		private static bool B(LuaState vm, int index) { bool v; LuaHelper.FromStack(vm, out v, index); return v; }
		/// <summary>
		/// Reads the slot through the Lua API's ToString, not LuaHelper.
		/// </summary>
		private static string S(LuaState vm, int index) { return vm.Lua.ToString(index); }
		/// <summary>
		/// Reads three consecutive slots as x, y and z. V(vm, 5) takes arguments 5, 6 and 7, so the
		/// next argument after it is number 8.
		/// </summary>
		private static Vector3 V(LuaState vm, int index) { return new Vector3(F(vm, index), F(vm, index + 1), F(vm, index + 2)); }

		/// <summary>
		/// Commands that change state push nothing and return 0. Here the rotation is the first
		/// three arguments.
		/// </summary>
		private static int SetEffectRotation(LuaState vm) { Player.SetEffectRotation(V(vm, 1)); return 0; }
		private static int SetEffectScale(LuaState vm) { Player.SetEffectScale(F(vm, 1)); return 0; }
		/// <summary>
		/// Queries push one value and return 1, so the script gets it as the call's result.
		/// </summary>
		private static int GetAttackerNum(LuaState vm) { LuaHelper.Push(vm, Player.GetAttackerNum()); return 1; }
		private static int GetTargetNum(LuaState vm) { LuaHelper.Push(vm, Player.GetTargetNum()); return 1; }
		/// <summary>
		/// Pushed with PushBoolean, so the script receives a Lua boolean rather than a number.
		/// </summary>
		private static int IsControllingCharacter(LuaState vm) { vm.Lua.PushBoolean(Player.IsControllingCharacter(I(vm, 1))); return 1; }
		private static int IsEnemy(LuaState vm) { vm.Lua.PushBoolean(Player.IsEnemy(I(vm, 1))); return 1; }
		/// <summary>
		/// The distance is pushed as a Lua number, while the counts above go through
		/// LuaHelper.Push.
		/// </summary>
		private static int CalcCharactersDistance(LuaState vm) { vm.Lua.PushNumber(Player.CalcCharactersDistance(I(vm, 1), I(vm, 2))); return 1; }
		/// <summary>
		/// The gender is cast to int before the push, so scripts compare it against the enum's
		/// number.
		/// </summary>
		private static int GetGender(LuaState vm) { LuaHelper.Push(vm, (int)Player.GetGender(I(vm, 1))); return 1; }
		private static int GetWeaponMotionCategoryType(LuaState vm) { LuaHelper.Push(vm, Player.GetWeaponMotionCategoryType(I(vm, 1))); return 1; }
		/// <summary>
		/// Enum arguments arrive as numbers and are cast without a range check. A number outside
		/// SkillGlobalPosition is passed on unchanged, as C# casts allow.
		/// </summary>
		private static int SetGlobalPosition(LuaState vm) { Player.SetGlobalPosition((SkillGlobalPosition)I(vm, 1), I(vm, 2)); return 0; }
		private static int PlayScriptTime(LuaState vm) { Player.PlayScriptTime(F(vm, 1)); return 0; }
		private static int SetMapRenderFlag(LuaState vm) { Player.SetMapRenderFlag(F(vm, 1), B(vm, 2)); return 0; }
		private static int SetOneShotKillRenderFlag(LuaState vm) { Player.SetOneShotKillRenderFlag(F(vm, 1), B(vm, 2)); return 0; }
		/// <summary>
		/// Layout: a number, a character index, then the position in arguments 3 to 5, five
		/// arguments in all, e.g. CharacterSetPosition(0.5, 1, 0, 0, 2).
		/// </summary>
		private static int CharacterSetPosition(LuaState vm) { Player.CharacterSetPosition(F(vm, 1), I(vm, 2), V(vm, 3)); return 0; }
		/// <summary>
		/// Two indices and a SkillBoneId number come before the vector, which fills arguments 5 to
		/// 7, seven arguments in all.
		/// </summary>
		private static int CharacterSetPositionForCharaBone(LuaState vm) { Player.CharacterSetPositionForCharaBone(F(vm, 1), I(vm, 2), I(vm, 3), (SkillBoneId)I(vm, 4), V(vm, 5)); return 0; }
		private static int CharacterSetRotation(LuaState vm) { Player.CharacterSetRotation(F(vm, 1), I(vm, 2), F(vm, 3)); return 0; }
		private static int CharacterMoveNearAttackPosition(LuaState vm) { Player.CharacterMoveNearAttackPosition(F(vm, 1), I(vm, 2), I(vm, 3)); return 0; }
		private static int CharacterMoveFarAttackPosition(LuaState vm) { Player.CharacterMoveFarAttackPosition(F(vm, 1), I(vm, 2), I(vm, 3)); return 0; }
		/// <summary>
		/// The sixth argument here is a boolean, while the Z-axis version below reads a number in
		/// the same place.
		/// </summary>
		private static int CharacterMoveYAxisDirection(LuaState vm) { Player.CharacterMoveYAxisDirection(F(vm, 1), I(vm, 2), F(vm, 3), F(vm, 4), F(vm, 5), B(vm, 6)); return 0; }
		private static int CharacterMoveZAxisDirection(LuaState vm) { Player.CharacterMoveZAxisDirection(F(vm, 1), I(vm, 2), F(vm, 3), F(vm, 4), F(vm, 5), F(vm, 6)); return 0; }
		private static int CharacterStartBackStep(LuaState vm) { Player.CharacterStartBackStep(F(vm, 1), I(vm, 2)); return 0; }
		private static int CharacterLookAtGlobalPosition(LuaState vm) { Player.CharacterLookAtGlobalPosition(F(vm, 1), I(vm, 2), F(vm, 3)); return 0; }
		/// <summary>
		/// The ByIndex and Continuous variants each add one integer after the character index, and
		/// ContinuousByIndex adds two.
		/// </summary>
		private static int CharacterPlayDamage(LuaState vm) { Player.CharacterPlayDamage(F(vm, 1), I(vm, 2)); return 0; }
		private static int CharacterPlayDamageByIndex(LuaState vm) { Player.CharacterPlayDamageByIndex(F(vm, 1), I(vm, 2), I(vm, 3)); return 0; }
		private static int CharacterPlayDamageContinuous(LuaState vm) { Player.CharacterPlayDamageContinuous(F(vm, 1), I(vm, 2), I(vm, 3)); return 0; }
		private static int CharacterPlayDamageContinuousByIndex(LuaState vm) { Player.CharacterPlayDamageContinuousByIndex(F(vm, 1), I(vm, 2), I(vm, 3), I(vm, 4)); return 0; }
		/// <summary>
		/// The third argument is a SkillMotionState number, followed by an integer at 4.
		/// CharacterOverrideMotion uses the same layout.
		/// </summary>
		private static int CharacterPlayMotion(LuaState vm) { Player.CharacterPlayMotion(F(vm, 1), I(vm, 2), (SkillMotionState)I(vm, 3), I(vm, 4)); return 0; }
		private static int CharacterOverrideMotion(LuaState vm) { Player.CharacterOverrideMotion(F(vm, 1), I(vm, 2), (SkillMotionState)I(vm, 3), I(vm, 4)); return 0; }
		private static int CharacterSetRenderFlag(LuaState vm) { Player.CharacterSetRenderFlag(F(vm, 1), I(vm, 2), B(vm, 3)); return 0; }
		private static int CharacterSetOneShotKillFlag(LuaState vm) { Player.CharacterSetOneShotKillFlag(F(vm, 1), I(vm, 2), B(vm, 3)); return 0; }
		private static int CharacterAttachWeapon(LuaState vm) { Player.CharacterAttachWeapon(F(vm, 1), I(vm, 2), I(vm, 3), B(vm, 4)); return 0; }
		/// <summary>
		/// Takes two bone numbers, at arguments 3 and 4, after the character index.
		/// </summary>
		private static int CharacterWeaponForCharaBoneTrace(LuaState vm) { Player.CharacterWeaponForCharaBoneTrace(F(vm, 1), I(vm, 2), (SkillBoneId)I(vm, 3), (SkillBoneId)I(vm, 4)); return 0; }
		private static int CharacterWeaponForCharaBoneDetrace(LuaState vm) { Player.CharacterWeaponForCharaBoneDetrace(F(vm, 1), I(vm, 2), (SkillBoneId)I(vm, 3)); return 0; }
		/// <summary>
		/// Eight arguments: a number, an effect name string, an integer, a bone number, the vector
		/// at 5 to 7 and an integer at 8. The Trace variant below uses the same layout.
		/// </summary>
		private static int EffectPlayForCharaBone(LuaState vm) { Player.EffectPlayForCharaBone(F(vm, 1), S(vm, 2), I(vm, 3), (SkillBoneId)I(vm, 4), V(vm, 5), I(vm, 8)); return 0; }
		private static int EffectPlayForCharaBoneTrace(LuaState vm) { Player.EffectPlayForCharaBoneTrace(F(vm, 1), S(vm, 2), I(vm, 3), (SkillBoneId)I(vm, 4), V(vm, 5), I(vm, 8)); return 0; }
		/// <summary>
		/// Argument 4 is read as a bone name string instead of a SkillBoneId number.
		/// </summary>
		private static int EffectPlayForCharaBoneTraceByName(LuaState vm) { Player.EffectPlayForCharaBoneTraceByName(F(vm, 1), S(vm, 2), I(vm, 3), S(vm, 4), V(vm, 5), I(vm, 8)); return 0; }
		private static int EffectPlayForPresetPosition(LuaState vm) { Player.EffectPlayForPresetPosition(F(vm, 1), S(vm, 2), (SkillEffectArea)I(vm, 3), I(vm, 4)); return 0; }
		private static int EffectPlayForGlobalPosition(LuaState vm) { Player.EffectPlayForGlobalPosition(F(vm, 1), S(vm, 2), I(vm, 3)); return 0; }
		/// <summary>
		/// Same slots as EffectPlayForCharaBone, except that argument 2 is an integer rather than a
		/// string and argument 8 is read as a number.
		/// </summary>
		private static int EffectMoveForCharaBone(LuaState vm) { Player.EffectMoveForCharaBone(F(vm, 1), I(vm, 2), I(vm, 3), (SkillBoneId)I(vm, 4), V(vm, 5), F(vm, 8)); return 0; }
		private static int EffectMoveForPresetPosition(LuaState vm) { Player.EffectMoveForPresetPosition(F(vm, 1), I(vm, 2), (SkillEffectArea)I(vm, 3), F(vm, 4)); return 0; }
		private static int EffectEnd(LuaState vm) { Player.EffectEnd(F(vm, 1), I(vm, 2)); return 0; }
		/// <summary>
		/// Two anchors, each an index, a bone number and an offset: the first at 2, 3 and 4 to 6,
		/// the second at 7, 8 and 9 to 11, eleven arguments in all.
		/// </summary>
		private static int SkillCameraSetPosition(LuaState vm) { Player.CameraSetPosition(F(vm, 1), I(vm, 2), (SkillBoneId)I(vm, 3), V(vm, 4), I(vm, 7), (SkillBoneId)I(vm, 8), V(vm, 9)); return 0; }
		private static int SkillCameraSetInheritPosition(LuaState vm) { Player.CameraSetInheritPosition(F(vm, 1)); return 0; }
		/// <summary>
		/// The same two anchors as SkillCameraSetPosition, then a number at 12 and an EaseType
		/// number at 13, thirteen arguments in all.
		/// </summary>
		private static int SkillCameraMoveTo(LuaState vm) { Player.CameraMoveTo(F(vm, 1), I(vm, 2), (SkillBoneId)I(vm, 3), V(vm, 4), I(vm, 7), (SkillBoneId)I(vm, 8), V(vm, 9), F(vm, 12), (EaseType)I(vm, 13)); return 0; }
		/// <summary>
		/// The follow variants drop the bone numbers: an index at 2, a vector at 3 to 5, an index
		/// at 6, a vector at 7 to 9, a number at 10 and the EaseType at 11.
		/// </summary>
		private static int SkillCameraMoveToFollow(LuaState vm) { Player.CameraMoveToFollow(F(vm, 1), I(vm, 2), V(vm, 3), I(vm, 6), V(vm, 7), F(vm, 10), (EaseType)I(vm, 11)); return 0; }
		private static int SkillCameraMoveToFollowAndMaintain(LuaState vm) { Player.CameraMoveToFollowAndMaintain(F(vm, 1), I(vm, 2), V(vm, 3), I(vm, 6), V(vm, 7), F(vm, 10), (EaseType)I(vm, 11)); return 0; }
		private static int SkillCameraToNormal(LuaState vm) { Player.CameraToNormal(F(vm, 1), B(vm, 2)); return 0; }
		/// <summary>
		/// Six numbers followed by two booleans, eight arguments in all.
		/// </summary>
		private static int SkillCameraPlayShake(LuaState vm) { Player.CameraPlayShake(F(vm, 1), F(vm, 2), F(vm, 3), F(vm, 4), F(vm, 5), F(vm, 6), B(vm, 7), B(vm, 8)); return 0; }
		private static int PlaySE(LuaState vm) { Player.PlaySE(F(vm, 1), I(vm, 2), I(vm, 3)); return 0; }
		private static int StopSE(LuaState vm) { Player.StopSE(F(vm, 1), I(vm, 2)); return 0; }
		/// <summary>
		/// The color is built from arguments 3 to 6 in the order red, green, blue, alpha of Unity's
		/// Color constructor, then an integer at 7.
		/// </summary>
		private static int ImageColorTo(LuaState vm) { Player.ImageColorTo(F(vm, 1), F(vm, 2), new Color(F(vm, 3), F(vm, 4), F(vm, 5), F(vm, 6)), I(vm, 7)); return 0; }
	}
}
