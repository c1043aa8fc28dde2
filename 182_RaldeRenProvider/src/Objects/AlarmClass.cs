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
    }
}
