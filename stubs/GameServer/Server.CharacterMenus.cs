// Stand-in for the game's server: the character menus' requests (status, equipment, skills, partner, job change, ride).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public static partial class Server
	{
		// the bond list (ReqBondMyList, the status menu's active bond name) is answered with the bond menu's (Server.SocialMenus.cs)
		private const byte ReqJobList = 40, ReqJobChange = 41, ReqEquip = 122, ReqEquip2 = 136, ReqOtherMood = 66, ReqMoodChange = 241;
		private const byte EvJobList = 40, EvOtherMood = 66, EvMyMood = 250;

		static partial void AnswerCharacterMenus(Packet request, string account, List<byte[]> events)
		{
			World.Character c = World.FindCharacter(account);
			if (c == null)
			{
				return;
			}
			switch (request.Code)
			{
			case ReqJobList:
				events.Add(JobList(c));
				break;
			case ReqJobChange:
				{
					// the job left keeps its level; the new job goes on at the level reached in it (1 when never taken)
					int jobId = request.Get<int>(52, c.jobId), level;
					if (!World.jobs.Contains(jobId))
					{
						break;
					}
					c.jobLevels[c.jobId] = c.jobLevel;
					c.jobLevel = c.jobLevels.TryGetValue(jobId, out level) ? level : 1;
					c.jobId = jobId;
					events.Add(Status(c));
					events.Add(JobList(c));
					break;
				}
			case ReqEquip:
			case ReqEquip2:
				// the equipment the status menu confirmed (item unique ids by slot): kept for the character, no answer (the client has it)
				if (request.Get<int>(30, 0) == c.objectId)
				{
					c.equips = System.Array.ConvertAll(request.Get<object[]>(44, new object[0]), v => (long)v);
				}
				break;
			case ReqOtherMood:
				events.Add(new EventBuilder(EvOtherMood).Add(32, c.objectId).Add(10, c.mood).Add(2, string.Empty).Add(3, c.jobId).ToArray());
				break;
			case ReqMoodChange:
				c.mood = request.Get<string>(10, string.Empty);
				events.Add(new EventBuilder(EvMyMood).Add(10, c.mood).ToArray());
				break;
			}
		}

		/// <summary>The world's jobs, each with the level the character has reached in it (1 when never taken).</summary>
		private static byte[] JobList(World.Character c)
		{
			var jobs = new List<EventBuilder>();
			foreach (int id in World.jobs)
			{
				int level;
				jobs.Add(new EventBuilder(0).Add(52, id).Add(53, id == c.jobId ? c.jobLevel : c.jobLevels.TryGetValue(id, out level) ? level : 1).Add(54, 0));
			}
			return new EventBuilder(EvJobList).Add(52, jobs.ToArray()).ToArray();
		}
	}
}
