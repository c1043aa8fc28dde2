/*
 * Reads a CoDeSys symbol configuration XML file and turns it into a branch tree of item
 * descriptions plus a list of structure descriptions, which it hands out through the ParseFinished
 * event. Parse first walks the TypeList four times: simple types, then user types, then arrays,
 * then user types again to build structure member lists. Each pass fills or reads a shared map
 * from type names to encoded type strings. It then walks the NodeList: CreateNodeElements recurses
 * through folder nodes, and CreateItemInfo turns each typed symbol into an item by decoding those
 * same strings. Settings such as the file name, alias, device type and split options come from
 * CoDeSysHelper fields, and the empty-namespace flag is written there during the node walk and
 * read back when item IDs are built.
 */
using GarbeMex.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static MelveLor.CoDeSysOPCUA.Brw.XmlParser;
using System.Xml.Linq;
using MelveLor.Browser.Shared;

namespace MelveLor.CoDeSysOPCUA.Brw
{
    /// <summary>
    /// Results live in instance fields that Parse fills and never clears. A second Parse on the
    /// same instance therefore meets the first call's entries, and Dictionary.Add throws on the
    /// repeated names, which the per-element catch blocks log.
    /// </summary>
    public class XmlParser
    {
        /// <summary>
        /// event for handling successfull parsing
        /// </summary>
        public event OnParseFinishedEvent ParseFinished;

        /// <summary>
        /// event for handling parse errors
        /// </summary>
        /// <param name="sender"></param>
        public delegate void OnParseErrorEvent(object sender);

        /// <summary>
        /// event for handling successfull parsing
        /// </summary>
        /// <param name="sender"></param>
        public delegate void OnParseFinishedEvent(object sender, ParseFinishedEventArgs args);

        /// <summary>
        /// handler for parsing reports
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="message"></param>
        public delegate void OnParseProgressEvent(object sender, string message);

        /// <summary>
        /// Every element lookup below is qualified with this XML namespace, while attributes are
        /// read by their plain names.
        /// </summary>
        private XNamespace _XNamespace = "http://www.3s-software.com/schemas/Symbolconfiguration.xsd";
        /// <summary>
        /// Top of the tree handed out in the event. It is created only after all four type passes
        /// and is named with the configured alias.
        /// </summary>
        private Branch _RootBranch;
        /// <summary>
        /// Maps each declared type name to an encoded type string: the typeclass (with "#" and the
        /// size for String and Enum), a structure's IEC name, an alias's base type, or an array
        /// form "Array&lt;min-max&lt;base" with several dimensions joined by ';'.
        /// CreateStructureInfo and CreateItemInfo decode these by splitting on '&lt;', '-', ';' and
        /// '#'.
        /// </summary>
        private Dictionary<string, string> _Types = new Dictionary<string, string>();
        private Dictionary<string, string> _ItemIDs = new Dictionary<string, string>();
        /// <summary>
        /// Accepted structures: no member of unknown type and not a union, or any structure when
        /// _SplitStructures is set. A symbol of structure type is only added to the tree when its
        /// structure is found here.
        /// </summary>
        private List<StructureInfo> _StructInfos = new List<StructureInfo>();
        /// <summary>
        /// Structures rejected by the fourth pass. They are only read to write error messages when
        /// a symbol refers to one of them.
        /// </summary>
        private List<StructureInfo> _FailureStructInfos = new List<StructureInfo>();

        #region public methods

        /// <summary>
        /// default constructor
        /// </summary>
        public XmlParser()
        {

        }

        /// <summary>
        /// main method for parsing the xml 
        /// </summary>
        public void Parse()
        {
            // Loaded outside the try block, so a missing or malformed file throws to the caller
            // instead of being logged, and no event is raised.
            XElement xmlTree = XElement.Load(CoDeSysHelper._Filename);

            // An exception that escapes the per-element handlers ends the type and node walk. It
            // is logged, and the event arguments below are still built from whatever was collected
            // by then.
            try
            {
                //Get all elements of the TypeList
                IEnumerable<XElement> typelistUserDefines = xmlTree.Element(_XNamespace + "TypeList")?.Elements();

                //Read all TypeSimples
                foreach (XElement type in typelistUserDefines)
                {
                    // First pass, simple types. It runs first so that arrays, aliases and members
                    // declared later can resolve names that refer to these types.
                    if (type.Name.LocalName.ToString() == "TypeSimple")
                    {
                        //Read element
                        try
                        {
                            string typeclass = type.Attribute("typeclass")?.Value;
                            // Only type classes accepted by CoDeSysHelper are registered. Others
                            // are logged by IEC name and stay out of the map, so symbols and
                            // members of that type later fail their lookups.
                            if (CoDeSysHelper.TypeValid(typeclass))
                            {
                                if (typeclass == "String" || typeclass == "Enum")
                                {
                                    // Strings and enums keep their size after a '#'. For example,
                                    // typeclass String with size 81 is stored as "String#81", and
                                    // the part before '#' later becomes SpsDataType.
                                    _Types.Add(type.Attribute("name")?.Value, typeclass + "#" + type.Attribute("size")?.Value);
                                }
                                else
                                {
                                    _Types.Add(type.Attribute("name")?.Value, typeclass);
                                }
                            }
                            else
                            {
                                LogMessages.CreateMessageLogEntry(CoDeSysHelper.GetTextParams("TypeNotSupported", type.Attribute("iecname")?.Value), "XMLParser.Parse()");
                            }
                        }
                        catch (Exception ex)
                        {
                            //exception for internal handling
                            LogMessages.CreateErrorLogEntry(ex, "XmlParser.Parse()", ex.Message + ": " + ex.GetType()?.ToString());
                        }

                    }//-if (type.Name.LocalName.ToString() == "TypeSimple")
                }//-foreach (XElement type in typelistUserDefines)

                //Read all TypeUserDefs
                foreach (XElement type in typelistUserDefines)
                {
                    // Second pass. It registers user-defined types by name without reading their
                    // members, so arrays and structures that refer to them can be resolved in the
                    // next passes regardless of declaration order.
                    if (type.Name.LocalName.ToString() == "TypeUserDef")
                    {
                        //Read element
                        try
                        {
                            string typeclass = type.Attribute("typeclass")?.Value;
                            // Unions are registered only when structures are split. Otherwise an
                            // error is logged and the name stays out of the map, so every symbol
                            // or member of that type is then reported as a missing type.
                            if (type.Attribute("pouclass")?.Value == "UNION" && !CoDeSysHelper._SplitStructures)
                            {
                                LogMessages.CreateErrorLogEntry(new KeyNotFoundException(),
                                    "XMLParser.Parse()", CoDeSysHelper.GetTextParams("TypeMissing", type.Attribute("typeclass").Value, type.Attribute("name").Value));
                            }
                            else if (typeclass == "Userdef")
                            {
                                // A structure maps to its IEC name. That string later becomes
                                // StructureName and is matched against StructureInfo.Name.
                                _Types.Add(type.Attribute("name")?.Value, type.Attribute("iecname")?.Value);
                            }
                            else
                            {
                                // Other user types resolve to their base type. A leading "T_"
                                // prefix is removed, e.g. "T_DINT" becomes "DINT".
                                string baseTypeName = type.Attribute("basetype")?.Value;
                                // If the basetype attribute is absent, the name is registered with
                                // a null value.
                                _Types.Add(type.Attribute("name")?.Value, baseTypeName != null && baseTypeName.StartsWith("T_") ? baseTypeName.Substring(2) : baseTypeName);
                            }
                        }
                        catch (Exception ex)
                        {
                            //exception for internal handling
                            LogMessages.CreateErrorLogEntry(ex, "XmlParser.Parse()", ex.Message + ": " + ex.GetType()?.ToString());
                        }

                    }//-if (type.Name.LocalName.ToString() == "TypeUserDef")
                }//-foreach (XElement type in typelistUserDefines)

                //Read all TypeArrays
                foreach (XElement type in typelistUserDefines)
                {
                    // Third pass, arrays. It runs after both earlier passes because the element
                    // type must already be in the map. An array whose base type is unknown,
                    // including an array of another array that appears later in the list, is
                    // skipped without a log entry.
                    if (type.Name.LocalName.ToString() == "TypeArray")
                    {
                        //Read element
                        try
                        {
                            string basetype = type.Attribute("basetype").Value;
                            if (_Types.ContainsKey(basetype))
                            {
                                IEnumerable < XElement > dimensions = type.Elements(_XNamespace + "ArrayDim");
                                if (dimensions.Count() == 1)
                                {
                                    // With _SplitArrays off, a single-dimension array must start
                                    // at index 0; any other is logged and left unregistered.
                                    // Convert.ToInt16 throws for a bound outside the Int16 range,
                                    // which the catch below logs.
                                    if(Convert.ToInt16(dimensions.ElementAt(0).Attribute("minrange").Value) != 0 && !CoDeSysHelper._SplitArrays)
                                    {
                                        LogMessages.CreateMessageLogEntry(CoDeSysHelper.GetTextParams("ArrayStartNotWith0", type.Attribute("name").Value), "XmlParser.Parse()");
                                        continue;
                                    }
                                    string minrange = dimensions.ElementAt(0).Attribute("minrange").Value;
                                    string maxrange = dimensions.ElementAt(0).Attribute("maxrange").Value;
                                    string basetypeValue = _Types[basetype];
                                    // Example: minrange 0 and maxrange 9 over a base type whose
                                    // map entry is B gives "Array<0-9<B".
                                    _Types.Add(type.Attribute("name").Value, "Array<" + minrange + "-" + maxrange + "<" + basetypeValue);
                                }
                                else
                                {
                                    // Multi-dimensional arrays list each dimension as min-max
                                    // followed by ';', and the last ';' is removed before the base
                                    // type is added. For example, dimensions 0-2 and 1-4 give
                                    // "Array<0-2;1-4<B". The start-at-0 check above is not applied
                                    // on this path.
                                    StringBuilder bounds = new StringBuilder(32);

                                    bounds.Append("Array<");
                                    foreach (XElement dim in dimensions)
                                    {
                                        bounds.Append(dim.Attribute("minrange")?.Value);
                                        bounds.Append("-");
                                        bounds.Append(dim.Attribute("maxrange")?.Value);
                                        bounds.Append(";");
                                    }
                                    bounds.Remove(bounds.Length - 1, 1);
                                    bounds.Append("<");
                                    bounds.Append(_Types[basetype]);

                                    _Types.Add(type.Attribute("name").Value, bounds.ToString());
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            //exception for internal handling
                            LogMessages.CreateErrorLogEntry(ex, "XmlParser.Parse()", ex.Message + ": " + ex.GetType()?.ToString());
                        }

                    }//-if (type.Name.LocalName.ToString() == "TypeArray")
                }//-foreach (XElement type in typelistUserDefines)

                //Read all TypeUserDefs
                foreach (XElement type in typelistUserDefines)
                {
                    // Fourth pass, building structure member lists. It needs the complete map,
                    // including arrays, to classify every member.
                    if (type.Name.LocalName.ToString() == "TypeUserDef")
                    {
                        //Read element

                        try
                        {
                            string typeclass = type.Attribute("typeclass").Value;
                            string pouclass = type.Attribute("pouclass")?.Value;
                            if (typeclass == "Userdef")
                            {
                                StructureInfo structureInfo = CreateStructureInfo(type);

                                // A structure is accepted if no member came out as IT_UNKNOWN and
                                // its pouclass does not contain "union" in any letter case. It is
                                // also accepted unconditionally when _SplitStructures is set.
                                // CreateStructureInfo only creates IT_UNKNOWN members when
                                // splitting is off.
                                if ((structureInfo != null && !structureInfo.Members.Any(x => x.DataType == EvbevioDataTypes.IT_UNKNOWN) && !(pouclass?.ToLower().Contains("union") ?? false))
                                    || (structureInfo != null && CoDeSysHelper._SplitStructures))
                                {
                                    _StructInfos.Add(structureInfo);
                                }
                                else
                                {
                                    // Rejected structures are kept only so CreateNodeElements can
                                    // report why a symbol of that type is left out.
                                    _FailureStructInfos.Add(structureInfo);
                                }                                
                            }
                        }
                        catch (Exception ex)
                        {
                            //excpetion for internal handling
                            LogMessages.CreateErrorLogEntry(ex, "XmlParser.Parse()", ex.Message + ": " + ex.GetType()?.ToString());
                        }

                    }//-if (type.Name.LocalName.ToString() == "TypeUserDef")
                }//-foreach (XElement type in typelistUserDefines)

                //create namespace root branch
                _RootBranch = new Branch(null, CoDeSysHelper._Alias);
                
                //Recreate nodetree and add global branch to it
                foreach (XElement node in xmlTree.Element(_XNamespace + "NodeList").Elements(_XNamespace + "Node"))
                {
                    //one branch layer under root for structuring
                    if (node.Attribute("type") == null && node.Attribute("name").Value != String.Empty)
                    {
                        // Written to shared state before any item of this subtree is built,
                        // because CreateItemInfo reads it to choose the form of the item ID.
                        CoDeSysHelper._IsEmptyNamespace = false;

                        // A named folder directly under NodeList becomes a first-level branch. Its
                        // name starts the dotted path that CreateNodeElements extends at each
                        // deeper level.
                        Branch newBranch = new Branch(_RootBranch, node.Attribute("name").Value);

                        CreateNodeElements(node.Attribute("name").Value, node, newBranch);

                        // Empty branches are dropped, so a folder whose symbols were all rejected
                        // leaves nothing in the tree.
                        if (newBranch._itemInfos.Count > 0 || newBranch._subBranches.Count > 0)
                        {
                            //add branch to root
                            _RootBranch._subBranches.Add(newBranch);
                        }
                    }//if (node.Attribute("type") == null && node.Attribute("name").Value != String.Empty)

                    //no branch layers
                    else if (node.Attribute("type") == null && node.Attribute("name").Value == String.Empty)
                    {
                        // A nameless folder means the symbols have no namespace layer. Its
                        // children go straight onto the root, and CreateItemInfo then puts two
                        // dots after the device type in their IDs.
                        CoDeSysHelper._IsEmptyNamespace = true;
                        //create item infos
                        foreach (XElement symbol in node.Elements())
                        {
                            // Every child element is visited, not only Node elements. A child with
                            // no type attribute or an unregistered type is logged as a missing
                            // type.
                            if (symbol.Attribute("type") != null && _Types.ContainsKey(symbol.Attribute("type").Value))
                            {
                                ItemInfo itemInfo = CreateItemInfo("", symbol);
                                // CreateItemInfo returns null for types that resolve to IT_UNKNOWN
                                // and for single-dimension bounds it cannot read, and such symbols
                                // are left out.
                                if (itemInfo != null)
                                {
                                    _RootBranch._itemInfos.Add(itemInfo);
                                }
                            }
                            else
                            {
                                LogMessages.CreateErrorLogEntry(new KeyNotFoundException(),
                                    "XMLParser.Parse()", CoDeSysHelper.GetTextParams("TypeMissing", symbol.Attribute("type")?.Value, symbol.Attribute("name")?.Value));
                            }

                        }//foreach (XElement symbol in node.Elements())
                    }//else if (node.Attribute("type") == null && node.Attribute("name").Value == String.Empty)
                    else
                    {
                        // A typed node at top level becomes a root item with an empty parent path.
                        // Its ID uses whatever _IsEmptyNamespace value the last folder before it
                        // set, or the value it already had if no folder came first.
                        if (_Types.ContainsKey(node.Attribute("type").Value))
                        {
                            ItemInfo itemInfo = CreateItemInfo("", node);
                            if (itemInfo != null)
                            {
                                _RootBranch._itemInfos.Add(itemInfo);
                            }
                        }
                        else
                        {
                            LogMessages.CreateErrorLogEntry(new KeyNotFoundException(),
                                "XMLParser.Parse()", CoDeSysHelper.GetTextParams("TypeMissing", node.Attribute("type").Value, node.Attribute("name").Value));
                        }
                    }                   

                }//-foreach (XElement node in xmlTree.Element(_XNamespace + "NodeList").Elements(_XNamespace + "Node"))
            }
            catch (Exception ex)
            {
                //exception for internal handling
                LogMessages.CreateErrorLogEntry(ex, "XmlParser.Parse()", ex.Message + ": " + ex.GetType()?.ToString());
            }

            ParseFinishedEventArgs args = new ParseFinishedEventArgs
            {
                ItemIDs = _ItemIDs,
                RootBranch = _RootBranch,
                Structures = _StructInfos,
            };

            foreach (var branch in args.RootBranch.Branches)
            {
                CountItems(branch);
            }


            var count = args.Structures.Sum(x => x.Members.Length);
            ParseFinished(this, args);

        }//-public void Parse()
        #endregion

        /// <summary>
        /// Counts the items of a branch plus, recursively, those of all its sub-branches. For
        /// example, a branch with 2 items and one sub-branch holding 3 gives 5.
        /// </summary>
        public static int CountItems(IBranch branch)
        {
            int count = branch.Items.Length;

            foreach (var subBranch in branch.Branches)
            {
                count += CountItems(subBranch);
            }

            return count;
        }

        #region private methods
        /// <summary>
        /// Builds a StructureInfo from a TypeUserDef's UserDefElement children, resolving each
        /// member's type through the map. Each member has its own try block, so one bad member is
        /// logged and the rest still load. The method never returns null. Members keep XML order,
        /// minus those skipped below.
        /// </summary>
        private StructureInfo CreateStructureInfo(XElement type)
        {
            StructureInfo structInfo = new StructureInfo();
            List<MemberInfo> structureMemberInfos = new List<MemberInfo>();

            IEnumerable<XElement> typeUserDefElements = type.Elements(_XNamespace + "UserDefElement");

            // The IEC name is the same string stored as this type's value in the map, which is
            // what lets StructureName lookups find it.
            structInfo.Name = type.Attribute("iecname")?.Value;

            foreach (XElement element in typeUserDefElements)
            {
                try
                {
                    MemberInfo member = new MemberInfo();
                    ReservedInfo reserved = new ReservedInfo();
                    // Members refer to their type by the XML type name, which is the key of the
                    // map.
                    if (_Types.ContainsKey(element.Attribute("type").Value))
                    {
                        string elementType = _Types[element.Attribute("type").Value];

                        if (CoDeSysHelper.TypeValid(elementType))
                        {
                            member.DataType = CoDeSysHelper.GetDataType(elementType);
                            if (member.DataType == EvbevioDataTypes.IT_UNKNOWN)
                            {
                                // The member is skipped without being recorded, so the structure
                                // can still be accepted while lacking this field.
                                continue;
                            }
                            else if (member.DataType == EvbevioDataTypes.IT_S7_STRING)
                            {
                                // "String#81" splits into "String" and "81"; only the class name
                                // is kept here, not the size.
                                string[] values = elementType.Split('#');
                                member.SpsDataType = values[0];
                            }
                        }
                        else if (elementType.Contains('<'))
                        {
                            // "Array<0-9<B" splits on '<' into "Array", "0-9" and "B", so
                            // values[1] holds the bounds and values[2] the element type.
                            string[] values = elementType.Split('<');
                            if (!values[1].Contains(';'))
                            {
                                string[] range = values[1].Split('-');
                                // Bounds are separated by '-', so a negative bound produces an
                                // extra part. For example, "-2-3" splits into "", "2" and "3", and
                                // this is logged as an array member error.
                                if (range.Length > 2)
                                {
                                    LogMessages.CreateMessageLogEntry(CoDeSysHelper.GetTextParams("ArrayErrorMember", structInfo.Name + "." + element.Attribute("iecname").Value), "XMLParser.CreateStructureInfo()");
                                }

                                // FieldSize counts both ends and FieldsOffset is the first index.
                                // For example, 0-9 gives size 10 and offset 0, while 1-4 gives
                                // size 4 and offset 1.
                                member.FieldSize = int.Parse(range[1]) - int.Parse(range[0]) + 1;
                                member.FieldsOffset = int.Parse(range[0]);

                                if (CoDeSysHelper.TypeValid(values[2]))
                                {

                                    member.DataType = CoDeSysHelper.GetDataType(values[2]);
                                    if (member.DataType == EvbevioDataTypes.IT_UNKNOWN)
                                    {
                                        continue;
                                    }
                                    else if (member.DataType == EvbevioDataTypes.IT_S7_STRING)
                                    {
                                        string[] stringValues = values[2].Split('#');
                                        member.SpsDataType = stringValues[0];
                                    }

                                }
                                else
                                {
                                    // An element type that is not a valid simple type is taken as
                                    // the name of a structure.
                                    member.DataType = EvbevioDataTypes.IT_STRUCTURE;
                                    member.StructureName = values[2];

                                }
                            }
                            else
                            {

                                if (CoDeSysHelper.TypeValid(values[2]))
                                {
                                    member.DataType = CoDeSysHelper.GetDataType(values[2]);
                                    if (member.DataType == EvbevioDataTypes.IT_UNKNOWN)
                                    {
                                        continue;
                                    }

                                    // Multi-dimensional arrays set no FieldSize or FieldsOffset.
                                    // Instead, the whole bounds text, for example "0-2;1-4", is
                                    // passed on in Reserved.MatrixInfo.
                                    reserved.MatrixInfo = values[1];

                                    if (member.DataType == EvbevioDataTypes.IT_S7_STRING)
                                    {
                                        string[] stringValues = values[2].Split('#');
                                        member.SpsDataType = stringValues[0];
                                    }

                                }
                                else
                                {
                                    member.DataType = EvbevioDataTypes.IT_STRUCTURE;
                                    member.StructureName = values[2];
                                    reserved.MatrixInfo = values[1];
                                }
                            }

                        }
                        else
                        {
                            // An entry that is neither a valid simple type nor an array form is
                            // used as the name of a structure.
                            member.DataType = EvbevioDataTypes.IT_STRUCTURE;
                            member.StructureName = elementType;
                        }

                        XElement commentElement = element.Element(_XNamespace + "Comment");
                        if (commentElement != null)
                        {
                            member.Comment = commentElement.Value;
                        }

                        // Alias and MemberID are both the member's IEC name.
                        member.Alias = element.Attribute("iecname").Value;
                        member.MemberID = member.Alias;
                        member.Reserved = reserved;

                        //add structure member to list
                        structureMemberInfos.Add(member);
                    }
                    else if(!CoDeSysHelper._SplitStructures)
                    {
                        member.DataType = EvbevioDataTypes.IT_UNKNOWN;
                        // Comment carries the unregistered type name here. CreateNodeElements
                        // reads it back to name the unsupported type in its error message.
                        member.Comment = element?.Attribute("type")?.Value;
                        member.Alias = element?.Attribute("iecname")?.Value;
                        member.MemberID = member.Alias;
                        member.Reserved = reserved;

                        //add structure member to list
                        structureMemberInfos.Add(member);
                    }
                }
                catch (Exception ex)
                {
                    LogMessages.CreateErrorLogEntry(ex, "XmlParser.Parse()", ex.Message + ": " + ex.GetType()?.ToString());
                }
            }//-foreach (XElement element in typeUserDefElements)

            structInfo.Members = structureMemberInfos.ToArray();

            return structInfo;
        }//-CreateStructureInfo()

        /// <summary>
        /// Walks structure members depth-first and collects each IT_STRUCTURE member whose
        /// structure is not in _StructInfos, as (member alias, structure name, data type text).
        /// Array-of-structure members count too, since they also carry IT_STRUCTURE. The visited
        /// set is shared through the recursion, so each structure is examined once even when
        /// several members refer to it, and structures that refer to themselves or to each other
        /// end instead of recursing forever.
        /// </summary>
        private List<(string ParentAlias, string StructName, string DataType)> GetMissingNestedStructNames(
    StructureInfo structInfo,
    HashSet<string> visited = null)
        {
            if (visited == null)
                visited = new HashSet<string>();

            var result = new List<(string, string, string)>();

            // HashSet.Add returns false for a name already seen, which ends this path of the walk
            // with no entries.
            if (!visited.Add(structInfo.Name))
                return result;

            foreach (var member in structInfo.Members.Where(m => m.DataType == EvbevioDataTypes.IT_STRUCTURE))
            {
                // A nested structure that was rejected lives in _FailureStructInfos, not
                // _StructInfos, so it counts as missing here. An accepted one is checked in turn
                // for its own nested structures.
                var nestedStruct = _StructInfos.FirstOrDefault(s => s.Name == member.StructureName);
                if (nestedStruct == null)
                {
                    result.Add((member.Alias, member.StructureName, member.DataType.ToString()));
                }
                else
                {
                    // Recursive call with shared visited set
                    result.AddRange(GetMissingNestedStructNames(nestedStruct, visited));
                }
            }

            return result;
        }



        /// <summary>
        /// recursive method for recreating the node tree
        /// </summary>
        /// <param name="parent">the parent node of the current node</param>
        /// <param name="parentNode">the parent node of type XElement</param>
        /// <param name="branch">the parent branch</param>
        private void CreateNodeElements(string parent, XElement parentNode, Branch branch)
        {
            //iterate over symbols of current node
            foreach (XElement node in parentNode.Elements(_XNamespace + "Node"))
            {
                //iterate over symbols if node is a branch
                if (node.Attribute("type") == null)
                {
                    // A node without a type attribute is a folder. It gets its own branch, and the
                    // path grows by its name, for example "A" then "A.B".
                    Branch newBranch = new Branch(branch, node.Attribute("name").Value);

                    CreateNodeElements(parent + "." + node.Attribute("name").Value, node, newBranch);

                    // The branch is attached only when something survived below it, so empty
                    // folders vanish.
                    if (newBranch._itemInfos.Count > 0 || newBranch._subBranches.Count > 0)
                    {
                        //add branch to parent
                        branch._subBranches.Add(newBranch);
                    }

                }//if (node.Attribute("type") == null)
                else
                {
                    // Symbols of unregistered types, such as unions when structures are not split,
                    // are logged and skipped. For known types, the path is passed with a trailing
                    // dot so CreateItemInfo can append the name directly, as in "A.B." plus "x".
                    if (_Types.ContainsKey(node.Attribute("type").Value))
                    {
                        //fill symbol item
                        ItemInfo itemInfo = CreateItemInfo(parent + ".", node);
                        if (itemInfo != null)
                        {
                            if (itemInfo.DataType == EvbevioDataTypes.IT_STRUCTURE)
                            {
                                var structInfo = _StructInfos.FirstOrDefault(x => x.Name == itemInfo.StructureName);
                                if (structInfo != null)
                                {
                                    var missingNestedStructs = GetMissingNestedStructNames(structInfo);
                                    // A structure symbol is added only if its structure was
                                    // accepted and, unless structures are split, every nested
                                    // structure below it was accepted too.
                                    if (missingNestedStructs.Count == 0 || CoDeSysHelper._SplitStructures)
                                    {
                                        branch._itemInfos.Add(itemInfo);
                                    }
                                    else
                                    {
                                        // One error per unresolved nested structure, naming the
                                        // symbol's structure, the symbol, the offending member and
                                        // that member's structure.
                                        foreach (var item in missingNestedStructs)
                                        {
                                            LogMessages.CreateErrorLogEntry(new KeyNotFoundException(),
                                                "XMLParser.Parse()", CoDeSysHelper.GetTextParams("StructContainsTypeNotSupported", itemInfo.StructureName, itemInfo.DisplayName, item.ParentAlias, item.StructName));
                                        }
                                    }
                                }
                                else
                                {
                                    // The structure was rejected, so each matching rejected entry
                                    // is logged with the alias of its first IT_UNKNOWN member and
                                    // the type name kept in that member's Comment. A structure
                                    // found in neither list produces no log entry, and the symbol
                                    // is simply dropped.
                                    foreach (var item in _FailureStructInfos.Where(x => x.Name == itemInfo.StructureName))
                                    {
                                        LogMessages.CreateErrorLogEntry(new KeyNotFoundException(),
                                            "XMLParser.Parse()", CoDeSysHelper.GetTextParams("StructContainsTypeNotSupported", itemInfo.StructureName,itemInfo.DisplayName, item?.Members?.FirstOrDefault(x => x.DataType == EvbevioDataTypes.IT_UNKNOWN)?.Alias,item?.Members?.FirstOrDefault(x => x.DataType == EvbevioDataTypes.IT_UNKNOWN)?.Comment));
                                    }                                    
                                }
                              
                            }
                            else
                            {
                                //add symbol to branch
                                branch._itemInfos.Add(itemInfo);
                            }
                        }
                    }//if (_Types.ContainsKey(node.Attribute("type").Value))
                    else
                    {
                        // Both name and type are read null-tolerantly so the message can still be
                        // built for incomplete nodes.
                        LogMessages.CreateErrorLogEntry(new KeyNotFoundException(),
                                "XMLParser.CreateNodeElements()", CoDeSysHelper.GetTextParams("TypeMissing", node.Attribute("type")?.Value, node.Attribute("name")?.Value));
                    }
                  
                }//else  

            }//-foreach (XElement node in parentNode.Elements(_XNamespace + "Node"))
        }//-CreateNodeElements()

        /// <summary>
        /// Builds an ItemInfo for one symbol node, decoding its type with the same rules
        /// CreateStructureInfo uses for members. The caller must first check that the node's type
        /// is in the map, because the lookup below indexes it directly. Returns null when the type
        /// resolves to IT_UNKNOWN or a single-dimension bound splits into more than two parts.
        /// </summary>
        private ItemInfo CreateItemInfo(string parent, XElement node)
        {
            ItemInfo itemInfo = new ItemInfo();
            ReservedInfo reserved = new ReservedInfo();

            // Example: alias "Plc", parent "A.B." and name "x" give "Plc.A.B.x".
            itemInfo.Alias = CoDeSysHelper._Alias + "." + parent + node.Attribute("name")?.Value;
            if (!CoDeSysHelper._IsEmptyNamespace)
            {
                // The ID uses the OPC UA string identifier form "s=". With a namespace layer,
                // device type "Dev" and path "A.x" give "s=|var|Dev.A.x". Without a namespace
                // layer, two dots follow the device type, as in "s=|var|Dev..x".
                itemInfo.ItemID = "s=|var|" + CoDeSysHelper._DeviceType + "." + parent + node.Attribute("name")?.Value;
            }
            else
            {
                itemInfo.ItemID = "s=|var|" + CoDeSysHelper._DeviceType + ".." + parent + node.Attribute("name")?.Value;
            }

            itemInfo.DisplayName = node.Attribute("name")?.Value;
            // AccessPath carries the configured namespace index, and AccessRight is derived from
            // the access attribute.
            itemInfo.AccessPath = CoDeSysHelper._NamespaceIndex;
            itemInfo.AccessRight = CoDeSysHelper.GetAccessRight(node.Attribute("access")?.Value);

            //fill comment if any found
            XElement commentElement = node.Element(_XNamespace + "Comment");
            if (commentElement != null)
            {
                itemInfo.Comment = commentElement.Value;
            }

            //get type
          
                string codesysType = _Types[node.Attribute("type")?.Value];

                if (CoDeSysHelper.TypeValid(codesysType))
                {
                    itemInfo.DataType = CoDeSysHelper.GetDataType(codesysType);
                    if (itemInfo.DataType == EvbevioDataTypes.IT_UNKNOWN)
                    {
                        return null;
                    }
                    else if (itemInfo.DataType == EvbevioDataTypes.IT_S7_STRING)
                    {
                        // Only the class name before '#' is kept, as for structure members.
                        string[] values = codesysType.Split('#');
                        itemInfo.SpsDataType = values[0];
                    }
                }
                
                else if (codesysType.Contains('<'))
                {
                    string[] values = codesysType.Split('<');
                    if (!values[1].Contains(';'))
                    {
                        string[] range = values[1].Split('-');
                        // Unlike the structure member case, a bound that splits into more than two
                        // parts, such as "-2-3", rejects the whole item after logging.
                        if (range.Length > 2)
                        {

                        LogMessages.CreateMessageLogEntry(CoDeSysHelper.GetTextParams("ArrayErrorItem", itemInfo.Alias), "XMLParser.CreateItemInfo()");



                        return null;
                        }
                         
                        // Same inclusive count as for members. For example, bounds 1-4 give
                        // FieldSize 4 and FieldsOffset 1.
                        itemInfo.FieldSize = int.Parse(range[1]) - int.Parse(range[0]) + 1;
                        itemInfo.FieldsOffset = int.Parse(range[0]);

                        if (CoDeSysHelper.TypeValid(values[2]))
                        {
                            itemInfo.DataType = CoDeSysHelper.GetDataType(values[2]);
                            if (itemInfo.DataType == EvbevioDataTypes.IT_UNKNOWN)
                            {
                                return null;
                            }
                            else if(itemInfo.DataType == EvbevioDataTypes.IT_S7_STRING)
                            {
                                string[] stringValues = values[2].Split('#');
                                itemInfo.SpsDataType = stringValues[0];
                            }
                            
                        }
                        else
                        {
                        // A non-simple element type makes this an array of the named structure,
                        // which CreateNodeElements then checks against the accepted structures.
                        itemInfo.DataType = EvbevioDataTypes.IT_STRUCTURE;
                        itemInfo.StructureName = values[2];
                        }
                    }
                        
                    else
                    {
                        
                        if (CoDeSysHelper.TypeValid(values[2]))
                        {
                            itemInfo.DataType = CoDeSysHelper.GetDataType(values[2]);
                            if (itemInfo.DataType == EvbevioDataTypes.IT_UNKNOWN)
                            {
                                return null;
                            }

                            // For multi-dimensional arrays, the bounds text goes into
                            // Reserved.MatrixInfo instead of FieldSize and FieldsOffset.
                            reserved.MatrixInfo = values[1];

                            if (itemInfo.DataType == EvbevioDataTypes.IT_S7_STRING)
                            {
                                string[] stringValues = values[2].Split('#');
                                itemInfo.SpsDataType = stringValues[0];
                            }
                        }
                        else
                        {
                            itemInfo.DataType = EvbevioDataTypes.IT_STRUCTURE;
                            itemInfo.StructureName = values[2];
                            reserved.MatrixInfo = values[1];
                        }
                    }
                        
                }
                else
                {
                // Any other entry, such as a structure's IEC name, is kept as StructureName with
                // type IT_STRUCTURE.
                itemInfo.DataType = EvbevioDataTypes.IT_STRUCTURE;
                itemInfo.StructureName = codesysType;
            }

            // Reserved is attached even when nothing was set on it, so MatrixInfo is left unset
            // for non-matrix types.
            itemInfo.Reserved = reserved;

            return itemInfo;
        }
        #endregion
    }
}
