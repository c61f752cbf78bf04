// Stand-in for SimpleJSON's JSONNode, which no registry here serves: only the members that the
// tiles and loaders call, written from those callers; parsing is handed on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		// Undefined for an entry that is missing: it compares equal to null and reads as no string.
		readonly JsonElement element;

		JSONNode(JsonElement pElement)
		{
			element = pElement;
		}

		public static JSONNode Parse(string pJson)
		{
			using (JsonDocument document = JsonDocument.Parse(pJson))
				return new JSONNode(document.RootElement.Clone());
		}

		public JSONNode this[string pKey] =>
			new JSONNode(element.TryGetProperty(pKey, out JsonElement value) ? value : default);

		public JSONNode this[int pIndex] => new JSONNode(element[pIndex]);

		public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0;

		public IEnumerable<string> Keys => element.EnumerateObject().Select(p => p.Name);

		// Throws for a missing entry or one that is not a string.
		public static implicit operator string(JSONNode pNode) => pNode is null ? null : pNode.element.GetString();

		static bool IsMissing(JSONNode pNode) => pNode is null || pNode.element.ValueKind == JsonValueKind.Undefined;

		public static bool operator ==(JSONNode pA, JSONNode pB) =>
			IsMissing(pA) || IsMissing(pB) ? IsMissing(pA) && IsMissing(pB) : ReferenceEquals(pA, pB);

		public static bool operator !=(JSONNode pA, JSONNode pB) => !(pA == pB);
		public override bool Equals(object pOther) => pOther is JSONNode other && this == other;
		public override int GetHashCode() => element.GetHashCode();
	}
}
