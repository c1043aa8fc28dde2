namespace FAST.UI.DataProcessing
{
    using System;
    using System.Linq;
    using FAST.UI.DataProcessing.Contracts;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Class JsonHandling.
    /// Implements the <see cref="FAST.UI.DataProcessing.Contracts.IJsonHandling" />
    /// </summary>
    /// <seealso cref="FAST.UI.DataProcessing.Contracts.IJsonHandling" />
    public class JsonHandling : IJsonHandling
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JsonHandling" /> class.
        /// </summary>
        public JsonHandling()
        {
        }

        /// <summary>
        /// Determines whether [is valid json] [the specified source].
        /// </summary>
        /// <param name="src">The source.</param>
        /// <returns><c>true</c> if [is valid json] [the specified source]; otherwise, <c>false</c>.</returns>
        public bool IsValidJson(string src)
        {
            try
            {
                var token = JToken.Parse(src);
                // Bare values such as numbers, strings or null parse but are rejected; only
                // objects and arrays count as valid.
                return token.Type == JTokenType.Object || token.Type == JTokenType.Array;
            }
            catch (Exception)
            {
                // Parse errors and a null input both end here as false.
                return false;
            }
        }

        /// <summary>
        /// Gets the json.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="input">The input.</param>
        /// <returns>System.String.</returns>
        public string GetJson<T>(T input) where T : class
        {
            var result = JsonConvert.SerializeObject(input);

            // A null input serializes to "null", which is not an object or array, so it yields an
            // empty string.
            return this.IsValidJson(result) ? result : string.Empty;
        }

        /// <summary>
        /// Gets the json inside a wrapper with the time it was written: {"TS": milliseconds since
        /// 1970 (UTC), "V": input}.
        /// </summary>
        public string GetJsonWithTimeStamp<T>(T input) where T : class
        {
            return this.GetJsonWithTimeStampAndOrderBy(input, null);
        }

        /// <summary>
        /// Gets the json inside the time stamp wrapper; the items of a list input are sorted by
        /// the JSON fields of orderBy, the first key first.
        /// </summary>
        public string GetJsonWithTimeStampAndOrderBy<T>(T input, OrderBy[] orderBy) where T : class
        {
            var value = input == null ? JValue.CreateNull() : JToken.FromObject(input);
            if (value is JArray items && orderBy != null && orderBy.Length > 0)
            {
                IOrderedEnumerable<JToken> sorted = null;
                foreach (var key in orderBy.Where(key => key != null && !string.IsNullOrEmpty(key.field)))
                {
                    Func<JToken, JValue> fieldOf = item => (item as JObject)?[key.field] as JValue;
                    var descending = key.direction == Direction.Descending;
                    sorted = sorted == null
                        ? (descending ? items.OrderByDescending(fieldOf) : items.OrderBy(fieldOf))
                        : (descending ? sorted.ThenByDescending(fieldOf) : sorted.ThenBy(fieldOf));
                }

                if (sorted != null)
                    value = new JArray(sorted.ToList());
            }

            var wrapper = new JObject
            {
                ["TS"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ["V"] = value
            };
            return wrapper.ToString(Formatting.None);
        }

        /// <summary>
        /// Gets the object from json.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="input">The input.</param>
        /// <returns>T.</returns>
        public T GetObjectFromJson<T>(string input) where T : new()
        {
            if (input == null)
            {
                return default(T);
            }

            // The instance is returned when deserialization throws, so callers get a
            // default-constructed T instead of an exception.
            var obj = new T();
            // Invalid JSON yields default(T), which is null for reference types, unlike a failed
            // deserialization above.
            if (!this.IsValidJson(input))
            {
                return default(T);
            }

            try
            {
                obj = JsonConvert.DeserializeObject<T>(input);
            }
            catch (Exception)
            {
            }

            return obj;
        }
    }
}
