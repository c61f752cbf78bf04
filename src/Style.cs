using System;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The values of a style file by key: colours as #RRGGBB, pictures as names in Resources, and under
/// "texts" the named text styles (colour and size).
/// </summary>
public class Style
{
	static JSONNode textStyles;
	readonly JSONNode values;

	public Style(string pPath)
	{
		values = JSONNode.Parse(File.ReadAllText(pPath));
		textStyles = values["texts"];
	}

	public Color GetColor(InfosEnum pKey)
	{
		return ParseColor((string)values[pKey.Value]);
	}

	public Texture2D GetTexture2D(InfosEnum pKey)
	{
		return Resources.Load<Texture2D>((string)values[pKey.Value]);
	}

	public Sprite GetSprite(InfosEnum pKey)
	{
		return Resources.Load<Sprite>((string)values[pKey.Value]);
	}

	// Sets the colour and size of the named text style, from the last style file loaded.
	public static void ApplyOnText(string pName, Text pText)
	{
		JSONNode textStyle = textStyles[pName];
		pText.color = ParseColor((string)textStyle["color"]);
		pText.fontSize = int.Parse((string)textStyle["size"]);
	}

	static Color ParseColor(string pHex)
	{
		int rgb = Convert.ToInt32(pHex.Substring(1), 16);
		return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
	}
}
