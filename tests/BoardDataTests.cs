using System.Collections.Generic;
using System.Linq;
using APP;
using UnityEngine;
using Xunit;

// The board as GameManager and the holders use it. A card is suit * 13 + rank (Ace 0 to King 12); odd
// suits are red.
public class BoardDataTests
{
	private static readonly BoardData board = BoardData.Instance;

	// Lays the given columns (column, face-down count, cards) out, every other card in the stock, and
	// saves the board (joinColumn does).
	internal static void Arrange(params (int column, int hidden, int[] cards)[] layout)
	{
		for (int i = 0; i < 13; i++)
		{
			board.getColumnData(i).cards.Clear();
			board.getColumnData(i).hiddenCount = 0;
		}
		foreach (var column in layout)
		{
			board.getColumnData(column.column).cards.AddRange(column.cards);
			board.getColumnData(column.column).hiddenCount = column.hidden;
		}
		board.joinColumn(7, Enumerable.Range(0, 52).Except(layout.SelectMany(c => c.cards)).ToList());
	}

	// Aces to Queens on the foundations 9-12, one suit each; the King of suit s on tableau column s.
	internal static void ArrangeKingsLeft()
	{
		Arrange(Enumerable.Range(0, 4).SelectMany(s => new[] {
			(9 + s, 0, Enumerable.Range(13 * s, 12).ToArray()), (s, 0, new[] { 13 * s + 12 }) }).ToArray());
	}

	[Fact]
	public void DealGivesColumnIOneMoreCardWithOnlyTheTopFaceUp()
	{
		board.Initialize();
		for (int i = 0; i < 7; i++)
		{
			Assert.Equal(i + 1, board.getColumnData(i).cards.Count);
			Assert.Equal(i, board.getColumnData(i).hiddenCount);
		}
		Assert.Equal(24, board.getColumnData(7).cards.Count);
		Assert.Equal(Enumerable.Range(0, 52), Enumerable.Range(0, 13).SelectMany(i => board.getColumnData(i).cards).OrderBy(c => c));
	}

	[Fact]
	public void IsJoinableFollowsTheRulesOfEachColumn()
	{
		Arrange((0, 0, new[] { 6 }), (9, 0, new[] { 0 }));
		// Foundations: an Ace when empty, else the same suit one rank up, one card at a time.
		Assert.True(board.isJoinable(new List<int> { 13 }, 10));
		Assert.False(board.isJoinable(new List<int> { 14 }, 10));
		Assert.True(board.isJoinable(new List<int> { 1 }, 9));
		Assert.False(board.isJoinable(new List<int> { 14 }, 9));
		Assert.False(board.isJoinable(new List<int> { 2 }, 9));
		Assert.False(board.isJoinable(new List<int> { 1, 2 }, 9));
		// Tableau: a King when empty, else the other colour one rank down, with the cards on it.
		Assert.True(board.isJoinable(new List<int> { 25, 11 }, 1));
		Assert.False(board.isJoinable(new List<int> { 24 }, 1));
		Assert.True(board.isJoinable(new List<int> { 18, 4 }, 0));
		Assert.False(board.isJoinable(new List<int> { 31 }, 0));
		Assert.False(board.isJoinable(new List<int> { 17 }, 0));
		// The stock and the waste take no drop; no cards join nothing.
		Assert.False(board.isJoinable(new List<int> { 12 }, 7));
		Assert.False(board.isJoinable(new List<int> { 12 }, 8));
		Assert.False(board.isJoinable(new List<int>(), 9));
	}

	[Fact]
	public void LeavingTurnsUpTheTopCardAndTheBoardLoadsAsSaved()
	{
		board.Initialize();
		List<int> column = board.getColumnData(6).cards;
		Assert.Equal(new[] { column[5], column[6] }, board.getCardsAbove(column[5], 6));
		int top = column[6];
		board.leftColumn(6, top);
		board.joinColumn(8, new List<int> { top });
		Assert.Equal(5, board.getColumnData(6).hiddenCount);
		string[] saved = Enumerable.Range(0, 13).Select(i => string.Join(",", board.getColumnData(i).cards)).ToArray();
		board.getColumnData(7).cards.Clear();
		Assert.True(board.LoadGame());
		Assert.Equal(saved, Enumerable.Range(0, 13).Select(i => string.Join(",", board.getColumnData(i).cards)));
		Assert.Equal(5, board.getColumnData(6).hiddenCount);

		PlayerPrefs.SetString(Constant.PREFS_SAVED_LEVEL, "0:1,2|broken");
		Assert.False(board.LoadGame());
		PlayerPrefs.DeleteAll();
		Assert.False(board.LoadGame());
	}

	[Fact]
	public void AutoCompleteMovesWhatCanGoUntilTheBoardIsWon()
	{
		ArrangeKingsLeft();
		Assert.False(board.isWinner());
		Assert.True(board.AutoComplete());
		Assert.True(board.isWinner());
		Assert.False(board.AutoComplete());
	}
}
