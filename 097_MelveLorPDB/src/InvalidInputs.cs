using System;

namespace MelveLor.PDB
{
   /// <summary>
   /// The characters that a name or value must not hold, by where the value ends up.
   /// </summary>
   public class InvalidInputs
   {
      /// <summary>
      /// Where a value is written, which decides the characters it must not hold.
      /// </summary>
      public enum InvalidInputFileType
      {
         Alarm,
         CSFile,
         ClientTag,
         Control,
         Cpb,
         DBParameters,
         DBSystem,
         DEFINITION,
         DataAccessLayerMdb,
         DatabaseGroupFile,
         DatabaseInvalidInputs,
         DatapointReference,
         Default,
         Definition,
         Development,
         File,
         ForwardSlash,
         Full,
         Grid,
         ITEM,
         Ident,
         Identifier,
         IllegalNames,
         Ini,
         InvalidInputCHK,
         InvalidNamesCSharp,
         ItemNamesFile,
         Known,
         Language,
         MESSAGES,
         MaxNumericNameInvalidInputs,
         Mdb,
         MySQL,
         Name,
         NamingAlgorithm,
         NetNameOfSystem,
         NodeTypeAndSymbol,
         None,
         NormalFile,
         PDB,
         PDB_ExportImport,
         PDL,
         PLC,
         Pdb,
         PrTableInvalidInputs,
         Prj,
         Project,
         ProjectEngine,
         ProjectPdbVar,
         PropertyNames,
         RaldeRenDir,
         RaldeRenMLDefinitions,
         References,
         Reserved,
         SecurityFile,
         Source,
         SpecialNames,
         Standard,
         StringCSV,
         StructMember,
         System,
         SystemNodeName,
         TORTABEX,
         TextFile,
         Tpd,
         Trend,
         VLM,
         ValidNames,
         Value,
         VariableNames,
         Variables,
         Xml,
      }

      // Characters no file or folder name may hold.
      private const string FileNameChars = "\\/:*?\"<>|";
      // Characters that break a name used as an identifier, in a separated list or in a path of
      // the project.
      private const string NameChars = FileNameChars + ";,'&%$#!{}[]()=+~^`@";

      /// <summary>
      /// The invalid characters for a value of the given target. Names (isName) and identifiers get
      /// the wider set; a maxLength of -1 means no limit and is not part of the result.
      /// </summary>
      public static string GetInvalidInputs(InvalidInputFileType fileType, SystemTypes systemType, NodeTypes nodeType, bool isName, string clipboardName, int maxLength)
      {
         switch (fileType)
         {
            case InvalidInputFileType.None:
               return string.Empty;
            case InvalidInputFileType.File:
            case InvalidInputFileType.NormalFile:
            case InvalidInputFileType.TextFile:
            case InvalidInputFileType.RaldeRenDir:
               return FileNameChars;
            case InvalidInputFileType.Identifier:
            case InvalidInputFileType.Ident:
            case InvalidInputFileType.InvalidNamesCSharp:
            case InvalidInputFileType.CSFile:
               return NameChars + " .-";
            default:
               return isName ? NameChars : FileNameChars;
         }
      }

      public static string GetInvalidInputs(InvalidInputFileType fileType, SystemTypes systemType, NodeTypes nodeType, bool isName, string clipboardName)
      {
         return GetInvalidInputs(fileType, systemType, nodeType, isName, clipboardName, -1);
      }

      /// <summary>
      /// Checks a computer name (a host name or an address): it must not be empty nor hold a
      /// character of a name's invalid set or a blank.
      /// </summary>
      public static InvalidInputsResult CheckComputerName(string computerName)
      {
         if (string.IsNullOrEmpty(computerName))
         {
            return new InvalidInputsResult(false, "The computer name must not be empty.");
         }
         return (NameChars + " ").IsAllowed(null, computerName);
      }

      /// <summary>
      /// Checks the name of an alarm free parameter: it must not be empty nor hold a character of
      /// a name's invalid set or a blank.
      /// </summary>
      public static InvalidInputsResult CheckFreeParammeterName(string name)
      {
         if (string.IsNullOrEmpty(name))
         {
            return new InvalidInputsResult(false, "The name must not be empty.");
         }
         return (NameChars + " ").IsAllowed(null, name);
      }

      /// <summary>
      /// True when the value holds none of the invalid characters.
      /// </summary>
      public static bool IsAllowed(string value, string invalidInputs)
      {
         return value == null || invalidInputs == null || value.IndexOfAny(invalidInputs.ToCharArray()) < 0;
      }
   }
}
