/*
 * Pairs an enum value with its localized display text, looked up under Enum.<type name>.<value>,
 * with the value's own name as fallback. Text and ToString give that text, and TooltipText reads a
 * separate tip entry.
 */
using System;

namespace RaldeRen.Tools
{
    /// <summary>
    ///   Struktur zum Transport der lokalisierten Anzeige sowie der internen Information letzteres gekoppelt.
    ///   z.B.: Werte für einen Kombobox.
    /// </summary>
    internal struct EnumViewStruct<T>
    {
        public EnumViewStruct(T value)
        {
            Value = value;
        }

        public T Value { get; set; }

        public string Text
        {
            get
            {
                return this.ToString();
            }
        }

        public string TooltipText
        {
            get
            {
                // The tooltip key formats typeof(T), which is the full type name with namespace,
                // while display texts use only the short Name.
                return RaldeRen.Localization.TextRes.GetText(string.Format("tip{0}.{1}", typeof(T), Value));
            }
        }

        public override string ToString()
        {
            return EnumViewStruct<T>.ToString(Value);
        }

        public static string ToString(T value)
        {
            if (Enum.IsDefined(typeof(T), value))
            {
                var viewValue = RaldeRen.Localization.TextRes.GetText(string.Format("Enum.{0}.{1}", typeof(T).Name, value));
                if (viewValue != null)
                {
                    return viewValue;
                }
                else
                {
                    return value.ToString();
                }
            }
            else
            {
                // A value that is no defined member is read as a flag combination: every nonzero
                // member whose bits are all set adds its text. With Read = 1 and Write = 2, value
                // 3 gives "Read, Write"; Trim drops the last separator, and a value matching no
                // member gives an empty string.
                var viewValue = string.Empty;
                ulong flags = Convert.ToUInt64(value);
                foreach (T flag in Enum.GetValues(typeof(T)))
                {
                    ulong flagValue = Convert.ToUInt64(flag);
                    if (flagValue != 0 && (flagValue & flags) == flagValue)
                    {
                        viewValue += RaldeRen.Localization.TextRes.GetText(string.Format("Enum.{0}.{1}", typeof(T).Name, flag)) + ", ";
                    }
                }
                return viewValue.Trim(new Char[] { ',', ' ' });
            }
        }
    }
}
