public enum InfosType
{
	Color,
	Image,
	Text,
	List
}

public enum EnumerationType
{
	Style,
	Data
}

public enum MenuType
{
	Menu,
	MenuItem
}

public enum Template
{
	Departemental
}

/// <summary>
/// Base of every style and data key class: the key's name, read back as Value, with its type,
/// description and the template it belongs to.
/// </summary>
public abstract class InfosEnum
{
	public string Value { get; private set; }
	public InfosType Type { get; private set; }
	public string Description { get; private set; }
	public Template Template { get; private set; }

	protected InfosEnum(string pName, InfosType pType, string pDesc, Template pTemplate)
	{
		Value = pName;
		Type = pType;
		Description = pDesc;
		Template = pTemplate;
	}

	public abstract EnumerationType GetEnumType();
	public abstract string GetRefClassName();
	public abstract MenuType GetMenuType();
}
