/*
 * Reads the ArchiveSystem branch of a project XML file into a TrendSystem whose Archives
 * collection gets one TrendArchive for each Archive element that has attributes and is not
 * switched off, each holding the trends listed under its Trends element. Every Trend receives two
 * data filters built from its own attributes, a value filter and a hysteresis filter. Each level
 * records the depth of its element and stops on the matching end tag or on returning to that
 * depth, so the reader is handed back to the caller's loop positioned at the end of what was read.
 */
using System;
using System.Xml;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel.RaldeRenXml
{
    internal class ProjectReaderTrend : IProjectReader
    {
        public string RootElementName => "ArchiveSystem";

        private enum RecordModes
        {
            Cyclic   = 0,
            Infinite = 1,
        }

        private enum RecordLocations
        {
            RAM = 0,
            HD,
        }

        private enum SyncModes
        {
            Synch  = 0,
            Async,
        }

        private enum PageEvents
        {
            Never   =  0,
            ByEvent    ,  // Recordset
            BySecond   ,
            ByMinute   ,
            ByHour     ,
            ByDay      ,
            ByMonth    ,
            ByYear     ,
            ByX        ,
            ByTrigger  ,
            // Additional Windows CE page events
            ByWeek     ,  // Only Windows CE
        }

        private enum RealSampleModes
        {
            Synchron =  0,
            Asynchron,
            ChangeX,
            Trigger,
            SaveAll,
            Viewer,
            SaveManually,
            ChangeOnly,
            Internal = -1,
        }

        private enum StoreModes
        {
            Fast = 0,
            Save,
        }

        public SystemBase ReadProjectBranch(XmlReader xmlReader)
        {
            // A self-closing ArchiveSystem yields null rather than an empty system.
            if (xmlReader.IsEmptyElement)
                return null;
            var trendSystem = new TrendSystem();

            int nRootDepth = xmlReader.Depth;
            // Only direct and deeper children of ArchiveSystem are visited; the loop ends once
            // Read returns to the root depth.
            while (xmlReader.Read() && (xmlReader.Depth > nRootDepth))
            {
                switch (xmlReader.Name)
                {
                    case "Settings":
                        {
                            trendSystem.Config = ReadConfig(xmlReader);
                            break;
                        }
                    case "Archives":
                        {
                            ReadArchives(xmlReader, trendSystem.Archives);
                            break;
                        }
                    case "ArchiveSystem":
                        return trendSystem;
                }
            }
            return trendSystem;
        }

        private TrendConfig ReadConfig(XmlReader xmlReader)
        {
            return new TrendConfig();
        }

        private void ReadArchives(XmlReader xmlReader, ArchiveCollection archives)
        {
            // A self-closing Archives element without attributes has no archives to read.
            if (xmlReader.IsEmptyElement && !xmlReader.HasAttributes)
                return;

            var xmlReaderDepth = xmlReader.Depth;
            while (xmlReader.Read() && (xmlReader.Depth > xmlReaderDepth) && (xmlReader.Name != "Archives" || xmlReader.NodeType != XmlNodeType.EndElement))
            {
                // Only Archive nodes with attributes count, which excludes the Archive end tag.
                if (xmlReader.Name == "Archive" && xmlReader.HasAttributes)
                {
                    // Read Attribute from XMLDocument:
                    if (!XmlHelper.ReadBoolAttribute(xmlReader, "On", true))
                    {
                        // if Archive disabled skip data of this archive
                        XmlHelper.SkipXMLTree(xmlReader);
                        // For an Archive with children, SkipXMLTree stops on its end tag, so the
                        // next Read moves on past the disabled archive.
                        continue;
                    }
                    // ReadArchiveDefinition starts on the Archive start tag and reads its children
                    // up to the Archive end tag.
                    archives.Add(ReadArchiveDefinition(xmlReader));
                }
            }
        }

        /// <summary>
        /// Liest XMLSettings von Child-Element 'Archive'
        /// </summary>
        /// <param name="xmlReader">Der XmlReader mit dem aktuellen Element auf Child-Element= Archive</param>
        /// <returns>enthält alle Attribute des schon geöffneten XmlDocuments beginnend vom Child-Element: 'Archive'</returns>
        internal TrendArchive ReadArchiveDefinition(XmlReader xmlReader)
        {
            // Missing attributes give an empty name, enabled, Cyclic sample mode and a null
            // trigger; storage always gets a new HistoricalFileStorageHandlerConfiguration.
            var trendArchive = new TrendArchive()
            {
                Name = XmlHelper.ReadStringAttribute(xmlReader, "Name", ""),
                Enabled = XmlHelper.ReadBoolAttribute(xmlReader, "On", true),
                SampleMode = XmlHelper.ReadEnumAttribute<SampleMode>(xmlReader, "SampleMode", SampleMode.Cyclic),
                TriggerVariableFullName = xmlReader.GetAttribute("Trigger"),
                StorageHandlerConfiguration = new HistoricalFileStorageHandlerConfiguration(),
            };

            // Self-closing archives have no trends; otherwise children are read until the Archive
            // end tag or a return to archive depth, and only Trends elements are handled.
            if (!xmlReader.IsEmptyElement)
            {
                var archiveElementDepth = xmlReader.Depth;
                while (xmlReader.Read() && (xmlReader.Depth > archiveElementDepth))
                {
                    if (xmlReader.Name == "Archive" && xmlReader.NodeType == XmlNodeType.EndElement)
                        break;
                    if (xmlReader.Name == "Trends")
                    {
                        ReadTrends(xmlReader, trendArchive.Trends);
                    }
                }
            }

            return trendArchive;
        }

        /// <summary>
        /// Liest alle Child-Elemente 'Trend' des Elements 'Trends'.
        /// </summary>
        /// <param name="xmlReader">Der XmlReader mit dem aktuellen Element auf Child-Element= Trends</param>
        internal void ReadTrends(XmlReader xmlReader, TrendCollection trends)
        {
            // A self-closing Trends element without attributes has no trends to read.
            if (xmlReader.IsEmptyElement && !xmlReader.HasAttributes)
                return;

            var trendsDepth = xmlReader.Depth;
            int nIndex = 0;
            while (xmlReader.Read() && (xmlReader.Depth > trendsDepth) && (xmlReader.Name != "Trends" || xmlReader.NodeType != XmlNodeType.EndElement))
            {
                // Trend nodes without attributes, such as the Trend end tag, are passed over.
                if (xmlReader.Name == "Trend" && xmlReader.HasAttributes)
                {
                    var trend = ReadTrendDefinition(xmlReader, nIndex++);
                    trends.Add(trend);
                }
            }
        }

        /// <summary>
        /// Konvertiere aktuellen Element mit seinen Attribut in ein Trend-Element
        /// </summary>
        /// <param name="xmlReader">Der XmlReader mit dem aktuellen Element auf Child-Element= 'Trend'</param>
        /// <returns>enthält alle Attribute des Child-Element: Trend</returns>
        internal Trend ReadTrendDefinition(XmlReader xmlReader, int nIndex)
        {
            // Missing Name and Cmt give empty strings, a missing On gives enabled, and TrendItm is
            // kept as written or null.
            var trenddefinition = new Trend
            {
                Enabled = XmlHelper.ReadBoolAttribute(xmlReader, "On", true),
                Name = XmlHelper.ReadStringAttribute(xmlReader, "Name", ""),
                TrendVariableFullName = xmlReader.GetAttribute("TrendItm"),
                Comment = XmlHelper.ReadStringAttribute(xmlReader, "Cmt", ""),
            };

            // Both filters are attached to every trend, with Order 10 on the value filter and 20
            // on the hysteresis filter. Max, Min and Hysteresis stay raw strings; without
            // attributes the value filter is Averaging with depth 0 and the hysteresis mode
            // Absolute.
            var archiveDataFilters = new TrendDataFilterConfigurationBase[]
            {
                new TrendHysteresisConfiguration
                {
                    Maximum = xmlReader.GetAttribute("Max"),
                    Minimum   = xmlReader.GetAttribute("Min"),
                    Mode = XmlHelper.ReadEnumAttribute<TrendHysteresisMode>(xmlReader, "HysteresisMode", TrendHysteresisMode.Absolute),
                    Value = xmlReader.GetAttribute("Hysteresis"),
                    Order         = 20,
                },
                new TrendValueFilterConfiguration
                {
                    Mode = XmlHelper.ReadEnumAttribute<TrendValueFilterMode>(xmlReader, "Filter", TrendValueFilterMode.Averaging),
                    Depth = XmlHelper.ReadUIntAttribute(xmlReader, "FilterDepth", 0),
                    Order = 10
                }
            };
            trenddefinition.DataFilters.AddRange(archiveDataFilters);
            return trenddefinition;
        }
    }
}
