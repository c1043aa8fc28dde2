using System;
using System.Globalization;
using System.Windows.Media;
using Newtonsoft.Json;

namespace EASY.UI.ThemeEditor
{
    /// <summary>
    /// Writes a Color as a hex string: "#RRGGBB" when it is opaque, else "#AARRGGBB"; reads both
    /// forms (and "#RGB"), so a themes file keeps the hex colours it had.
    /// </summary>
    public class ColorHexConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Color) || objectType == typeof(Color?);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            Color color = (Color)value;
            writer.WriteValue(color.A == 0xFF
                ? string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B)
                : string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            string text = reader.Value as string;
            if (string.IsNullOrWhiteSpace(text))
                return objectType == typeof(Color?) ? (object)null : default(Color);

            string hex = text.Trim().TrimStart('#');
            if (hex.Length == 3)
                hex = string.Concat(hex[0], hex[0], hex[1], hex[1], hex[2], hex[2]);
            if (hex.Length == 6)
                hex = "FF" + hex;
            if (hex.Length != 8)
                throw new JsonSerializationException("Not a hex colour: " + text);

            uint argb = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }
}
