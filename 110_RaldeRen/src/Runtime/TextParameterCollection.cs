/*
 * Caches text definitions fetched from the communicator for one language id, keyed by resolved
 * text id, and uses them to turn stored values into parameter values for a text. Each defined
 * parameter is matched by its Index, relative to an offset, with a stored value. Localizable
 * parameters can draw their own sub-parameters from the values that follow, recursing through the
 * same method. A shared set records the consumed stored values so that the leftovers can be
 * appended as extra parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Language;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Server;

namespace RaldeRen.Runtime
{
	internal class TextParameterCollection : System.Collections.ObjectModel.KeyedCollection<string, TextParameterCollection.TextObject>
	{
		internal class TextObject
		{
			public TextObject( string key, (bool Valid, string Skeleton, RemParameter[] Parameters) info )
			{
				TextId = key;
				Skeleton = info.Skeleton;
				Valid = info.Valid;
				Parameters = info.Parameters;
			}

			public string TextId { get; }
			public RemParameter[] Parameters { get; }
			public string Skeleton { get; }
			public bool Valid { get; }
		}

		private readonly Communicator communicator;
		private readonly int lcid;

		protected override string GetKeyForItem( TextParameterCollection.TextObject item )
		{
			return item.TextId;
		}

		internal TextParameterCollection( Communicator communicator, int lcid = 0 )
		{
			this.communicator = communicator;
			// An lcid of 0 selects the communicator's current language.
			this.lcid = lcid == 0 ? this.communicator.CurrentLcid : lcid;
		}

		public RemParameterValue[] GetParameterValues( string textId, StoredTextData.StoredValue[] storedValues, RemParameterValue[] givenValues = null )
		{
			var textDef = GetTextDefinition( textId );
			// Without a definition or parameters, the given values are returned as they are,
			// possibly null.
			if (textDef == null || textDef.Parameters == null || textDef.Parameters.Length == 0)
				return givenValues;

			var parameters = givenValues == null ? new List<RemParameterValue>() : new List<RemParameterValue>(givenValues);
			var usedValues = new HashSet<StoredTextData.StoredValue>();
			GetParameterValues( textDef, storedValues, parameters, usedValues, 0 );
			if (storedValues == null)
				return parameters.ToArray();

			// The first leftover text id fills an existing ParentObject parameter; later ones, or
			// all of them when there is no such parameter, are appended under P plus the value's
			// index, e.g. P3.
			var parentObjectParameter = parameters.FirstOrDefault( p => p.Name == "ParentObject" ) as RemLocalizableTextParameterValue;
			foreach (var restValue in storedValues.Where( sv => !usedValues.Contains( sv ) ))
			{
				if (!string.IsNullOrEmpty( restValue.Text ) && (restValue.Text[0] == '$' || restValue.Text[0] == '@'))
				{
					if (parentObjectParameter != null)
					{
						parentObjectParameter.LocalizableText = restValue.Text.ToLocalizableKey();
						parentObjectParameter = null;
						continue;
					}
					parameters.Add( new RemLocalizableTextParameterValue()
					{
						LocalizableText = restValue.Text.ToLocalizableKey(),
						Parameter = new RemLocalizableTextParameter()
						{
							Storable = true,
							Name = "P" + restValue.Index,
						}
					} );
				}
				else
				{
					parameters.Add( new RemValueParameterValue()
					{
						Value = restValue.Numeric.HasValue ? restValue.Numeric.Value : (object)restValue.Text,
						Parameter = new RemFixedValueParameter()
						{
							Storable = true,
							Name = "P" + restValue.Index,
						}
					} );
				}
			}

			return parameters.ToArray();
		}

		private void UpdateSubParameterValues( RemLocalizableTextParameterValue localizableTextParameterValue, int recursionDepth )
		{
			// Caps nesting at depth 10, which ends recursion through texts whose parameters lead
			// to further texts.
			if (recursionDepth > 10)
				return;
			var textDef = GetTextDefinition( localizableTextParameterValue.LocalizableText );
			if (textDef == null)
				return;

			// Stores the resolved id in place of the key and gives each sub-parameter its default
			// value from CreateParameterValue(null).
			localizableTextParameterValue.LocalizableText = textDef.TextId;
			if ((textDef.Parameters?.Length ?? 0) == 0)
				return;
			localizableTextParameterValue.ParameterValues = GetSubParametersValues( textDef.Parameters, recursionDepth ).ToArray();
			return;
		}

		private IEnumerable<RemParameterValue> GetSubParametersValues( IEnumerable<RemParameter> remParameters, int recursionDepth )
		{
			foreach (var remParameter in remParameters)
			{
				var remParameterValue = remParameter.CreateParameterValue( null );
				if (remParameterValue is RemLocalizableTextParameterValue localizableTextParameterValue)
					UpdateSubParameterValues( localizableTextParameterValue, ++recursionDepth );
				yield return remParameterValue;
			}
		}

		private static StoredTextData.StoredValue GetStoredValueOfParameter( RemParameter param, StoredTextData.StoredValue[] storedValues, int offset )
		{
			// Matches by array position, not by StoredValue.Index: with offset 2, a parameter of
			// Index 1 takes storedValues[3], and parameters without an Index never match.
			for (int i = offset; i < (storedValues?.Length ?? 0); i++)
			{
				var val = storedValues[i];
				int tempIndex = i - offset;
				if (param.Index.HasValue)
				{
					if (param.Index.Value == tempIndex)
						return val;
				}
			}
			return null;
		}

		public int GetParameterValues( TextObject textDef, StoredTextData.StoredValue[] storedValues, IList<RemParameterValue> parameters, HashSet<StoredTextData.StoredValue> usedValues, int offset )
		{
			var oldCount = usedValues.Count;
			// Parameters go in Index order with unindexed ones last; the return value is how many
			// stored values this call and its recursion newly marked as used.
			foreach (var param in textDef.Parameters.OrderBy( p => p.Index.GetValueOrDefault( int.MaxValue ) ))
			{
				var storedValue = GetStoredValueOfParameter( param, storedValues, offset );
				var pv = param.CreateParameterValue( null );
				param.Storable = storedValue != null;
				if (storedValue != null)
					usedValues.Add( storedValue );
				if (pv is RemValueParameterValue value)
				{
					value.Value = storedValue?.GetValue();
					if (param is RemVariableParameter variable)
					{
						var varInfo = communicator.GetItemInfo( variable.VariableName, out object _ );
						// For a variable parameter whose item is known with a non-zero handle, the
						// stored value is converted to the variable's type; if the conversion
						// fails, the raw value stays.
						if (varInfo != null && varInfo.VariableHandle != 0)
						{
							if (varInfo.Type.TryChangeType( storedValue?.GetValue(), out object convertedValue ))
								value.Value = convertedValue;
						}
					}
				}
				else if (pv is RemLocalizableTextParameterValue localizableTextParameterValue)
				{
					if (storedValue != null)
					{
						if (localizableTextParameterValue.Parameter.Type == ParameterType.ILocalizableTextParameter)
						{
							// Parameters of type ILocalizableTextParameter take the stored value
							// directly, with quality 192 and the current time, and then have their
							// key normalized and their sub-parameters defaulted.
							localizableTextParameterValue.SetStoredParameterValue( storedValue.GetValue(), 192, DateTime.Now );
							localizableTextParameterValue.LocalizableText = localizableTextParameterValue.LocalizableText.ToLocalizableKey();
							UpdateSubParameterValues( localizableTextParameterValue, 0 );
							parameters.Add( pv );
							continue;
						}
						else
						{
							if (!string.IsNullOrEmpty( localizableTextParameterValue.LocalizableText ))
							{
								parameters.Add( pv );
								continue;
							}
							else if (storedValue.Text != null && storedValue.Text.Length > 1 && storedValue.Text[0] == '$')
							{
								// A '$' stored text is itself an encoded text id;
								// backslash-percent sequences become '|' separators before
								// splitting, and its values are mapped through the public
								// overload.
								parameters.Add( StoredTextData.SplitParametersFromTextId( storedValue.Text.Replace( "\\%", "|" ), pv.Parameter, ( txtId, sv ) => GetParameterValues( txtId, sv, null ) ) );
								continue;
							}
							else if (storedValue.TryGetNumericTextId( out int textId ))
							{
								localizableTextParameterValue.LocalizableText = textId.ToLocalizabelKey();
								UpdateSubParameterValues( localizableTextParameterValue, 1 );
								parameters.Add( pv );
								continue;
							}
							else if (storedValue.Text != null)
							{
								localizableTextParameterValue.LocalizableText = storedValue.Text.ToLocalizableKey();
							}
						}
					}
					// ParentObject is added without resolving its text definition.
					if (localizableTextParameterValue.Name == "ParentObject")
					{
						parameters.Add( localizableTextParameterValue );
						continue;
					}
					var subTextDef = GetTextDefinition( localizableTextParameterValue.LocalizableText );
					// When the key has no definition, the stored text is kept as a plain string
					// value instead.
					if (subTextDef == null && storedValue?.Text != null)
					{
						var textValue = new RemFixedValueParameterValue()
						{
							Parameter = new RemFixedValueParameter
							{
								Name = param.Name,
								Index = param.Index,
								Storable = true,
							},
							Quality = 192,
							TypeName = "String",
							Value = storedValue.Text,

						};
						parameters.Add( textValue );
						continue;
					}
					else if (subTextDef?.Parameters?.Length > 0)
					{
						var subValues = new List<RemParameterValue>();
						// Sub-parameters are looked up from just after this parameter's stored
						// value, and offset grows by the values they consume so later parameters
						// skip them; e.g. offset 0 and a stored value with Index 0 start the sub
						// lookup at 1, and two consumed values make offset 2.
						offset += GetParameterValues( subTextDef, storedValues, subValues, usedValues, offset + (storedValue != null ? storedValue.Index + 1 : 1) );
						localizableTextParameterValue.ParameterValues = subValues.ToArray();
					}
				}
				parameters.Add( pv );
			}
			return usedValues.Count - oldCount;
		}

		public TextObject GetTextDefinition( string textId )
		{
			// Keys that cannot become a full Application text key, or for which GetTextID returns
			// 0, have no definition.
			if (!TextGroupConverter.TryGetFullTextKey( textId, TextGroupTypes.Application, out textId ))
				return null;
			if (communicator.GetTextID( textId, out textId ) == 0)
				return null;

			if (Contains( textId ))
				return base[textId];

			// A cache miss fetches the skeleton for this collection's lcid and caches it, even
			// when its Valid flag is false.
			var def = communicator.GetTextSkeleton( lcid, textId );
			var obj = new TextObject(textId, def);
			this.Add( obj );
			return obj;
		}
	}
}
