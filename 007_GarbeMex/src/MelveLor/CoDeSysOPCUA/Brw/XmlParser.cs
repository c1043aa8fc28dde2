/*
 * Reads a symbol configuration XML file and turns it into a browse tree of branches and items,
 * plus a list of structure definitions, then counts what it found. Parse first flattens the
 * TypeList into _Types, a map from type name to an encoded type string. It does this in four
 * ordered passes so that later passes can resolve names added by earlier ones. It then walks the
 * NodeList, building Branch objects through CreateNodeElements and item descriptions through
 * CreateItemInfo, which decodes the _Types strings; CreateStructureInfo decodes the same strings
 * for structure members. The static CoDeSysHelper._IsEmptyNamespace flag, set during the node walk
 * and read by CreateItemInfo, must be set before a node's items are created. The three Traverse
 * overloads then total branches, items, structures and members from the finished tree and
 * structure list.
 */
using System;
using System.Collections.Generic;
using MelveLor.Browser.Shared;
using GarbeMex.Base;
using System.Linq;
using System.Xml.Linq;
using System.Text;

namespace MelveLor.CoDeSysOPCUA.Brw
{
    /// <summary>
    /// Results stay in public fields so callers can read _RootBranch and _StructInfos after Parse
    /// returns; nothing here clears _Types or _StructInfos between calls.
    /// </summary>
    public class XmlParser
    {
        // Neu XML Parser
        public Branch _RootBranch;
        /// <summary>
        /// Element names are looked up in this namespace, while attributes are read unqualified by
        /// plain name throughout.
        /// </summary>
        private XNamespace _XNamespace = "http://www.3s-software.com/schemas/Symbolconfiguration.xsd";
        /// <summary>
        /// Maps a type's name attribute to an encoded string: a plain type class, "Class#size" for
        /// strings and enums, a structure's iecname, an alias base type, or
        /// "Array&lt;min-max[;min-max...]&lt;target". The decoders split these on '&lt;', '-', ';'
        /// and '#'.
        /// </summary>
        private Dictionary<string, string> _Types = new Dictionary<string, string>();
        public Dictionary<string, string> _ItemIDs = new Dictionary<string, string>();
        /// <summary>
        /// Holds one entry per Userdef type; Traverse finds a structure by comparing its Name with
        /// an item's or member's StructureName.
        /// </summary>
        public List<StructureInfo> _StructInfos = new List<StructureInfo>();

        //--------------------parsen der xml/cac Datei---------------
        public void Parse()
        {
            // Laden der XDatei  
            var xml = XElement.Load(CoDeSysHelper._Filename);
            // Auflisten der Typen im Typ - Wörterbuch
            try
            {
                // The file was loaded before this try, so load failures reach the caller; a
                // missing TypeList makes Element return null, and the resulting exception lands in
                // the outer catch, skipping every pass and the node walk. The same child sequence
                // is enumerated in four passes because the array pass looks up base types added by
                // the first two, and structure members look up arrays.
                IEnumerable<XElement> xElements = xml.Element(_XNamespace + "TypeList").Elements();

                // TypeSimple

                foreach (XElement _type in xElements)
                {
                    // LocalName ignores the namespace, so type kinds are matched by bare element
                    // name.
                    if (_type.Name.LocalName.ToString() == "TypeSimple")
                    {
                        // A missing attribute or a duplicate name (Dictionary.Add throws on an
                        // existing key) drops just this type, so the first definition of a name is
                        // the one kept.
                        try
                        {
                            var typeclass = _type.Attribute("typeclass").Value;
                            if (CoDeSysHelper.TypeValid(typeclass))
                            {
                                // Strings and enums keep their size after '#'; for example
                                // typeclass String with size 81 is stored as "String#81", and the
                                // decoders later take the part before '#' as SpsDataType.
                                if (typeclass == "String" || typeclass == "Enum")
                                {
                                    _Types.Add(_type.Attribute("name").Value, typeclass + "#" + _type.Attribute("size").Value);
                                }
                                else
                                {
                                    _Types.Add(_type.Attribute("name").Value, typeclass);
                                }
                            }
                            else
                            {
                                // Unsupported types are only logged, so nodes or members that
                                // reference them later fail the _Types lookup and are reported or
                                // skipped there.
                                LogMessages.CreateMessageLogEntry(CoDeSysHelper.GetTextParams("TypeNotSupported", _type.Attribute("iecname").Value), "XMLParser.Parse()");
                            }
                        }
                        catch { }
                    }
                }
                // TypeUserdef
                foreach (XElement _type in xElements)
                {
                    if (_type.Name.LocalName.ToString() == "TypeUserDef")
                    {
                        try
                        {
                            // Userdef types map to their iecname, the same value
                            // CreateStructureInfo uses as StructureInfo.Name; that equality is
                            // what lets Traverse find the definition for an item whose type
                            // resolves to this entry.
                            if (_type.Attribute("typeclass").Value == "Userdef")
                            {
                                _Types.Add(_type.Attribute("name").Value, _type.Attribute("iecname").Value);
                            }
                            else
                            {
                                // Only one leading "T_" prefix is removed from the basetype.
                                var _aliasBase = _type.Attribute("basetype").Value;
                                // The stored base type is not resolved further; the decoders check
                                // it with TypeValid and, if it is rejected and contains no '<',
                                // treat it as a structure name.
                                _Types.Add(_type.Attribute("name").Value, _aliasBase.StartsWith("T_") ? _aliasBase.Substring(2) : _aliasBase);
                            }
                        }
                        catch { }
                    }
                }
                // TypeArray
                foreach (XElement _type in xElements)
                {
                    if (_type.Name.LocalName.ToString() == "TypeArray")
                    {
                        try
                        {
                            var _baseType = _type.Attribute("basetype").Value;
                            // _Types grows during this loop, so an array whose base type is
                            // another array resolves only if that array appears earlier in
                            // TypeList; otherwise it is skipped without a log entry.
                            if (_Types.ContainsKey(_baseType))
                            {

                                var dimNodes = _type.Elements(_XNamespace + "ArrayDim");
                                // One dimension with minrange 0, maxrange 9 over INT gives
                                // "Array<0-9<INT", which CreateItemInfo later turns into FieldSize
                                // 10 and FieldsOffset 0.
                                if (dimNodes.Count() == 1)
                                {
                                    string minRange = dimNodes.ElementAt(0).Attribute("minrange").Value;
                                    string maxRange = dimNodes.ElementAt(0).Attribute("maxrange").Value;
                                    string _targetType = _Types[_baseType];
                                    _Types.Add(_type.Attribute("name").Value, "Array<" + minRange + "-" + maxRange + "<" + _targetType);
                                }
                                else
                                {
                                    // Dimensions 0-1 and 1-3 over REAL yield "Array<0-1;1-3<REAL";
                                    // the ';' is what the decoders use to tell a matrix from a
                                    // single array.
                                    StringBuilder _builder = new StringBuilder(32);
                                    _builder.Append("Array<");
                                    foreach (XElement _dim in dimNodes)
                                    {
                                        _builder.Append(_dim.Attribute("minrange").Value);
                                        _builder.Append("-");
                                        _builder.Append(_dim.Attribute("maxrange").Value);
                                        _builder.Append(";");
                                    }

                                    // Remove last ";"
                                    _builder.Remove(_builder.Length - 1, 1);
                                    // The closing '<' separates ranges from target type, so
                                    // splitting on '<' puts the ranges at index 1 and the target
                                    // at index 2.
                                    _builder.Append("<");

                                    _builder.Append(_Types[_baseType]);
                                    _Types.Add(_type.Attribute("name").Value, _builder.ToString());
                                }
                            }
                        }
                        catch { }
                    }
                }

                // Strukturen - Userdefined
                foreach (XElement _type in xElements)
                {
                    // Runs after the array pass so that member types which are arrays are already
                    // in _Types when CreateStructureInfo looks them up.
                    if (_type.Name.LocalName.ToString() == "TypeUserDef")
                    {
                        try
                        {
                            if (_type.Attribute("typeclass").Value == "Userdef")
                            {
                                // Only typeclass Userdef produces a definition; aliases from the
                                // earlier pass are left as type strings only.
                                _StructInfos.Add(CreateStructureInfo(_type));
                            }
                        }
                        catch { }
                    }
                }

                // Create Branch Structure

                _RootBranch = new Branch(null, CoDeSysHelper._Alias);

                // Only Node elements directly under NodeList are visited here. Untyped nodes with
                // a name become branches, an untyped node with an empty name contributes its typed
                // children to the root, and typed nodes become root items. Each case reads the
                // name attribute, so a node without one throws into the outer catch and ends the
                // walk.
                foreach (XElement _xe in xml.Element(_XNamespace + "NodeList").Elements(_XNamespace + "Node"))
                {
                    //Node
                    if (_xe.Attribute("type") == null && _xe.Attribute("name").Value != string.Empty)
                    {
                        // The flag is static and keeps the value set by the most recent untyped
                        // node, so later top-level typed nodes compose their ItemID according to
                        // that value.
                        CoDeSysHelper._IsEmptyNamespace = false;

                        Branch _branch = new Branch(_RootBranch, _xe.Attribute("name").Value);
                        // The branch name becomes the first segment of the path handed down, so an
                        // item x inside node A gets the prefix "A.".
                        CreateNodeElements(_xe.Attribute("name").Value, _xe, _branch);

                        // Branches left with no items and no sub-branches after filtering are not
                        // attached.
                        if (_branch._itemInfos.Count > 0 || _branch._subBranches.Count > 0)
                        {
                            _RootBranch._subBranches.Add(_branch);
                        }
                    }
                    else
                    {
                        //Node ohne Namensraum
                        if (_xe.Attribute("type") == null && _xe.Attribute("name").Value == string.Empty)
                        {
                            CoDeSysHelper._IsEmptyNamespace = true;

                            // Children of the nameless node are taken one level deep; untyped
                            // children are skipped rather than turned into branches.
                            foreach (XElement _xInsideElement in _xe.Elements())
                                {
                                    if (_xInsideElement.Attribute("type") == null)
                                    {
                                        continue;
                                    }
                                    // Checking here lets an unknown type be logged as TypeMissing
                                    // and skipped, because CreateItemInfo would throw on the
                                    // dictionary lookup.
                                    if (!_Types.ContainsKey(_xInsideElement.Attribute("type").Value))
                                    {
                                        LogMessages.CreateErrorLogEntry(new KeyNotFoundException(), "XMLParser.Parse()", CoDeSysHelper.GetTextParams("TypeMissing", _xInsideElement.Attribute("type").Value));
                                        continue;
                                    }
                                    // With an empty parent the alias is _Alias plus "." plus the
                                    // name, and the ItemID gets the extra dot for the empty
                                    // namespace.
                                    var item = CreateItemInfo(string.Empty, _xInsideElement);
                                    if (item != null)
                                    {
                                        _RootBranch._itemInfos.Add(item);
                                    }
                                }

                            // Skips the typed-item handling below, which would read a type
                            // attribute this node does not have.
                            continue;
                        }

                        // Item
                        if (_Types.ContainsKey(_xe.Attribute("type").Value))
                        {
                            var item = CreateItemInfo("", _xe);
                            if (item != null)
                            {
                                _RootBranch._itemInfos.Add(item);
                            }
                        }
                        else
                        {
                            // Error or Info to LogMessages that file does not contain all information
                            LogMessages.CreateErrorLogEntry(new KeyNotFoundException(), "XMLParser.Parse()", CoDeSysHelper.GetTextParams("TypeMissing", _xe.Attribute("type").Value));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the message and exception type without rethrowing, so the counting below
                // works on whatever was built before the failure.
                LogMessages.CreateErrorLogEntry(ex, "XmlParser.Parse()", ex.Message + ": " + ex.GetType()?.ToString());
            }

            int totalBranches = 0;
            int totalStructures = 0;
            int totalMembers = 0;
            int totalItems = 0;
            int totalItemsFlat = 0;
            // countItems counts every leaf value, with array elements and structure members
            // expanded, while countItemsFlat counts an array by its element count but a structure
            // item as one.
            Traverse(_RootBranch, ref totalBranches, ref totalItems, ref totalStructures, ref totalMembers, ref totalItemsFlat, _StructInfos, _ItemIDs);

            foreach (StructureInfo _si in _StructInfos)
            {
                totalStructures++;
                // Each definition counts once as a structure; with isItem false its members go
                // into totalMembers rather than totalItems.
                Traverse(_si, ref totalStructures, ref totalMembers, ref totalItems, ref totalItemsFlat, false, _StructInfos);
            }

            List<string> warning = new List<string>();

            warning.Add("00 WARNING:");
            warning.Add("01 DeviceType: " + Browser.DeviceType);
            warning.Add("02 License - Powertags: " + Browser.Powertags.ToString());
            // For example 1200 items against a Powertags value of 1000 gives 200; the figure is
            // negative when the count is under the license.
            warning.Add($"03 The number of permissible variables of {Browser.Powertags} has been exceeded by {totalItems - Browser.Powertags} in this symbol configuration.");
            warning.Add("04 Please keep this in mind when browsing! Only add variables to the project in accordance with the license.");
            warning.Add("05 Count - Branches: " + totalBranches.ToString());
            warning.Add("06 Count - Items: " + totalItems.ToString());
            warning.Add("07 Count - ItemsFlat: " + totalItemsFlat.ToString());
            warning.Add("08 Count - Structures: " + totalStructures.ToString());
            warning.Add("09 Count - Members: " + totalMembers.ToString());
        }

            #region Public Event Handling

        public event OnParseFinishedEvent ParseFinished;

        public delegate void OnParseProgressEvent(object sender, string message);
        public delegate void OnParseErrorEvent(object sender);
        public delegate void OnParseFinishedEvent(object sender, ParseFinishedEventArgs args);

            #endregion

            /// <summary>
            ///  Traversing the Input-Structure
            /// </summary>
            /// <param name="branch"></param>
        public static void Traverse(Branch branch, ref int countBranches, ref int countItems, ref int countStructures, ref int countMembers, ref int countItemsFlat, IEnumerable<StructureInfo> structures, Dictionary<string, string> itemIDs)
        {
            // Each entry of branch.Branches counts as one branch, and each of its items is
            // classified by FieldSize and DataType into the item totals.
            foreach (var subBranch in branch.Branches)
            {
                countBranches++;

                foreach (var item in subBranch.Items)
                {
                    // A non-structure array of 10 elements adds 10 to both countItems and
                    // countItemsFlat.
                    if (item.FieldSize > 0 && item.DataType != EvbevioDataTypes.STRUCT)
                    {
                        countItems += item.FieldSize;
                        countItemsFlat += item.FieldSize;
                    }
                    if (item.FieldSize > 0 && item.DataType == EvbevioDataTypes.STRUCT)
                    {
                        for (int i = 0; i < item.FieldSize; i++)
                        {
                            var strInfo = structures.FirstOrDefault(x => x.Name == item.StructureName);
                        }
                    }
                    if (item.FieldSize == 0 && item.DataType != EvbevioDataTypes.STRUCT)
                    {
                        countItems++;
                        countItemsFlat++;
                    }
                    else if (item.FieldSize == 0 && item.DataType == EvbevioDataTypes.STRUCT)
                    {
                        // A structure item adds its definition's leaf values to countItems through
                        // the isItem overload, while countItemsFlat grows by one for the whole
                        // structure; with no matching definition only the flat count changes.
                        var strInfo = structures.FirstOrDefault(x => x.Name == item.StructureName);

                        if (strInfo != null)
                        {
                            Traverse(strInfo, ref countStructures, ref countMembers, ref countItems, ref countItemsFlat, true, structures);
                        }

                        countItemsFlat++;
                    }

                    if (item.Reserved?.GetType() == typeof(ReservedInfo) && (item.Reserved as ReservedInfo).MatrixInfo != null)
                    {
                        // MatrixInfo "0-1;1-3" splits into rows [0,1] and [1,3], giving
                        // (1-0+1)*(3-1+1) = 2*3 = 6 added to countItems.
                        int[][] matrixInfos = (item.Reserved as ReservedInfo).MatrixInfo.Split(';').Select(row => row.Split('-').Select(int.Parse).ToArray()).ToArray();

                        int matrixItemCount = 1;
                        for (int i = 0; i < matrixInfos.Length; i++)
                        {
                            int minRange = matrixInfos[i][0];
                            int maxRange = matrixInfos[i][1];
                            matrixItemCount *= (maxRange - minRange) + 1;
                        }
                        countItems += matrixItemCount;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same classification as the branch overload to a plain item sequence without
        /// counting branches; arrays of structures here expand the definition once per element.
        /// </summary>
        public static void Traverse(IEnumerable<ItemInfo> itemInfos, ref int countBranches, ref int countItems, ref int countStructures, ref int countMembers, ref int countItemsFlat, IEnumerable<StructureInfo> structures)
        {
            foreach (var item in itemInfos)
            {
                if (item.FieldSize > 0 && item.DataType != EvbevioDataTypes.STRUCT)
                {
                    countItems += item.FieldSize;
                    countItemsFlat += item.FieldSize;
                }
                if (item.FieldSize > 0 && item.DataType == EvbevioDataTypes.STRUCT)
                {
                    // For example FieldSize 4 over a structure with 3 scalar members adds 12 to
                    // countItems.
                    for (int i = 0; i < item.FieldSize; i++)
                    {
                        var strInfo = structures.FirstOrDefault(x => x.Name == item.StructureName);

                        if (strInfo != null)
                        {
                            Traverse(strInfo, ref countStructures, ref countMembers, ref countItems, ref countItemsFlat, true, structures);
                        }
                    }
                }
                if (item.FieldSize == 0 && item.DataType != EvbevioDataTypes.STRUCT)
                {
                    countItems++;
                    countItemsFlat++;
                }
                else if (item.FieldSize == 0 && item.DataType == EvbevioDataTypes.STRUCT)
                {
                    var strInfo = structures.FirstOrDefault(x => x.Name == item.StructureName);

                    if (strInfo != null)
                    {
                        Traverse(strInfo, ref countStructures, ref countMembers, ref countItems, ref countItemsFlat, true, structures);
                    }

                    countItemsFlat++;
                }

                if (item.Reserved?.GetType() == typeof(ReservedInfo) && (item.Reserved as ReservedInfo).MatrixInfo != null)
                {
                    int[][] matrixInfos = (item.Reserved as ReservedInfo).MatrixInfo.Split(';').Select(row => row.Split('-').Select(int.Parse).ToArray()).ToArray();

                    int matrixItemCount = 1;
                    for (int i = 0; i < matrixInfos.Length; i++)
                    {
                        int minRange = matrixInfos[i][0];
                        int maxRange = matrixInfos[i][1];
                        matrixItemCount *= (maxRange - minRange) + 1;
                    }
                }
            }
        }

        /// <summary>
        ///  Traversing the StructureInfo
        /// </summary>
        /// <param name="structure"></param>
        public static void Traverse(StructureInfo structure, ref int countStructures, ref int countMembers, ref int countItems, ref int countItemsFlat, bool isItem, IEnumerable<StructureInfo> structures)
        {
            // isItem selects between two uses. False is used when Parse counts a definition: each
            // member adds one to countMembers and nested structures are not entered. True is used
            // when an item or member instantiates the structure: leaf values go into countItems
            // and nested structures are expanded recursively. countStructures is passed through
            // but not changed here.
            foreach (var member in structure.Members)
            {
                if (!isItem)
                {
                    countMembers++;
                }
                if (member.FieldSize > 0 && member.DataType != EvbevioDataTypes.STRUCT)
                {
                    if (isItem)
                    {
                        // An array member of 5 elements adds 5 items for an instance and nothing
                        // extra for a definition.
                        countItems += member.FieldSize;
                    }
                }
                if (member.FieldSize == 0 && member.DataType != EvbevioDataTypes.STRUCT)
                {
                    // No Matrix
                    if (isItem)
                    {
                        countItems++;
                    }
                }
                else if (member.FieldSize == 0 && member.DataType == EvbevioDataTypes.STRUCT)
                {
                    // The nested definition is found by StructureName, which holds the iecname
                    // that _Types stored for the Userdef type.
                    var strInfo = structures.FirstOrDefault(x => x.Name == member.StructureName);

                    if (isItem)
                    {
                        if (strInfo != null)
                        {
                            Traverse(strInfo, ref countStructures, ref countMembers, ref countItems, ref countItemsFlat, true, structures);
                        }
                    }
                }
                else if (member.FieldSize > 0 && member.DataType == EvbevioDataTypes.STRUCT)
                {
                    if (isItem)
                    {
                        for (int i = 0; i < member.FieldSize; i++)
                        {
                            var strInfo = structures.FirstOrDefault(x => x.Name == member.StructureName);

                            if (strInfo != null)
                            {
                                Traverse(strInfo, ref countStructures, ref countMembers, ref countItems, ref countItemsFlat, true, structures);
                            }
                        }
                    }
                }

                // Matrix members add the product of their dimension sizes, to countItems for an
                // instance or to countMembers for a definition; "1-2;0-4" gives 2*5 = 10.
                if (member.Reserved?.GetType() == typeof(ReservedInfo) && (member.Reserved as ReservedInfo).MatrixInfo != null)
                {
                    int[][] matrixInfos = (member.Reserved as ReservedInfo).MatrixInfo.Split(';').Select(row => row.Split('-').Select(int.Parse).ToArray()).ToArray();

                    int matrixItemCount = 1;
                    for (int i = 0; i < matrixInfos.Length; i++)
                    {
                        int minRange = matrixInfos[i][0];
                        int maxRange = matrixInfos[i][1];
                        matrixItemCount *= (maxRange - minRange) + 1;
                    }
                    if (isItem)
                    {
                        countItems += matrixItemCount;
                    }
                    else
                    {
                        countMembers += matrixItemCount;
                    }
                }
            }
        }


        /// <summary>
        /// Create StructureInfo Elements
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private StructureInfo CreateStructureInfo(XElement type)
        {
            // Builds the member list of one Userdef type. Members whose type is not in _Types, or
            // that resolve to EvbevioDataTypes.None, are left out.
            StructureInfo si = new StructureInfo();
            List<MemberInfo> members = new List<MemberInfo>();

            IEnumerable<XElement> xElements = type.Elements(_XNamespace + "UserDefElement");

            // Uses iecname, the same value _Types holds for this Userdef type, so items and
            // members referring to it carry a matching StructureName.
            si.Name = type.Attribute("iecname").Value;

            foreach (XElement node in xElements)
            {
                try
                {
                    MemberInfo member = new MemberInfo();
                    ReservedInfo reservedInfo = new ReservedInfo();
                    if (_Types.ContainsKey(node.Attribute("type").Value))
                    {
                        string type_ = _Types[node.Attribute("type").Value];
                        // A valid plain type yields its data type directly; a None result leaves
                        // the member out through continue.
                        if (CoDeSysHelper.TypeValid(type_))
                        {
                            member.DataType = CoDeSysHelper.GetDataType(type_);

                            if (member.DataType == EvbevioDataTypes.None)
                            {
                                continue;
                            }

                            // For strings the part before '#' is kept, so "String#81" gives
                            // SpsDataType "String".
                            if (member.DataType == EvbevioDataTypes.STRING)
                            {
                                string[] splitted = type_.Split('#');
                                member.SpsDataType = splitted[0];
                            }
                        }
                        else if (type_.Contains('<'))
                        {
                            // Matrix or StringSize
                            string[] splitted = type_.Split('<');

                            // "Array<0-9<INT".Split('<') gives ["Array", "0-9", "INT"]; without
                            // ';' in the ranges this is a single array.
                            if (!(splitted[1].Contains(';')))
                            {
                                // SingleArray
                                string[] arrInfos = splitted[1].Split('-');
                                // Three or more parts arise when a bound is negative, for example
                                // "-2-3" splits into "", "2", "3"; this case is only logged here,
                                // and no early exit follows.
                                if (arrInfos.Length > 2)
                                {
                                    LogMessages.CreateMessageLogEntry(CoDeSysHelper.GetTextParams("ArrayErrorMember", (si.Name + "." + node.Attribute("iecname").Value)), "XMLParser.CreateStructureInfo()");
                                }

                                // "0-9" gives FieldSize 10 and FieldsOffset 0; "1-8" gives
                                // FieldSize 8 and FieldsOffset 1.
                                member.FieldSize = int.Parse(arrInfos[1]) - int.Parse(arrInfos[0]) + 1;
                                member.FieldsOffset = int.Parse(arrInfos[0]);

                                if (CoDeSysHelper.TypeValid(splitted[2]))
                                {
                                    member.DataType = CoDeSysHelper.GetDataType(splitted[2]);
                                    if (member.DataType == EvbevioDataTypes.None)
                                    {
                                        continue;
                                    }
                                    if (member.DataType == EvbevioDataTypes.STRING)
                                    {
                                        string[] splitted2 = splitted[2].Split('#');
                                        member.SpsDataType = splitted2[0];
                                    }
                                }
                                else
                                {
                                    // An element type that TypeValid rejects is taken as a
                                    // structure name, as for an array of a Userdef type that
                                    // carries its iecname.
                                    member.DataType = EvbevioDataTypes.STRUCT;
                                    member.StructureName = splitted[2];
                                }
                            }
                            else
                            {
                                // MatrixArray
                                if (CoDeSysHelper.TypeValid(splitted[2]))
                                {
                                    member.DataType = CoDeSysHelper.GetDataType(splitted[2]);
                                    if (member.DataType == EvbevioDataTypes.None)
                                    {
                                        continue;
                                    }

                                    // FieldSize stays unset for a matrix; the raw
                                    // "min-max;min-max" text is kept in ReservedInfo for Traverse
                                    // to multiply out.
                                    reservedInfo.MatrixInfo = splitted[1];

                                    if (member.DataType == EvbevioDataTypes.STRING)
                                    {
                                        string[] splitted2 = splitted[2].Split('#');
                                        member.SpsDataType = splitted2[0];
                                    }
                                }
                                else
                                {
                                    // Structure MatrixArray
                                    member.DataType = EvbevioDataTypes.STRUCT;
                                    member.StructureName = splitted[2];
                                    reservedInfo.MatrixInfo = splitted[1];
                                }
                            }
                        }
                        else
                        {
                            // A type string that is neither valid nor an array is taken as a
                            // structure name; this covers Userdef entries and alias base types
                            // that TypeValid rejects.
                            member.DataType = EvbevioDataTypes.STRUCT;
                            member.StructureName = type_;
                        }

                        var comment = node.Element(_XNamespace + "Comment");
                        if (comment != null)
                        {
                            member.Comment = comment.Value;
                        }

                        member.Alias = node.Attribute("iecname").Value;
                        // MemberID is the plain iecname, with no path prefix, unlike item IDs.
                        member.MemberID = member.Alias;
                        // Every member gets a ReservedInfo, whose MatrixInfo stays null unless a
                        // matrix was decoded; Traverse checks both the type and MatrixInfo.
                        member.Reserved = reservedInfo;
                        members.Add(member);
                    }
                }
                catch { }
            }

            si.Members = members.ToArray();

            return si;
        }

        private void CreateNodeElements(string parent, XElement parentNode, Branch branch)
        {
            // Mirrors nested Node elements recursively: untyped nodes become child branches and
            // typed ones become items. The parent path grows by dotted segments, so a node B
            // inside A passes "A.B" down and its items receive "A.B." as prefix.
            foreach (XElement node in parentNode.Elements(_XNamespace + "Node"))
            {
                if (node.Attribute("type") == null)
                {
                    // Reads the name attribute, so an untyped node without a name throws and the
                    // exception reaches Parse's outer catch.
                    Branch newBranch = new Branch(branch, node.Attribute("name").Value);
                    CreateNodeElements(parent + "." + node.Attribute("name").Value, node, newBranch);

                    // Drops child branches that ended up empty, so unresolved types do not leave
                    // hollow nodes in the tree.
                    if (newBranch._itemInfos.Count > 0 || newBranch._subBranches.Count > 0)
                    {
                        branch._subBranches.Add(newBranch);
                    }
                }
                else
                {
                    // Item
                    if (_Types.ContainsKey(node.Attribute("type").Value))
                    {
                        // The trailing dot is added here so that CreateItemInfo can append the
                        // node name directly.
                        var item = CreateItemInfo(parent + ".", node);
                        if (item != null)
                        {
                            branch._itemInfos.Add(item);
                        }
                    }
                    else
                    {
                        // Error or Info to LogMessages that file does not contain all information
                        LogMessages.CreateErrorLogEntry(new KeyNotFoundException(), "XMLParser.CreateNodeElements()", CoDeSysHelper.GetTextParams("TypeMissing", node.Attribute("type").Value));
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the type resolves to EvbevioDataTypes.None or when an array range has more
        /// than two parts. Callers skip null. A missing name, access or type attribute, or a type
        /// absent from _Types, throws instead.
        /// </summary>
        private ItemInfo CreateItemInfo(string parent, XElement node)
        {
            ItemInfo item = new ItemInfo();
            ReservedInfo reservedInfo = new ReservedInfo();

            // With parent "A.B." and name x, the alias is _Alias followed by ".A.B.x".
            item.Alias = CoDeSysHelper._Alias + "." + parent + node.Attribute("name").Value;

            // The ItemID starts with "s=|var|" and the device type. When the empty namespace flag
            // is set, an extra dot stands for the empty name, so a root item x ends in "..x".
            if (CoDeSysHelper._IsEmptyNamespace == false)
                item.ItemID = "s=|var|" + CoDeSysHelper._DeviceType + "." + parent + node.Attribute("name").Value;
            else
                item.ItemID = "s=|var|" + CoDeSysHelper._DeviceType + ".." + parent + node.Attribute("name").Value;

            item.DisplayName = node.Attribute("name").Value;
            // Every item gets the helper's namespace index as its AccessPath, whatever branch it
            // sits in.
            item.AccessPath = CoDeSysHelper._NamespaceIndex;

            item.AccessRight = CoDeSysHelper.GetAccessRight(node.Attribute("access").Value);

            var comment = node.Element(_XNamespace + "Comment");
            if (comment != null)
            {
                item.Comment = comment.Value;
            }

            string type = _Types[node.Attribute("type").Value];

            if (CoDeSysHelper.TypeValid(type))
            {
                item.DataType = CoDeSysHelper.GetDataType(type);

                if (item.DataType == EvbevioDataTypes.None)
                {
                    return null;
                }

                if (item.DataType == EvbevioDataTypes.STRING)
                {
                    string[] splitted = type.Split('#');
                    item.SpsDataType = splitted[0];
                }
            }
            else if (type.Contains('<'))
            {
                // Matrix or StringSize
                string[] splitted = type.Split('<');

                // Splitting "Array<0-9<INT" on '<' puts the ranges at index 1 and the element type
                // at index 2; a ';' in the ranges means a matrix.
                if (!(splitted[1].Contains(';')))
                {
                    string[] splitted2 = splitted[1].Split('-');
                    // A negative lower bound such as "-2-3" splits into three parts, so the item
                    // is logged and dropped instead of producing a wrong size.
                    if (splitted2.Length > 2)
                    {
                        LogMessages.CreateMessageLogEntry(CoDeSysHelper.GetTextParams("ArrayErrorItem", item.Alias), "XMLParser.CreateItemInfo()");
                        return null;
                    }

                    // "0-9" gives FieldSize 10 and FieldsOffset 0; "2-5" gives FieldSize 4 and
                    // FieldsOffset 2.
                    item.FieldSize = int.Parse(splitted2[1]) - int.Parse(splitted2[0]) + 1;
                    item.FieldsOffset = int.Parse(splitted2[0]);
                    if (CoDeSysHelper.TypeValid(splitted[2]))
                    {
                        item.DataType = CoDeSysHelper.GetDataType(splitted[2]);
                        if (item.DataType == EvbevioDataTypes.None)
                        {
                            return null;
                        }
                        if (item.DataType == EvbevioDataTypes.STRING)
                        {
                            string[] splitted3 = splitted[2].Split('#');
                            item.SpsDataType = splitted3[0];
                        }
                    }
                    else
                    {
                        // An element type that TypeValid rejects is taken as the structure name,
                        // which Traverse matches against StructureInfo.Name.
                        item.DataType = EvbevioDataTypes.STRUCT;
                        item.StructureName = splitted[2];

                    }
                }
                else
                {
                    if (CoDeSysHelper.TypeValid(splitted[2]))
                    {
                        item.DataType = CoDeSysHelper.GetDataType(splitted[2]);
                        if (item.DataType == EvbevioDataTypes.None)
                        {
                            return null;
                        }

                        // FieldSize stays unset for a matrix; Traverse multiplies out the stored
                        // ranges instead.
                        reservedInfo.MatrixInfo = splitted[1];

                        if (item.DataType == EvbevioDataTypes.STRING)
                        {
                            string[] splitted2 = splitted[2].Split('#');
                            item.SpsDataType = splitted2[0];
                        }
                    }
                    else
                    {
                        item.DataType = EvbevioDataTypes.STRUCT;
                        item.StructureName = splitted[2];
                        reservedInfo.MatrixInfo = splitted[1];
                    }
                }
            }
            else
            {
                // A type string that is neither valid nor an array is taken as a structure name,
                // as for Userdef entries mapped to their iecname.
                item.DataType = EvbevioDataTypes.STRUCT;
                item.StructureName = type;
            }
            // Every returned item carries a ReservedInfo, with MatrixInfo set only for matrix
            // types.
            item.Reserved = reservedInfo;
            return item;
        }
    }
}
