/*
 * Builds the Workbook/Worksheet/Table/Row/Cell element tree from a spreadsheet XML reader. Known
 * element names are atomized in a NameTable, so the reader given to ParseAsync must share that
 * table for the reference comparisons to match. A recursive, status-driven loop handles one
 * nesting level per call. It creates an object for each start tag, adds it to the parent, recurses
 * when a first child appears, and passes each completed element to an optional callback that can
 * stop parsing. A Checksum processing instruction goes to the parent, which at the top level is
 * the Workbook.
 */
namespace RaldeRen.Runtime.MultipleTableDocument.Internals
{
    using System.Xml;
    using System;
    using System.IO;
    using System.Threading.Tasks;

    internal class XmlElementParser
    {
        /// <summary>
        /// Must also be the NameTable of the XmlReader passed in; otherwise LocalName returns
        /// different string instances and no element name matches.
        /// </summary>
        internal NameTable NameTable { get; private set; }
        private object documentRootElementID;
        private object documentPropertiesElementID;
        private object worksheetElementID;
        private object tableElementID;
        private object rowElementID;
        private object cellElementID;
        private object dataElementID;
        private object authorElementID;
        private object lastAuthorElementID;
        private object createdElementID;
        private object versionElementID;

        internal XmlElementParser()
        {
            NameTable = new NameTable();
            // These match the class names that ElementObject writes by default, so parsing and
            // writing use the same tags.
            documentRootElementID = NameTable.Add(nameof(Workbook));
            documentPropertiesElementID = NameTable.Add(nameof(DocumentProperties));
            worksheetElementID = NameTable.Add(nameof(Worksheet));
            tableElementID = NameTable.Add(nameof(Table));
            rowElementID = NameTable.Add(nameof(Row));
            cellElementID = NameTable.Add(nameof(Cell));
            dataElementID = NameTable.Add("Data");
            authorElementID = NameTable.Add(nameof(DocumentProperties.Author));
            lastAuthorElementID = NameTable.Add(nameof(DocumentProperties.LastAuthor));
            createdElementID = NameTable.Add(nameof(DocumentProperties.Created));
            versionElementID = NameTable.Add(nameof(DocumentProperties.Version));
        }

        /// <summary>
        /// The new Workbook is the parent of the root tag, and that root tag maps to this same
        /// instance.
        /// </summary>
        internal async Task<Workbook> ParseAsync(XmlReader reader)
        {
            var workbook = new Workbook();
            await ParseAsync(reader, ParseStatus.ReadNext, workbook,null).ConfigureAwait(false);
            return workbook;
        }
        /// <summary>
        /// checkToContinue receives each completed element, or null for unknown ones; returning
        /// false stops parsing, and the partly filled workbook is returned.
        /// </summary>
        internal async Task<Workbook> ParseAsync(XmlReader reader, Func<ElementObject,bool> checkToContinue)
        {
            var workbook = new Workbook();
            await ParseAsync(reader, ParseStatus.ReadNext, workbook, checkToContinue).ConfigureAwait(false);
            return workbook;
        }


        /// <summary>
        /// currentDepth is the depth of this level's nodes; an end tag shallower than that is the
        /// parent's end tag and returns control to the caller.
        /// </summary>
        private async Task<ParseStatus> ParseAsync<TParent>(XmlReader reader, ParseStatus status, TParent parentElement, Func<ElementObject, bool> checkToContinue) where TParent : ElementObject
        {
            var currentDepth = reader.Depth;
            ElementObject element = null;
            while (status != ParseStatus.Exit)
            {
                switch (status)
                {
                    case ParseStatus.ReadNext:
                        status = (await reader.ReadAsync().ConfigureAwait(false)) ? ParseStatus.ReadNext : ParseStatus.Exit;
                        break;
                    // The reader already stands on an unhandled node, either after a Data element
                    // was read or when a nested call starts on the child that caused it, so
                    // nothing is read this round.
                    case ParseStatus.ReadIsDone:
                        status = ParseStatus.ReadNext;
                        break;
                    case ParseStatus.Exit:
                        continue;
                }

                if (reader.NodeType == XmlNodeType.Element)
                {
                    // A start tag that arrives while an element is open is that element's first
                    // child and goes to the recursion below.
                    if (element == null)
                    {
                        // Taken before the Data read, because that read moves the reader and
                        // changes LocalName.
                        var isData = ReferenceEquals(dataElementID, reader.LocalName);
                        element = await GetObjectFromElementAsync(reader, parentElement).ConfigureAwait(false);
                        if (element != null && parentElement != null)
                        {
                            parentElement.Add(element);
                        }

                        // Data has already moved the reader onto the node after its end tag
                        if (isData)
                        {
                            element = null;
                            status = ParseStatus.ReadIsDone;
                            continue;
                        }

                        // empty element
                        if (reader.IsEmptyElement)
                        {
                            // An empty tag such as <Cell/> has no end tag, so the element is
                            // complete here.
                            if (checkToContinue!=null && checkToContinue(element) == false)
                            {
                                return ParseStatus.Exit;
                            }
                            element = null;
                            continue;
                        }
                    }

                    // Example: with <Row> open at depth 3, a <Cell> at depth 4 starts a nested
                    // call with currentDepth 4 and the Row as parent. That call returns on </Row>
                    // at depth 3, and the Row is then reported complete.
                    if (currentDepth < reader.Depth)
                    {
                        status = await ParseAsync(reader, ParseStatus.ReadIsDone, element, checkToContinue).ConfigureAwait(false);
                        if (checkToContinue != null && checkToContinue(element)==false)
                        {
                            return ParseStatus.Exit;
                        }
                        element = null;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    if (reader.Depth < currentDepth)
                    {
                        return status;
                    }
                    // ask to exit
                    if (checkToContinue != null && checkToContinue(element)==false)
                    {
                        return ParseStatus.Exit;
                    }
                    element = null;
                }
                else if (reader.NodeType == XmlNodeType.Text)
                {
                    // Text with no open element, for instance under an unknown tag, is dropped.
                    element?.SetValue(await reader.GetValueAsync().ConfigureAwait(false));
                }
                else if (reader.NodeType == XmlNodeType.ProcessingInstruction)
                {
                    if (reader.Name == "Checksum")
                    {
                        // Text that is not an integer is stored as -1.
                        if (int.TryParse(await reader.GetValueAsync().ConfigureAwait(false), out var checksumInt))
                        {
                            parentElement.SetChecksumFromFile(checksumInt);
                        }
                        else
                        {
                            parentElement.SetChecksumFromFile(-1);
                        }
                    }
                }
            }
            return ParseStatus.Exit;
        }

        /// <summary>
        /// Unknown names return null; the root Workbook tag returns the parent itself.
        /// </summary>
        private async Task<ElementObject> GetObjectFromElementAsync<TParent>(XmlReader reader, TParent parentElement) where TParent : ElementObject
        {
            object nameId = reader.LocalName;
            ElementObject element = null;
            if (dataElementID == nameId)
            {
                element = await CreateDataValueAsync(reader).ConfigureAwait(false);
            }
            else if (cellElementID == nameId)
            {
                element = new Cell();
            }
            else if (rowElementID == nameId)
            {
                element = new Row();
            }
            else if (tableElementID == nameId)
            {
                element = new Table();
            }
            else if (worksheetElementID == nameId)
            {
                // Read while on the start tag, because the name becomes the worksheet's key when
                // the caller adds it to the Workbook.
                element = GetWorksheetAttributes(reader, new Worksheet());
            }
            else if (authorElementID == nameId)
            {
                element = new DocumentProperties.Author();
            }
            else if (lastAuthorElementID == nameId)
            {
                element = new DocumentProperties.LastAuthor();
            }
            else if (createdElementID == nameId)
            {
                element = new DocumentProperties.Created();
            }
            else if (versionElementID == nameId)
            {
                element = new DocumentProperties.Version();
            }
            else if (documentPropertiesElementID == nameId)
            {
                element = new DocumentProperties();
            }
            else if (documentRootElementID == nameId)
            {
                element = parentElement;
            }
            return element;
        }

        private static void SetAttributValueFromReader<T>(XmlReader reader, AttributObject<T> attributObject) where T : IConvertible
        {
            var typeCode = Type.GetTypeCode(typeof(T));
            // Looked up in the spreadsheet namespace, where the writer puts attributes; a missing
            // or empty attribute leaves the default.
            var value = reader.GetAttribute(attributObject.AttributName, "urn:schemas-microsoft-com:office:spreadsheet");
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            if(value.TryGetValue<T>(out T typedValue))
            {
                attributObject.Value = typedValue;
            }
        }

        private ElementObject GetWorksheetAttributes(XmlReader reader, Worksheet worksheet)
        {
            if (reader.HasAttributes)
            {
                SetAttributValueFromReader(reader, worksheet.Name);
            }
            return worksheet;
        }

        private async Task<ElementObject> CreateDataValueAsync(XmlReader reader)
        {
            // The value is always a string, so the Data element gets the String type whatever its
            // text.
            var pcDataValue = await reader.ReadElementContentAsStringAsync().ConfigureAwait(false);
            return Data.Create(pcDataValue);
        }

        /// <summary>
        /// ReadNext reads a new node, ReadIsDone reuses the current one, and Exit ends the loop at
        /// every level.
        /// </summary>
        private enum ParseStatus
        {
            ReadNext,
            ReadIsDone,
            Exit
        }
    }
}
