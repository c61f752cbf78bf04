using SimpleJSON;
using UnityEngine;

/// <summary>
/// One entry of the kiosk's data tree: a menu, a list or a point of interest, with its content and
/// what it shows on the map.
/// </summary>
public class DataNode
{
	public string Id { get; set; }
	public string Name { get; set; }
	public JSONNode ContentNode { get; set; }
	public MapObject MapObject { get; set; }
	public DataNode Father { get; set; }
}

/// <summary>
/// Something a node shows on the map.
/// </summary>
public abstract class MapObject
{
}

public class Point : MapObject
{
	public GPSCoord GPSCoord { get; set; }
}

public class GPSCoord
{
	public float Latitude { get; set; }
	public float Longitude { get; set; }

	public Vector2 ToVector2()
	{
		return new Vector2(Longitude, Latitude);
	}
}

/// <summary>
/// The kiosk's settings that the tiles read; the app sets them at start.
/// </summary>
public static class Config
{
	public static class Other
	{
		// The GPS coordinate of this screen.
		public static GPSCoord TabCoord { get; set; }
	}
}
