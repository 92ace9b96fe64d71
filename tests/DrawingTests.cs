using DORDAVIO;
using DORDAVIO.Draw;
using DORDAVIO.Entity;
using DORDAVIO.Utils;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The drawing components on the engine stand-in's Start/Update, each read back from the mesh it builds.
public class DrawingTests
{
	// A 256 by 256 atlas: zone (x, y, 64, 64) starts at u = x/256 and, at the top, v = 0.75.
	private static readonly Material atlas = new Material { mainTexture = new Texture2D(256, 256) };

	/// <summary>
	/// Host.Reset drops whatever the previous test left behind. MeshFilter and Renderer are added
	/// before the component, so both are on the object when the next frame runs its Start.
	/// </summary>
	private static T quad<T>() where T : MonoBehaviour, new()
	{
		Host.Reset();
		GameObject go = new GameObject("quad");
		go.AddComponent<MeshFilter>();
		go.AddComponent<Renderer>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Before anything is drawn this can be null, which the slide test checks for.
	/// </summary>
	private static Vector2[] uv(Component component) { return component.GetComponent<MeshFilter>().mesh.uv; }

	/// <summary>
	/// Both coordinates are compared to four decimal places, which absorbs float rounding in u =
	/// x/256.
	/// </summary>
	private static void assertPoint(float x, float y, Vector2 point)
	{
		Assert.Equal(x, point.x, 4);
		Assert.Equal(y, point.y, 4);
	}

	[Fact]
	public void UvUtilsClipsTheZoneAtTheTextureEdge()
	{
		// The zone from x 192 to 320 runs past the 256-pixel edge, so u is clipped to 1. Points
		// come bottom-left, top-right, bottom-right, top-left. A zone starting at x 300 lies
		// wholly outside the texture and gives null.
		Vector2[] points = UvUtils.Instance.getUvPoints(new ImageZone(192, 0, 128, 64), atlas);
		assertPoint(0.75f, 0.75f, points[0]);
		assertPoint(1f, 1f, points[1]);
		assertPoint(1f, 0.75f, points[2]);
		assertPoint(0.75f, 1f, points[3]);
		Assert.Null(UvUtils.Instance.getUvPoints(new ImageZone(300, 0, 64, 64), atlas));
	}

	[Fact]
	public void BitmapUVDrawsItsZoneAndRedrawsWhenActive()
	{
		BitmapUV bitmap = quad<BitmapUV>();
		bitmap.material = atlas;
		bitmap.texture = new ImageZone(0, 0, 64, 64);
		Host.RunFrame();
		Assert.Equal(4, bitmap.GetComponent<MeshFilter>().mesh.vertices.Length);
		assertPoint(0f, 0.75f, uv(bitmap)[0]);
		// A new zone alone is not drawn; setting Active makes the next frame redraw it at u =
		// 64/256 = 0.25.
		bitmap.texture = new ImageZone(64, 0, 64, 64);
		bitmap.Active = true;
		Host.RunFrame();
		assertPoint(0.25f, 0.75f, uv(bitmap)[0]);
	}

	[Fact]
	public void ButtonUVDrawsItsStateAndADisabledButtonReturnsOnlyToNormal()
	{
		ButtonUV button = quad<ButtonUV>();
		button.material = atlas;
		button.normalTexture = new ImageZone(0, 0, 64, 64);
		button.pressedTexture = new ImageZone(64, 0, 64, 64);
		button.disableTexture = new ImageZone(128, 0, 64, 64);
		Host.RunFrame();
		assertPoint(0f, 0.75f, uv(button)[0]);
		// The Pressed zone sits at x 64 (u 0.25) and the Disable zone at x 128 (u 0.5).
		button.State = ButtonStatus.Pressed;
		Host.RunFrame();
		assertPoint(0.25f, 0.75f, uv(button)[0]);
		button.State = ButtonStatus.Disable;
		Host.RunFrame();
		assertPoint(0.5f, 0.75f, uv(button)[0]);
		// Asking a disabled button for Pressed leaves it at Normal, drawn with the Normal zone at
		// u 0.
		button.State = ButtonStatus.Pressed;
		Host.RunFrame();
		Assert.Equal(ButtonStatus.Normal, button.State);
		assertPoint(0f, 0.75f, uv(button)[0]);
	}

	[Fact]
	public void ToggleUVDrawsOnOrOff()
	{
		ToggleUV toggle = quad<ToggleUV>();
		toggle.material = atlas;
		toggle.onTexture = new ImageZone(0, 0, 64, 64);
		toggle.offTexture = new ImageZone(64, 0, 64, 64);
		Host.RunFrame();
		assertPoint(0f, 0.75f, uv(toggle)[0]);
		// UIRefresh redraws at once, without a frame, and now uses the off zone at u 0.25.
		toggle.TurnOn = false;
		toggle.UIRefresh();
		assertPoint(0.25f, 0.75f, uv(toggle)[0]);
	}

	// Digit zones 16 pixels wide: a quad's zone index is its u times 16.
	private static string digits(Number number)
	{
		Vector2[] points = uv(number);
		string text = "";
		// Each glyph is one quad of four UV points, so only the first point of each quad is read.
		for (int i = 0; i < points.Length; i += 4)
			text += "0123456789+-,"[(int)System.Math.Round(points[i].x * 16)];
		return text;
	}

	[Fact]
	public void NumberDrawsSignGroupingFixedLengthAndAlignment()
	{
		Number number = quad<Number>();
		number.material = atlas;
		// There are 13 zones: ten digits, then plus, minus and comma, in the same order as the
		// lookup string in digits.
		number.digitZones = new ImageZone[13];
		for (int i = 0; i < 13; i++)
			number.digitZones[i] = new ImageZone(i * 16, 0, 16, 16);
		number.digitSize = new Vector2(1, 1);
		number.value = -1234567;
		number.absolateMode = false;
		number.groupingMode = true;
		number.align = Alignment.Left;
		// Each glyph is one unit wide here, and left alignment puts the position at half the
		// scaled width, so 9 / 2 = 4.5.
		Host.RunFrame();
		Assert.Equal("-1,234,567", digits(number));
		Assert.Equal(9f, number.transform.localScale.x, 4);
		Assert.Equal(4.5f, number.transform.position.x, 4);

		number.value = 42;
		// Absolute mode drops the sign, and a fixed length of 5 pads 42 with zeros to 00042. With
		// right alignment the position is minus half the width, -5 / 2 = -2.5. redraw must be set
		// or the next frame keeps the old mesh.
		number.absolateMode = true;
		number.groupingMode = false;
		number.fixLength = 5;
		number.align = Alignment.Right;
		number.redraw = true;
		Host.RunFrame();
		Assert.Equal("00042", digits(number));
		Assert.Equal(-2.5f, number.transform.position.x, 4);
		number.align = Alignment.Center;
		number.redraw = true;
		Host.RunFrame();
		Assert.Equal(0f, number.transform.position.x, 4);
	}

	[Fact]
	public void SlideFrameByFrameStepsThroughItsFrames()
	{
		SlideFrameByFrame slide = quad<SlideFrameByFrame>();
		slide.material = atlas;
		slide.frames = new[] { new ImageZone(0, 0, 64, 64), new ImageZone(64, 0, 64, 64), new ImageZone(128, 0, 64, 64) };
		slide.loop = false;
		Host.RunFrame(0.03f);
		// Redrawn every frame of 0.03 s, it steps once a period of 1/24 s: after 0.06, 0.09, 0.12, 0.15,
		// 0.18 s; without loop it then keeps the last frame, with loop it starts again.
		string shown = "";
		// Loop is turned on only for the seventh frame, so frames one to six show the run without
		// looping. Frame indices are u times 4, because frames are 64 pixels wide on the 256-pixel
		// atlas.
		for (int frame = 1; frame <= 7; frame++)
		{
			slide.loop = frame == 7;
			slide.Redraw = true;
			Host.RunFrame(0.03f);
			shown += uv(slide) == null ? "-" : "" + (int)System.Math.Round(uv(slide)[0].x * 4);
		}
		Assert.Equal("-011220", shown);
	}

	[Fact]
	public void PatternUVTilesWholeAndPartialTiles()
	{
		PatternUV pattern = quad<PatternUV>();
		pattern.TextureMaterial = atlas;
		// The 128-pixel zone spans u 0 to 0.5 and v 0.5 to 1. A tiling of 2.5 gives two whole
		// tiles and one half tile, with four vertices each, 12 in all.
		pattern.imgZone = new ImageZone(0, 0, 128, 128);
		pattern.uvTiling = new Vector2(2.5f, 1);
		Host.RunFrame();
		Mesh mesh = pattern.GetComponent<MeshFilter>().mesh;
		Assert.Equal(12, mesh.vertices.Length);
		Assert.Equal(0.3f, mesh.vertices[5].x, 4);
		assertPoint(0.5f, 1f, mesh.uv[5]);
		// The last tile is half as wide, cropped to half the zone (in whole pixels).
		Assert.Equal(0.3f, mesh.vertices[8].x, 4);
		Assert.Equal(0.5f, mesh.vertices[9].x, 4);
		// The half tile's u runs from 0 to 0.25, half of the zone's 0.5. It is checked to two
		// places.
		assertPoint(0f, 0.5f, mesh.uv[8]);
		Assert.Equal(0.25f, mesh.uv[9].x, 2);
		Assert.Equal(1f, mesh.uv[9].y, 4);
	}

	[Fact]
	public void SnapToScreenPlacesAtEachEdgeAndCorner()
	{
		Host.Reset();
		Screen.SetResolution(1920, 1080, true);
		// Orthographic size 5 shows 10 units of height. At 1920 by 1080 the half width is 10 *
		// 1920 / 1080 / 2 ≈ 8.889; less the snap distance of 1 this gives about 7.889. The top
		// edge gives 5 - 1 = 4.
		new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>().orthographicSize = 5;
		float right = 10f * 1920 / 1080 / 2 - 1;
		var expected = new[] {
			(SnapType.TopLeft, -right, 4f), (SnapType.TopCenter, 0f, 4f), (SnapType.TopRight, right, 4f),
			(SnapType.MiddleLeft, -right, 0f), (SnapType.MiddleRight, right, 0f),
			(SnapType.BottomLeft, -right, -4f), (SnapType.BottomCenter, 0f, -4f), (SnapType.BottomRight, right, -4f) };
		SnapToScreen[] snaps = new SnapToScreen[expected.Length];
		for (int i = 0; i < expected.Length; i++)
		{
			GameObject go = new GameObject("snap" + i);
			go.transform.position = new Vector3(0, 0, 3);
			snaps[i] = go.AddComponent<SnapToScreen>();
			snaps[i].Type = expected[i].Item1;
			snaps[i].SnapDistance = new Vector2(1, 1);
		}
		Host.RunFrame();
		for (int i = 0; i < expected.Length; i++)
		{
			Vector3 position = snaps[i].transform.position;
			Assert.Equal(expected[i].Item2, position.x, 3);
			Assert.Equal(expected[i].Item3, position.y, 3);
			// Snapping moves only x and y; the z of 3 set on the object is kept.
			Assert.Equal(3f, position.z);
		}
	}
}
