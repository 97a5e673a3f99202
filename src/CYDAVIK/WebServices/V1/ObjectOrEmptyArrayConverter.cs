namespace CYDAVIK.WebServices.V1
{
	using System;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;

	/// <summary>
	/// Reads a JSON object into T. The server sends an empty array where it has no object, which
	/// reads as a new, empty T.
	/// </summary>
	public class ObjectOrEmptyArrayConverter<T> : JsonConverter where T : new()
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(T);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			JToken token = JToken.Load(reader);
			if (token.Type == JTokenType.Array && !token.HasValues)
			{
				return new T();
			}
			return token.ToObject<T>(serializer);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value);
		}
	}
}
