// Stands in for SimpleJSON (namespace SimpleJSON): JSON.Parse giving a JSONNode, the parsing handed
// to System.Text.Json. The code only parses and passes the node on.
using System.Text.Json.Nodes;

namespace SimpleJSON {
	public class JSONNode {
		public readonly JsonNode node;

		public JSONNode(JsonNode node) {
			this.node = node;
		}
	}

	public static class JSON {
		public static JSONNode Parse(string text) {
			return new JSONNode(JsonNode.Parse(text));
		}
	}
}
