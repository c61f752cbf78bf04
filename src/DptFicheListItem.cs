/*
 * Builds and animates one tile in a list of points of interest. Init attaches the tile to its
 * parent, colours the pin from the Style and fills the title and town from the DataNode. It then
 * starts the SetImage coroutine and sets the availability tag right away, without waiting for the
 * image. SetImage stores the RawImage and loads a thumbnail or falls back to the style's no-image
 * texture. OnClose hands that texture to FreeTexture for destruction. Resize switches between an
 * expanded layout and a reduced one, and the reduced one reuses the tag colour that
 * SetAvailability left on screen.
 */
using System.Collections;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Style keys for the point-of-interest tile: the pin's colour, the picture shown when the item has
/// none, and the availability tag's colours.
/// </summary>
public class DptFicheListItemStyle : InfosEnum
{
	// Defines the style values and description used to customize each part of an object from this class
	public DptFicheListItemStyle(string name, InfosType type, string desc) : base(name, type, desc,
		Template.Departemental)
	{
	}
	public override EnumerationType GetEnumType()
	{
		return EnumerationType.Style;
	}

	public override string GetRefClassName()
	{
		return "DptFicheListItem";
	}

	public override MenuType GetMenuType()
	{
		return MenuType.MenuItem;
	}

	/// <summary>
	/// Each static instance is one key: Init passes Color to GetColor for the pin, SetImage passes
	/// NoImage as its fallback texture, and SetAvailability takes one of the three availability
	/// colours.
	/// </summary>
	public static DptFicheListItemStyle Color = new DptFicheListItemStyle("DptFicheListItem_color", InfosType.Color, "Couleur du picto");
	public static DptFicheListItemStyle NoImage = new DptFicheListItemStyle("DptFicheListItem_noImage", InfosType.Image, "Image affichée quand la fiche n’en a pas, retaillée pour remplir le bloc en conservant le ratio");
	public static DptFicheListItemStyle ColorUnknown = new DptFicheListItemStyle("DptFicheListItem_colorUnknown", InfosType.Color, "Couleur de la disponibilité non renseignée");
	public static DptFicheListItemStyle ColorOpen = new DptFicheListItemStyle("DptFicheListItem_colorOpen", InfosType.Color, "Couleur de la disponibilité ouverte");
	public static DptFicheListItemStyle ColorClose = new DptFicheListItemStyle("DptFicheListItem_colorClose", InfosType.Color, "Couleur de la disponibilité fermée");
}

/// <summary>
/// Data keys read from a point of interest's content: its town, its images and its medias with
/// their url.
/// </summary>
public class DptFicheListItemData : InfosEnum
{
	// Defines the data values and description used to customize each part of an object from this class
	public DptFicheListItemData(string name, InfosType type, string desc) : base(name, type, desc,
		Template.Departemental)
	{
	}
	public override EnumerationType GetEnumType()
	{
		return EnumerationType.Data;
	}

	public override string GetRefClassName()
	{
		return "DptFicheListItem";
	}

	public override MenuType GetMenuType()
	{
		return MenuType.MenuItem;
	}

	/// <summary>
	/// Keys used through .Value against CurrentData.ContentNode: City in Init, Images and Medias in
	/// SetImage; Medias_URL is read inside each element of the medias list rather than on the
	/// content node itself.
	/// </summary>
	public static DptFicheListItemData City = new DptFicheListItemData("city", InfosType.Text, "Commune");
	public static DptFicheListItemData Images = new DptFicheListItemData("images", InfosType.List, "Liste des url des images");
	public static DptFicheListItemData Medias = new DptFicheListItemData("medias", InfosType.List, "Liste des médias");
	public static DptFicheListItemData Medias_URL = new DptFicheListItemData("url", InfosType.Text, "Url d’un média");
}

/// <summary>
/// Implements IMenu and IResizable, so a managing menu calls Init, then OnOpen and Resize as
/// layouts change, and OnClose when done.
/// </summary>
public class DptFicheListItem : MonoBehaviour, IMenu<DptFicheListItemStyle, DptFicheListItemData>, IResizable
{
	public RectTransform RectTr { get; set; }
	public DataNode CurrentData { get; set; }

	/// <summary>
	/// Set in Init; read later by SetImage's fallback, SetAvailability's colours and FreeTexture's
	/// comparison.
	/// </summary>
	Style currentStyle;
	/// <summary>
	/// Assigned in SetImage once the image node is found; FreeTexture uses it to reach the loaded
	/// texture.
	/// </summary>
	RawImage rawImage;
	public bool IsSelected { get; set; }

	public bool IsPopup
	{
		get { return false; }
	}

	public void Init(DataNode pDesc, Transform pParent, Style pStyle)
	{
		// RectTr is fetched first because SetImage, SetAvailability and Resize all look up child
		// nodes through it.
		RectTr = GetComponent<RectTransform>();
		CurrentData = pDesc;
		currentStyle = pStyle;

		if (RectTr != null)
		{
			Transform imageNode = RectTr.Find("WhiteBackground/MediaMask/Image");
			
			RawImage image = imageNode?.GetComponent<RawImage>();
			if (image != null)
			{
				// Cleared so the tile shows no picture until SetImage assigns a thumbnail or the
				// fallback.
				image.texture = null;
			}
			else if (imageNode != null)
			{
				Debug.LogWarning("« WhiteBackground/MediaMask/Image » n’a pas de composante « RawImage ».");
			}
			else
			{
				Debug.LogWarning("Le nœud « WhiteBackground/MediaMask/Image » n’est pas présent.");
			}

			Transform pin = RectTr.Find("PinSquare");
			Image pinBackground = pin?.GetComponent<Image>();
			// The pin is coloured only when both its Image and the style exist; otherwise each
			// missing part is logged on its own.
			if (pinBackground != null && currentStyle != null)
			{
				pinBackground.color = currentStyle.GetColor(DptFicheListItemStyle.Color);
			}
			else if (pin != null)
			{
				if (pinBackground == null)
				{
					Debug.LogWarning("Le nœud « PinSquare » n’a pas de composante « Image ».");
				}

				if (currentStyle == null)
				{
					Debug.LogWarning("Le style courant est n’est pas présent.");
				}
			}
			else
			{
				Debug.LogWarning("Le nœud « PinSquare » n’est pas présent.");
			}
			
			// Reparenting happens after styling and only when a RectTransform was found.
			RectTr.SetParent(pParent);
		}

		// Title and town use transform.Find, so they are filled even when RectTr is null.
		Text title = transform.Find("Text")?.GetComponent<Text>();
		if (title != null && CurrentData != null)
		{
			title.text = CurrentData.Name;
		}

		Text city = transform.Find("City")?.GetComponentInChildren<Text>();
		if (city != null && CurrentData != null)
		{
			// Any exception from the lookup, such as a null ContentNode, is caught and logged with
			// the key, and the town text keeps its previous value.
			try
			{
				city.text = CurrentData.ContentNode[DptFicheListItemData.City.Value];
			}
			catch
			{
				Debug.LogError("CurrentData.ContentNode ne contient pas " + DptFicheListItemData.City.Value);
			}
		}

		Style.ApplyOnText("FicheItemTitle", transform.Find("Text")?.GetComponent<Text>());
		// The thumbnail loads from disk across frames, so it runs as a coroutine while
		// SetAvailability runs immediately in the same call.
		StartCoroutine(SetImage());
		SetAvailability();
	}

	IEnumerator SetImage()
	{
		// Stays null when every candidate URL is judged a video by IsVideo, which sends SetImage
		// to the no-image branch.
		JSONNode imageNode = null;

		MediaManager medman = MediaManager.GetInstance();
		JSONNode images = CurrentData.ContentNode[DptFicheListItemData.Images.Value];
		JSONNode medias = CurrentData.ContentNode[DptFicheListItemData.Medias.Value];

		// Images are searched first, and medias only when no image was picked. For example, if
		// images[0] is a video and images[1] is not, images[1] is used and medias is never read.
		if (images != null)
		{
			for (int j = 0; j < images.Count; j++)
			{
				JSONNode url = images[j];
				if (!medman.IsVideo(url))
				{
					imageNode = url;
					break;
				}
			}
		}

		if (medias != null && imageNode == null)
		{
			for (int j = 0; j < medias.Count; j++)
			{
				// Each media entry is an object, and its url field is the candidate.
				JSONNode url = medias[j][DptFicheListItemData.Medias_URL.Value];
				if (!medman.IsVideo(url))
				{
					imageNode = url;
					break;
				}
			}
		}

		Transform rawImageTr = RectTr.Find("WhiteBackground/MediaMask/Image");

		if (rawImageTr == null)
		{
			Debug.LogWarning("Le nœud « WhiteBackground/MediaMask/Image » n’est pas présent.");
		}

		rawImage = rawImageTr.GetComponent<RawImage>();

		if (rawImage == null)
		{
			Debug.LogWarning("« WhiteBackground/MediaMask/Image » n’a pas de composante « RawImage ».");
		}

		RectTransform rawImageParentRectTr = RectTr.Find("WhiteBackground/MediaMask").GetComponent<RectTransform>();
		if (rawImageParentRectTr == null)
		{
			Debug.LogWarning("« WhiteBackground/MediaMask » n’a pas de composante « RectTransform ».");
		}

		// The path is computed even for a null node, but it is only used when imageNode is
		// non-null.
		string path = medman.GetThumbnailPath(imageNode);

		if (imageNode != null && File.Exists(path))
		{
			// Starts fully transparent so the texture is not seen before it is loaded and fitted.
			rawImage.color = new Color(1, 1, 1, 0);
			yield return TexturesUtils.TextureFromFile_Coroutine(path, rawImage);

			// Fitting happens after loading because it depends on the loaded texture.
			Utils.FitRectTr(rawImage, rawImageParentRectTr);
			
			float startTime = Time.time;
			float time = 0f;
			Color startColor = rawImage.color;
			float fadeDuration = 0.3f;

			// One WaitForEndOfFrame is reused for every iteration instead of allocating one per
			// frame.
			WaitForEndOfFrame wait = new WaitForEndOfFrame(); 

			// Fades over 0.3 s: after 0.15 s, time is 0.5 and the colour is halfway from
			// transparent to opaque white. Color.Lerp clamps time to 1, so the last frame is fully
			// opaque and the loop exits.
			while (time < 1)
			{
				time = (Time.time - startTime) / fadeDuration;
				rawImage.color = Color.Lerp(startColor, Color.white, time);
				yield return wait; 
			}
		}
		else //No image found
		{
			if (imageNode == null)
			{
				Debug.LogWarning("Aucune image n’a été trouvées. imageNode est nul.");
			}
			else
			{
				Debug.LogWarning("Le chemin du fichier n’existe pas « " + path + " ».");
			}

			// The style's fallback texture is fitted to the mask the same way a loaded thumbnail
			// is.
			rawImage.texture = currentStyle.GetTexture2D(DptFicheListItemStyle.NoImage);
			Utils.FitRectTr(rawImage, rawImageParentRectTr);
			
		}
	}
	
	/// <summary>
	/// Destroys the loaded texture, so it must only be called once this tile is done displaying it.
	/// The style's no-image texture is shared by every tile and stays.
	/// </summary>
	public void FreeTexture()
	{
		// With no style, the comparison is against null, so any non-null texture is destroyed.
		if (rawImage.texture != null && rawImage.texture != currentStyle?.GetTexture2D(DptFicheListItemStyle.NoImage))
			Destroy(rawImage.texture);
	}

	public IEnumerator OnOpen()
	{
		// animDuration defaults to 0, so opening applies the layout for the current size at once.
		yield return Resize(RectTr.rect.size);
	}

	public IEnumerator OnClose()
	{
		// Only the texture is released; the tile's GameObject is left in place.
		FreeTexture();
		yield break;
	}
	
	/// <summary>
	/// Selection has no visual effect on this tile; both methods are empty.
	/// </summary>
	public void Select(DataNode pNode)
	{

	}

	public void Deselect(DataNode pNode)
	{

	}

	
	/// <summary>
	/// The expanded layout is chosen only when the height equals 210 × ScreenScale exactly; any
	/// other height gets the reduced layout. For example, with ScreenScale 1.5 only a height of 315
	/// expands, and the pin then grows to 322.5 × 315.
	/// </summary>
	public IEnumerator Resize(Vector2 targetSize, float animDuration = 0f)
	{
		UIAnim_Group group = new UIAnim_Group(false, 0);

		if (targetSize.y == 210 * DepartementalMenuManager.ScreenScale)
		{
			
			group.AddAnimation(new
				UIAnim_ChangeAlphaGroup(animDuration, (RectTransform) RectTr.Find("WhiteBackground"), 1f, false));

			group.AddAnimation(new
				UIAnim_ChangeAlphaGroup(animDuration, (RectTransform) RectTr.Find("Dispo/Image"), 1f, false));
			
			group.AddAnimation(new
				UIAnim_GoToPosition(animDuration, (RectTransform) RectTr.Find("PinSquare"),
					Vector2.zero));
			
			group.AddAnimation(new
				UIAnim_ChangeSize(animDuration, (RectTransform) RectTr.Find("PinSquare"),
					new Vector2(215, 210) * DepartementalMenuManager.ScreenScale));

			group.AddAnimation(new
				UIAnim_GoToPosition(animDuration, (RectTransform) RectTr.Find("Text"),
					new Vector2(0, -70) * DepartementalMenuManager.ScreenScale));
			
			group.AddAnimation(new
				UIAnim_ChangeSize(animDuration, (RectTransform) RectTr.Find("Text"),
					new Vector2(200, 50) * DepartementalMenuManager.ScreenScale));
			
			group.AddAnimation(new
				UIAnim_ChangeAlphaGroup(animDuration, (RectTransform) RectTr.Find("PinSquare/Circle"), 1f, false,
					0f));

			// The town fades in only if Init filled it with non-empty text; otherwise it stays
			// transparent.
			if (!string.IsNullOrEmpty(transform.Find("City").GetComponentInChildren<Text>().text))
			{
				group.AddAnimation(new
					UIAnim_ChangeAlphaGroup(animDuration, (RectTransform) RectTr.Find("City"), 1f, false,
						0f));
			}
			else
			{
				group.AddAnimation(new
					UIAnim_ChangeAlphaGroup(animDuration, (RectTransform) RectTr.Find("City"), 0f, false,
						0f));
			}
			
			
		}
		else
		{
			group.AddAnimation(new
				UIAnim_ChangeAlphaGroup(animDuration, (RectTransform) RectTr.Find("WhiteBackground"), 0f, false));
			
			group.AddAnimation(new
				UIAnim_ChangeAlphaGroup(animDuration, (RectTransform) RectTr.Find("Dispo/Image"), 0f, false));
			
			// Reduced layout: the background and tag fade out, the pin shrinks to 48 × 48 at the
			// left (-83 × scale), and the title moves right of it.
			group.AddAnimation(new
				UIAnim_GoToPosition(animDuration, (RectTransform) RectTr.Find("PinSquare"),
					new Vector2(-83, 0) * DepartementalMenuManager.ScreenScale));
			
			group.AddAnimation(new
				UIAnim_ChangeSize(animDuration, (RectTransform) RectTr.Find("PinSquare"),
					new Vector2(48, 48) * DepartementalMenuManager.ScreenScale));
			
			group.AddAnimation(new
				UIAnim_GoToPosition(animDuration, (RectTransform) RectTr.Find("Text"),
					new Vector2(31, 0) * DepartementalMenuManager.ScreenScale));
			
			group.AddAnimation(new
				UIAnim_ChangeSize(animDuration, (RectTransform) RectTr.Find("Text"),
					new Vector2(160, 50) * DepartementalMenuManager.ScreenScale));

			AvailablityModule am;
			BaseApplication.GetModule(out am);
			am.GetAvailablity(CurrentData);
			// The tag's active state comes from SetAvailability. When it is shown, the reduced
			// pin's circle takes its colour so the status stays visible; otherwise the circle is
			// hidden.
			if (RectTr.Find("Dispo").gameObject.activeInHierarchy)
			{
				Image imgExtended = RectTr.Find("Dispo").Find("Image").GetComponent<Image>();
				Image imgReduced = RectTr.Find("PinSquare/Circle").GetComponent<Image>();
				
				group.AddAnimation(new
					UIAnim_ChangeAlphaGroup(animDuration, (RectTransform) RectTr.Find("PinSquare/Circle"), 1f, false,
						0f));
				imgReduced.color = imgExtended.color;
				
			}
			else
			{
				group.AddAnimation(new
					UIAnim_ChangeAlphaGroup(animDuration, (RectTransform) RectTr.Find("PinSquare/Circle"), 0f, false,
						0f));
			}
			
			group.AddAnimation(new
				UIAnim_ChangeAlphaGroup(animDuration, (RectTransform) RectTr.Find("City"), 0f, false,
					0f));

		}
		// All animations are added to one group, and the coroutine waits for that group to finish.
		yield return group.DoAnimation();
		
	}
	
	/// <summary>
	/// Starts from defaults: the unknown colour, the non-informed sprite and "-" as text. If
	/// today's date has no entry, those defaults remain and the tag can still show. The Unknown
	/// status or null infos mark the item unavailable. Open and Close set their colour and
	/// localised text.
	/// </summary>
	void SetAvailability()
	{
		Transform available = RectTr.Find("Dispo");
		if (available != null)
		{
			available.gameObject.SetActive(true);
			AvailablityModule am;
			if (BaseApplication.GetModule(out am))
			{
				AvailablityModule.AvailableInfos infos = am.GetAvailablity(CurrentData);

				Image availableBackground = available.Find("Image").GetComponent<Image>();
				Text availableText = available.Find("Image/Text").GetComponent<Text>();

				Style.ApplyOnText("FicheItem_dispo", availableText);

				Color imageColor = currentStyle.GetColor(DptFicheListItemStyle.ColorUnknown);
				Sprite pictoSprite = Resources.Load<Sprite>("tag_dispo_nonrenseigné");
				string dispoText = "-";
				bool isUnavailable = false;

				if (infos != null)
				{
					// Local date formatted as four-digit year, two-digit month and two-digit day
					// joined by dashes, matching the keys of statusByDate.
					string day = System.DateTime.Now.ToString("yyyy-MM-dd");

					if (infos.statusByDate.ContainsKey(day))
						switch (infos.statusByDate[day])
						{
							case AvailablityModule.Status.Open:
								imageColor = currentStyle.GetColor(DptFicheListItemStyle.ColorOpen);
								dispoText = LanguageManager.GetValue("Availability_Open");
								break;
							case AvailablityModule.Status.Close:
								imageColor = currentStyle.GetColor(DptFicheListItemStyle.ColorClose);
								dispoText = LanguageManager.GetValue("Availability_Close");
								break;
							case AvailablityModule.Status.Unknown:
								imageColor = currentStyle.GetColor(DptFicheListItemStyle.ColorUnknown);
								dispoText = LanguageManager.GetValue("Availability_Unavailable");
								available.gameObject.SetActive(false);
								isUnavailable = true;
								break;
						}
				}
				else
				{
					imageColor = currentStyle.GetColor(DptFicheListItemStyle.ColorUnknown);
					dispoText = LanguageManager.GetValue("Availability_Unavailable");
					isUnavailable = true;
					available.gameObject.SetActive(false);
				}

				availableText.text = dispoText;
				availableBackground.color = imageColor;

				// Final visibility overrides the earlier SetActive calls: the tag shows only if
				// FatherHaveAvailbity is true and the item is not unavailable, so even an Open
				// status is hidden when that check fails.
				bool fatherHasAvailability = am.FatherHaveAvailbity(CurrentData);

				available.gameObject.SetActive(fatherHasAvailability && !isUnavailable);
				// Content fitters are refreshed after the text and colour change, so the tag's
				// size follows the new text.
				available.GetComponent<ContentFitterRefresh>().RefreshContentFitters();
				availableBackground.GetComponent<ContentFitterRefresh>().RefreshContentFitters();
			}
			else
			{
				// Without an availability module the tag is simply hidden.
				available.gameObject.SetActive(false);
			}
		}
	}
}
