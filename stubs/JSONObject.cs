// Stand-in for the JSONObject class, over System.Text.Json.
using System.Text.Json.Nodes;

public class JSONObject
{
	readonly JsonNode node;

	public JSONObject (string text)
	{
		try { node = JsonNode.Parse(text); }
		catch (System.Text.Json.JsonException) { }
	}

	JSONObject (JsonNode node) => this.node = node;

	public bool HasField (string name) => node is JsonObject o && o.ContainsKey(name);
	/// <summary>
	/// A missing field gives a wrapper over null here, where JSONObject returns null.
	/// </summary>
	public JSONObject this[string name] => new(node[name]);
	public JSONObject this[int index] => new(node[index]);
	public int Count => node.AsArray().Count;
	public override string ToString () => node.ToJsonString();
}
