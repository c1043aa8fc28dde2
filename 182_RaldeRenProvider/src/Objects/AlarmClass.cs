/*
 * Holds an alarm class's settings as plain data with no logic. Each of the four states (active or
 * inactive, each with or without acknowledgement) has a status text, that text's per-language
 * TextInfos, a back colour and a fore colour. Beside these come the class's own text and
 * per-language texts, its acknowledgement type, a comment and the Save flag.
 */
using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Alarm class of a project, as its system hands it out.
    /// </summary>
    public class AlarmClass
    {
        public string Name { get; set; }

        public string StatusTextActive { get; set; }

        public string StatusTextActiveAcknowledge { get; set; }

        public IEnumerable<TextInfo> StatusTextActiveAcknowledgeTextInfos { get; set; }

        public IEnumerable<TextInfo> StatusTextActiveTextInfos { get; set; }

        public string StatusTextInActive { get; set; }

        public string StatusTextInActiveAcknowledge { get; set; }

        public IEnumerable<TextInfo> StatusTextInActiveAcknowledgeTextInfos { get; set; }

        public IEnumerable<TextInfo> StatusTextInActiveTextInfos { get; set; }

        public IEnumerable<TextInfo> TextInfos { get; set; }

        /// <summary>
        /// In AcknowledgeType, Individual is an alias of Normal, so both names give the same value;
        /// that value is also this property's default.
        /// </summary>
        public AcknowledgeType AcknowledgeType { get; set; }

        public System.Drawing.Color BackColorActive { get; set; }

        public System.Drawing.Color BackColorActiveAcknowledge { get; set; }

        public System.Drawing.Color BackColorInActive { get; set; }

        public System.Drawing.Color BackColorInActiveAcknowledge { get; set; }

        public string Comment { get; set; }

        public System.Drawing.Color ForeColorActive { get; set; }

        public System.Drawing.Color ForeColorActiveAcknowledge { get; set; }

        public System.Drawing.Color ForeColorInActive { get; set; }

        public System.Drawing.Color ForeColorInActiveAcknowledge { get; set; }

        public bool Save { get; set; }

        public string Text { get; set; }
    }
}
