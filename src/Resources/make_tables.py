#!/usr/bin/env python3
"""Builds the binary tables of src/Resources from their text sources beside them.
Layout (as ByteArrayInputStream reads it, little-endian): int signature, int version (1), int count,
then per record int id and a string (7-bit varint byte length + bytes).
  config/*.txt   -> *.bytes  (platform config table: id, UTF-8 text)
  messages/*/*.txt -> *.msg  (message table: id, UTF-16LE text)
Source lines: id<TAB>text ('#' starts a comment line; '\\n' in text is a line break).
  master/*.txt   -> *.bin    (avatar tables character creation reads, newest version of each loader;
                              one record a line, columns by tabs, in the order its loader reads them)
  system/character_preset.txt -> .bin (preset avatars, MasterPresetCharacterData v2, same row format)
  animations/anim_group.txt -> .bytes (animation groups, AnimationGroupList v1: id, next id, loop, clip names)
  models/player/*/bone_data.txt -> .bytes (HumanBoneData: count, then bone name and min/max scales; no header)
Run: python3 src/Resources/make_tables.py"""
import os, struct, glob

HERE = os.path.dirname(os.path.abspath(__file__))

def varint(n):
	out = bytearray()
	while True:
		b = n & 0x7f
		n >>= 7
		if n:
			out.append(b | 0x80)
		else:
			out.append(b)
			return bytes(out)

def records(path):
	for line in open(path, encoding="utf-8"):
		line = line.rstrip("\n")
		if not line or line.startswith("#"):
			continue
		key, text = line.split("\t", 1)
		yield int(key), text.replace("\\n", "\n")

def write(src, dst, encoding):
	recs = sorted(records(src))
	data = bytearray(struct.pack("<iii", 0, 1, len(recs)))
	for key, text in recs:
		raw = text.encode(encoding)
		data += struct.pack("<i", key) + varint(len(raw)) + raw
	open(dst, "wb").write(data)

# Column kinds: i int, b byte, h short, f float, s UTF-8 string, l byte count then ints (comma list), p byte count then
# int pairs (comma list of a:b),
# a signed bytes, c unsigned bytes (comma lists with no count; c is a colour r,g,b,a), n ints (comma list, no count),
# u UTF-16LE string.
def pack(kind, text):
	if kind == "n":
		if not text:
			return b""
		vals = [int(v) for v in text.split(",")]
		return struct.pack("<%di" % len(vals), *vals)
	if kind == "u":
		raw = text.encode("utf-16-le")
		return varint(len(raw)) + raw
	if kind in "ac":
		vals = [int(v) for v in text.split(",")]
		return struct.pack("<%d%s" % (len(vals), "b" if kind == "a" else "B"), *vals)
	if kind in "su":
		raw = text.encode("utf-8" if kind == "s" else "utf-16-le")
		return varint(len(raw)) + raw
	if kind == "p":
		pairs = [[int(x) for x in v.split(":")] for v in text.split(",") if v]
		return struct.pack("<B", len(pairs)) + b"".join(struct.pack("<ii", *p) for p in pairs)
	if kind == "l":
		ids = [int(v) for v in text.split(",") if v]
		return struct.pack("<B%di" % len(ids), len(ids), *ids)
	return struct.pack("<" + kind, float(text) if kind == "f" else int(text))

def write_rows(name, version, kinds, folder="master"):
	src = os.path.join(HERE, folder, name + ".txt")
	rows = [l.rstrip("\n").split("\t") for l in open(src, encoding="utf-8") if l.strip() and not l.startswith("#")]
	rows.sort(key=lambda r: int(r[0]))
	data = bytearray(struct.pack("<iii", 0, version, len(rows)))
	for row in rows:
		for kind, text in zip(kinds, row):
			data += pack(kind, text)
	open(src[:-4] + ".bin", "wb").write(data)

def face(): write_rows("face", 1, "ibihhbh")
def hair(): write_rows("hair", 1, "ibihhbh")
def avatar_face(): write_rows("avatar_face", 3, "issssb")
def avatar_hair(): write_rows("avatar_hair", 2, "issssb")
def avatar_top(): write_rows("avatar_top", 4, "issssbbfbl")
def avatar_bottom(): write_rows("avatar_bottom", 4, "issssbbfbl")
def map(): write_rows("map", 3, "iiiihhsssissssssffffffhhbhh")
def item(): write_rows("item", 4, "iuuhhhbhhhhbbibbniiiiihhbhiii")
def character_preset(): write_rows("character_preset", 2, "ibiibbbabbbbabbbbbbaccccccc", "system")
def card(): write_rows("card", 1, "iuubbibbsbbbbbiibiiiiiiiiiiiiiiii")
def job(): write_rows("job", 4, "iuuuibb")
def warp(): write_rows("warp", 1, "iii")
def map_pos(): write_rows("map_pos", 1, "iifffh")

def anim_group():
	src = os.path.join(HERE, "animations", "anim_group.txt")
	rows = sorted([l.rstrip("\n").split("\t") for l in open(src, encoding="utf-8") if l.strip() and not l.startswith("#")], key=lambda r: int(r[0]))
	data = bytearray(struct.pack("<iii", 0, 1, len(rows)))
	for row in rows:
		names = row[3].split(",")
		data += struct.pack("<ii?i", int(row[0]), int(row[1]), row[2] == "1", len(names)) + b"".join(pack("s", n) for n in names)
	open(src[:-4] + ".bytes", "wb").write(data)

def bone_data():
	for src in glob.glob(os.path.join(HERE, "models", "player", "*", "bone_data.txt")):
		rows = [l.rstrip("\n").split("\t") for l in open(src, encoding="utf-8") if l.strip() and not l.startswith("#")]
		data = bytearray(struct.pack("<i", len(rows)))
		for row in rows:
			data += pack("s", row[0]) + b"".join(pack("f", v) for v in row[1:25])
		open(src[:-4] + ".bytes", "wb").write(data)

for table in (face, hair, avatar_face, avatar_hair, avatar_top, avatar_bottom, map, character_preset, anim_group, bone_data):
	table()
# map scripts (MasterScriptEventData v2, one command a row): id timing label logicalOperator conditionType conditionArg1
# conditionArg2 compOperator compValue executeType executeValue1..5
SCRIPT_EVENT = "iBbbbiibiBiiiii"
def map_script(): write_rows("map_script", 2, SCRIPT_EVENT)
map_script()
# cutscenes (MasterCutsceneData v3): id category categoryID globalFlag flags scriptName title description
def cutscene(): write_rows("cutscene", 3, "ibihbsuu")
cutscene()
# map 1001's NPCs (MasterMapNpcData v2): id nameId avatarId position x y z rotationY flags iconType npcPcIndex fieldAIId scriptName scriptId
def npc_1001(): write_rows("npc_1001", 2, "iiifffhbbbisi", "system")
npc_1001()
# map 1001's triggers (MasterMapTriggerData v1): id volumeType position radius rotationY triggerType startType iconType effectType warpMapId warpPosition warpRotationY questId actorId leaderActionId partnerActionId
def trigger_1001(): write_rows("trigger_1001", 1, "ibffffffhbbbbifffhiiii", "system")
trigger_1001()
# actor scripts (MasterScriptEventData v2, as map_script; timing and execute type unsigned bytes): the NPCs' scripts started when talked to
def actor_script(): write_rows("actor_script", 2, SCRIPT_EVENT)
actor_script()
# login bonus stamp cards (MasterLoginBonusCardData v2): id fileName image x y width height screen x y moveX moveY columns max nextCard prevCard yobi
def login_bonus_card(): write_rows("login_bonus_card", 2, "ishhhhhhhhhhhhh")
login_bonus_card()
# housing scripts (MasterScriptEventData v2, as actor_script): a housing room's NPC's script when talked to
def housing_script(): write_rows("housing_script", 2, SCRIPT_EVENT)
housing_script()
# quest scripts (MasterScriptEventData v2, as actor_script): an offered quest's events (map 1001's enter script asks for them)
def quest_script(): write_rows("quest_script", 2, SCRIPT_EVENT)
quest_script()
# the housing room's gimmicks (MasterMapGimmickData v1): id modelPath modelCategory nameId position rotation(shorts) flags iconType gimmickType triggerType scriptName scriptId
def gimmick_64(): write_rows("gimmick_64", 1, "isbifffhhhbbbbsi", "system")
gimmick_64()
card()
job()
warp()
map_pos()
item()
for src in glob.glob(os.path.join(HERE, "config", "*.txt")):
	write(src, src[:-4] + ".bytes", "utf-8")
for src in glob.glob(os.path.join(HERE, "messages", "*", "*.txt")):
	write(src, src[:-4] + ".msg", "utf-16-le")
# fishing and mining points of a map (MasterFishingData v1, MasterMiningData v2), rows as the headers of their .txt say
def fishing(): write_rows("fishing", 1, "iifffhiffffffbb")
fishing()
def mining(): write_rows("mining", 2, "iifffhfffb")
mining()
def item(): write_rows("item", 4, "iuuhhhbhhhhbbibbniiiiihhbhiii")
item()
# fishing baits, drops and rewards (MasterFishingBaitData, MasterFishingDropData, MasterFishingRewardData v1)
def fishing_bait(): write_rows("fishing_bait", 1, "iiii")
fishing_bait()
def fishing_drop(): write_rows("fishing_drop", 1, "iiiibi")
fishing_drop()
def fishing_reward(): write_rows("fishing_reward", 1, "iii")
fishing_reward()
# mining tools and drops (MasterMiningToolData, MasterMiningDropData v1)
def mining_tool(): write_rows("mining_tool", 1, "iiii")
mining_tool()
def mining_drop(): write_rows("mining_drop", 1, "iibi")
mining_drop()

def quest(): write_rows("quest", 1, "isbuuhbiiii")
quest()

def npc_shop(): write_rows("npc_shop", 1, "iiuiii")
npc_shop()
def quest_reward(): write_rows("quest_reward", 2, "iiiiiiiiiiilbnlibn")
quest_reward()
# the numbers shop, its rewards and exchange bonuses (MasterCasinoNumbersShopData, ...RewardData, ...BonusData v1)
def casino_numbers_shop(): write_rows("casino_numbers_shop", 1, "iubbiii")
casino_numbers_shop()
def casino_numbers_reward(): write_rows("casino_numbers_reward", 1, "iibiiiiiii")
casino_numbers_reward()
def casino_numbers_bonus(): write_rows("casino_numbers_bonus", 1, "iiibi")
casino_numbers_bonus()
# housing room expansions and the unlocks they take (MasterHousingNpcuiExpandData, MasterHousingRoomUnlockData v1; one element an unlock)
def housing_npcui_expand(): write_rows("housing_npcui_expand", 1, "iiiii")
housing_npcui_expand()
def housing_room_unlock(): write_rows("housing_room_unlock", 1, "iibbi")
housing_room_unlock()
# housing objects (MasterHousingObjectData v1): id itemMstId category modelName colliderType adjustLimitX/Y/Z flags point
# gimmickId triggerId ambientId, then the shape: cell count and x,y,z bytes of each cell
def housing_object(): write_rows("housing_object", 1, "iibsbbbbiiiiihc")
housing_object()
def skill_level_up(): write_rows("skill_level_up", 1, "iiiiiiiii")
skill_level_up()
# achievements (MasterAchieveData v1): id category iconId conditionCount zell gem kariGold titleId rewardItems(p) sortId
# beforeTitle beforeDescription afterTitle afterDescription
def achieve(): write_rows("achieve", 1, "iiiiiiiipiuuuu")
achieve()
def recipe(): write_rows("recipe", 2, "iuuiiibn")
recipe()
def group_finder(): write_rows("group_finder", 2, "ibuicini")
group_finder()
def group_finder_condition(): write_rows("group_finder_condition", 1, "ibbiii")
group_finder_condition()
def box_gacha(): write_rows("box_gacha", 1, "ibiussiiiiiiiiiib")
box_gacha()
def box_gacha_item(): write_rows("box_gacha_item", 1, "ib" + "iiiiiiib" * 3)
box_gacha_item()
def bond_levelup(): write_rows("bond_levelup", 1, "ii")
bond_levelup()
def bond_point(): write_rows("bond_point", 1, "ii")
bond_point()
def lottery_shop(): write_rows("lottery_shop", 1, "iusssbbii")
lottery_shop()
def lottery_shop_item(): write_rows("lottery_shop_item", 1, "ib" + "ibbiiiiii" * 2)
lottery_shop_item()

def coordinate(): write_rows("coordinate", 1, "issssssbnacbs")
coordinate()
def alst_card(): write_rows("alst_card", 1, "iubibbbbb")
alst_card()
def notice_board(): write_rows("notice_board", 1, "iuibbi")
notice_board()
def fish(): write_rows("fish", 1, "iuubiiiii")
fish()
def rarity_base(): write_rows("rarity_base", 2, "iiiiii")
rarity_base()
def equip_levelup(): write_rows("equip_levelup", 1, "iii")
equip_levelup()
def ride_character(): write_rows("ride_character", 1, "iuuiiiiiii")
ride_character()
def ride_rarity(): write_rows("ride_rarity", 1, "iii")
ride_rarity()
def avatar_pet(): write_rows("avatar_pet", 1, "issssi")
avatar_pet()
def ride_coordinate(): write_rows("ride_coordinate", 1, "iffis" + ("isbb" + "fffhhh" * 2) * 2)
ride_coordinate()
def ride_open_look(): write_rows("ride_open_look", 1, "iiuuii")
ride_open_look()
def ride_limit_break(): write_rows("ride_limit_break", 1, "in")
ride_limit_break()
def partner_limitbreak(): write_rows("partner_limitbreak", 1, "iiiiiiii")
partner_limitbreak()
# equip_awaken: one awakening a line (id, awakenId, needBuildup, needLimitBreak, item, gold, costs item:buildup:count); the
# lines of one id make its record (MasterEquipAwakenData v1: id, byte count, each awakening with a byte count of costs)
def equip_awaken():
	src = os.path.join(HERE, "master", "equip_awaken.txt")
	rows = [l.rstrip("\n").split("\t") for l in open(src, encoding="utf-8") if l.strip() and not l.startswith("#")]
	ids = sorted(set(int(r[0]) for r in rows))
	data = bytearray(struct.pack("<iii", 0, 1, len(ids)))
	for id in ids:
		mine = [r for r in rows if int(r[0]) == id]
		data += struct.pack("<iB", id, len(mine))
		for r in mine:
			costs = [[int(x) for x in c.split(":")] for c in r[6].split(",") if c]
			data += struct.pack("<BhBiiB", int(r[1]), int(r[2]), int(r[3]), int(r[4]), int(r[5]), len(costs))
			data += b"".join(struct.pack("<ihi", *c) for c in costs)
	open(src[:-4] + ".bin", "wb").write(data)
equip_awaken()
# equip_core_slot: the equipment that takes cores (MasterEquipCoreSlotData v1): id, slot count 2, each slot's type and rate id
def equip_core_slot(): write_rows("equip_core_slot", 1, "iibibi")
equip_core_slot()
def ability_effect(): write_rows("ability_effect", 1, "ibibhhiiib")
ability_effect()
# script list choices (MasterChoiceData v1): id name description buttonName tag requireProgress
def choice(): write_rows("choice", 1, "iuuuii")
choice()
def quest_progress(): write_rows("quest_progress", 1, "iau" + "ib" * 9 + "ibifff")
quest_progress()
def quest_event(): write_rows("quest_event", 2, "ibbbuuifffhiiiiib")
quest_event()
def mission_achievement(): write_rows("mission_achievement", 1, "ibuuiiibb")
mission_achievement()
# the world's map routes (RouteTableManager: version, node format 1, count, then mapId type cost next mapId)
def route(): write_rows("route", 1, "ibbi", "system/route")
route()
