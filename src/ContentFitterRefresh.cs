using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays its object out again, so that its content fitters follow a text that changed.
/// </summary>
public class ContentFitterRefresh : MonoBehaviour
{
	public void RefreshContentFitters()
	{
		LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform);
	}
}
