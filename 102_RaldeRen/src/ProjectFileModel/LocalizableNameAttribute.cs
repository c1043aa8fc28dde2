/*
 * Attribute giving a localized name format for one LCID. AllowMultiple lets a class, property or
 * method carry one attribute per language.
 */
using System;

namespace RaldeRen.ProjectFileModel
{
    [AttributeUsage(AttributeTargets.Class| AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = true)]
    public class LocalizableNameAttribute : Attribute
    {
        public string TextFormat { get; }

        public int Lcid { get; }

        public LocalizableNameAttribute(int lcid, string textFormat)
        {
            TextFormat = textFormat;
            Lcid = lcid;
        }
    }
}
