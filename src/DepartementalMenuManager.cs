/// <summary>
/// The departmental menus' manager; the tiles read only the screen's scale from it.
/// </summary>
public class DepartementalMenuManager
{
	// Scale of the screen against the layouts' sizes, set by the app at start.
	public static float ScreenScale { get; set; } = 1f;
}
