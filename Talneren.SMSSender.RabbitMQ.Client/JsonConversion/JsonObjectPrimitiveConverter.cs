/*
 * A System.Text.Json converter for values typed as object that returns CLR primitives instead of
 * JsonElement. true and false become bool, any number becomes double, and a string becomes a
 * DateTime when it parses as one, otherwise it stays a string. Any other token, such as an object
 * or array, is returned as a cloned JsonElement. Writing is not supported and throws.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Talneren.SMSSender.RabbitMQ.Client.JsonConversion
{
    public class JsonObjectPrimitiveConverter : JsonConverter<object>
    {
        public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.True)
            {
                return true;
            }

            if (reader.TokenType == JsonTokenType.False)
            {
                return false;
            }

            if (reader.TokenType == JsonTokenType.Number)
            {
                // Every number is read as double, so the JSON 42 comes back as (double)42.
                return reader.GetDouble();
            }

            if (reader.TokenType == JsonTokenType.String)
            {
                // A string with an explicit offset parses to Kind Local, so it is read again as
                // DateTimeOffset to keep that offset; a Z suffix or no offset stays DateTime.
                if (reader.TryGetDateTime(out var datetime))
                {
                    if (datetime.Kind == DateTimeKind.Local)
                    {
                        if (reader.TryGetDateTimeOffset(out var datetimeOffset))
                        {
                            return datetimeOffset;
                        }
                    }

                    return datetime;
                }

                return reader.GetString();
            }

            // Use JsonElement as fallback.
            using (var document = JsonDocument.ParseValue(ref reader))
            {
                // Clone detaches the element from the document, whose buffers are released when
                // the using block disposes it.
                return document.RootElement.Clone();
            }
        }

        public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
        {
            throw new InvalidOperationException("Should not get here.");
        }
    }
}
