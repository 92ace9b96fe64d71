// Plays the host's part, as Unity would, on the stand-ins in stubs/: builds the game's scene as the
// Unity scene holds it, runs frames, feeds touches and prints the board in place of the screen.
using System;
using System.Linq;
using APP;
using DORDAVIO.Draw;
using DORDAVIO.Entity;
using UnityEngine;

public static class GameScene
{
	// Holders' tags, as the cards' triggers tell the drop targets by them.
	private static readonly string[] tags = { Constant.TAG_COLUMN, Constant.TAG_BASE, Constant.TAG_BASE, Constant.TAG_TARGET };

	// Cards and the stock take touches (layer 0, in the touch manager's action layer); the other holders
	// are in layer 2 (Ignore Raycast) and reach 2 units before and behind the cards, so a dragged card
	// overlaps them. A tableau column's box reaches down its column.
	public static void Build()
	{
		Host.Reset();
		Screen.SetResolution(1280, 720, true);
		GameObject cameraObject = new GameObject(Constant.CAMERA_NAME) { tag = "MainCamera" };
		cameraObject.transform.position = new Vector3(0, 0, -5);
		Camera mainCamera = cameraObject.AddComponent<Camera>();
		mainCamera.orthographic = true;
		mainCamera.orthographicSize = 5;
		// The card atlas: 13 by 5 cells of 72 by 96 pixels, a blank placeholder texture.
		Material atlas = new Material { mainTexture = new Texture2D(1024, 512) };

		GameObject card = new GameObject("pCard") { layer = 0 };
		card.transform.localScale = new Vector3(Constant.CARD_OBJECT_WIDTH, 2, Constant.DEFAULT_SIZE_Z);
		card.AddComponent<CardCtrl>();
		card.AddComponent<BitmapUV>().material = atlas;
		card.AddComponent<MeshFilter>();
		card.AddComponent<Renderer>();
		card.AddComponent<BoxCollider>();
		card.SetActive(false);

		new GameObject("GameManager").AddComponent<GameManager>();
		GameObject audio = new GameObject("AudioManager");
		audio.AddComponent<AudioSource>();
		audio.AddComponent<AudioManager>();
		TouchManager touchManager = new GameObject("TouchManager").AddComponent<TouchManager>();
		touchManager.mainCamera = mainCamera;
		touchManager.actionLayer = 1 << 0;
		new GameObject("FacebookManager").AddComponent<FacebookManager>();
		// Behind the board until the game brings it forward.
		new GameObject(Constant.WINNER_DIALOG_NAME).transform.position = new Vector3(0, 0, 7);

		GameObject[] holders = Enumerable.Range(0, 13).Select(i => new GameObject("HD" + i)).ToArray();
		for (int i = 0; i < 13; i++)
		{
			GameObject holder = holders[i];
			holder.tag = tags[i < 7 ? 0 : i < 9 ? i - 6 : 3];
			holder.layer = i == 7 ? 0 : 2;
			holder.transform.localScale = new Vector3(Constant.CARD_OBJECT_WIDTH, 2, 1);
			holder.transform.position = new Vector3(0, i < 7 ? 1 : 3.5f, 0);
			BoxCollider box = holder.AddComponent<BoxCollider>();
			if (i != 7)
				box.size = new Vector3(1, 1, 4);
			if (i < 7)
			{
				box.size = new Vector3(1, 3.5f, 4);
				box.center = new Vector3(0, -1.25f, 0);
				ColumnHolderCtrl column = holder.AddComponent<ColumnHolderCtrl>();
				column.columnIdx = i;
				column.pCard = card;
			}
			else if (i == 7)
			{
				HidenHolderCtrl stock = holder.AddComponent<HidenHolderCtrl>();
				stock.pCard = card;
				stock.OpenColumn = holders[8];
				ToggleUV pile = holder.AddComponent<ToggleUV>();
				pile.material = atlas;
				pile.onTexture = new ImageZone(144, 384, 72, 96);
				pile.offTexture = new ImageZone(72, 384, 72, 96);
				holder.AddComponent<MeshFilter>();
				holder.AddComponent<Renderer>();
			}
			else if (i == 8)
				holder.AddComponent<OpenHolderCtrl>().pCard = card;
			else
			{
				TargetHolderCtrl foundation = holder.AddComponent<TargetHolderCtrl>();
				foundation.columnIdx = i;
				foundation.pCard = card;
			}
		}
	}

	// One event: "tap NAME", "drag NAME ONTO" or "send NAME METHOD"; then a frame for the redraws.
	public static void Apply(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 2 && words[0] == "tap")
		{
			Vector2 point = aim(words[1]);
			touch(point, TouchPhase.Began);
			touch(point, TouchPhase.Ended);
		}
		else if (words.Length == 3 && words[0] == "drag")
		{
			Vector2 from = aim(words[1]), onto = aim(words[2]);
			touch(from, TouchPhase.Began);
			touch(onto, TouchPhase.Moved);
			touch(onto, TouchPhase.Ended);
		}
		else if (words.Length == 3 && words[0] == "send")
			find(words[1]).SendMessage(words[2]);
		else
			throw new FormatException("not an event: " + line);
		Host.RunFrame();
	}

	// Each holder's cards from bottom to top; a card that shows its back is in brackets.
	public static string Board()
	{
		string[] roles = { "tableau", "stock", "waste", "foundation" };
		return string.Join(Environment.NewLine, Enumerable.Range(0, 13).Select(i =>
			("HD" + i + " " + roles[i < 7 ? 0 : i < 9 ? i - 6 : 3] + ":").PadRight(16)
			+ string.Concat(BoardData.Instance.getColumnData(i).cards.Select(c => showsBack(c) ? " [" + c + "]" : " " + c))));
	}

	public static bool showsBack(int card)
	{
		return find("" + card).GetComponent<BitmapUV>().texture == CardUvDb.Instance.getZone(Constant.CARD_BACK_FACE_IDX);
	}

	private static GameObject find(string name)
	{
		GameObject found = GameObject.Find(name);
		if (found == null)
			throw new ArgumentException("no object named " + name);
		return found;
	}

	// Just inside the top-left corner of the object's box, in screen pixels.
	public static Vector2 aim(string name)
	{
		Bounds box = find(name).GetComponent<BoxCollider>().bounds;
		return Camera.main.WorldToScreenPoint(new Vector3(box.min.x + 0.05f, box.max.y - 0.05f, box.max.z));
	}

	public static void touch(Vector2 position, TouchPhase phase)
	{
		Input.touches = new[] { new Touch { position = position, phase = phase } };
		Host.RunFrame();
	}
}
