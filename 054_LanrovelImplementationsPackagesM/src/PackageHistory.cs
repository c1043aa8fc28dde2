/*
 * Keeps a package's created and updated timestamps plus a list of dated text entries, and moves
 * them to and from a History XML element. ToXml writes the two timestamps as attributes and each
 * entry as a HistoryItem child whose text sits in a CDATA section. The static FromXml reads the
 * same layout back into a new instance. Both directions format and parse dates with the invariant
 * culture, so text written on one machine reads back the same on another regardless of locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;

namespace Lanrovel.Implementations.Packages.Model
{
    internal class PackageHistory : IPackageHistory
    {
        private const string HistoryElementName = "History";
        private const string HistoryItemElementName = "HistoryItem";
        private const string CreatedAtAttributeName = "CreatedAt";
        private const string UpdatedAtAttributeName = "UpdatedAt";
        private const string DateTimeAttributeName = "DateTime";

        public DateTime CreatedAt { get; set; }

        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Entries are appended in call order and kept in that order, with no duplicate check, so
        /// the same date and text can be added twice.
        /// </summary>
        public void AddHistoryItem(DateTime dateTime, string text)
        {
            historyItems.Add(new HistoryItem(dateTime, text));
        }

        /// <summary>
        /// Builds a new read-only wrapper around the item list on every get. Entries can only be
        /// added through AddHistoryItem.
        /// </summary>
        public ReadOnlyCollection<IHistoryItem> HistoryItems
        {
            get { return new ReadOnlyCollection<IHistoryItem>(historyItems); }
        }

        public XmlNode ToXml(XmlDocument doc)
        {
            XmlElement historyNode = doc.CreateElement(HistoryElementName);

            XmlAttribute createAttr = doc.CreateAttribute(CreatedAtAttributeName);
            // The invariant general format produces text shaped like MM/dd/yyyy HH:mm:ss, which
            // FromXml parses with the same culture. Fractions of a second are not part of that
            // text.
            createAttr.Value = CreatedAt.ToString(CultureInfo.InvariantCulture);
            historyNode.Attributes.Append(createAttr);

            XmlAttribute updateAttr = doc.CreateAttribute(UpdatedAtAttributeName);
            updateAttr.Value = UpdatedAt.ToString(CultureInfo.InvariantCulture);
            historyNode.Attributes.Append(updateAttr);

            foreach (IHistoryItem history in historyItems)
            {
                var historyItemNode = doc.CreateElement(HistoryItemElementName);

                XmlAttribute timeAttr = doc.CreateAttribute(DateTimeAttributeName);
                timeAttr.Value = history.DateTime.ToString(CultureInfo.InvariantCulture);
                historyItemNode.Attributes.Append(timeAttr);

                // CDATA keeps the entry text as written even when it contains markup characters,
                // and FromXml recovers it through InnerText.
                XmlCDataSection textNode = doc.CreateCDataSection(history.Text);
                historyItemNode.AppendChild(textNode);

                historyNode.AppendChild(historyItemNode);
            }

            return historyNode;
        }

        /// <summary>
        /// Never returns null. A missing History element yields an empty history, and each missing
        /// or unparsable date is left at its default instead of failing the load.
        /// </summary>
        public static IPackageHistory
            FromXml(XmlNode parentNode)
        {
            // A bare element name selects only direct children of parentNode, so a History element
            // nested deeper is not found.
            var historyNode = parentNode.SelectSingleNode(HistoryElementName) as XmlElement;
            if (historyNode == null)
            {
                return new PackageHistory();
            }

            PackageHistory history = new PackageHistory();
            if (historyNode.HasAttribute(CreatedAtAttributeName))
            {
                // If the attribute text does not parse, CreatedAt keeps its default value,
                // DateTime.MinValue; the same holds for UpdatedAt below.
                DateTime createdAt;
                if (
                    DateTime.TryParse(
                        historyNode.Attributes[CreatedAtAttributeName].Value,
                        CultureInfo.InvariantCulture,
                        DateTimeStyles.None,
                        out createdAt))
                {
                    history.CreatedAt = createdAt;
                }
            }

            if (historyNode.HasAttribute(UpdatedAtAttributeName))
            {
                DateTime updatedAt;
                if (
                    DateTime.TryParse(
                        historyNode.Attributes[UpdatedAtAttributeName].Value,
                        CultureInfo.InvariantCulture,
                        DateTimeStyles.None,
                        out updatedAt))
                {
                    history.UpdatedAt = updatedAt;
                }
            }

            XmlNodeList itemNodes = historyNode.SelectNodes(HistoryItemElementName);
            if (itemNodes != null)
            {
                foreach (XmlElement itemNode in itemNodes)
                {
                    // An item whose DateTime attribute is absent or unparsable is still kept,
                    // dated DateTime.MinValue, so no entry text is dropped.
                    DateTime dateTime = DateTime.MinValue;
                    if (itemNode.HasAttribute(DateTimeAttributeName))
                    {
                        if (
                            DateTime.TryParse(
                                itemNode.Attributes[DateTimeAttributeName].Value,
                                CultureInfo.InvariantCulture,
                                DateTimeStyles.None,
                                out var historyDate))
                        {
                            dateTime = historyDate;
                        }
                    }

                    history.AddHistoryItem(dateTime, itemNode.InnerText);
                }
            }

            return history;
        }

        /// <summary>
        /// The list instance is fixed for the object's life, while its contents grow through
        /// AddHistoryItem.
        /// </summary>
        private readonly List<IHistoryItem> historyItems = new List<IHistoryItem>();
    }
}
