using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class TexturesUtils
{
	// Reads the image file into a new texture and shows it on the RawImage.
	public static IEnumerator TextureFromFile_Coroutine(string pPath, RawImage pRawImage)
	{
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(File.ReadAllBytes(pPath));
		pRawImage.texture = texture;
		yield break;
	}
}

public static class Utils
{
	// Sizes the image so that its texture covers the parent with its ratio kept, centred on it.
	public static void FitRectTr(RawImage pImage, RectTransform pParent)
	{
		Vector2 parentSize = pParent.rect.size;
		Texture texture = pImage.texture;
		float scale = Math.Max(parentSize.x / texture.width, parentSize.y / texture.height);
		RectTransform rectTr = pImage.GetComponent<RectTransform>();
		rectTr.sizeDelta = new Vector2(texture.width, texture.height) * scale;
		rectTr.anchoredPosition = Vector2.zero;
	}
}
