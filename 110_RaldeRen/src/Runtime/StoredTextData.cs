/*
 * Decodes stored text ids that carry their own parameter values into remote parameter values. An
 * id beginning with '$' or '@' is split on '|': the first part is the text key, and later parts
 * are '$'-prefixed texts or '#'-prefixed hexadecimal doubles. The decoded values go to a
 * caller-supplied function, which maps them onto the text's parameters. The result is wrapped as a
 * localizable parameter, or as fixed text when the id is not encoded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RaldeRen.Runtime.Language;
using RaldeRen.RemoteService;
using System.Globalization;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Server;
using RaldeRen.Runtime.Shared;
using RaldeRen.CFInteroperability;

namespace RaldeRen.Runtime
{
	public class StoredTextData
	{
		/// <summary>
		/// Holds the name, index and comment copied onto the parameter values it creates; both
		/// factory methods mark the new parameter storable.
		/// </summary>
		private class ParameterInfo
		{
			internal ParameterInfo( IParameter parameter )
			{
				this.Name = parameter.Name;
				this.Index = parameter.Index;
				this.Comment = parameter.Comment;
			}

			internal ParameterInfo( AttachedSystemParameterNames parameterId )
			{
				this.Name = parameterId.ToName();
			}

			public string Name { get; set; }
			public int? Index { get; set; }
			public string Comment { get; set; }

			public RemParameterValue NewFixedTextData( string fixedText )
			{
				return new RemFixedValueParameterValue()
				{
					Parameter = new RemFixedValueParameter()
					{
						Name = Name,
						Index = Index,
						Comment = Comment,
						Storable = true,
					},
					Value = fixedText
				};
			}

			public RemParameterValue NewLocalizableTextData( string textId, RemParameterValue[] values )
			{
				return new RemLocalizableTextParameterValue()
				{
					Parameter = new RemLocalizableTextParameter()
					{
						Name = Name,
						Index = Index,
						Comment = Comment,
						Storable = true,
					},
					LocalizableText = textId,
					ParameterValues = values,
				};
			}
		}

		public class StoredValue
		{
			public double? Numeric { get; set; }
			public string Text { get; set; }
			public int Index { get; set; }

			/// <summary>
			/// Strips one leading '$' or '@' and parses the rest as an integer, so "$42" yields 42;
			/// null or single-character text fails.
			/// </summary>
			internal bool TryGetNumericTextId( out int textId )
			{
				textId = 0;
				if (Text == null || Text.Length <= 1)
					return false;
				return ParseHelper.Int32TryParse( Text[0] == '$' || Text[0] == '@' ? Text.Substring( 1 ) : Text, out textId );
			}
			internal bool HasParameterValues
			{
				get
				{
					int? n = Text?[0];
					return n == '$';
				}
			}
			internal int GetIntValue()
			{
				if (!Numeric.HasValue)
					return 0;
				// Convert.ToInt32 rounds to the nearest integer, with halves going to the even
				// neighbour, so 2.5 yields 2.
				return Convert.ToInt32( Numeric.Value );
			}
			internal object GetValue()
			{
				// Text takes precedence over Numeric; with neither set, the value is an empty
				// string rather than null.
				if (Text != null)
					return Text;
				else if (Numeric.HasValue)
					return Numeric.Value;
				else
					return string.Empty;
			}
		}

		internal static RemParameterValue SplitParametersFromTextId( string textId,
			AttachedSystemParameterNames parameterId, Func<string, StoredTextData.StoredValue[], RemParameterValue[]
			> getParameterValuesFunc )
		{
			var info = new ParameterInfo( parameterId );
			LocalizableText lt = SplitParametersFromTextId( textId, getParameterValuesFunc );
			// Falls back to the raw text id as fixed text when it is not an encoded localizable
			// id.
			if (lt != null)
				return info.NewLocalizableTextData( lt.FullTextKey,
					lt.ParameterValues.ToArray() );
			return info.NewFixedTextData( textId );
		}

		internal static RemParameterValue SplitParametersFromTextId( string textId,
			IParameter parameterDef, Func<string, StoredTextData.StoredValue[], RemParameterValue[]
			> getParameterValuesFunc )
		{
			var info = new ParameterInfo( parameterDef );
			LocalizableText lt = SplitParametersFromTextId( textId, getParameterValuesFunc );
			if (lt != null)
				return info.NewLocalizableTextData( lt.FullTextKey,
					lt.ParameterValues.ToArray() );
			return info.NewFixedTextData( textId );
		}

		internal static LocalizableText SplitParametersFromTextId( string textId, Func<string, StoredTextData.StoredValue[], RemParameterValue[]> getParameterValuesFunc )
		{
			if (string.IsNullOrEmpty( textId ))
				return null;

			// An '@' id not followed by '$' is used whole as the key and gets no stored values.
			if (textId[0] == '@' && textId[1] != '$')
				return LocalizableText.Create( null, textId, getParameterValuesFunc( textId, null ) );

			if (textId[0] != '$' && textId[0] != '@')
				return null;

			// Example: "$T|$ab|c|#000000000000F03F" gives key part "$T", a text value "ab|c" at
			// index 0 and a numeric value 1.0 at index 2.
			var parts = textId.Split( '|' );
			if (parts.Length <= 1)
			{
				var localizableKey = textId.ToLocalizableKey();
				return LocalizableText.Create( null, textId.ToLocalizableKey(), getParameterValuesFunc( localizableKey, null ) );
			}
			var storedValues = new List<StoredValue>( parts.Length - 1 );
			StoredValue current = null;
			for (int i = 1; i < parts.Length; i++)
			{
				string part = parts[i];
				char c = part.Length > 0 ? part[0] : '\x0';
				switch (c)
				{
					case '#':
						// A '#' part ends any pending text value first, so values are added in
						// part order.
						if (current != null)
						{
							storedValues.Add( current );
							current = null;
						}
						// Parts shorter than '#' plus 16 hex digits are dropped, but the index
						// still counts them.
						if (part.Length < 17)
							continue;

						var hex = new StringBuilder( 16 );
						// Reads the 16 digits as 8 byte pairs in reverse order, turning
						// "000000000000F03F" into "3FF0000000000000" before the bits are read as a
						// double.
						for (int j = 0; j < 8; j++)
						{
							hex.Append( part.Substring( 15 - j * 2, 2 ) );
						}
						storedValues.Add( new StoredValue()
						{
							Numeric = BitConverter.Int64BitsToDouble( long.Parse( hex.ToString(), NumberStyles.AllowHexSpecifier ) ),
							Index = i - 1,
						} );
						continue;
					case '$':
						if (current != null)
							storedValues.Add( current );
						current = new StoredValue()
						{
							Text = part.Substring( 1 ),
							Index = i - 1,
						};
						continue;
				}
				// Any other part belonged to a text value that contained '|', so the separator is
				// put back; with no pending text the part is discarded.
				if (current != null)
					current.Text += "|" + part;

			}
			if (current != null)
				storedValues.Add( current );

			string textKey = parts[0].ToLocalizableKey();
			return LocalizableText.Create( null, textKey, getParameterValuesFunc( textKey, storedValues.ToArray() ) );
		}
	}
}
