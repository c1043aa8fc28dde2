/*
 * Builds the two unit-class nodes, VD and LD, which share the ItemUnitClass symbol and
 * update/delete edit functions and differ only in node type and the last constructor string.
 */
using System.Data.OleDb;
using System.Xml.XPath;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access
{
	internal partial class DataAccessSystem : SystemBase, ISystem
	{
		#region UnitClass Node creation

		private Node CreateUnitClassVD(string name, string key)
		{
			Node node = new Node(SystemType, NodeTypes.UnitClassVD, name, key, "UnitClassesVD")
			{
				Symbol = "ItemUnitClass",
				Functions = EditFunctions.UpdateDelete,
			};
			return node;
		}

		private Node CreateUnitClassLD(string name, string key, ConfigurationDictionary parameterConfiguration)
		{
			// Only name and key shape the node; parameterConfiguration does not.
			Node node = new Node(SystemType, NodeTypes.UnitClassLD, name, key, "UnitClassesLD")
			{
				Symbol = "ItemUnitClass",
				Functions = EditFunctions.UpdateDelete,
			};
			return node;
		}

		#endregion
	}
}
