// Stand-in for the JSONObject plug-in, handing on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	readonly JsonElement element;
	JSONObject(JsonElement element) { this.element = element; }
	public JSONObject(string json) { element = JsonDocument.Parse(json).RootElement.Clone(); }
	public JSONObject(Dictionary<string, string> dic) : this(JsonSerializer.Serialize(dic)) { }

	public JSONObject GetField(string name)
	{
		return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out JsonElement e) ? new JSONObject(e) : null;
	}
	public float f { get { return element.ValueKind == JsonValueKind.Number ? element.GetSingle() : 0f; } }
	public string str { get { return element.ValueKind == JsonValueKind.String ? element.GetString() : null; } }
	public override string ToString() { return element.GetRawText(); }
}
