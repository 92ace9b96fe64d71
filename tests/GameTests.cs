/*
 * Plays the whole game from its start. GameScene.Build builds the scene, and GameScene.Apply takes
 * text events ("tap", "drag", "send"). Results are read back from the board data, from the
 * positions of named objects, from console lines such as "sound: …", and from the FB stub's posts
 * and uploads. A test begins either from cleared PlayerPrefs, which deals a new game, or from a
 * layout saved by BoardDataTests.Arrange, which the first frame then loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using APP;
using DORDAVIO.Draw;
using Facebook;
using UnityEngine;
using Xunit;

// The game from its start, through the example's scene and events, as its users play it.
public class GameTests
{
	private static void start()
	{
		GameScene.Build();
		// The single frame runs the scene's Start methods, which deal a game or load a saved one.
		Host.RunFrame();
	}

	private static List<int> column(int i) { return BoardData.Instance.getColumnData(i).cards; }

	private static Vector3 at(string name) { return GameObject.Find(name).transform.position; }

	/// <summary>
	/// Console output is captured while the events run. It is restored in finally, even if an event
	/// throws, so later tests still write to the real console.
	/// </summary>
	private static string output(params string[] events)
	{
		TextWriter console = Console.Out;
		StringWriter written = new StringWriter();
		Console.SetOut(written);
		try
		{
			foreach (string line in events)
				GameScene.Apply(line);
		}
		finally
		{
			Console.SetOut(console);
		}
		return written.ToString();
	}

	// Each tableau card shows its back exactly when it lies face down.
	private static void assertTableauFaces()
	{
		for (int i = 0; i < 7; i++)
			for (int j = 0; j < column(i).Count; j++)
				Assert.Equal(j < BoardData.Instance.getColumnData(i).hiddenCount, GameScene.showsBack(column(i)[j]));
	}

	[Fact]
	public void StartDealsAndDrawsTheBoard()
	{
		PlayerPrefs.DeleteAll();
		start();
		Assert.All(Enumerable.Range(0, 52), c => Assert.NotNull(GameObject.Find("" + c)));
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 24 }, Enumerable.Range(0, 8).Select(i => column(i).Count));
		assertTableauFaces();
		int top = column(0)[0];
		// Column 0 holds one card, placed at the x of its holder HD0.
		Assert.Equal(at("HD0").x, at("" + top).x);
		Assert.Equal(CardUvDb.Instance.getZone(top), GameObject.Find("" + top).GetComponent<BitmapUV>().texture);
		Assert.NotNull(GameObject.Find("" + top).GetComponent<MeshFilter>().mesh.uv);
	}

	[Fact]
	public void NewGameDealsAgainAndRedraws()
	{
		PlayerPrefs.DeleteAll();
		start();
		// Dealing from the stock first puts cards in the waste, so the reset has something to
		// undo.
		GameScene.Apply("tap HD7");
		GameScene.Apply("send GameManager ResetGame");
		Assert.Empty(column(8));
		Assert.Equal(24, column(7).Count);
		assertTableauFaces();
		Assert.All(column(7), c => Assert.Equal(at("HD7").x, at("" + c).x));
	}

	[Fact]
	public void AGameInProgressResumesAfterARestart()
	{
		// Column 0 has card 30 face down under the face-up Ace of suit 0.
		BoardDataTests.Arrange((0, 1, new[] { 30, 0 }));
		start();
		GameScene.Apply("drag 0 HD9");
		string board = GameScene.Board();
		// Clearing the foundation only in memory shows that the second start reloads the saved
		// board.
		column(9).Clear();
		start();
		Assert.Equal(board, GameScene.Board());
		Assert.Equal(new[] { 0 }, column(9));
	}

	[Fact]
	public void TheStockDealsThreeCardsAndRefillsFromTheWaste()
	{
		PlayerPrefs.DeleteAll();
		start();
		List<int> stock = column(7).ToList();
		Assert.Contains("sound: au_shufftle", output("tap HD7"));
		// The first tap moves the stock's last three cards (indices 21 to 23) to the waste. The
		// top one lies two layer steps right of HD8.
		Assert.Equal(stock.GetRange(21, 3), column(8));
		Assert.Equal(at("HD8").x + 2 * Constant.CARD_LAYER_STEP_X, at("" + stock[23]).x, 4);
		ToggleUV pile = GameObject.Find("HD7").GetComponent<ToggleUV>();
		// Seven more taps use the other 21 cards: 8 × 3 = 24. The ninth tap moves all 24 back from
		// the waste and turns the pile's toggle on again.
		for (int i = 0; i < 7; i++)
			GameScene.Apply("tap HD7");
		Assert.Empty(column(7));
		Assert.False(pile.TurnOn);
		GameScene.Apply("tap HD7");
		Assert.Equal(24, column(7).Count);
		Assert.Empty(column(8));
		Assert.True(pile.TurnOn);
		Assert.Equal(at("HD7").x, at("" + column(7)[0]).x);
	}

	[Fact]
	public void ACardDraggedOntoAFoundationJoinsIt()
	{
		BoardDataTests.Arrange((0, 1, new[] { 30, 0 }));
		start();
		GameScene.Apply("drag 0 HD9");
		Assert.Equal(new[] { 0 }, column(9));
		Assert.Equal(at("HD9").x, at("0").x);
		Assert.Equal(new[] { 30 }, column(0));
	}

	[Fact]
	public void CardsDraggedOntoATableauColumnJoinItAndTurnUpTheNextCard()
	{
		// Card 18, a red six, carries black five 4 onto black seven 6. Column 1 keeps 40, which
		// must then face up.
		BoardDataTests.Arrange((1, 1, new[] { 40, 18, 4 }), (2, 0, new[] { 6 }));
		start();
		GameScene.Apply("drag 18 6");
		Assert.Equal(new[] { 6, 18, 4 }, column(2));
		Assert.Equal(at("6").y - Constant.CARD_LAYER_STEP_Y_OPEN, at("18").y, 4);
		Assert.Equal(at("18").y - Constant.CARD_LAYER_STEP_Y_OPEN, at("4").y, 4);
		Assert.Equal(new[] { 40 }, column(1));
		Assert.False(GameScene.showsBack(40));
	}

	[Fact]
	public void ARefusedDropGoesBack()
	{
		BoardDataTests.Arrange((1, 1, new[] { 40, 18 }));
		start();
		Vector3 before = at("18");
		// Card 18 is not an Ace, so the empty foundation refuses it and it returns to its exact
		// place.
		GameScene.Apply("drag 18 HD9");
		Assert.Empty(column(9));
		Assert.Equal(new[] { 40, 18 }, column(1));
		Assert.Equal(before, at("18"));
	}

	[Fact]
	public void ATouchBegunOnEmptySpaceMovesNothing()
	{
		BoardDataTests.Arrange((1, 1, new[] { 40, 18 }));
		start();
		Vector3 before = at("18");
		// The touch begins on empty space, so moving and lifting over card 18 must not pick it up.
		GameScene.touch(new Vector2(1, 1), TouchPhase.Began);
		GameScene.touch(GameScene.aim("18"), TouchPhase.Moved);
		GameScene.touch(GameScene.aim("18"), TouchPhase.Ended);
		Assert.Equal(new[] { 40, 18 }, column(1));
		Assert.Equal(before, at("18"));
	}

	[Fact]
	public void AutoCompleteMovesTheCardsToTheFoundations()
	{
		BoardDataTests.ArrangeKingsLeft();
		start();
		GameScene.Apply("send GameManager AutoComplete");
		Assert.All(Enumerable.Range(9, 4), i => Assert.Equal(13, column(i).Count));
		Assert.Equal(at("HD9").x, at("12").x);
	}

	[Fact]
	public void TheLastCardHomePlaysTheWinnerAndShowsTheDialog()
	{
		BoardDataTests.ArrangeKingsLeft();
		BoardData.Instance.AutoComplete();
		// Auto-complete fills the foundations in data. The layout then puts King 12 back on column
		// 0, so one drag brings the last card home.
		BoardDataTests.Arrange(Enumerable.Range(9, 4).Select(i => (i, 0, column(i).Where(c => c != 12).ToArray()))
			.Append((0, 0, new[] { 12 })).ToArray());
		start();
		float dialogZ = at(Constant.WINNER_DIALOG_NAME).z;
		Assert.Contains("sound: au_winner", output("drag 12 HD9"));
		// Winning moves the dialog 8 units lower in z.
		Assert.Equal(dialogZ - 8, at(Constant.WINNER_DIALOG_NAME).z);
	}

	[Fact]
	public void SharingTheStoreLinkLogsInAndPostsIt()
	{
		PlayerPrefs.DeleteAll();
		start();
		GameScene.Apply("send FacebookManager FBPostGooglePlayLink");
		Assert.Equal(Constant.MARKET_LINK_HTTP, FB.Posts.Last().link);
		// Posting the link also stores FbAccept as 1.
		Assert.Equal(1, PlayerPrefs.GetInt("FbAccept"));
	}

	[Fact]
	public void SharingAScreenshotUploadsThePngAndPostsItsLink()
	{
		start();
		GameScene.Apply("send FacebookManager FBTakeScreenshotShare");
		PhotoUpload upload = FB.Uploads.Last();
		// The uploaded image is decoded as PNG and must match the screen size. The post links to
		// the photo by its upload id.
		BigGustave.Png png = BigGustave.Png.Open(upload.form.binaryData["image"].Value);
		Assert.Equal(Screen.width, png.Width);
		Assert.Equal(Screen.height, png.Height);
		Assert.Equal("https://www.facebook.com/photo.php?fbid=" + upload.id, FB.Posts.Last().link);
	}
}
