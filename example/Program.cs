// Plays the menu code's and the engine's part for the tiles: reads the nodes of the input file,
// builds each node's tile from the layouts, runs Init, OnOpen, Resize and OnClose, and prints the
// tile's tree after each step. Usage: Example <input.json> [style.json]
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

// Throws when no input path is given; the keys read below (availability, tabCoord, thumbnails,
// nodes) must all be present, or GetProperty throws.
JsonElement input = JsonDocument.Parse(File.ReadAllText(args[0])).RootElement;
string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
Style style = new Style(args.Length > 1 ? args[1] : Path.Combine(resources, "DepartementalStyle.json"));
LanguageManager.Load(Path.Combine(resources, "Language.json"));
// "today" in the availability data stands for the date of the run.
string availability = input.GetProperty("availability").GetRawText().Replace("\"today\"", $"\"{DateTime.Now:yyyy-MM-dd}\"");
// Stored under the type AvailablityModule, which is the key that GetModule<AvailablityModule>
// looks up.
BaseApplication.RegisterModule(new AvailablityModule(JSONNode.Parse(availability)));
Config.Other.TabCoord = Coord(input.GetProperty("tabCoord"));
// Relative to the input file's folder rather than the working directory, so thumbnail names
// resolve wherever the program is run from.
MediaManager.GetInstance().ThumbnailsFolder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[0])), input.GetProperty("thumbnails").GetString());

Dictionary<string, DataNode> nodes = new Dictionary<string, DataNode>();
// A node's parent must come earlier in the array, because the parent's DataNode is looked up while
// this one is built; a later or unknown parent throws, and a repeated id replaces the earlier
// node.
foreach (JsonElement entry in input.GetProperty("nodes").EnumerateArray())
{
	string id = entry.GetProperty("id").GetString();
	nodes[id] = new DataNode
	{
		Id = id,
		Name = entry.GetProperty("name").GetString(),
		Father = entry.TryGetProperty("parent", out JsonElement parent) ? nodes[parent.GetString()] : null,
		MapObject = entry.TryGetProperty("point", out JsonElement point) ? new Point { GPSCoord = Coord(point) } : null,
		ContentNode = JSONNode.Parse(entry.TryGetProperty("content", out JsonElement content) ? content.GetRawText() : "{}"),
	};
}

GameObject menu = new GameObject("Menu", typeof(RectTransform));
foreach (JsonElement entry in input.GetProperty("nodes").EnumerateArray())
{
	string id = entry.GetProperty("id").GetString();
	string kind = entry.GetProperty("tile").GetString();
	// Any tile kind other than fiche or first gives a menu selection item; dynamic lets the same
	// Init, OnOpen and OnClose calls reach whichever type was built.
	dynamic tile = kind == "fiche" ? DptLayouts.FicheListItem() : kind == "first" ? DptLayouts.FirstFicheItem() : DptLayouts.FirstMenuSelectionItem();
	MonoBehaviour behaviour = tile;
	Console.WriteLine($"=== {kind} « {id} »");
	tile.Init(nodes[id], menu.transform, style);
	Print("Init", behaviour);
	// StartCoroutine runs the coroutine to its end before returning, so each Print shows the state
	// after the whole step.
	behaviour.StartCoroutine(tile.OnOpen());
	Print("OnOpen", behaviour);
	if (tile is IResizable resizable && entry.TryGetProperty("size", out JsonElement size))
	{
		Vector2 target = new Vector2(size[0].GetSingle(), size[1].GetSingle());
		((RectTransform)behaviour.transform).sizeDelta = target;
		behaviour.StartCoroutine(resizable.Resize(target, 0.3f));
		Print("Resize " + target, behaviour);
	}
	behaviour.StartCoroutine(tile.OnClose());
	Print("OnClose", behaviour);
}

// The point is a [latitude, longitude] pair: [45, 3.9] gives Latitude 45 and Longitude 3.9.
static GPSCoord Coord(JsonElement pPoint)
{
	return new GPSCoord { Latitude = pPoint[0].GetSingle(), Longitude = pPoint[1].GetSingle() };
}

static void Print(string pStep, MonoBehaviour pTile)
{
	// A destroyed tile compares equal to null through the engine's ==, so a tile destroyed by a
	// step prints the marker and no tree.
	Console.WriteLine($"--- {pStep}{(pTile == null ? " : tuile détruite" : "")}");
	if (pTile != null)
		PrintNode(pTile.transform, "");
}

static void PrintNode(Transform pNode, string pIndent)
{
	string line = $"{pIndent}{pNode.gameObject.name} [{(pNode.gameObject.activeInHierarchy ? "actif" : "inactif")}]"
		+ $" taille {((RectTransform)pNode).rect.size} pos {((RectTransform)pNode).anchoredPosition}";
	Text text = pNode.GetComponent<Text>();
	Graphic graphic = pNode.GetComponent<Graphic>();
	CanvasGroup group = pNode.GetComponent<CanvasGroup>();
	Texture texture = pNode.GetComponent<RawImage>()?.texture ?? pNode.GetComponent<Image>()?.sprite?.texture;
	if (text != null)
		line += $" texte « {text.text} » ({text.fontSize})";
	if (graphic != null)
		line += $" couleur {graphic.color}";
	if (group != null)
		line += $" alpha {group.alpha:0.##}";
	if (texture != null)
		line += $" texture {texture.width}x{texture.height}";
	Console.WriteLine(line);
	// Depth first, children in order, with two more spaces of indent per level.
	for (int i = 0; i < pNode.childCount; i++)
		PrintNode(pNode.GetChild(i), pIndent + "  ");
}
