using System;
using RaldeRen.VariableImport.Model;
using RaldeRen.VariableImport.Model.Enums;
using RaldeRen.VariableImport.Model.StructureData;
using Parser.Sample.SampleData;

namespace Parser.Sample
{
    /// <summary>
    /// This Class converts Sample data into its RaldeRen Import Representation.
    /// </summary>
    public static class SampleDataToParserConverter
    {
        /// <summary>
        /// Converts a Sample Branch to a RaldeRen Import Variable to show it in the frontend
        /// </summary>
        /// <param name="sampleBranch">the Sample Branch</param>
        /// <param name="parentFullPath">the full path of the parent element</param>
        /// <returns>The Variable</returns>
        public static ParserVariable ConvertSampleBranchToParserVariable(SampleBranch sampleBranch, string parentFullPath)
        {
            // Convert the sampleBranch to the ParserVariable
            ParserVariable parserVariable = new ParserVariable
            {
                DisplayName = sampleBranch.Name,
                // only branches allowed here (all structures and variables are in the test file)
                NodeType = NodeType.Folder,
                // the fullpath is ${ParentFullPath}.${Name}
                // if it has no parent (edge case at the root element) it is only its name
                FullPath = string.IsNullOrEmpty(parentFullPath) ? sampleBranch.Name : parentFullPath + "." + sampleBranch.Name,
                // the identifier is for sample just the full path so we don't have to fetch the root element again,
                // but it can also be something else. (for example an id of a special database table, u.s.w.)
                // As long as one can fetch all the childs of this identifier from the source.
                Identifier = string.Empty,
                PlcAddress = sampleBranch.Name,
                Name = string.Empty,
                AccessPath = "",
            };

            // Name and Identifier both take the finished FullPath, so they can only be set after
            // the initializer has built it. ParseNode later uses Identifier as a dotted path to
            // find the branch again. For example, parent "Root" and name "Motor" give "Root.Motor"
            // for all three.
            parserVariable.Name = parserVariable.FullPath;
            parserVariable.Identifier = parserVariable.FullPath;
            return parserVariable;
        }

        /// <summary>
        /// Converts a Sample SampleItemInfo to a RaldeRen Import Variable to show it in the frontend
        /// </summary>
        /// <param name="sampleItemInfo">the SampleItemInfo</param>
        /// <returns>The Variable</returns>
        public static ParserVariable ConvertSampleItemInfoToParserVariable(SampleItemInfo sampleItemInfo)
        {
            // The ItemID from the file is used unchanged as the full path. It is expected to
            // already hold the whole dotted path, because nothing is prefixed to it here.
            ParserVariable parserVariable = new ParserVariable
            {
                // here the identifier is also just the fullPath, but it could also be something else.
                Identifier = string.Empty,
                DisplayName = sampleItemInfo.DisplayName,
                // everything is a variable in Sample (because leaves are only variables)
                NodeType = NodeType.Variable,
                // same as above
                FullPath = sampleItemInfo.ItemID,
                PlcAddress = sampleItemInfo.ItemID,
                Name = string.Empty,
                AccessPath = "",
            };

            // Name and Identifier copy FullPath after the initializer, the same way branches do.
            // ParseNode splits this Identifier at its last dot when an item is expanded.
            parserVariable.Name = parserVariable.FullPath;
            parserVariable.Identifier = parserVariable.FullPath;

            // convert the string access right to the format that RaldeRen Import accepts
            parserVariable.ReadRight = CanRead(sampleItemInfo.AccessRight);
            // Both rights are plain substring tests on the access right string, so "ReadWrite"
            // sets both. A null AccessRight grants neither right.
            parserVariable.WriteRight = CanWrite(sampleItemInfo.AccessRight);

            // !!!!!!!! Currently not supported !!!!!!
            parserVariable.FieldSize = default;

            // convert the data type
            parserVariable.DataType = ConvertEvbevioDataTypeToTypeCode(sampleItemInfo.DataType);

            // if it is a struct, tell that it is a structure and tell the structure name so RaldeRen Import can get the structure.
            parserVariable.VariableStructureName = sampleItemInfo.StructureName;

            // optional, not supported by all sources
            parserVariable.Comment = sampleItemInfo.Comment;

            // An unknown DataType string maps to TypeCode.Empty, not to an error.
            return parserVariable;
        }

        /// <summary>
        /// Converts a Sample structure info to a RaldeRen Import structure.
        /// </summary>
        /// <param name="sampleStructureInfo">the structure info</param>
        /// <returns>the structure</returns>
        public static ParserStructure ConvertSampleStructureInfoToParserStructure(SampleStructureInfo sampleStructureInfo)
        {
            // convert a structure from the structure info format to the parser format
            ParserStructure parserStructure = new ParserStructure
            {
                // Just the name
                Name = sampleStructureInfo.Name,
            };

            // optional
            if (sampleStructureInfo.Comment != null)
            {
                // The null check leaves the structure's own default Comment in place when the
                // source has none.
                parserStructure.Comment = sampleStructureInfo.Comment;
            }

            // convert every info to a member. 
            uint curOrderNumber = 0;
            // Members take order numbers 0, 1, 2 … in the order they appear in the file. That
            // order is the only ordering information passed on.
            foreach (SampleMemberInfo sampleMemberInfo in sampleStructureInfo.SampleMembers)
            {
                // convert it
                ParserStructureMember parserStructureMember = ConvertSampleMemberInfoToParserStructureMember(sampleMemberInfo);

                // Just increment the order number
                parserStructureMember.OrderNumber = curOrderNumber++;

                // add it to the attributes
                parserStructure.Members.Add(parserStructureMember);
            }

            // This object is cached by name in SampleParser, so every variable of this structure
            // type shares the same member list.
            return parserStructure;
        }

        /// <summary>
        /// Converts a Sample Structure member info to an RaldeRen Import Struct Member
        /// </summary>
        /// <param name="sampleMemberInfo">the Sample member info</param>
        /// <returns>the RaldeRen Import Member</returns>
        private static ParserStructureMember ConvertSampleMemberInfoToParserStructureMember(SampleMemberInfo sampleMemberInfo)
        {
            // MemberID is not carried over. The member is known only by its Alias.
            ParserStructureMember parserStructureMember = new ParserStructureMember();

            // the Names
            parserStructureMember.Name = sampleMemberInfo.Alias;

            // !!!!!!!! Currently not supported !!!!!!
            parserStructureMember.FieldSize = default;
            
            // convert the datatype
            parserStructureMember.DataType = ConvertEvbevioDataTypeToTypeCode(sampleMemberInfo.DataType);

            // if it is a struct, tell that it is a structure and tell the structure name so RaldeRen Import can get the structure.
            parserStructureMember.VariableStructureName = sampleMemberInfo.StructureName;

            // optional, but it is recommended to support it
            if (sampleMemberInfo.Comment != null)
            {
                // The comment is only copied when present, so the member's default value stays
                // otherwise.
                parserStructureMember.Comment = sampleMemberInfo.Comment;
            }
            // OrderNumber is left unset here. The caller assigns it.
            return parserStructureMember;
        }

        /// <summary>
        /// Converts a RaldeRen Import Member to a Sample Item info so it can be shown like an item
        /// </summary>
        /// <param name="parserStructureMember">the RaldeRen Structure Member</param>
        /// <param name="parentFullPath">the parent full path</param>
        /// <param name="accessRight">the access right</param>
        /// <returns>the sample item info</returns>
        public static SampleItemInfo ConvertParserStructureMemberToSampleItemInfo(ParserStructureMember parserStructureMember, string parentFullPath, string accessRight)
        {
            // fill the info
            SampleItemInfo sampleItemInfo = new SampleItemInfo()
            {
                // Names
                DisplayName = parserStructureMember.Name,
                Alias = parserStructureMember.Name,
                AccessRight = accessRight,
                // convert the datatype
                DataType = ConvertTypeCodeToEvbevioDataType(parserStructureMember.DataType),

                StructureName = parserStructureMember.VariableStructureName,
            };

            // optional
            if (parserStructureMember.Comment != null)
            {
                // The null check keeps the item's Comment null rather than overwriting it with
                // null.
                sampleItemInfo.Comment = parserStructureMember.Comment;
            }

            // full path
            sampleItemInfo.ItemID = parentFullPath + "." + parserStructureMember.Name;
            // The ItemID is built as parent path plus member name, for example "Root.Var1" plus
            // "Speed" giving "Root.Var1.Speed". This makes it a valid identifier for expanding
            // nested structures.
            return sampleItemInfo;
        }

        #region TypeConverting

        /// <summary>
        /// Converts a VT_Type name to a TypeCode
        /// </summary>
        /// <param name="evbevioDataType">the Input Data Type</param>
        /// <returns>the converted Data Type</returns>
        private static TypeCode ConvertEvbevioDataTypeToTypeCode(String evbevioDataType)
        {
            // Unknown names and "VT_EMPTY" both give TypeCode.Empty. A round trip through the
            // reverse conversion therefore turns an unknown name into "VT_EMPTY".
            switch (evbevioDataType)
            {
                case "VT_BOOL":
                    return TypeCode.Boolean;
                case "VT_DATE":
                    return TypeCode.DateTime;
                case "VT_R4":
                    return TypeCode.Single;
                case "VT_R8":
                    return TypeCode.Double;
                case "VT_I1":
                    return TypeCode.SByte;
                case "VT_I2":
                    return TypeCode.Int16;
                case "VT_I4":
                    return TypeCode.Int32;
                case "VT_STR":
                    return TypeCode.String;
                case "VT_UI1":
                    return TypeCode.Byte;
                case "VT_UI2":
                    return TypeCode.UInt16;
                case "VT_UI4":
                    return TypeCode.UInt32;
                case "VT_EMPTY":
                    return TypeCode.Empty;
                // Structures are typed as Object. The structure itself is identified separately
                // through VariableStructureName.
                case "VT_STRUCT":
                    return TypeCode.Object;
                default:
                    return TypeCode.Empty;
            }
        }

        /// <summary>
        /// Converts a TypeCode to a VT_Type name
        /// </summary>
        /// <param name="typeCode">the Type Code</param>
        /// <returns>The converted Type</returns>
        public static string ConvertTypeCodeToEvbevioDataType(TypeCode typeCode)
        {
            // This is the inverse of ConvertEvbevioDataTypeToTypeCode for the thirteen listed codes.
            // Any other TypeCode, such as Int64 or Decimal, collapses to "VT_EMPTY".
            switch (typeCode) 
            {
                case TypeCode.Boolean:
                    return "VT_BOOL";
                case TypeCode.DateTime:
                    return "VT_DATE";
                case TypeCode.Single:
                    return "VT_R4";
                case TypeCode.Double:
                    return "VT_R8";
                case TypeCode.SByte:
                    return "VT_I1";
                case TypeCode.Int16:
                    return "VT_I2";
                case TypeCode.Int32:
                    return "VT_I4";
                case TypeCode.String:
                    return "VT_STR";
                case TypeCode.Byte:
                    return "VT_UI1";
                case TypeCode.UInt16:
                    return "VT_UI2";
                case TypeCode.UInt32:
                    return "VT_UI4";
                case TypeCode.Empty:
                    return "VT_EMPTY";
                case TypeCode.Object:
                    return "VT_STRUCT";
                default:
                   return "VT_EMPTY";
            }
        }

        /// <summary>
        /// The test is case-sensitive, so "read" does not grant read access.
        /// </summary>
        private static bool CanRead(string readWriteRight)
        {
            return readWriteRight != null && readWriteRight.Contains("Read");
        }

        private static bool CanWrite(string readWriteRight)
        {
            return readWriteRight != null && readWriteRight.Contains("Write");
        }
        #endregion


    }
}
