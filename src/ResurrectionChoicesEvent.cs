/*
 * Decodes the choices offered on death, made of a mode, a remaining time in seconds and a gem cost
 * under codes 0, 1 and 2. Read assigns them in any order and skips unknown codes.
 */
namespace Briletro
{
	public class ResurrectionChoicesEvent : EventPacketBase
	{
		public ChoiceMode Choice;

		public int RemainingTimeSec;

		public int needGem;

		/// <summary>
		/// Stay is 0 and DialogReviveOrNot is 1, so a new instance without code 0 reports Stay.
		/// </summary>
		public enum ChoiceMode
		{
			Stay,

			DialogReviveOrNot
		}

		public override EventCode GetEventCode()
		{
			return EventCode.ResurrectionChoices;
		}

		public ResurrectionChoicesEvent()
		{
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();

			int count = reader.ReadParameterCount();
			for (int i = 0; i < count; ++i)
			{
				int paramCode = reader.ReadParameterCode();
				switch (paramCode)
				{
					case 0:
					{
						Choice = (ChoiceMode)reader.ReadPackInt32();
						break;
					}
					case 1:
					{
						RemainingTimeSec = reader.ReadPackInt32();
						break;
					}
					case 2:
					{
						needGem = reader.ReadPackInt32();
						break;
					}
					default:
					{
						reader.SkipParameter();
						break;
					}
				}
			}
		}
	}
}
