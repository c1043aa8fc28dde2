using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Xml;
using MelveLor.PDB;
using MelveLor.PDB.Helper;

namespace SybeRen.PDB.AccessHelper
{
   /// <summary>
   /// Reads entries of the TcfgSystem table (Section, Entry, Value) of an Access project file.
   /// </summary>
   public class TcfgSystemHelper : IDisposable
   {
      private readonly OleDbConnection _connection = new OleDbConnection();

      public TcfgSystemHelper(string projectFile)
      {
         ProjectFileHelper.OpenOleDbConnection(_connection, projectFile, true);
      }

      /// <summary>
      /// The entry's value as text; defaultValue when the entry is missing or NULL.
      /// </summary>
      public string GetValue(string section, string entry, string defaultValue)
      {
         using (OleDbCommand cmd = new OleDbCommand("SELECT [Value] FROM TcfgSystem WHERE ([Section] = ?) AND ([Entry] = ?)", _connection))
         {
            cmd.Parameters.AddWithValue("@Section", section);
            cmd.Parameters.AddWithValue("@Entry", entry);
            object value = cmd.ExecuteScalar();
            return value == null || value == DBNull.Value ? defaultValue : value.ToString();
         }
      }

      /// <summary>
      /// Encodes the runtime data password (TcfgSystem entry Encryption) with the project name: each
      /// character times its position plus a character of the lower-case project name, in reverse
      /// order (the scheme the runtime configuration node of the property pages writes). The
      /// version is part of the call; this scheme does not use it.
      /// </summary>
      public static string GetAccessStringE(string value, string projectName, string version)
      {
         if (string.IsNullOrEmpty(value)) return string.Empty;
         char[] project = projectName.ToLower().ToCharArray();
         string encoded = string.Empty;
         for (int i = 0; i < value.Length; i++)
         {
            encoded = Convert.ToChar(value[i] * (i + 1) + project[i % project.Length]).ToString() + encoded;
         }
         return encoded;
      }

      /// <summary>
      /// Decodes a password that GetAccessStringE encoded with the same project name.
      /// </summary>
      public static string GetAccessStringD(string value, string projectName, string version)
      {
         if (string.IsNullOrEmpty(value)) return string.Empty;
         char[] project = projectName.ToLower().ToCharArray();
         string decoded = string.Empty;
         for (int i = 0; i < value.Length; i++)
         {
            decoded = decoded + Convert.ToChar((value[value.Length - i - 1] - project[i % project.Length]) / (i + 1)).ToString();
         }
         return decoded;
      }

      public void Dispose()
      {
         _connection.Dispose();
      }
   }
}

namespace SybeRen.PDB.Global.Helper
{
   /// <summary>
   /// Reads the global configuration (the GlobalConfig element's attributes or property elements)
   /// of a XAML project file.
   /// </summary>
   public class XamlFileReader
   {
      private readonly XmlElement _globalConfig;

      public XamlFileReader(string projectFile)
      {
         XmlDocument document = new XmlDocument();
         document.XmlResolver = null;
         document.Load(projectFile);
         foreach (XmlNode node in document.GetElementsByTagName("*"))
         {
            if (node.LocalName == "GlobalConfig")
            {
               _globalConfig = (XmlElement)node;
               break;
            }
         }
      }

      /// <summary>
      /// The entry's value (names compare without case, so "LCID" finds Lcid); defaultValue when
      /// the file has no such entry.
      /// </summary>
      public string GetGlobalConfigurationEntry(string name, string defaultValue)
      {
         if (_globalConfig == null) return defaultValue;
         foreach (XmlAttribute attribute in _globalConfig.Attributes)
         {
            if (string.Equals(attribute.LocalName, name, StringComparison.OrdinalIgnoreCase)) return attribute.Value;
         }
         foreach (XmlNode child in _globalConfig.ChildNodes)
         {
            if (child is XmlElement && string.Equals(child.LocalName, "GlobalConfig." + name, StringComparison.OrdinalIgnoreCase)) return child.InnerText;
         }
         return defaultValue;
      }
   }
}

namespace MelveLor.PDB.Shared.Helper.Updater
{
   /// <summary>
   /// Data layers installed for a specific project database version, side by side with the one of
   /// the product version: each in the folder PDB/&lt;DBVersion&gt; below the install folder.
   /// </summary>
   public static class InstalledPDBFileInfo
   {
      public static bool IsSpecificPDBVersionSupported(DatabaseTypes databaseType, Version dbVersion, string assemblyName)
      {
         return File.Exists(TryToGetSpecificPDBVersionAssemblyPathName(databaseType, dbVersion, assemblyName));
      }

      /// <summary>
      /// The path the data layer for the version has when it is installed.
      /// </summary>
      public static string TryToGetSpecificPDBVersionAssemblyPathName(DatabaseTypes databaseType, Version dbVersion, string assemblyName)
      {
         return Path.Combine(Path.Combine(RaldeRenInfoHelper.RaldeRenInfo.Path, "PDB", dbVersion.ToString()), assemblyName ?? string.Empty);
      }
   }
}
