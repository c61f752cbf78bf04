// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI), which is not to be had here: only the
// members that the tiles call, enough for their code to run outside the engine. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Object
	{
		bool destroyed;

		internal virtual bool IsDestroyed => destroyed;

		public static void Destroy(Object pObject)
		{
			// Marks the object at once, unlike Unity, which destroys it at the end of the frame;
			// here a destroyed GameObject is also detached from its parent, but its children are
			// not marked.
			pObject.destroyed = true;
			(pObject as GameObject)?.transform.SetParent(null);
		}

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object pA, Object pB)
		{
			bool aNull = pA is null || pA.IsDestroyed;
			bool bNull = pB is null || pB.IsDestroyed;
			return aNull || bNull ? aNull == bNull : ReferenceEquals(pA, pB);
		}

		public static bool operator !=(Object pA, Object pB) => !(pA == pB);
		public override bool Equals(object pOther) => pOther is Object other && this == other;
		public override int GetHashCode() => base.GetHashCode();
	}

	public class GameObject : Object
	{
		readonly List<Component> components = new List<Component>();
		bool activeSelf = true;

		public string name { get; set; }
		public Transform transform { get; }

		// A RectTransform among the types makes it a UI object.
		public GameObject(string pName, params Type[] pComponents)
		{
			name = pName;
			transform = Array.IndexOf(pComponents, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			Attach(transform);
			foreach (Type type in pComponents)
				if (type != typeof(RectTransform))
					Attach((Component)Activator.CreateInstance(type));
		}

		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool pValue) { activeSelf = pValue; }

		public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

		public T GetComponent<T>() => (T)(object)components.Find(c => c is T);

		Component Attach(Component pComponent)
		{
			pComponent.gameObject = this;
			components.Add(pComponent);
			return pComponent;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		internal override bool IsDestroyed => base.IsDestroyed || gameObject.IsDestroyed;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>()
		{
			// Inactive children are searched too, unlike Unity, whose GetComponentInChildren()
			// skips inactive objects.
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.childCount; i++)
				found = transform.GetChild(i).GetComponentInChildren<T>();
			return found;
		}
	}

	public class MonoBehaviour : Component
	{
		// Runs the coroutine to its end at once, nested IEnumerators included; each other yield is
		// one frame and moves Time.time on by one frame.
		public void StartCoroutine(IEnumerator pRoutine)
		{
			// Unlike Unity, which runs a coroutine only to its first yield and then returns a
			// Coroutine, this runs the whole coroutine before returning.
			Stack<IEnumerator> stack = new Stack<IEnumerator>();
			stack.Push(pRoutine);
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
					stack.Pop();
				else if (top.Current is IEnumerator nested)
					stack.Push(nested);
				else
					Time.time += Time.FrameLength;
			}
		}
	}

	public class Transform : Component
	{
		readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }
		public int childCount => children.Count;

		public Transform GetChild(int pIndex) => children[pIndex];

		public void SetParent(Transform pParent)
		{
			parent?.children.Remove(this);
			parent = pParent;
			pParent?.children.Add(this);
		}

		public Transform Find(string pPath)
		{
			Transform found = this;
			foreach (string name in pPath.Split('/'))
			{
				found = found.children.Find(c => c.gameObject.name == name);
				if (found is null)
					return null;
			}
			return found;
		}
	}

	// The pivot is always the centre; anchors are only set by the layouts.
	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;

		public Vector2 offsetMin
		{
			get => anchoredPosition - sizeDelta * 0.5f;
			set { Vector2 max = offsetMax; sizeDelta = max - value; anchoredPosition = (max + value) * 0.5f; }
		}

		public Vector2 offsetMax
		{
			get => anchoredPosition + sizeDelta * 0.5f;
			set { Vector2 min = offsetMin; sizeDelta = value - min; anchoredPosition = (min + value) * 0.5f; }
		}

		public Rect rect
		{
			get
			{
				Vector2 parentSize = parent is RectTransform rectParent ? rectParent.rect.size : Vector2.zero;
				Vector2 anchors = anchorMax - anchorMin;
				Vector2 size = new Vector2(parentSize.x * anchors.x, parentSize.y * anchors.y) + sizeDelta;
				return new Rect(-size.x / 2, -size.y / 2, size.x, size.y);
			}
		}
	}

	public record struct Rect(float x, float y, float width, float height)
	{
		public Vector2 size => new Vector2(width, height);
	}

	/// <summary>
	/// Equality here is exact, field by field; Unity's Vector2 == treats vectors a tiny distance
	/// apart as equal.
	/// </summary>
	public record struct Vector2(float x, float y)
	{
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 operator +(Vector2 pA, Vector2 pB) => new Vector2(pA.x + pB.x, pA.y + pB.y);
		public static Vector2 operator -(Vector2 pA, Vector2 pB) => new Vector2(pA.x - pB.x, pA.y - pB.y);
		public static Vector2 operator *(Vector2 pA, float pB) => new Vector2(pA.x * pB, pA.y * pB);
		public override string ToString() => $"({x:0.##}, {y:0.##})";
	}

	public record struct Color(float r, float g, float b, float a = 1f)
	{
		public static Color white => new Color(1, 1, 1, 1);
		public static Color clear => new Color(0, 0, 0, 0);

		public static Color Lerp(Color pA, Color pB, float pT)
		{
			float t = Math.Clamp(pT, 0f, 1f);
			return new Color(pA.r + (pB.r - pA.r) * t, pA.g + (pB.g - pA.g) * t, pA.b + (pB.b - pA.b) * t, pA.a + (pB.a - pA.a) * t);
		}

		public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int pWidth, int pHeight) { width = pWidth; height = pHeight; }

		// Reads the size from the PNG header; no pixel is decoded.
		public bool LoadImage(byte[] pData)
		{
			width = pData[16] << 24 | pData[17] << 16 | pData[18] << 8 | pData[19];
			height = pData[20] << 24 | pData[21] << 16 | pData[22] << 8 | pData[23];
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
	}

	// Loads PNGs from the Resources folder beside the program, once each, so every caller shares
	// the same asset; null when there is none.
	public static class Resources
	{
		static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

		public static T Load<T>(string pPath) where T : Object
		{
			if (loaded.TryGetValue((typeof(T), pPath), out Object asset))
				return asset as T;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", pPath + ".png");
			if (!File.Exists(file))
				return null;
			Texture2D texture = new Texture2D(0, 0);
			texture.LoadImage(File.ReadAllBytes(file));
			asset = typeof(T) == typeof(Sprite) ? new Sprite { texture = texture } : texture;
			loaded[(typeof(T), pPath)] = asset;
			return asset as T;
		}
	}

	public static class Debug
	{
		public static void Log(object pMessage) { Console.WriteLine(pMessage); }
		public static void LogWarning(object pMessage) { Console.WriteLine("Avertissement : " + pMessage); }
		public static void LogError(object pMessage) { Console.WriteLine("Erreur : " + pMessage); }
	}

	public static class Time
	{
		internal const float FrameLength = 1f / 60f;

		/// <summary>
		/// Moves on only while StartCoroutine steps a coroutine, unlike Unity, where the engine
		/// sets it each frame.
		/// </summary>
		public static float time { get; internal set; }
	}

	public class WaitForEndOfFrame
	{
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Component
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text;
		public int fontSize;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public static class LayoutRebuilder
	{
		// Layout is the engine's work; the stand-in has none to redo.
		public static void ForceRebuildLayoutImmediate(RectTransform pLayoutRoot)
		{
		}
	}
}
