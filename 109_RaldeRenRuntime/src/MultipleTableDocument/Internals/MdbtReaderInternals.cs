/*
 * Builds a worksheet element tree on top of ElementObject: a Worksheet holds one Table, a Table
 * holds Rows, a Row holds Cells, and a Cell holds at most one Data. Worksheet, Table and Row
 * accept only their expected child type in Add and ignore others, and GetSubElements hands the
 * children back for traversal.
 */
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime.MultipleTableDocument.Internals
{
	internal class Worksheet : ElementObject
	{
		internal Table Table { get; set; }

		internal AttributObject<string> Name { get; private set; }

		internal Worksheet()
			: base()
		{
			Table = new Table();
			Name = new AttributObject<string>("Name");
		}

		/// <summary>
		/// A Table passed here replaces the empty one the constructor created, so only the last
		/// Table added is kept.
		/// </summary>
		public override void Add(ElementObject element)
		{
			if (element is Table table)
			{
				Table = table;
			}
		}

		public override IEnumerable<ElementObject> GetSubElements()
		{
			return new ElementObject[] { Table };
		}

		public override IEnumerable<AttributObject> GetAttributes()
		{
			return new AttributObject[] { Name };
		}
	}

	internal class Table : ElementObject
	{
		internal RowCollection Rows { get; private set; }

		internal Table()
			: base()
		{
			Rows = new RowCollection();
		}

		public override void Add(ElementObject element)
		{
			if (element is Row row && Rows != null)
			{
				Rows.Add(row);
			}
		}

		public override IEnumerable<ElementObject> GetSubElements()
		{
			return Rows.Cast<ElementObject>();
		}
	}

	internal class Row : ElementObject
	{
		internal CellCollection Cells { get; private set; }

		internal Row()
			: base()
		{
			Cells = new CellCollection();
		}

		public override void Add(ElementObject element)
		{
			if (element is Cell cell && Cells != null)
			{
				Cells.Add(cell);
			}
		}

		public override IEnumerable<ElementObject> GetSubElements()
		{
			return Cells.Cast<ElementObject>();
		}
	}

	internal class Cell : ElementObject
	{
		internal Data Data { get; set; }

		/// <summary>
		/// Any non-Data element sets Data to null, clearing a cell that already held data.
		/// </summary>
		public override void Add(ElementObject element)
		{
			Data = element as Data;
		}

		public override IEnumerable<ElementObject> GetSubElements()
		{
			if (Data != null)
			{
				return new ElementObject[] { Data };
			}
			// This returns null rather than an empty sequence, so callers that walk sub-elements
			// must check for null.
			return null;
		}
	}
}
