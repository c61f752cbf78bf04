/*
 * Builds a leading menu tile from a Style: a title, an icon, a background colour and a background
 * texture. Init fills these and keeps the background wrapper and its RawImage in fields. Resize
 * reads those fields, so it needs Init to have run first. Resize picks icon and text sizes and
 * positions from the target size, animates them, and fits the background afterwards. OnClose
 * destroys the tile's GameObject.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DptFirstFicheItemStyle : InfosEnum
{
    // Defines the style values and description used to customize each part of an object from this class
    public DptFirstFicheItemStyle(string name, InfosType type, string desc) : base(name, type, desc,
        Template.Departemental)
    {
    }
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "DptFirstFicheItem";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.MenuItem;
    }

    /// <summary>
    /// Init applies bgColor to the root Image, icon to the child "Image" sprite, and bgImage to the
    /// RawImage under "RawImageWrapper".
    /// </summary>
    public static DptFirstFicheItemStyle bgColor = new DptFirstFicheItemStyle("DptFirstFicheItem_backColor", InfosType.Color, "Couleur de fond de tuile");
    public static DptFirstFicheItemStyle bgImage = new DptFirstFicheItemStyle("DptFirstFicheItem_backImage", InfosType.Image, "Image de fond en supperposition de la couleur de fond, elle sera retailler pour remplir complétement le bloc en conservant le ratio");
    public static DptFirstFicheItemStyle icon = new DptFirstFicheItemStyle("DptFirstFicheItem_icon", InfosType.Image, "(85x85) Icone affichée dans la tuile");
}

/// <summary>
/// Uses DptMenuListItemData as its data key type, so it declares no data keys of its own.
/// </summary>
public class DptFirstFicheItem : MonoBehaviour, IMenu<DptFirstFicheItemStyle, DptMenuListItemData>, IResizable
{
    public RectTransform RectTr { get; set; }
    public DataNode CurrentData { get; set; }
    public bool IsSelected { get; set; }

    public bool IsPopup
    {
        get { return false; }
    }

    // Init of the current object, to be called by an object managing this kind of items
    public void Init(DataNode pDesc, Transform pParent, Style pStyle)
    {
        RectTr = GetComponent<RectTransform>();
        CurrentData = pDesc;

        RectTr.SetParent(pParent);

        // sets the title
        RectTr.Find("Text").GetComponent<Text>().text = CurrentData.Name;

        // sets the background color and the image of the item based on the style given
        RectTr.GetComponent<Image>().color = pStyle.GetColor(DptFirstFicheItemStyle.bgColor);
        RectTr.Find("Image").GetComponent<Image>().sprite = pStyle.GetSprite(DptFirstFicheItemStyle.icon);
        // The wrapper and RawImage are kept for Resize, which fits the background only after the
        // layout animation ends.
        bgWrapper = (RectTransform)RectTr.Find("RawImageWrapper");
        background = bgWrapper.GetComponentInChildren<RawImage>();
        background.texture = pStyle.GetTexture2D(DptFirstFicheItemStyle.bgImage);
        Style.ApplyOnText("FirstItem", RectTr.Find("Text").GetComponent<Text>());
    }
    
    RectTransform bgWrapper;
    RawImage background;

    public IEnumerator OnOpen()
    {
        yield break;
    }

    public IEnumerator OnClose()
    {
        try
        {
            // Any exception from Destroy is swallowed so the coroutine still completes.
            Destroy(gameObject);
        }
        catch { }
        yield break;
    }

    public void Select(DataNode pNode)
    {

    }

    public void Deselect(DataNode pNode)
    {

    }

    
    
    /// <summary>
    /// The large layout (icon 170 square above the text) is the default when no case matches. The
    /// first case checks only the height against 134 × ScreenScale: with scale 2, a height of 268
    /// puts a 170 × 170 icon at (-140, 0) with the text to its right. The next three cases compare
    /// exact width and height values without ScreenScale.
    /// </summary>
    public IEnumerator Resize(Vector2 targetSize, float animDuration = 0.5f)
    {
        Vector2 imageNewSize = new Vector2(170, 170) * DepartementalMenuManager.ScreenScale;
        Vector2 imageNewPos = new Vector2(0, 33) * DepartementalMenuManager.ScreenScale;
        Vector2 textNewSize = new Vector2(170, 68) * DepartementalMenuManager.ScreenScale;
        Vector2 textNewPos = new Vector2(0, -100) * DepartementalMenuManager.ScreenScale;
        if (targetSize.y == 134 * DepartementalMenuManager.ScreenScale)
        {
            imageNewSize = new Vector2(85, 85) * DepartementalMenuManager.ScreenScale;
            imageNewPos = new Vector2(-70, 0) * DepartementalMenuManager.ScreenScale;

            textNewSize = new Vector2(150, 85) * DepartementalMenuManager.ScreenScale;
            textNewPos = new Vector2(53, 0) * DepartementalMenuManager.ScreenScale;
        }
        else if (targetSize.x == 410 && targetSize.y == 350)
        {
            imageNewSize = new Vector2(60, 60) * DepartementalMenuManager.ScreenScale;
            imageNewPos = new Vector2(0, 30) * DepartementalMenuManager.ScreenScale;

            textNewSize = new Vector2(400, 85) * DepartementalMenuManager.ScreenScale;
            textNewPos = new Vector2(0, -60) * DepartementalMenuManager.ScreenScale;
        }
        else if (targetSize.x == 266 && targetSize.y == 350)
        {
            imageNewSize = new Vector2(60, 60) * DepartementalMenuManager.ScreenScale;
            imageNewPos = new Vector2(0, 30) * DepartementalMenuManager.ScreenScale;

            textNewSize = new Vector2(200, 100) * DepartementalMenuManager.ScreenScale;
            textNewPos = new Vector2(0, -80) * DepartementalMenuManager.ScreenScale;
        }
        else if (targetSize.x == 420 && targetSize.y == 240)
        {
            imageNewSize = new Vector2(60, 60) * DepartementalMenuManager.ScreenScale;
            imageNewPos = new Vector2(0, 30) * DepartementalMenuManager.ScreenScale;

            textNewSize = new Vector2(400, 85) * DepartementalMenuManager.ScreenScale;
            textNewPos = new Vector2(0, -50) * DepartementalMenuManager.ScreenScale;
            // Only this layout zeroes the wrapper's offsets, making it fill its anchors.
            bgWrapper.offsetMax = bgWrapper.offsetMin = Vector2.zero;
        }

        RectTransform image = RectTr.Find("Image").GetComponent<RectTransform>();
        RectTransform text = RectTr.Find("Text").GetComponent<RectTransform>();

        UIAnim_Group group = new UIAnim_Group(false, 0);


        group.AddAnimation(new
            UIAnim_ChangeSize(animDuration, image, imageNewSize));
        group.AddAnimation(new
            UIAnim_GoToPosition(animDuration, image, imageNewPos));
        group.AddAnimation(new
            UIAnim_ChangeSize(animDuration, text, textNewSize));
        group.AddAnimation(new
            UIAnim_GoToPosition(animDuration, text, textNewPos));

        // Waits for all four animations before fitting the background, so the fit uses the final
        // size.
        yield return group.DoAnimation();

        // With no texture, the RawImage is made clear; otherwise it would draw a plain block of
        // its colour.
        if (background.texture != null)
            Utils.FitRectTr(background, bgWrapper);
        else
            background.color = Color.clear;
    }
}
