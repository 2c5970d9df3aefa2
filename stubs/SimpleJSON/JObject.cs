// Stand-in for SimpleJSON (the copy in the App42 SDK): a JSON value read by key, over System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON {
	public class JObject {
		readonly JsonNode node;

		JObject(JsonNode node) { this.node = node; }

		internal static JObject Parse(string json) { return new JObject(JsonNode.Parse(json)); }

		public JObject this[string key] {
			get {
				JsonNode child = node is JsonObject ? node[key] : null;
				return child == null ? null : new JObject(child);
			}
		}

		public static implicit operator string(JObject value) {
			if (value == null) {
				return null;
			}
			return value.node.GetValueKind() == JsonValueKind.String ? value.node.GetValue<string>() : value.node.ToJsonString();
		}

		public override string ToString() { return node.ToJsonString(); }
	}
}
