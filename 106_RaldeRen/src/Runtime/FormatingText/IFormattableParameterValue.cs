/*
 * A formattable text parameter that wraps a RemParameterValue and reports whether it belongs to a
 * TextSegment. It re-localizes itself for a language id, optionally through a supplied fragment
 * loader, and formats named properties.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.FormatingText
{
    public interface IFormattableParameterValue : IFormattable
    {
        RemParameterValue ParameterValue { get; }

        bool BelongsTo(TextSegment segment);

        Task ChangeLanguageAsync(int lcid, Func<string, Task<TextSegment[]>> getLocalizedTextFragmentsAsyncFunc = null);

        string GetPropertyString(string propertyName, string parameterFormat, IFormatProvider formatProvider);
    }
}
