// The player's card battle cards and decks as the server last sent them (kept once received).
using System.Collections.Generic;

namespace Briletro
{
	public class AlstCardInventory
	{
		public AlstCardDeck[] Decks;

		private HashSet<int> _haveCardIDs;

		public bool IsCachedHaveCardID()
		{
			return _haveCardIDs != null;
		}

		public bool IsCachedDeckData()
		{
			return Decks != null;
		}

		public bool IsHave(int cardID)
		{
			return _haveCardIDs != null && _haveCardIDs.Contains(cardID);
		}

		public bool IsSetByIndex(int cardID, int deckIndex)
		{
			return Decks != null && deckIndex >= 0 && deckIndex < Decks.Length && Decks[deckIndex].GetIsContainsByCardID(cardID);
		}

		/// <summary>Keeps the owned card ids of a ReceiveCardList answer.</summary>
		public void SetHaveCardID(int[] cardIDs)
		{
			_haveCardIDs = new HashSet<int>(cardIDs);
		}

		/// <summary>Keeps the decks of a ReceiveCardDeck answer.</summary>
		public void SetDeckData(AlstCardBattleDeckParameter[] decks)
		{
			Decks = new AlstCardDeck[decks.Length];
			for (int i = 0; i < decks.Length; i++)
			{
				Decks[i] = new AlstCardDeck();
				Decks[i].deckName = decks[i].name;
				for (int j = 0; j < decks[i].cardIds.Length && j < AlstCardDeck.CardNum; j++)
				{
					Decks[i].cardID[j] = decks[i].cardIds[j];
				}
			}
		}
	}
}
