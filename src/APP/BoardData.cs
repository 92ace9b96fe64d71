using UnityEngine;
using System.Collections.Generic;

namespace APP
{
	/// <summary>
	/// The board's 13 columns: 0-6 the tableau, 7 the stock, 8 the waste, 9-12 the foundations. A card
	/// is a value 0-51: suit value/13 (odd suits red), rank value%13 from Ace to King. The board is
	/// saved in PlayerPrefs whenever a deal is made and whenever cards join or leave a column.
	/// </summary>
	public class BoardData {

		static BoardData _instance;
		static System.Random random = new System.Random();
		private ColumnData[] columns = newColumns();

		public static BoardData Instance
		{
			get
			{
				if(_instance == null) _instance = new BoardData();
				return _instance;
			}
		}

		#region Game_actions
		//Shuffle and deal: tableau column i gets i+1 cards, only its top one face up; the rest go to the stock
		public void Initialize()
		{
			List<int> deck = new List<int>();
			for(int i=0;i<52;i++)
				deck.Insert(random.Next(deck.Count+1),i);
			//
			columns = newColumns();
			for(int i=0;i<7;i++)
			{
				columns[i].cards.AddRange(deck.GetRange(0,i+1));
				columns[i].hiddenCount = i;
				deck.RemoveRange(0,i+1);
			}
			columns[7].cards.AddRange(deck);
			saveGame();
		}

		//Answers false when nothing usable is saved
		public bool LoadGame()
		{
			string[] parts = PlayerPrefs.GetString(Constant.PREFS_SAVED_LEVEL).Split('|');
			if(parts.Length != 13)
				return false;
			ColumnData[] loaded = newColumns();
			HashSet<int> seen = new HashSet<int>();
			for(int i=0;i<13;i++)
			{
				string[] fields = parts[i].Split(':');
				if(fields.Length != 2 || !int.TryParse(fields[0],out loaded[i].hiddenCount))
					return false;
				foreach(string card in fields[1].Split(new char[]{','},System.StringSplitOptions.RemoveEmptyEntries))
				{
					int value;
					if(!int.TryParse(card,out value) || value < 0 || value > 51 || !seen.Add(value))
						return false;
					loaded[i].cards.Add(value);
				}
			}
			if(seen.Count != 52)
				return false;
			columns = loaded;
			return true;
		}

		public ColumnData getColumnData(int column)
		{
			return columns[column];
		}

		//Removes the card and those above it; a tableau column's new top card turns face up
		public void leftColumn(int column,int card)
		{
			ColumnData theColumn = columns[column];
			int idx = theColumn.cards.IndexOf(card);
			if(idx == -1)
				return;
			theColumn.cards.RemoveRange(idx,theColumn.cards.Count-idx);
			if(theColumn.hiddenCount >= theColumn.cards.Count)
				theColumn.hiddenCount = theColumn.cards.Count > 0 ? theColumn.cards.Count-1 : 0;
			saveGame();
		}

		public void joinColumn(int column,List<int> cards)
		{
			columns[column].cards.AddRange(cards);
			saveGame();
		}

		//The card and all above it in that column
		public List<int> getCardsAbove(int card,int column)
		{
			List<int> cards = columns[column].cards;
			int idx = cards.IndexOf(card);
			if(idx == -1)
				return new List<int>();
			return cards.GetRange(idx,cards.Count-idx);
		}

		//A foundation takes one card: an Ace when empty, else the same suit one rank up. A tableau column
		//takes a King when empty, else a first card of the other colour one rank down. The stock and the
		//waste take no drop.
		public bool isJoinable(List<int> cards,int column)
		{
			if(cards.Count == 0)
				return false;
			List<int> target = columns[column].cards;
			int first = cards[0];
			int top = target.Count > 0 ? target[target.Count-1] : -1;
			if(column >= 9)
				return cards.Count == 1 && (top == -1 ? first%13 == 0 : first/13 == top/13 && first%13 == top%13+1);
			if(column < 7)
				return top == -1 ? first%13 == 12 : first/13%2 != top/13%2 && first%13 == top%13-1;
			return false;
		}

		//Moves top cards of the tableau and the waste to the foundations while any can go
		public bool AutoComplete()
		{
			bool moved = false;
			bool again = true;
			while(again)
			{
				again = false;
				for(int i=0;i<9;i++)
				{
					//The stock's cards are not open
					if(i == 7)
						continue;
					for(int f=9;f<13 && columns[i].cards.Count > 0;f++)
					{
						List<int> top = columns[i].cards.GetRange(columns[i].cards.Count-1,1);
						if(isJoinable(top,f))
						{
							leftColumn(i,top[0]);
							joinColumn(f,top);
							again = moved = true;
						}
					}
				}
			}
			return moved;
		}

		public bool isWinner()
		{
			int count = 0;
			for(int i=9;i<13;i++)
				count += columns[i].cards.Count;
			return count == 52;
		}
		#endregion

		#region Private_func
		private static ColumnData[] newColumns()
		{
			ColumnData[] newOnes = new ColumnData[13];
			for(int i=0;i<13;i++)
				newOnes[i] = new ColumnData();
			return newOnes;
		}

		//Every column with its face-down count: "hidden:card,card|..."
		private void saveGame()
		{
			string[] parts = new string[13];
			for(int i=0;i<13;i++)
				parts[i] = columns[i].hiddenCount + ":" + string.Join(",",columns[i].cards);
			PlayerPrefs.SetString(Constant.PREFS_SAVED_LEVEL,string.Join("|",parts));
		}
		#endregion
	}
}
