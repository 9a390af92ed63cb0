/*
 * Converts Optional<T> values to and from JSON objects through Newtonsoft.Json. Writing emits a
 * HasValue flag and, only when it is true, a Value property. Both names are camel-cased when the
 * serializer uses a camel-case property-name resolver. Reading ignores the flag and builds the
 * Optional from a property named exactly "Value", or from null when that property is absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace MilaVo.QuickBooks
{
    public class OptionalJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType.GetGenericTypeDefinition() == typeof(Optional<>);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A null token, as WriteJson writes a null Optional, reads back as null. Any other
            // token must be a JSON object; a scalar token fails this cast.
            if (reader.TokenType == JsonToken.Null) return null;
            var o = (JObject)JToken.ReadFrom(reader);
            var optionalType = typeof(Optional<>)
                .MakeGenericType(objectType.GetGenericArguments());
            // The match is case-sensitive and takes the first property named "Value".
            var value = o
                .Properties()
                .Where(p => p.Name == "Value")
                .Select(p => p.Value)
                .FirstOrDefault();
            // With no Value property, the constructor gets a single null argument. For example,
            // {"HasValue":false} becomes Optional<T>(null).
            if (value == null) return Activator.CreateInstance(optionalType, new object[] { null });
            return Activator.CreateInstance(optionalType, value.ToObject(objectType.GetGenericArguments()[0], serializer));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            // The "is" test also matches subclasses of the camel-case resolver.
            var useCamelCase = serializer.ContractResolver is CamelCasePropertyNamesContractResolver;

            var type = value.GetType();
            // Reflection is used because the concrete T is unknown here. An empty Optional writes
            // only {"HasValue":false}.
            var hasValue = (bool)type.GetProperty("HasValue")!.GetValue(value);
            var o = new JObject();
            var hasValueProperty = useCamelCase ? ToCamelCase("HasValue") : "HasValue";
            o.Add(hasValueProperty, hasValue);

            if (hasValue)
            {
                var val = type.GetProperty("Value")!.GetValue(value);
                var valueProperty = useCamelCase ? ToCamelCase("Value") : "Value";
                // Passing the serializer lets the inner value use the same settings and
                // converters.
                o.Add(valueProperty, JToken.FromObject(val, serializer));
            }

            var converters = new JsonConverter[serializer.Converters.Count];
            serializer.Converters.CopyTo(converters, 0);
            // The copied converters are applied while the built object is written out.
            o.WriteTo(writer, converters);
        }

        /// <summary>
        /// Lowercases the leading run of capitals. For example, "HasValue" gives "hasValue", and
        /// "URLName" lowers U, R and L, then stops before N because 'a' follows it, giving
        /// "urlName".
        /// </summary>
        private static string ToCamelCase(string s)
        {
            if (string.IsNullOrEmpty(s) || !char.IsUpper(s[0]))
            {
                return s;
            }

            char[] chars = s.ToCharArray();

            for (int i = 0; i < chars.Length; i++)
            {
                if (i == 1 && !char.IsUpper(chars[i]))
                {
                    break;
                }

                bool hasNext = (i + 1 < chars.Length);
                if (i > 0 && hasNext && !char.IsUpper(chars[i + 1]))
                {
                    // If the next character is a separator such as a space, the current capital is
                    // lowered too before stopping.
                    if (char.IsSeparator(chars[i + 1]))
                    {
                        chars[i] = ToLower(chars[i]);
                    }

                    break;
                }

                chars[i] = ToLower(chars[i]);
            }

            return new string(chars);
        }
        private static char ToLower(char c)
        {
            // The invariant culture keeps the result independent of the machine's current culture.
            c = char.ToLower(c, CultureInfo.InvariantCulture);
            return c;
        }
    }
}
