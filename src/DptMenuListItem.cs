using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Style keys for a menu list tile: background colour, a background image over it filling the tile
/// with its ratio kept, and an 85x85 icon.
/// </summary>
public class DptMenuListItemStyle : InfosEnum
{
    // Defines the style values and description used to customize each part of an object from this class
    public DptMenuListItemStyle(string name, InfosType type, string desc) : base(name, type, desc,
        Template.Departemental)
    {
    }
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "DptMenuListItem";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.MenuItem;
    }

    public static DptMenuListItemStyle bgColor = new DptMenuListItemStyle("DptMenuListItem_backColor", InfosType.Color, "Couleur de fond de tuile");
    public static DptMenuListItemStyle bgImage = new DptMenuListItemStyle("DptMenuListItem_backImage", InfosType.Image, "Image de fond en supperposition de la couleur de fond, elle sera retailler pour remplir complétement le bloc en conservant le ratio");
    public static DptMenuListItemStyle icon = new DptMenuListItemStyle("DptMenuListItem_icon", InfosType.Image, "(85x85) Icone affichée dans la tuile");
}

/// <summary>
/// Data key set for menu list tiles; it defines no keys of its own here.
/// </summary>
public class DptMenuListItemData : InfosEnum
{

    // Defines the data values and description used to customize each part of an object from this class
    public DptMenuListItemData(string name, InfosType type, string desc) : base(name, type, desc,
        Template.Departemental)
    {
    }
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Data;
    }

    public override string GetRefClassName()
    {
        return "DptMenuListItem";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.MenuItem;
    }
}
