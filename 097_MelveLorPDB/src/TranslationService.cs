/*
 * Translates names between the MDB and XML formats using a table built once from an embedded XML
 * resource. Each Translation element carries a dotted name: the part before the last dot is the
 * base name. Its MDB and XML child elements give the name in each format. The MDB name defaults to
 * the part after the last dot, and the XML name defaults to the MDB name. TranslateName builds the
 * table on first use and then looks a name up within its base name.
 */
using System;
using System.Data;
using System.Xml;
using System.Reflection;

namespace MelveLor.PDB
{
   public class TranslationService
   {
      private static DataTable _translationTable;
      
      private static void Initialize()
      {
         _translationTable = new DataTable();

         DataColumn baseName = _translationTable.Columns.Add("BaseName", typeof(string));
         DataColumn mdb = _translationTable.Columns.Add("MDB", typeof(string));
         DataColumn xml = _translationTable.Columns.Add("XML", typeof(string));

         // Within one base name, each MDB name and each XML name must be unique, so a duplicate
         // pair in the resource makes Rows.Add throw.
         _translationTable.Constraints.Add("BaseName_MDB", new DataColumn[] { baseName, mdb }, false);
         _translationTable.Constraints.Add("BaseName_XML", new DataColumn[] { baseName, xml }, false);

         XmlDocument xmldoc = new XmlDocument();
         xmldoc.XmlResolver = null;
         using(System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MelveLor.PDB.Shared.Services.Translation.xml"))
         {
            xmldoc.Load(stream);
         }

         System.Xml.XPath.XPathNodeIterator nodes = xmldoc.CreateNavigator().Select("descendant::Translation");
         while (nodes.MoveNext())
         {
            DataRow row = _translationTable.NewRow();

            string name = nodes.Current.GetAttribute("name", "");
            int count = name.LastIndexOf('.');
            // Worked example: for name "A.B", count is 1 and this keeps "A". Without an MDB child,
            // the default below yields "B".
            row["BaseName"] = name.Substring(0, name.Length - (name.Length - count) );

            string mdbName = null;
            if (nodes.Current.MoveToChild("MDB", ""))
            {
               mdbName = nodes.Current.Value;
               nodes.Current.MoveToParent();
            }
            else
            {
               mdbName = name.Substring(count + 1, name.Length - (count + 1));
            }
            row["MDB"] = mdbName;

            if (nodes.Current.MoveToChild("XML", ""))
            {
               row["XML"] = nodes.Current.Value;
               nodes.Current.MoveToParent();
            }
            else
            {
               row["XML"] = mdbName;
            }


            _translationTable.Rows.Add(row);
         }
      }

      /// <summary>
      /// The table column of a format: the enum has several names for each value, so its
      /// ToString does not give the column name.
      /// </summary>
      private static string ColumnName(DatabaseTypes type)
      {
         return type == DatabaseTypes.MDB ? "MDB" : type == DatabaseTypes.XML ? "XML" : type.ToString();
      }

      public static string TranslateName(
            string baseName, 
            string name, 
            DatabaseTypes sourceType, 
            DatabaseTypes destinationType
         )
      {
         if (_translationTable == null)
         {
            Initialize();
         }

         // Rows.Find searches by the primary key, so the key is reset on each call to BaseName
         // plus the column of the source format.
         _translationTable.PrimaryKey = new DataColumn[] 
            { 
               _translationTable.Columns["BaseName"], 
               _translationTable.Columns[ColumnName(sourceType)] 
            };

         DataRow row = _translationTable.Rows.Find(new string[] { baseName, name });

         if (row == null)
         {
            // A name that has no row in the table passes through unchanged.
            return name;
         }

         return (string)row[ColumnName(destinationType)];
      }
   }
}
