/*
 * Compares one language's text between two sides by passing everything to CompareProperty, with
 * the name built as the property name plus the LCID in brackets ("Title" and 1033 give
 * "Title[1033]"), and keeps the LCID.
 */
using System;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
    public class CompareTextProperty : CompareProperty
    {
        public CompareTextProperty(ISystem systemLeft, ISystem systemRight, object objectLeft, object objectRight, Func<object, object> valueGetter, Action<CompareBase, object, Side, object> valueSetter, string propertyName, int lcid, CompareBase parent)
            : base(systemLeft, systemRight, objectLeft, objectRight, valueGetter, valueSetter, string.Format("{0}[{1}]", propertyName, lcid), parent, CompareObjectType.TextProperty)
        {
            this.Lcid = lcid;
        }

        public int Lcid { get; }
    }
}
