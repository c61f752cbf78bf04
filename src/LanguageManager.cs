using System.IO;
using SimpleJSON;

/// <summary>
/// The kiosk's texts by key, from the language file that the app loads at start.
/// </summary>
public static class LanguageManager
{
	static JSONNode texts;

	public static void Load(string pPath)
	{
		texts = JSONNode.Parse(File.ReadAllText(pPath));
	}

	public static string GetValue(string pKey)
	{
		return (string)texts[pKey];
	}
}
