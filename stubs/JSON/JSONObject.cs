// Stands in for JSONObject, the ArrayList-based Unity JSON library (global namespace): values kept
// in `list` (and object keys in `keys`, in file order); parsing is handed to System.Text.Json.
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

public class JSONObject : Nullable {
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public string str;
	public float n;
	public bool b;
	public ArrayList list;
	public ArrayList keys;

	public JSONObject(float f) {
		type = Type.NUMBER;
		n = f;
	}

	public JSONObject(bool value) {
		type = Type.BOOL;
		b = value;
	}

	public JSONObject(string json) {
		using (JsonDocument doc = JsonDocument.Parse(json)) {
			Read(doc.RootElement);
		}
	}

	JSONObject(JsonElement e) {
		Read(e);
	}

	void Read(JsonElement e) {
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			type = Type.OBJECT;
			list = new ArrayList();
			keys = new ArrayList();
			foreach (JsonProperty p in e.EnumerateObject()) {
				keys.Add(p.Name);
				list.Add(new JSONObject(p.Value));
			}
			break;
		case JsonValueKind.Array:
			type = Type.ARRAY;
			list = new ArrayList();
			foreach (JsonElement item in e.EnumerateArray()) list.Add(new JSONObject(item));
			break;
		case JsonValueKind.String:
			type = Type.STRING;
			str = e.GetString();
			break;
		case JsonValueKind.Number:
			type = Type.NUMBER;
			n = (float)e.GetDouble();
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			type = Type.BOOL;
			b = e.GetBoolean();
			break;
		}
	}

	// A value by position, in an array or an object; null past the end.
	public JSONObject this[int index] {
		get { return list.Count > index ? (JSONObject)list[index] : null; }
	}

	public JSONObject this[string key] {
		get { return GetField(key); }
	}

	public JSONObject GetField(string key) {
		int i = keys == null ? -1 : keys.IndexOf(key);
		return i < 0 ? null : (JSONObject)list[i];
	}

	public void SetField(string key, JSONObject value) {
		// In this stub keys is null on anything but an object, so SetField on a number, string or
		// null throws. JSONObject's own AddField first turns such a value into an object.
		int i = keys.IndexOf(key);
		if (i < 0) {
			keys.Add(key);
			list.Add(value);
		} else {
			list[i] = value;
		}
	}

	public override string ToString() {
		MemoryStream stream = new MemoryStream();
		using (Utf8JsonWriter writer = new Utf8JsonWriter(stream)) Write(writer);
		return Encoding.UTF8.GetString(stream.ToArray());
	}

	void Write(Utf8JsonWriter writer) {
		switch (type) {
		case Type.OBJECT:
			writer.WriteStartObject();
			for (int i = 0; i < list.Count; i++) {
				writer.WritePropertyName(keys[i].ToString());
				((JSONObject)list[i]).Write(writer);
			}
			writer.WriteEndObject();
			break;
		case Type.ARRAY:
			writer.WriteStartArray();
			foreach (JSONObject item in list) item.Write(writer);
			writer.WriteEndArray();
			break;
		case Type.STRING: writer.WriteStringValue(str); break;
		case Type.NUMBER: writer.WriteNumberValue(n); break;
		case Type.BOOL: writer.WriteBooleanValue(b); break;
		default: writer.WriteNullValue(); break;
		}
	}
}
