/*
 * Tests for two menu tile kinds: the first fiche item and the first menu selection item. Each test
 * builds a tile from DptLayouts, sets it up under the fixture's menu transform with a style, and
 * checks child parts looked up by path. Some tests first run Resize or OnClose through
 * StartCoroutine and assert straight away, so they expect those effects to have happened by then.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FirstItemTests : TileFixture
{
	/// <summary>
	/// Builds a fiche tile and runs Init with the fixture's list and menu transform, so the tile's
	/// parent is the menu.
	/// </summary>
	DptFirstFicheItem First(Style pStyle)
	{
		DptFirstFicheItem tile = DptLayouts.FirstFicheItem();
		tile.Init(list, menu.transform, pStyle);
		return tile;
	}

	[Fact]
	public void Init_ShowsTitleColourIconAndBackground()
	{
		DptFirstFicheItem tile = First(style);

		Assert.Equal(menu.transform, tile.transform.parent);
		Assert.Equal(("Châteaux", 24), (Part<Text>(tile, "Text").text, Part<Text>(tile, "Text").fontSize));
		Assert.Equal(style.GetColor(DptFirstFicheItemStyle.bgColor), tile.GetComponent<Image>().color);
		Assert.Equal(85, Part<Image>(tile, "Image").sprite.texture.width);
		Assert.Equal(300, Part<RawImage>(tile, "RawImageWrapper/RawImage").texture.width);
	}

	[Theory]
	[InlineData(2, 300, 268, 170, -140, 0, 300, 170, 106, 0)]
	[InlineData(1, 410, 350, 60, 0, 30, 400, 85, 0, -60)]
	[InlineData(1, 266, 350, 60, 0, 30, 200, 100, 0, -80)]
	[InlineData(1, 420, 240, 60, 0, 30, 400, 85, 0, -50)]
	[InlineData(2, 500, 600, 340, 0, 66, 340, 136, 0, -200)]
	public void Resize_PicksLayoutFromSize(float pScale, float pW, float pH, float pIcon, float pIconX, float pIconY,
		float pTextW, float pTextH, float pTextX, float pTextY)
	{
		// ScreenScale is static, so it is set before the tile is built, and it carries over into
		// later tests.
		DepartementalMenuManager.ScreenScale = pScale;
		DptFirstFicheItem tile = First(style);
		((RectTransform)tile.transform).sizeDelta = new Vector2(pW, pH);
		tile.StartCoroutine(tile.Resize(new Vector2(pW, pH)));

		AssertRect(tile, "Image", pIcon, pIcon, pIconX, pIconY);
		AssertRect(tile, "Text", pTextW, pTextH, pTextX, pTextY);
		// The background picture (300x200) covers its wrapper, the whole tile only at 420x240.
		Vector2 wrapper = Part<RectTransform>(tile, "RawImageWrapper").rect.size;
		// At 410x350 the wrapper is 350 - 85 = 265 high, while at 420x240 it takes the full 240.
		Assert.Equal(pW == 420 ? pH : pH - 85, wrapper.y);
		// The picture is scaled to cover its wrapper: a 410 by 265 wrapper gives max(1.367, 1.325)
		// * 300 = 410, checked to three decimals.
		Assert.Equal(System.Math.Max(wrapper.x / 300, wrapper.y / 200) * 300, Part<RectTransform>(tile, "RawImageWrapper/RawImage").sizeDelta.x, 3);
	}

	[Fact]
	public void Resize_WithoutBackgroundPicture_MakesItTransparent()
	{
		string path = Path.GetTempFileName();
		// A temporary copy of the style file has every "firstItemBackground" replaced by "none".
		File.WriteAllText(path, File.ReadAllText(Path.Combine(Resources, "DepartementalStyle.json")).Replace("firstItemBackground", "none"));
		DptFirstFicheItem tile = First(new Style(path));
		tile.StartCoroutine(tile.Resize(new Vector2(410, 350)));

		Assert.Equal(0f, Part<RawImage>(tile, "RawImageWrapper/RawImage").color.a);
	}

	[Theory]
	[InlineData("departement", null, true)]
	[InlineData("lepuy", 3.8855f, true)]
	[InlineData("yssingeaux", 4.1239f, false)]
	[InlineData("nomap", null, false)]
	public void SelectionInit_MarksDepartementAndThisScreen(string pId, object pLongitude, bool pMain)
	{
		// The rows compare a point at this same coordinate (main colour), a point at another
		// longitude (secondary), and nodes without a point, where only the "departement" id gives
		// the main colour.
		Config.Other.TabCoord = new GPSCoord { Latitude = 45.0434f, Longitude = 3.8855f };
		MapObject point = pLongitude == null ? null : new Point { GPSCoord = new GPSCoord { Latitude = 45.0434f, Longitude = (float)pLongitude } };
		DptFirstMenuSelectionItem tile = DptLayouts.FirstMenuSelectionItem();
		tile.Init(new DataNode { Id = pId, Name = "Le Puy", MapObject = point }, menu.transform, style);

		Assert.Equal("Le Puy", Part<Text>(tile, "Text").text);
		Assert.Equal(style.GetColor(pMain ? DptMenuStyle.mainColor : DptMenuStyle.secondaryColor), Part<Image>(tile, "Image").color);
	}

	[Fact]
	public void OnClose_DestroysEitherTile()
	{
		DptFirstFicheItem first = First(style);
		DptFirstMenuSelectionItem selection = DptLayouts.FirstMenuSelectionItem();
		first.StartCoroutine(first.OnClose());
		selection.StartCoroutine(selection.OnClose());

		// Unity's overloaded == makes destroyed objects compare equal to null.
		Assert.True(first == null && selection == null);
	}
}
