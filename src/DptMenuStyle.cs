/// <summary>
/// Style keys of the departmental menu itself: its main colour and its secondary colour.
/// </summary>
public class DptMenuStyle : InfosEnum
{
    // Defines the style values and description used to customize each part of an object from this class
    public DptMenuStyle(string name, InfosType type, string desc) : base(name, type, desc,
        Template.Departemental)
    {
    }
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "DptMenu";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Menu;
    }

    public static DptMenuStyle mainColor = new DptMenuStyle("DptMenu_mainColor", InfosType.Color, "Couleur principale du menu");
    public static DptMenuStyle secondaryColor = new DptMenuStyle("DptMenu_secondaryColor", InfosType.Color, "Couleur secondaire du menu");
}
