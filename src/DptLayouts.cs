/*
 * Builds each of the three tiles as a new object tree with no parent, at fixed sizes, and adds the
 * tile component to the root last, so the tile can find its parts by name under itself. Every part
 * goes through Node, which makes it a UI object with the listed components, sizes it and hangs it
 * under its parent in creation order.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the tiles' object trees, as the app's prefabs hold them: each part under the name by
/// which the tile's code finds it, with the components that it reads.
/// </summary>
public static class DptLayouts
{
	public static DptFicheListItem FicheListItem()
	{
		RectTransform root = Node("DptFicheListItem", null, 215, 210);
		RectTransform background = Node("WhiteBackground", root, 215, 210, typeof(CanvasGroup));
		Node("Image", Node("MediaMask", background, 215, 140), 215, 140, typeof(RawImage));
		Node("Circle", Node("PinSquare", root, 215, 210, typeof(Image)), 12, 12, typeof(Image), typeof(CanvasGroup));
		Node("Text", root, 200, 50, typeof(Text));
		// Two parts are named Text: the title straight under the root and the town's text under
		// City, reached by the paths Text and City/Text.
		Node("Text", Node("City", root, 200, 30, typeof(CanvasGroup)), 200, 30, typeof(Text));
		RectTransform tag = Node("Image", Node("Dispo", root, 120, 30, typeof(ContentFitterRefresh)), 120, 30,
			typeof(Image), typeof(CanvasGroup), typeof(ContentFitterRefresh));
		Node("Text", tag, 120, 30, typeof(Text));
		return root.gameObject.AddComponent<DptFicheListItem>();
	}

	public static DptFirstFicheItem FirstFicheItem()
	{
		RectTransform root = Node("DptFirstFicheItem", null, 250, 300, typeof(Image));
		RectTransform wrapper = Node("RawImageWrapper", root, 0, 0);
		// Stretched over the tile, but for the title's band at the bottom.
		wrapper.anchorMin = Vector2.zero;
		wrapper.anchorMax = new Vector2(1, 1);
		// offsetMin (0, 85) against an offsetMax of (0, 0) gives sizeDelta (0, -85) and
		// anchoredPosition (0, 42.5); stretched over the 250x300 root, the wrapper's rect is
		// 250x215.
		wrapper.offsetMin = new Vector2(0, 85);
		Node("RawImage", wrapper, 0, 0, typeof(RawImage));
		Node("Image", root, 170, 170, typeof(Image));
		Node("Text", root, 170, 68, typeof(Text));
		return root.gameObject.AddComponent<DptFirstFicheItem>();
	}

	public static DptFirstMenuSelectionItem FirstMenuSelectionItem()
	{
		RectTransform root = Node("DptFirstMenuSelectionItem", null, 300, 60);
		Node("Image", root, 300, 60, typeof(Image));
		Node("Text", root, 280, 60, typeof(Text));
		return root.gameObject.AddComponent<DptFirstMenuSelectionItem>();
	}

	static RectTransform Node(string pName, Transform pParent, float pWidth, float pHeight, params Type[] pComponents)
	{
		GameObject node = new GameObject(pName, pComponents.Prepend(typeof(RectTransform)).ToArray());
		RectTransform rectTr = (RectTransform)node.transform;
		rectTr.sizeDelta = new Vector2(pWidth, pHeight);
		rectTr.SetParent(pParent);
		return rectTr;
	}
}
