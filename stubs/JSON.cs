// Replacement for the JSONArray / JSON_Object helpers the scripts use (global namespace), handed
// on to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONArray
{
	readonly JArray array;

	public JSONArray(string json) { array = JArray.Parse(json); }

	public int length() { return array.Count; }

	/// <summary>A string element's value, or the JSON text of any other element.</summary>
	public string getString(int index)
	{
		JToken item = array[index];
		return item.Type == JTokenType.String ? (string)item : item.ToString(Formatting.None);
	}
}

public class JSON_Object
{
	readonly JObject json = new JObject();

	public void put(string key, object value) { json[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value); }

	public string toString() { return json.ToString(Formatting.None); }
}
