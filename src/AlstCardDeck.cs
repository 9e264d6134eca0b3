// One card battle deck: five card slots (0 is an empty slot) and a name.
namespace Briletro
{
	public class AlstCardDeck
	{
		public const int CardNum = 5;

		public int[] cardID = new int[CardNum];
		public string deckName = string.Empty;

		public AlstCardDeck()
		{
		}

		public AlstCardDeck(AlstCardDeck other)
		{
			UpdateDeckData(other);
		}

		public void UpdateDeckData(AlstCardDeck other)
		{
			cardID = (int[])other.cardID.Clone();
			deckName = other.deckName;
		}

		public bool GetIsContainsByCardID(int id)
		{
			return id != 0 && System.Array.IndexOf(cardID, id) >= 0;
		}

		/// <summary>Every slot holds a card.</summary>
		public bool GetIsDeckCompleted()
		{
			return System.Array.IndexOf(cardID, 0) < 0;
		}

		/// <summary>Puts the card in the first empty slot; a full deck or a card already in it is left as is.</summary>
		public void AddCardByCardID(int id)
		{
			if (GetIsContainsByCardID(id))
			{
				return;
			}
			int slot = System.Array.IndexOf(cardID, 0);
			if (slot >= 0)
			{
				cardID[slot] = id;
			}
		}

		public void RemoveCardByCardID(int id)
		{
			int slot = System.Array.IndexOf(cardID, id);
			if (id != 0 && slot >= 0)
			{
				cardID[slot] = 0;
			}
		}

		/// <summary>Whether the two decks hold different cards (slot order aside).</summary>
		public bool GetIsDifference(AlstCardDeck other)
		{
			for (int i = 0; i < cardID.Length; i++)
			{
				if (cardID[i] != 0 && !other.GetIsContainsByCardID(cardID[i])) return true;
			}
			for (int i = 0; i < other.cardID.Length; i++)
			{
				if (other.cardID[i] != 0 && !GetIsContainsByCardID(other.cardID[i])) return true;
			}
			return false;
		}
	}
}
