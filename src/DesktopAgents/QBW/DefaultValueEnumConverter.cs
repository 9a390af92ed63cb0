using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace DesktopAgents.QBW
{
    /// <summary>
    /// String enum converter that never fails on unknown input: unreadable values read as the
    /// enum's default, and undefined values are written as that default.
    /// </summary>
    public class DefaultValueEnumConverter : StringEnumConverter
    {
        public DefaultValueEnumConverter()
        {
            // Integer values are refused, so a numeric token fails in the base reader and falls
            // back to the default below.
            AllowIntegerValues = false;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch (JsonSerializationException)
            {
                //The value could not be read. Generate a default value from the enum.
                return (Enum)Activator.CreateInstance(objectType);
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var enumType = value.GetType();
            // Enum.IsDefined is false for flag combinations and out-of-range casts, so those are
            // also written as the default.
            if (Enum.IsDefined(enumType, value))
            {
                base.WriteJson(writer, value, serializer);
                return;
            }

            //Need to write something because the value's not one of the defined options. Replace it with a default
            base.WriteJson(writer, (Enum)Activator.CreateInstance(enumType), serializer);
        }
    }
}
