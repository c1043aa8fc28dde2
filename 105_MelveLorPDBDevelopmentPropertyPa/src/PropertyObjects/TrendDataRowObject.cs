/*
 * Maps one trend definition row onto typed properties for the two trend edit dialogs. Each getter
 * reads its column through DataRowObjectHelper, and each setter writes the column and then calls
 * OnChanged. The range, surrogate, error and hysteresis values are kept as strings. This class
 * stores whatever text it is given and does no numeric parsing or range checking.
 */
using System;
using System.Data;
using MelveLor.PDB.Development.PropertyPages;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable()] 
	public class TrendDataRowObject : MelveLor.Development.DataRowObjectBase
	{
		public TrendDataRowObject(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow)
		{
		}

		public override System.Type[] EditDialogTypes 
		{
			// The array is built anew on each get, listing the Common page before the Extended
			// one.
			get {return new Type[]{typeof(EditDialogs.Trend.Trends.Common),
									  typeof(EditDialogs.Trend.Trends.Extended)};}
		}

		//		<xs:element name="Text" type="xs:string"/>
		public string LocalizedText
		{
			// Backed by the Text column.
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Text");}
			set
			{
				_dataRow["Text"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="ParamNames" type="xs:string"/>
		public string ParamNames
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames");}
			set
			{
				_dataRow["ParamNames"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="TrendVar" type="xs:string"/>
		public string TrendVar
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "TrendVar");}
			set
			{
				_dataRow["TrendVar"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="Maximum" type="xs:string"/>
		public string Maximum
		{
			// Stored as text; nothing here compares it with Minimum, so a maximum below the
			// minimum is accepted.
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Maximum");}
			set
			{
				_dataRow["Maximum"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="Minimum" type="xs:string"/>
		public string Minimum
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Minimum");}
			set
			{
				_dataRow["Minimum"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="SurrogateMax" type="xs:string"/>
		public string SurrogateMax
		{
			// SurrogateMax and SurrogateMin are columns separate from Maximum and Minimum, and
			// each is written independently.
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "SurrogateMax");}
			set
			{
				_dataRow["SurrogateMax"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="SurrogateMin" type="xs:string"/>
		public string SurrogateMin
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "SurrogateMin");}
			set
			{
				_dataRow["SurrogateMin"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="ErrorValue" type="xs:string"/>
		public string ErrorValue
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "ErrorValue");}
			set
			{
				_dataRow["ErrorValue"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="Hysteresis" type="xs:string"/>
		public string Hysteresis
		{
			// Hysteresis is text while HysteresisMode is an int; the two columns are set
			// separately and not checked against each other.
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Hysteresis");}
			set
			{
				_dataRow["Hysteresis"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="HysteresisMode" type="xs:integer"/>
		public int HysteresisMode
		{
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "HysteresisMode");}
			set
			{
				_dataRow["HysteresisMode"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="Filter" type="xs:integer"  minOccurs="0"/>
		public int Filter
		{
			// Filter and FilterDepth are read through the helper like every other property of this
			// class, and they are written unchanged.
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "Filter");}
			set
			{
				_dataRow["Filter"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="FilterDepth" type="xs:integer" minOccurs="0"/>
		public int FilterDepth
		{
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "FilterDepth");}
			set
			{
				_dataRow["FilterDepth"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="Comment" type="xs:string"/>
		public string Comment
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment");}
			set
			{
				_dataRow["Comment"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="Name" type="xs:string"/>
		public string Name
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Name");}
			set
			{
				_dataRow["Name"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="On" type="bool-byte" minOccurs="0"/>
		public bool Enabled
		{
			// Backed by the On column.
			get
			{return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "On");}
			set
			{
				_dataRow["On"] = value;
				OnChanged();
			}
		}
	}
}
