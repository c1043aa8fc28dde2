/*
 * JSON converter that writes byte arrays element by element as JSON numbers and supports writing
 * only, since reading any value throws NotSupportedException.
 */
using Newtonsoft.Json;
using System;

namespace RaldeRen.WebGateway.Serialization
{
	/// <summary>
	/// Serializes byte[] values as array of integers;
	/// This avoids base64 encoding
	/// </summary>
	class ByteArrayConverter : JsonConverter
	{
		public override void WriteJson( JsonWriter writer, object value, JsonSerializer serializer )
		{
			// A null array becomes JSON null rather than an empty array.
			if( value == null )
			{
				writer.WriteNull();
				return;
			}

			byte[] reals = ( byte[] )value;
			writer.WriteStartArray();
			// Example: new byte[] {1, 255} is written as [1,255].
			foreach( var b in reals )
			{
				writer.WriteValue( b );
			}
			writer.WriteEndArray();
		}

		public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer )
		{
			throw new NotSupportedException();
		}

		public override bool CanConvert( Type objectType )
		{
			return objectType == typeof( byte[] );
		}
	}
}
