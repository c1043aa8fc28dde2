/*
 * Builds comparison children for the per-language texts of two objects. A getter supplies each
 * side's text entries, and only entries whose LCID appears in CompareLanguages are kept.
 * CreateChilds then pairs left and right entries by LCID into CompareTextProperty nodes, which are
 * added to Properties.
 */
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Provider;
using System;

namespace RaldeRen.ProjectCompare.Model
{
    public class CompareTextInfos : CompareObject
    {
        readonly Func<object, IEnumerable<TextInfo>> textInfoListGetter;

        public CompareTextInfos(ISystem systemLeft, ISystem systemRight, object objectLeft, object objectRight, string name, Func<object, IEnumerable<TextInfo>> textInfoListGetter, Action<CompareBase, object, Side, object> setter, CompareBase parent, CompareObjectType objectType = CompareObjectType.TextInfos)
            : base(systemLeft, systemRight, objectLeft, objectRight, name, parent, objectType)
        {
            this.textInfoListGetter = textInfoListGetter;
            this.Init();
        }

        protected override void LoadProperties()
        {
            var l = this.textInfoListGetter(this.ObjectLeft).ThisOrEmpty().Where(txt => this.CompareLanguages.Contains(txt.LCID));
            var r = this.textInfoListGetter(this.ObjectRight).ThisOrEmpty().Where(txt => this.CompareLanguages.Contains(txt.LCID));
            // Each pair becomes a child named after this node's Name with the LCID appended,
            // reading the entry's Text and receiving a null setter.
            foreach (var item in l.CreateChilds(r, t => t.LCID, (sl, sr, tl, tr, lid, p) => new CompareTextProperty(sl, sr, tl, tr, o => ((TextInfo)o).Text, null, this.Name, lid, p), this))
            {
                this.Properties.Add(item);
            }
        }
    }
}
