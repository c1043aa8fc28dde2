using System;
using System.Collections;

using System.Data;
using System.Xml;
using System.Xml.XPath;
using MelveLor.PDB.Collections;
using System.Xml.Schema;
using System.Globalization;

using System.Drawing;

namespace MelveLor.PDB.XML
{
    /// <summary>
    /// Helperclass for converting schema and database values
    /// </summary>
    internal class XMLHelper
    {
        /// <summary>
        /// Converts the datatype from schema to the megaproplibrary-datatype
        /// </summary>
        /// <param name="schemaValue">The schemavalue</param>
        /// <param name="type">The megaprop datatype</param>
        /// <returns>The datatabase value</returns>
        public static object ConvertToDatabasetype(string schemaValue, Type type)
        {
            if (type == typeof(bool))
            {
                // Any non-zero integer reads as true. This matches ConvertSchemaDatatype, which
                // writes -1 for true and 0 for false. Text such as "true" throws a
                // FormatException.
                return (int.Parse(schemaValue) != 0);
            }
            else if (type == typeof(float))
            {
                // Parsing uses the invariant culture, so a value written as "1.5" reads back as
                // 1.5.
                return Convert.ToSingle(schemaValue, CultureInfo.InvariantCulture);
            }
            else if (type == typeof(double))
            {
                return Convert.ToDouble(schemaValue, CultureInfo.InvariantCulture);
            }
            else if (type == typeof(decimal))
            {
                return Convert.ToDecimal(schemaValue, CultureInfo.InvariantCulture);
            }
            else if (type == typeof(int))
            {
                return int.Parse(schemaValue);
            }
            else if (type == typeof(Image))
            {
                // Images are not carried in the XML, so the database value is always null.
                return null;
            }

            return schemaValue;
        }

        /// <summary>
        /// Converts the megaprop-datatype to the string used in the schema
        /// </summary>
        /// <param name="dbValue">the database-value to convert</param>
        /// <returns>the conveted value</returns>
        public static string ConvertSchemaDatatype(object dbValue)
        {
            if (dbValue == null)
            {
                // A null value becomes an empty string.
                return "";
            }

            if (dbValue is bool)
            {
                if ((bool)dbValue == false)
                {
                    return Convert.ToString(0);
                }
                else
                {
                    // True is stored as -1, not 1. The reader accepts any non-zero value.
                    return Convert.ToString(-1);
                }
            }
            else if (dbValue is float || dbValue is double || dbValue is decimal)
            {
                // Invariant culture keeps '.' as the decimal separator. For example, 1.5 is
                // written as "1.5" whatever the thread culture is, and the numeric readers above
                // parse it back the same way.
                return Convert.ToString(dbValue, CultureInfo.InvariantCulture);
            }
            else if (dbValue is Image)
            {
                // Images are written as an empty string, which mirrors ConvertToDatabasetype
                // returning null for them.
                return "";
            }

            return dbValue.ToString();
        }

        /// <summary>
        /// Read single parameters from xml
        /// </summary>
        /// <param name="specialTypes">Special types for selected columns</param>
        public static void ReadParameters(DBParameterDictionary dict, XPathNavigator navi, Hashtable specialTypes)
        {
            if (navi.MoveToFirstAttribute() == true)
            {
                do
                {
                    object value = navi.Value;


                    // Attributes listed in specialTypes are converted to their mapped type. All
                    // others stay strings.
                    if (specialTypes != null && specialTypes.ContainsKey(navi.Name))
                    {
                        value = ConvertToDatabasetype(navi.Value, (Type)specialTypes[navi.Name]);
                    }

                    string sColumn = navi.Name;

                    if (dict.TranslationBaseName != null)
                    {
                        sColumn = TranslationService.TranslateName(dict.TranslationBaseName, navi.Name, DatabaseTypes.Xml, DatabaseTypes.Database);
                    }

                    // Assigning through the indexer replaces any earlier parameter with the same
                    // column name.
                    dict[sColumn] = new DBParameter(value);

                } while (navi.MoveToNextAttribute() == true);

                // The attribute loop leaves the navigator on the last attribute. It is moved back
                // to the element for the caller. If the element has no attributes, the navigator
                // never moved.
                navi.MoveToParent();
            }
        }

        /// <summary>
        /// Read single parameters from xml
        /// </summary>
        /// <param name="specialTypes">Special types for selected columns</param>
        public static void ReadParameters(EditorTable table, XPathNavigator navi, Hashtable specialTypes)
        {
            // Only row 0 is ever read or written. An empty table gets one new row so that the row
            // exists before values are assigned.
            if (table.Rows.Count == 0)
            {
                table.Rows.Add(table.NewRow());
            }

            DataRow editRow = table.Rows[0];

            // Columns are derived from the schema's attribute uses, so attributes declared but
            // absent in the element still get a column and default value.
            XmlSchemaComplexType complexType = navi.SchemaInfo.SchemaElement.ElementSchemaType as XmlSchemaComplexType;
            if (complexType != null)
            {
                foreach (XmlSchemaAttribute attribute in complexType.AttributeUses.Values)
                {
                    string columnName = attribute.Name;

                    DataColumn column = null;

                    if (table.TranslationBaseName != null)
                    {
                        columnName = TranslationService.TranslateName(table.TranslationBaseName, attribute.Name, DatabaseTypes.Xml, DatabaseTypes.Database);
                    }

                    // The existence check and a new column both use the translated name when a
                    // translation base is set.
                    if (!table.Columns.Contains(columnName))
                    {
                        Type attributeType = attribute.AttributeSchemaType.Datatype.ValueType;
                        // Byte and sbyte schema types are stored as int columns.
                        if (attributeType == typeof(byte) || attributeType == typeof(sbyte))
                        {
                            attributeType = typeof(int);
                        }

                        // A special type overrides the schema type of the column.
                        if (specialTypes != null && specialTypes.ContainsKey(attribute.Name))
                        {
                            column = table.Columns.Add(columnName, (Type)specialTypes[attribute.Name]);
                        }
                        else
                        {
                            column = table.Columns.Add(columnName, attributeType);
                        }

                        if (attribute.DefaultValue != null)
                        {
                            object defaultValue = attribute.DefaultValue;
                            if (attributeType == typeof(float) || attributeType == typeof(double) || attributeType == typeof(decimal))
                            {
                                defaultValue = Convert.ChangeType(attribute.DefaultValue, attributeType, CultureInfo.InvariantCulture);
                            }

                            if (specialTypes != null && specialTypes.ContainsKey(attribute.Name))
                            {
                                // With a special type, the default text is converted with the same
                                // rules as the attribute values. Otherwise a float, double or decimal
                                // default is converted invariantly, and another string is left to the
                                // column's type.
                                column.DefaultValue = ConvertToDatabasetype(attribute.DefaultValue, (Type)specialTypes[attribute.Name]);
                            }
                            else
                            {
                                column.DefaultValue = defaultValue;
                            }
                        }
                    }
                }
            }


            if (navi.MoveToFirstAttribute() == true)
            {
                do
                {
                    object value = navi.Value;


                    if (specialTypes != null && specialTypes.ContainsKey(navi.Name))
                    {
                        value = ConvertToDatabasetype(navi.Value, (Type)specialTypes[navi.Name]);
                    }

                    string sColumn = navi.Name;

                    if (table.TranslationBaseName != null)
                    {
                        sColumn = TranslationService.TranslateName(table.TranslationBaseName, navi.Name, DatabaseTypes.Xml, DatabaseTypes.Database);
                    }

                    // Attributes without a matching column are ignored.
                    if (table.Columns.Contains(sColumn))
                    {
                        editRow[sColumn] = value;
                    }

                } while (navi.MoveToNextAttribute() == true);

                // Returns the navigator from the last attribute to the element. It is only needed
                // when at least one attribute was visited.
                navi.MoveToParent();
            }

            // Accepting the changes makes the values just loaded the row's baseline. Later edits
            // then show as changes against the XML content.
            table.AcceptChanges();
        }

        /// <summary>
        /// Writes single parameters to xml
        /// </summary>
        public static void WriteParameters(DBParameterDictionary dict, XmlNode node)
        {

            // Only attributes already present on the node are updated. Columns with no attribute
            // are not written, and attributes with no parameter keep their current value.
            foreach (XmlAttribute attribute in node.Attributes)
            {
                string sColumn = attribute.Name;

                if (dict.TranslationBaseName != null)
                {
                    sColumn = TranslationService.TranslateName(dict.TranslationBaseName, attribute.Name, DatabaseTypes.Xml, DatabaseTypes.Database);
                }

                if (dict.Contains(sColumn))
                {
                    attribute.Value = ConvertSchemaDatatype(dict[sColumn].Value);
                }
            }
        }

        /// <summary>
        /// Writes single parameters to xml
        /// </summary>
        public static void WriteParameters(EditorTable table, XmlNode node)
        {
            // The table must already have a row. Only row 0 is written out.
            DataRow editRow = table.Rows[0];

            foreach (XmlAttribute attribute in node.Attributes)
            {
                string sColumn = attribute.Name;

                if (table.TranslationBaseName != null)
                {
                    sColumn = TranslationService.TranslateName(table.TranslationBaseName, attribute.Name, DatabaseTypes.Xml, DatabaseTypes.Database);
                }

                if (table.Columns.Contains(sColumn))
                {
                    attribute.Value = ConvertSchemaDatatype(editRow[sColumn]);
                }
            }
        }

        /// <summary>
        /// Renames the columns of a table from one type to another
        /// </summary>
        /// <param name="sourceType">Source type.</param>
        /// <param name="destinationType">Destination type.</param>
        public static void RenameColumns(EditorTable table, DatabaseTypes sourceType, DatabaseTypes destinationType)
        {
            // Every column is renamed, including columns added from the schema.
            // TranslationBaseName is passed as it stands, even when it is null.
            foreach (DataColumn column in table.Columns)
            {
                column.ColumnName =
                    TranslationService.TranslateName(table.TranslationBaseName,
                                                     column.ColumnName,
                                                     sourceType,
                                                     destinationType);
            }
        }

        /// <summary>
        /// Sets the (new) attribute with the specified name and value.
        /// If there is already an attribute with the name, this will
        /// be replaced with the new value.
        /// </summary>
        public static void WriteAttribute(XmlNode node, string sAttributeName, string sAttributeValue)
        {
            WriteAttribute(node.CreateNavigator(), sAttributeName, sAttributeValue);
        }

        /// <summary>
        /// Sets the (new) attribute with the specified name and value. 
        /// If there is already an attribute with the name, this will
        /// be replaced with the new value.
        /// </summary>
        public static void WriteAttribute(XPathNavigator navi, string sAttributeName, string sAttributeValue)
        {
            if (navi.MoveToAttribute(sAttributeName, "") == false)
            {
                navi.CreateAttribute("", sAttributeName, "", sAttributeValue);
            }
            else
            {
                navi.SetValue(sAttributeValue);
                // SetValue leaves the navigator on the attribute. Moving back to the parent
                // ensures both branches end on the owning element, so the caller can keep using
                // the navigator.
                navi.MoveToParent();
            }
        }

        /// <summary>
        /// Creates a new SXML node if not already exists
        /// </summary>
        /// <param name="parentNode">Parent node</param>
        /// <param name="childName">New element node name</param>
        /// <returns>Element node</returns>
        public static XmlNode GgfCreateNode(XmlNode parentNode, string childName)
        {
            // The indexer returns the first child element with this name. If one already exists,
            // nothing is created and that element is returned.
            XmlNode childNode = parentNode[childName];

            if (childNode == null)
            {
                // The element is created in the parent's owner document, so it can be appended to
                // the parent.
                childNode = parentNode.OwnerDocument.CreateElement(childName);
                parentNode.AppendChild(childNode);
            }

            return childNode;
        }

        /// <summary>
        /// Selects the specified node of a given XmlDocument object.
        /// If the node does not exist, it will be created.
        /// All other not existing nodes on the way are also be created.
        /// </summary>
        public static XPathNavigator SelectSingleNodeCreate(XmlDocument xmlDocument, string sXPath)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }

            if (string.IsNullOrEmpty(sXPath))
            {
                throw new ArgumentNullException("sXPath", "sXPath is null or empty");
            }

            // Only "//" and "/child::" separate steps. Each piece is selected relative to the node
            // found for the previous piece. For example, "//Root//Item" yields "Root" and then
            // "Item". Empty pieces are dropped, so a leading separator adds no step.
            string[] splittedXPath = sXPath.Split(new string[] { "//", "/child::" }, StringSplitOptions.RemoveEmptyEntries);
            XPathNavigator result = xmlDocument.CreateNavigator();

            foreach (string nodeXPath in splittedXPath)
            {
                XPathNavigator newResult = result.SelectSingleNode(nodeXPath);

                if (newResult == null)
                {
                    string tagName = null;
                    string attributeName = null;
                    string attributeValue = null;

                    if (nodeXPath.Contains("@"))
                    {
                        int attributeStart = nodeXPath.IndexOf('@');
                        int attributeMiddle = nodeXPath.IndexOf('=');

                        // The segment is expected in the form tag[@name='value']. The tag ends one
                        // character before '@' (the '['). The value skips "='" and drops the
                        // closing "']". For example, Item[@id='5'] gives the tag "Item", the
                        // attribute "id" and the value "5".
                        tagName = nodeXPath.Substring(0, attributeStart - 1);
                        attributeName = nodeXPath.Substring(attributeStart + 1, attributeMiddle - attributeStart - 1);
                        attributeValue = nodeXPath.Substring(attributeMiddle + 2, nodeXPath.Length - attributeMiddle - 4);
                    }
                    else
                    {
                        tagName = nodeXPath;
                    }

                    using (XmlWriter writer = result.AppendChild())
                    {
                        writer.WriteStartElement(tagName);
                        if (string.IsNullOrEmpty(attributeName) == false &&
                            string.IsNullOrEmpty(attributeValue) == false)
                        {
                            // The attribute is written only when both its name and its value are
                            // non-empty. Otherwise a bare element is created.
                            writer.WriteAttributeString(attributeName, attributeValue);
                        }
                        writer.WriteEndElement();
                    }

                    // Writing through AppendChild does not move the navigator. The same step is
                    // selected again so that the next piece is resolved from the element just
                    // created.
                    newResult = result.SelectSingleNode(nodeXPath);
                }

                result = newResult;
            }

            return result;
        }
    }
}
