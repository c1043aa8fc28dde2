/*
 * Converts DateTime values to and from JSON integers that count milliseconds since the Unix epoch
 * in UTC.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace RaldeRen.WebGateway.Serialization
{
		public class JavaScriptMsDateTimeConverter : DateTimeConverterBase
		{
			private static readonly DateTime UnixEpoch = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
			
			private const long OADateMinimumMilliseconds = -2209161600000;

			public override void WriteJson( JsonWriter writer, object value, JsonSerializer serializer )
			{
				long milliseconds;

			if( value is DateTime )
			{
				DateTime dt = ( DateTime )value;
				// DateTime.MinValue is written as the fixed OADateMinimumMilliseconds constant
				// instead of its computed offset.
				if( dt == DateTime.MinValue )
				{
					milliseconds = OADateMinimumMilliseconds;
				}
				else
				{
					// Local times are converted to UTC first and the fraction is truncated, so a
					// UTC time 1.5 ms after the epoch is written as 1.
					milliseconds = ( long )( dt.ToUniversalTime() - UnixEpoch ).TotalMilliseconds;
				}

			}
			else
			{
				throw new JsonSerializationException( "Expected date object value." );
			}

			writer.WriteValue( milliseconds );
		}

		public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer )
		{
			// Only integer tokens are accepted; the result is UnixEpoch plus that many
			// milliseconds, so its Kind is Utc.
			if( reader.TokenType != JsonToken.Integer )
			{
				throw new JsonSerializationException( $"Unexpected token parsing date. Expected Integer, got {reader.TokenType}." );
			}

				long ticks = ( long )reader.Value;

				return UnixEpoch.AddMilliseconds( ticks );
		}
	}
}
