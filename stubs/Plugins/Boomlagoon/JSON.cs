// Stand-in for the Boomlagoon JSON library: thin wrappers over System.Text.Json.Nodes.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Boomlagoon.JSON
{
	public class JSONValue
	{
		internal readonly JsonNode Node;

		internal JSONValue(JsonNode node)
		{
			Node = node;
		}

		public string Str
		{
			get { return Node != null && Node.GetValueKind() == JsonValueKind.String ? Node.GetValue<string>() : null; }
		}

		public static implicit operator JSONValue(bool value)
		{
			return new JSONValue(JsonValue.Create(value));
		}
	}

	public class JSONArray : IEnumerable<JSONValue>
	{
		private readonly JsonArray _array;

		internal JSONArray(JsonArray array)
		{
			_array = array;
		}

		public IEnumerator<JSONValue> GetEnumerator()
		{
			foreach (JsonNode node in _array)
			{
				yield return new JSONValue(node);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class JSONObject
	{
		private readonly JsonObject _object;

		public JSONObject() : this(new JsonObject())
		{
		}

		private JSONObject(JsonObject obj)
		{
			_object = obj;
		}

		public void Add(string key, JSONValue value)
		{
			_object[key] = value.Node;
		}

		public bool ContainsKey(string key)
		{
			return _object.ContainsKey(key);
		}

		public bool GetBoolean(string key)
		{
			JsonNode node = _object[key];
			return node != null && node.GetValueKind() == JsonValueKind.True;
		}

		public JSONArray GetArray(string key)
		{
			JsonArray array = _object[key] as JsonArray;
			return array == null ? null : new JSONArray(array);
		}

		public static JSONObject Parse(string text)
		{
			try
			{
				JsonObject obj = JsonNode.Parse(text ?? "") as JsonObject;
				if (obj != null)
				{
					return new JSONObject(obj);
				}
			}
			catch (JsonException)
			{
			}
			JSONLogger.Error("JSONObject.Parse: not a JSON object: " + text);
			return null;
		}

		public override string ToString()
		{
			return _object.ToJsonString();
		}
	}
}
