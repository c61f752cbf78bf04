/*
 * Checks DptFicheListItem through the trees built by DptLayouts, the shipped style and language
 * files and a small availability table, asserting on named parts of the tree. xUnit makes a new
 * fixture instance for each test, so every test registers the module again, reloads the language
 * and resets the thumbnails folder and ScreenScale. These values are static and shared, which is
 * why parallel test runs are turned off.
 */
using System;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Joins the tiles as the app does: shipped style and language files, registered availability module.
public class TileFixture
{
	protected static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");
	protected static readonly string Resources = Path.Combine(AppContext.BaseDirectory, "Resources");
	protected readonly Style style = new Style(Path.Combine(Resources, "DepartementalStyle.json"));
	protected readonly GameObject menu = new GameObject("Menu", typeof(RectTransform));
	protected readonly DataNode list = new DataNode { Id = "list", Name = "Châteaux" };

	public TileFixture()
	{
		LanguageManager.Load(Path.Combine(Resources, "Language.json"));
		// Node ids: list has an entry with no dates, so it counts as a father with availability;
		// open, close and unknown have a status for today; other has one only for a past date;
		// none and x have no entry.
		BaseApplication.RegisterModule(new AvailablityModule(JSONNode.Parse("{\"list\": {}, \"open\": {\"" + Today
			+ "\": \"Open\"}, \"close\": {\"" + Today + "\": \"Close\"}, \"unknown\": {\"" + Today
			+ "\": \"Unknown\"}, \"other\": {\"2000-01-01\": \"Open\"}}")));
		// GetThumbnailPath keeps only the file name, so a content url such as a/polignac.png is
		// looked for in the test's base folder.
		MediaManager.GetInstance().ThumbnailsFolder = AppContext.BaseDirectory;
		// Reset here because one test raises it to 2 and the value is static.
		DepartementalMenuManager.ScreenScale = 1;
	}

	protected static T Part<T>(MonoBehaviour pTile, string pPath) => pTile.transform.Find(pPath).GetComponent<T>();

	protected static void AssertRect(MonoBehaviour pTile, string pPath, float pW, float pH, float pX, float pY)
	{
		RectTransform rectTr = Part<RectTransform>(pTile, pPath);
		Assert.Equal((new Vector2(pW, pH), new Vector2(pX, pY)), (rectTr.sizeDelta, rectTr.anchoredPosition));
	}
}

public class FicheListItemTests : TileFixture
{
	/// <summary>
	/// By default the node's father is list, which has an availability entry, so the tag can show.
	/// </summary>
	DptFicheListItem Fiche(string pId, string pContent = "{\"city\": \"Polignac\"}", DataNode pFather = null)
	{
		DptFicheListItem tile = DptLayouts.FicheListItem();
		tile.Init(new DataNode { Id = pId, Name = "Forteresse", ContentNode = JSONNode.Parse(pContent), Father = pFather ?? list },
			menu.transform, style);
		return tile;
	}

	[Fact]
	public void Init_ShowsTitleTownAndTintedPin()
	{
		DptFicheListItem tile = Fiche("open");

		Assert.Equal(menu.transform, tile.transform.parent);
		Assert.Equal("Forteresse", Part<Text>(tile, "Text").text);
		Assert.Equal(20, Part<Text>(tile, "Text").fontSize);
		Assert.Equal("Polignac", Part<Text>(tile, "City/Text").text);
		Assert.Equal(style.GetColor(DptFicheListItemStyle.Color), Part<Image>(tile, "PinSquare").color);
	}

	[Fact]
	public void Init_WithoutCity_KeepsTownText()
	{
		DptFicheListItem tile = DptLayouts.FicheListItem();
		// Set before Init: content without a city must leave this text as it was.
		Part<Text>(tile, "City/Text").text = "Le Puy";
		tile.Init(new DataNode { Id = "open", Name = "Musée", ContentNode = JSONNode.Parse("{}"), Father = list }, menu.transform, style);

		Assert.Equal("Le Puy", Part<Text>(tile, "City/Text").text);
	}

	/// <summary>
	/// A 400-wide texture is the polignac image and a 200-wide one is what the tile shows when no
	/// listed image can be used; videos are skipped whatever the case of their extension. Through
	/// Utils.FitRectTr on the 215x140 mask, a 400x300 texture gets scale max(0.5375, 0.467) =
	/// 0.5375 and size 215x161.25, and a 200x100 texture gets max(1.075, 1.4) = 1.4 and size
	/// 280x140.
	/// </summary>
	[Theory]
	[InlineData("{\"images\": [\"a/visite.mp4\", \"a/polignac.png\"]}", 400, 215, 161.25f)]
	[InlineData("{\"images\": [\"a/visite.MP4\"], \"medias\": [{\"url\": \"a/b.webm\"}, {\"url\": \"a/polignac.png\"}]}", 400, 215, 161.25f)]
	[InlineData("{\"images\": [\"a/missing.png\"]}", 200, 280, 140)]
	[InlineData("{}", 200, 280, 140)]
	public void Thumbnail_CoversMediaMask(string pContent, int pTextureWidth, float pWidth, float pHeight)
	{
		RawImage image = Part<RawImage>(Fiche("open", pContent), "WhiteBackground/MediaMask/Image");

		Assert.Equal(pTextureWidth, image.texture.width);
		Assert.Equal(Color.white, image.color);
		Vector2 size = image.GetComponent<RectTransform>().sizeDelta;
		Assert.Equal((pWidth, pHeight), (MathF.Round(size.x, 2), MathF.Round(size.y, 2)));
	}

	[Theory]
	[InlineData("open", true, "Ouvert aujourd’hui")]
	[InlineData("close", true, "Fermé aujourd’hui")]
	[InlineData("other", true, "-")]
	[InlineData("unknown", false, null)]
	[InlineData("none", false, null)]
	[InlineData("orphan", false, null)]
	[InlineData("unregistered", false, null)]
	public void Availability_ShowsTodaysTag(string pId, bool pShown, string pText)
	{
		// Removes the module for this test only; the next test's fixture registers it again.
		if (pId == "unregistered")
			BaseApplication.RegisterModule<AvailablityModule>(null);
		// orphan reuses the open node's statuses under a father with no availability entry, which
		// must hide the tag.
		DptFicheListItem tile = Fiche(pId == "orphan" ? "open" : pId, pFather: pId == "orphan" ? new DataNode { Id = "x" } : null);

		Assert.Equal(pShown, tile.transform.Find("Dispo").gameObject.activeInHierarchy);
		if (pShown)
		{
			Assert.Equal(pText, Part<Text>(tile, "Dispo/Image/Text").text);
			DptFicheListItemStyle key = pId == "open" ? DptFicheListItemStyle.ColorOpen
				: pId == "close" ? DptFicheListItemStyle.ColorClose : DptFicheListItemStyle.ColorUnknown;
			Assert.Equal(style.GetColor(key), Part<Image>(tile, "Dispo/Image").color);
		}
	}

	[Fact]
	public void OnOpen_GivesFullCard_AndOtherHeightsTheCompactRow()
	{
		DptFicheListItem tile = Fiche("open");
		tile.StartCoroutine(tile.OnOpen());
		AssertRect(tile, "PinSquare", 215, 210, 0, 0);
		AssertRect(tile, "Text", 200, 50, 0, -70);
		Assert.Equal(1f, Part<CanvasGroup>(tile, "City").alpha);

		// With ScreenScale 2, the same 215x210 target is expected to give the compact row: the
		// background, tag and town are faded out and the circle is shown.
		DepartementalMenuManager.ScreenScale = 2;
		tile.StartCoroutine(tile.Resize(new Vector2(215, 210), 0.3f));
		AssertRect(tile, "PinSquare", 96, 96, -166, 0);
		AssertRect(tile, "Text", 320, 100, 62, 0);
		Assert.Equal(new[] { 0f, 0f, 0f, 1f }, new[] { Part<CanvasGroup>(tile, "WhiteBackground").alpha,
			Part<CanvasGroup>(tile, "Dispo/Image").alpha, Part<CanvasGroup>(tile, "City").alpha, Part<CanvasGroup>(tile, "PinSquare/Circle").alpha });
		Assert.Equal(Part<Image>(tile, "Dispo/Image").color, Part<Image>(tile, "PinSquare/Circle").color);
	}

	[Fact]
	public void Resize_HidesCircleWithoutTag_AndEmptyTownOnFullCard()
	{
		DptFicheListItem tile = Fiche("unknown", "{\"city\": \"\"}");
		tile.StartCoroutine(tile.Resize(new Vector2(215, 64)));
		Assert.Equal(0f, Part<CanvasGroup>(tile, "PinSquare/Circle").alpha);

		tile.StartCoroutine(tile.Resize(new Vector2(215, 210)));
		Assert.Equal(0f, Part<CanvasGroup>(tile, "City").alpha);
	}

	[Fact]
	public void OnClose_FreesLoadedTexture_KeepsSharedNoImage()
	{
		DptFicheListItem tile = Fiche("open", "{\"images\": [\"a/polignac.png\"]}");
		DptFicheListItem noImage = Fiche("open", "{}");
		Texture texture = Part<RawImage>(tile, "WhiteBackground/MediaMask/Image").texture;

		tile.StartCoroutine(tile.OnClose());
		noImage.StartCoroutine(noImage.OnClose());

		// Uses Assert.True with == rather than Assert.Null, because only the overloaded == counts
		// a destroyed texture as null.
		Assert.True(texture == null);
		// NoImage comes from the Resources cache shared by every tile, so the test expects it to
		// survive noImage's OnClose.
		Assert.False(style.GetTexture2D(DptFicheListItemStyle.NoImage) == null);
	}
}
