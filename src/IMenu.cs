using System.Collections;
using UnityEngine;

/// <summary>
/// A menu or menu tile that the app's menu code builds from a data node with Init, then runs
/// OnOpen and OnClose as coroutines. TStyle and TData are its style and data key classes.
/// </summary>
public interface IMenu<TStyle, TData> where TStyle : InfosEnum where TData : InfosEnum
{
	RectTransform RectTr { get; set; }
	DataNode CurrentData { get; set; }
	bool IsSelected { get; set; }
	bool IsPopup { get; }

	void Init(DataNode pDesc, Transform pParent, Style pStyle);
	IEnumerator OnOpen();
	IEnumerator OnClose();
	void Select(DataNode pNode);
	void Deselect(DataNode pNode);
}

/// <summary>
/// A tile that lays itself out for the size the menu code gives it, animated over the duration.
/// </summary>
public interface IResizable
{
	IEnumerator Resize(Vector2 targetSize, float animDuration);
}
