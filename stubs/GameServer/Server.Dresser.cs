// Stand-in for the game's server: the dresser's and the look's requests (dresser registration and list, avatar equipment, the beauty salon's look).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GameServer
{
	public static partial class Server
	{
		private const byte ReqItemDresserMove = 106, ReqDresserDividedTrans = 107, ReqAvatar = 117, ReqAvatarEquip = 126, ReqAvatarEquip2 = 138;
		private const byte EvItemDresserMove = 106, EvDresserDividedTrans = 107, EvItemDresserDividedList = 108;
		private const byte DresserMoveSuccess = 0, DresserMoveFailed = 1, AvatarBodyParts = 26;

		// the equipment each character has moved from the bag into the dresser
		private static readonly ConditionalWeakTable<World.Character, List<BagItem>> _dressers = new ConditionalWeakTable<World.Character, List<BagItem>>();

		static partial void AnswerDresser(Packet request, string account, List<byte[]> events)
		{
			World.Character c = World.FindCharacter(account);
			if (c == null)
			{
				return;
			}
			switch (request.Code)
			{
			case ReqAvatar:
				// the look the beauty salon sent for the character (another id, the partner's, is not kept)
				if (request.GetInt(206) == c.objectId)
				{
					c.look = request.Get<Packet>(154, null);
				}
				break;
			case ReqItemDresserMove:
				{
					// each item in the bag goes into the dresser; one not in the bag fails
					Bag bag = BagOf(c);
					List<BagItem> dresser = _dressers.GetOrCreateValue(c);
					var results = new List<EventBuilder>();
					lock (bag)
					{
						foreach (object id in request.Get<object[]>(0, new object[0]))
						{
							BagItem item = bag.items.Find(x => x.uniqueId == (long)id);
							if (item != null)
							{
								bag.items.Remove(item);
								dresser.Add(item);
							}
							results.Add(new EventBuilder(0).Add(0, item != null ? DresserMoveSuccess : DresserMoveFailed).Add(1, (long)id));
						}
					}
					events.Add(new EventBuilder(EvItemDresserMove).Add(0, results.ToArray()).ToArray());
					break;
				}
			case ReqDresserDividedTrans:
				{
					// the dresser in one page: the start notice with the page count, then the page
					List<BagItem> dresser = _dressers.GetOrCreateValue(c);
					events.Add(new EventBuilder(EvDresserDividedTrans).Add(0, 1).ToArray());
					lock (BagOf(c))
					{
						events.Add(new EventBuilder(EvItemDresserDividedList).Add(0, dresser.ConvertAll(item => ItemParameter(item, item.count)).ToArray()).ToArray());
					}
					break;
				}
			case ReqAvatarEquip:
			case ReqAvatarEquip2:
				// what the character wears over its equipment (item unique ids by slot): kept, no answer (the client has it)
				if (request.GetInt(30) == c.objectId)
				{
					c.avatarEquips = System.Array.ConvertAll(request.Get<object[]>(44, new object[0]), v => (long)v);
				}
				break;
			}
		}
	}
}
