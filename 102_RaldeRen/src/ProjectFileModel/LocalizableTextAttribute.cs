/*
 * Attribute giving a method a localized text format for one LCID. Several may be applied, one for
 * each language.
 */
using System;

namespace RaldeRen.ProjectFileModel
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class LocalizableTextAttribute : Attribute
    {
        public string TextFormat { get; }

        public int Lcid { get; }

        public LocalizableTextAttribute(int lcid, string textFormat)
        {
            TextFormat = textFormat;
            Lcid = lcid;
        }
    }
}
