/*
 * Builds a menu entry whose title is the data node's name and whose image is tinted from the
 * Style. The main colour is used for the node with id "departement" or for a point at the
 * configured coordinate; all other entries get the secondary colour. Its style and data key
 * classes only bind to this class and declare no keys. OnClose destroys the entry.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class DptFirstMenuSelectionItemStyle : InfosEnum
{
    // Defines the style values and description used to customize each part of an object from this class
    public DptFirstMenuSelectionItemStyle(string name, InfosType type, string desc) : base(name, type, desc,
        Template.Departemental)
    {
    }
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "DptFirstMenuSelectionItem";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.MenuItem;
    }
}

public class DptFirstMenuSelectionItemData : InfosEnum
{
    // Defines the data values and description used to customize each part of an object from this class
    public DptFirstMenuSelectionItemData(string name, InfosType type, string desc) : base(name, type, desc,
        Template.Departemental)
    {
    }
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Data;
    }

    public override string GetRefClassName()
    {
        return "DptFirstMenuSelectionItem";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.MenuItem;
    }
}

public class DptFirstMenuSelectionItem : MonoBehaviour, IMenu<DptFirstMenuSelectionItemStyle, DptFirstMenuSelectionItemData>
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

        RectTr.Find("Text").GetComponent<Text>().text = pDesc.Name;

        // Colours come from DptMenuStyle keys, not from this item's own style class.
        if (pDesc.Id == "departement" || IsLocal())
        {
            RectTr.Find("Image").GetComponent<Image>().color = pStyle.GetColor(DptMenuStyle.mainColor);
        }
        else
        {
            RectTr.Find("Image").GetComponent<Image>().color = pStyle.GetColor(DptMenuStyle.secondaryColor);
        }
    }

    /// <summary>
    /// True only for a Point map object whose GPS coordinate equals Config.Other.TabCoord. Unity's
    /// Vector2 == counts nearly equal vectors as equal. Any other map object, or none, gives false.
    /// </summary>
    bool IsLocal()
    {
        var point = CurrentData.MapObject as Point;
        if (point != null)
        {
            return point.GPSCoord.ToVector2() == Config.Other.TabCoord.ToVector2();
        }
        else
        {
            return false;
        }
    }

    public IEnumerator OnOpen()
    {
        yield break;
    }

    public IEnumerator OnClose()
    {
        // Exceptions from Destroy are swallowed so closing always finishes.
        try
        {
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
}
