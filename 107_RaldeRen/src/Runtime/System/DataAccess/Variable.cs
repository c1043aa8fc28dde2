/*
 * Mirrors one server-side variable on the client. It holds the variable's raw value, time stamp
 * and quality, and converts between raw values and display values using the display unit class,
 * the process unit class and their decimal points. The variable manager pushes updates into
 * Update. Update compares the new value with the stored one, whether it is a scalar, an array or a
 * nested struct, and raises Changed. Writes through RawValue or Value go back to the server, and
 * the local value changes only when the server later reports it through Update. Minimum and
 * maximum can follow other variables through inner observers. InitializeAsync creates those
 * observers, and AttachAsync attaches them only if Initialization has already finished.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.MultidimensionalArrays;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.System.Helper;
using RaldeRen.Runtime.System.Language;

namespace RaldeRen.Runtime.System.DataAccess
{
	internal sealed class Variable : IVariable, IVariableValueChangeObserver
	{
		#region Fields

		/// <summary>
		/// Replaced by UpdateInfo; almost every property reads through this field, so they reflect
		/// the latest metadata.
		/// </summary>
		private RemVariableInfo info;
		private string text;

		private readonly IServerRuntimeClient client;
		private readonly LocalizedText localizedText;

		/// <summary>
		/// Guards rawValue, previousRawValue, TimeStamp and Quality while Update swaps them, so the
		/// event snapshot matches one consistent state.
		/// </summary>
		private readonly object thisLock = new object();

		/// <summary>
		/// Follow the variables named by info.Minimum and info.Maximum. They stay null when no name
		/// is set, the name is this variable itself, or the server returned no value for it.
		/// </summary>
		private VariableValueObserver minValueObserver;
		private VariableValueObserver maxValueObserver;

		/// <summary>
		/// Value in server form. Only InitializeValue and Update assign it; the RawValue setter
		/// only sends a write request to the server.
		/// </summary>
		private object rawValue;
		/// <summary>
		/// Stays false until some handler has been invoked. While it is false, Update raises
		/// Changed even for unchanged values, so the first subscriber always gets a value.
		/// </summary>
		private volatile bool anyChangedEventFired;
		private object previousRawValue;

		private bool forceChangedEvent;

		private event EventHandler<VariableChangedEventArgs> changed;

		#endregion
		#region Properties

		public bool IsArray { get => info.IsArray; }
		/// <summary>
		/// First entry of FieldSizes, or -1 when there are none. Update treats values of zero or
		/// below as a plain scalar.
		/// </summary>
		internal int ArraySize => info.FieldSizes == null || info.FieldSizes.Length == 0 ? -1 : info.FieldSizes[0];

		/// <summary>
		/// Type of display values. With unit conversion active on a convertible type, Single stays
		/// Single and every other type, such as Int32, reports Double.
		/// </summary>
		internal TypeCode DataType
		{
			get
			{
				if (UseUnitConversion && DisplayUnitClass != null && info.DataType.IsUnitConvertible())
				{
					if (info.DataType == TypeCode.Single) return TypeCode.Single;
					return TypeCode.Double;
				}

				return info.DataType;
			}
		}

		string IVariableValueChangeObserver.VariableFullName => info.VariableFullName;

		public string Name => info.VariableFullName;

		/// <summary>
		/// Minimum converted to the raw CLR type, or to int for string variables. If the conversion
		/// throws, it falls back to the lower bound of the raw type code.
		/// </summary>
		public object RawMinValue
		{
			get
			{
				try
				{
					return DataTypesConvert.ChangeType(GetItemMinValue(), info.DataType == TypeCode.String ? typeof(int) : info.DataType.ToClrType());
				}
				catch
				{
					VariableTypeInfoExtensions.TryGetMinMaxValues(RawTypeCode, out var value, out _);
					return value;
				}
			}
		}

		public object RawMaxValue
		{
			get
			{
				try
				{
					return DataTypesConvert.ChangeType(GetItemMaxValue(), info.DataType == TypeCode.String ? typeof(int) : info.DataType.ToClrType());
				}
				catch
				{
					VariableTypeInfoExtensions.TryGetMinMaxValues(RawTypeCode, out _, out var value);
					return value;
				}
			}

		}

		/// <summary>
		/// Display minimum, clamped at the lower bound of the display type, with bound 0 for
		/// strings. Example: a string variable whose minimum resolves to -5 gives RawMinValue -5,
		/// which compares below 0, so the result is 0.
		/// </summary>
		public object MinValue
		{
			get
			{
				var value = info.DataType == TypeCode.String ? RawMinValue : ToValue(RawMinValue);

				if (value is IComparable cvalue)
				{
					object minlimit;
					if (info.DataType == TypeCode.String)
					{
						minlimit = 0;
					}
					else if (!VariableTypeInfoExtensions.TryGetMinMaxValues(DataType, out minlimit, out var maxlimit))
					{
						return value;
					}

					if (cvalue.CompareTo(minlimit) < 0) return minlimit;
				}

				return value;
			}
		}

		/// <summary>
		/// Display maximum, capped at the upper bound of the display type, or at int.MaxValue for
		/// strings. If no bounds are known, the value is returned unclamped.
		/// </summary>
		public object MaxValue
		{
			get
			{
				var value = info.DataType == TypeCode.String ? RawMaxValue : ToValue(RawMaxValue);

				if (value is IComparable cvalue)
				{
					object maxlimit;
					if (info.DataType == TypeCode.String)
					{
						maxlimit = int.MaxValue;
					}
					else if (!VariableTypeInfoExtensions.TryGetMinMaxValues(DataType, out var minlimit, out maxlimit))
					{
						return value;
					}

					if (cvalue.CompareTo(maxlimit) > 0) return maxlimit;
				}

				return value;
			}
		}

		public DataQuality Quality { get; private set; }

		public string LocalizableText { get; }

		public string Text { get; set; }

		public DateTime TimeStamp { get; private set; }

		/// <summary>
		/// VariableConfigNotOk is counted as good quality as well.
		/// </summary>
		public bool IsQualityGood => Quality.Main == MainQuality.Good || Quality.Main == MainQuality.VariableConfigNotOk;

		public bool IsNumeric => info.DataType.IsNumber() && !IsArray;

		public IUnitClass DisplayUnitClass { get; internal set; }

		public IUnitClass ProcessUnitClass { get; internal set; }

		public bool UseUnitConversion { get; set; }

		/// <summary>
		/// Uses the process unit text, or an empty string, when conversion is off or there is no
		/// display unit; otherwise it uses the display unit text, which may be null.
		/// </summary>
		public string UnitText => !UseUnitConversion || DisplayUnitClass == null ? (ProcessUnitClass?.CurrentUnit != null ? ProcessUnitClass.CurrentUnit.Text : "") : DisplayUnitClass?.CurrentUnit?.Text;

		/// <summary>
		/// Adds the process unit decimal point and, when conversion is on, the display unit one,
		/// then clamps a negative total to 0. Example: process 2 and display -3 give -1, which is
		/// returned as 0.
		/// </summary>
		public int CalculatedDecPoint
		{
			get
			{
				var res = UseUnitConversion ? 0 : 0;

				if (ProcessUnitClass?.CurrentUnit != null)
				{
					res += ProcessUnitClass.CurrentUnit.DecPoint;
				}

				if (UseUnitConversion && DisplayUnitClass?.CurrentUnit != null)
				{
					res += DisplayUnitClass.CurrentUnit.DecPoint;
				}

				return res > 0 ? res : 0;
			}
		}

		/// <summary>
		/// 0 when conversion is off. Otherwise it is the display decimal point plus the process
		/// decimal point, clamped to 0 if the sum is negative. Example: display 1 and process 2
		/// give 3. Without a process unit, the display value is returned as it is.
		/// </summary>
		public int DecPoint
		{
			get
			{
				if (!UseUnitConversion) return 0;

				var res = DisplayUnitClass?.CurrentUnit?.DecPoint ?? 0;

				if (ProcessUnitClass?.CurrentUnit != null)
				{
					res = res + ProcessUnitClass.CurrentUnit.DecPoint >= 0 ? res + ProcessUnitClass.CurrentUnit.DecPoint : 0;
				}

				return res;
			}
		}

		public string Comment => info.Comment ?? string.Empty;

		public TypeCode RawTypeCode => info.DataType;

		public TypeCode TypeCode => DataType;

		public bool IsClientInternal => info.IsClientInternal;

		public string MinValueVariableName => info.Minimum?.VariableName;

		public string MaxValueVariableName => info.Maximum?.VariableName;

		/// <summary>
		/// The getter converts the raw value for display. The setter passes floats through an
		/// invariant string into a double, so 0.1f arrives as 0.1 rather than its widened binary
		/// value, and then converts the result back to raw form.
		/// </summary>
		public object Value
		{
			get => ToValue(RawValue);
			set
			{
				var tmpValue = value;
				if (tmpValue?.GetType() == typeof(float))
				{
					tmpValue = Convert.ToDouble(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
				}

				RawValue = ToRawValue(tmpValue);
			}
		}

		public object RawValue
		{
			get => rawValue;
			// Blocks the caller until the write task completes; the getter shows the new value
			// only after the server reports it through Update.
			set => client.VariableManager.SetRawValueAsync(Name, value).Wait();
		}

		bool IVariableValueChangeObserver.IsAttached { get; set; }

		public bool IsAttached => ((IVariableValueChangeObserver)this).IsAttached;

		/// <summary>
		/// Synchronized locks this instance. When already attached, the new handler alone is called
		/// at once with the current value as both old and new, limit quality reset to Ok and source
		/// Attached.
		/// </summary>
		public event EventHandler<VariableChangedEventArgs> Changed
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				changed += value;

				if (value != null && IsAttached)
				{
					anyChangedEventFired = true;

					var valueChangedEventArgs = new VariableChangedEventArgs(rawValue, rawValue, Value, Value, TimeStamp,
						new DataQuality(Quality.Value, LimitQuality.Ok), RemChangeSources.Attached);

					value.Invoke(this, valueChangedEventArgs);
				}
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove => changed -= value;
		}

		public Task Initialization { get; private set; }
		#endregion

		#region Constructors
		/// <summary>
		/// Starts InitializeAsync without awaiting it and exposes the task as Initialization.
		/// InitializeValue then runs synchronously, so the value, time stamp and quality are set
		/// before the constructor returns.
		/// </summary>
		internal Variable(RemVariableInfo variableInfo, IServerRuntimeClient client)
		{
			Guard.ThrowIfArgumentNull(nameof(variableInfo), variableInfo);

			info = variableInfo;
			this.client = client;
			UseUnitConversion = true;
			LocalizableText = variableInfo.LocalizableText;

			localizedText = new LocalizedText(client.LanguageManager, client.VariableManager);
			// Keeps Text in step with the localized text whenever the language or the text
			// changes.
			localizedText.Changed += (s, e) => Text = localizedText.DisplayText;
			Initialization = InitializeAsync();
			InitializeValue();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Configures the localized text, then reads both limit variables in one call, passing an
		/// empty name for a missing one. Index 0 is the minimum and index 1 the maximum.
		/// </summary>
		private async Task InitializeAsync()
		{
			if (!string.IsNullOrEmpty(info.LocalizableText))
			{
				await localizedText.ConfigLocalizedTextAsync(TextType.ServerSystem, info.LocalizableText).ConfigureAwait(false);
			}

			var minVariableName = MinValueVariableName ?? string.Empty;
			var maxVariableName = MaxValueVariableName ?? string.Empty;

			if (!string.IsNullOrEmpty(minVariableName) || !string.IsNullOrEmpty(maxVariableName))
			{
				var values = await client.VariableManager.GetRawValuesAsync(new[] { minVariableName, maxVariableName }, false).ConfigureAwait(false);

				if (values[0] != null && minVariableName != Name)
				{
					minValueObserver = new VariableValueObserver(minVariableName, values[0]);
				}

				if (values[1] != null && maxVariableName != Name)
				{
					maxValueObserver = new VariableValueObserver(maxVariableName, values[1]);
				}
			}
		}
		/// <summary>
		/// Prefers the initial value the server supplied. Otherwise it uses the type's default with
		/// Uncertain quality and the local time.
		/// </summary>
		private void InitializeValue()
		{
			if (info.InitialValue != null)
			{
				rawValue = info.InitialValue.Value;
				TimeStamp = info.InitialValue.Timestamp;
				Quality = new DataQuality(info.InitialValue.Quality);
			}
			else
			{
				rawValue = VariableManager.GetDefaultValue(DataType);
				TimeStamp = DateTime.Now;
				Quality = DataQuality.Uncertain;
			}
		}

		void IVariableValueChangeObserver.Update(RemVariableValueChange valueChange)
		{
			// An update without a value is ignored entirely: time stamp, quality and listeners are
			// all left untouched.
			if (valueChange?.Value == null) return;

			object previousOfficialValue;
			object officialValue;   // RawValue
			object previousValue;
			object value;
			var valueChanged = false;
			var isQualityChanged = false;

			EventHandler<VariableChangedEventArgs> tempChangedHandler;

			lock (thisLock)
			{
				var newQuality = new DataQuality(valueChange.Quality);

				// Saved before any branch so the event can report the value that was replaced.
				previousRawValue = rawValue;

				// Only the Value and Limit parts of the quality decide whether quality changed.
				isQualityChanged = Quality.Value != newQuality.Value || Quality.Limit != newQuality.Limit;

				if (ArraySize <= 0)                // normal variables (no array, no struct)
				{
					// Scalar path: a value that cannot be converted to DataType drops the whole
					// update.
					var convertedValue = VariableTypeInfoExtensions.ChangeToDataType(DataType, valueChange.Value);
					if (convertedValue == null) return;

					if (!ValuesAreEqual(convertedValue, rawValue))
					{
						rawValue = convertedValue;
						valueChanged = true;
					}
				}
				else
				// structs and arrays
				if (rawValue == null || !(rawValue is Array) && ArraySize > 0)
				{
					// First value, or a stored value that is not yet an array: the incoming value
					// is taken as is, with arrays cloned so the sender's array cannot alter
					// rawValue later.
					rawValue = (valueChange.Value is Array arr) ? arr.Clone() : valueChange.Value;
					valueChanged = true;
				}
				else if (DataType == TypeCode.Object)
				{
					// Struct path: CompareStructs reports the first differing leaf, then the
					// incoming items are converted in place into the existing item types.
					if (CompareStructs(rawValue, valueChange.Value))
					{
						valueChanged = true;
						ConvertToOrgTypeStruct(ref rawValue, valueChange.Value);
					}
				}
				else
				{
					// Array path: one change flag per item. If the conversion fails, the update
					// ends without touching TimeStamp or Quality and without raising Changed. A
					// quality change marks every item as changed.
					var item2Changed = new bool[ArraySize];
					if (CompareArrays(rawValue, valueChange.Value, ref item2Changed))
					{
						valueChanged = true;
						if (!ConvertToOrgTypeArray(DataType, ref rawValue, valueChange.Value, ref item2Changed))
						{
							return;
						}

						if (isQualityChanged)
						{
							for (var i = 0; i < item2Changed.Length; i++)
							{
								item2Changed[i] = true;
							}
						}
					}
				}

				// Computed inside the lock so the display values match the raw values that were
				// just stored.
				previousOfficialValue = ToValue(previousRawValue);
				officialValue = rawValue;
				value = ToValue(rawValue);

				TimeStamp = valueChange.Timestamp;
				this.Quality = newQuality;
			}

			// Stays quiet for updates that change nothing and are not forced, but only after some
			// event has already fired.
			if (!valueChanged && !isQualityChanged && valueChange.ChangeSource != RemChangeSources.ForceChanged && anyChangedEventFired) return;

			// A quality-only change with an unknown source is relabelled as a quality change.
			if (isQualityChanged && valueChange.ChangeSource == RemChangeSources.Unknown)
			{
				valueChange.ChangeSource = RemChangeSources.Quality;
			}

			// Copies the delegate so an unsubscribe between the check and the call cannot leave it
			// null; handlers run outside the lock.
			tempChangedHandler = changed;
			if (tempChangedHandler != null)
			{
				anyChangedEventFired = true;

				// Argument order: new raw, previous raw, new display, previous display.
				var valueChangedEventArgs = new VariableChangedEventArgs(officialValue, previousRawValue, value, previousOfficialValue,
					valueChange.Timestamp, new DataQuality(valueChange.Quality), valueChange.ChangeSource);

				tempChangedHandler(this, valueChangedEventArgs);
			}
		}

		/// <summary>
		/// Returns true at once when already attached. The result reflects only this variable; the
		/// limit observers are attached afterwards, if they exist yet.
		/// </summary>
		public async Task<bool> AttachAsync(bool useDeferredActivation = false)
		{
			if (IsAttached) return true;

			forceChangedEvent = true;

			var attachResult = await client.VariableManager.AttachAsync(this, useDeferredActivation).ConfigureAwait(false);

			if (maxValueObserver != null)
			{
				await client.VariableManager.AttachAsync(maxValueObserver, useDeferredActivation).ConfigureAwait(false);
			}

			if (minValueObserver != null)
			{
				await client.VariableManager.AttachAsync(minValueObserver, useDeferredActivation).ConfigureAwait(false);
			}

			return attachResult;
		}

		/// <summary>
		/// Mirrors AttachAsync: the variable is detached first, then any limit observers, and only
		/// the variable's result is returned.
		/// </summary>
		public async Task<bool> DetachAsync()
		{
			if (!IsAttached) return true;

			var detachResult = await client.VariableManager.DetachAsync(this).ConfigureAwait(false);

			if (maxValueObserver != null)
			{
				await client.VariableManager.DetachAsync(maxValueObserver).ConfigureAwait(false);
			}

			if (minValueObserver != null)
			{
				await client.VariableManager.DetachAsync(minValueObserver).ConfigureAwait(false);
			}

			return detachResult;
		}

		/// <summary>
		/// Raw to display: the display unit conversion comes first, then decimal point scaling by
		/// the process unit, and finally a change to the CLR type of DataType.
		/// </summary>
		public object ToValue(object valueObj)
		{
			var value = valueObj;

			if (UseUnitConversion && DisplayUnitClass != null)
			{
				value = DisplayUnitClass.CalculateValue(valueObj, info.DataType);
			}

			if (value != null)
			{
				value = value.CalculateDecPointValue(ProcessUnitClass?.CurrentUnit?.DecPoint ?? 0, 
					CalculatedDirection.ReadFromKernel, info.DataType);
			}

			return DataTypesConvert.ChangeType(value, DataType.ToClrType());
		}

		/// <summary>
		/// Display to raw, with the steps of ToValue in reverse order. It ends in the raw type, so
		/// an Int32 variable shown as Double goes back to Int32.
		/// </summary>
		public object ToRawValue(object valueObj)
		{
			var value = valueObj;

			if (value != null)
			{
				value = value.CalculateDecPointValue(ProcessUnitClass?.CurrentUnit?.DecPoint ?? 0, 
					CalculatedDirection.SendToKernel, info.DataType);
			}

			if (UseUnitConversion && DisplayUnitClass != null)
			{
				value = DisplayUnitClass.ReverseCalculateValue(value, info.DataType);
			}

			return DataTypesConvert.ChangeType(value, info.DataType.ToClrType());
		}

		/// <summary>
		/// The observed limit value if an observer exists, else the configured minimum, else 0.0. A
		/// DateTime becomes an OLE automation date so it can be handled as a double.
		/// </summary>
		private double GetItemMinValue()
		{
			var value = (minValueObserver == null ? info.Minimum?.Value ?? 0.0 : minValueObserver.Value);
			return Convert.ToDouble(value is DateTime dtmValue ? dtmValue.ToOADate() : value, CultureInfo.InvariantCulture);
		}

		private double GetItemMaxValue()
		{
			var value = (maxValueObserver == null ? info.Maximum?.Value ?? 0.0 : maxValueObserver.Value);
			return Convert.ToDouble(value is DateTime dtmValue ? dtmValue.ToOADate() : value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Object types always match, and array-ness must agree. For arrays, the element type is
		/// compared. Example: int[] matches an Int32 array variable, while a single int does not.
		/// </summary>
		internal bool IsOrgType(object value)
		{
			if (DataType == TypeCode.Object) return true;

			var valueIsArray = IsArray;

			if (value is Array ^ valueIsArray) return false;
			var type = Type.GetTypeCode(value.GetType());

			if (value.GetType().HasElementType)
			{
				type = Type.GetTypeCode(value.GetType().GetElementType());
			}

			return type == DataType;
		}

		/// <summary>
		/// Compares items up to the shortest of both arrays and the flag array, using the element
		/// type of obj1. Example: [1,2,3] and [1,5] with 3 flags compare 2 items, flag item 1 and
		/// return true. Unsupported types or exceptions give false.
		/// </summary>
		private bool CompareArrays(object obj1, object obj2, ref bool[] bArrayChanged)
		{
			try
			{
				if (!(obj1 is Array arrayObj1) || !(obj2 is Array arrayObj2)) return false;

				var cnt1 = arrayObj1.Length;
				var cnt2 = arrayObj2.Length;
				var iCnt = cnt1;
				if (cnt2 < iCnt) iCnt = cnt2;  // min of count
				if (bArrayChanged.Length < iCnt) iCnt = bArrayChanged.Length;

				var type = TypeCode.Empty;
				if (arrayObj1.GetType().HasElementType)
				{
					type = Type.GetTypeCode(arrayObj1.GetType().GetElementType());
				}

				var bHasChanges = false;
				switch (type)
				{
					case TypeCode.Boolean:
						for (var i = 0; i < iCnt; i++)
						{
							bArrayChanged[i] = Convert.ToBoolean(arrayObj1.GetValue(i)) != Convert.ToBoolean(arrayObj2.GetValue(i));

							bHasChanges |= bArrayChanged[i];
						}
						break;

					case TypeCode.Byte:
						for (var i = 0; i < iCnt; i++)
						{
							bArrayChanged[i] = Convert.ToByte(arrayObj1.GetValue(i)) != Convert.ToByte(arrayObj2.GetValue(i));
							bHasChanges |= bArrayChanged[i];
						}
						break;

					case TypeCode.Char:
						for (var i = 0; i < iCnt; i++)
						{
							bArrayChanged[i] = Convert.ToChar(arrayObj1.GetValue(i)) != Convert.ToChar(arrayObj2.GetValue(i));
							bHasChanges |= bArrayChanged[i];
						}
						break;

					case TypeCode.DateTime:
						for (var i = 0; i < iCnt; i++)
						{
							bArrayChanged[i] = Convert.ToDateTime(arrayObj1.GetValue(i)) != Convert.ToDateTime(arrayObj2.GetValue(i));
							bHasChanges |= bArrayChanged[i];
						}
						break;

					case TypeCode.Double:
						for (var i = 0; i < iCnt; i++)
						{
							bArrayChanged[i] = Convert.ToDouble(arrayObj1.GetValue(i)) != Convert.ToDouble(arrayObj2.GetValue(i));
							bHasChanges |= bArrayChanged[i];
						}
						break;

					case TypeCode.Int16:
						for (var i = 0; i < iCnt; i++)
						{
							bArrayChanged[i] = Convert.ToInt16(arrayObj1.GetValue(i)) != Convert.ToInt16(arrayObj2.GetValue(i));
							bHasChanges |= bArrayChanged[i];
						}
						break;

					case TypeCode.Int32:
						for (var i = 0; i < iCnt; i++)
						{
							bArrayChanged[i] = Convert.ToInt32(arrayObj1.GetValue(i)) != Convert.ToInt32(arrayObj2.GetValue(i));
							bHasChanges |= bArrayChanged[i];
						}
						break;

					case TypeCode.Int64:
						for (var i = 0; i < iCnt; i++)
						{
							bArrayChanged[i] = Convert.ToInt64(arrayObj1.GetValue(i)) != Convert.ToInt64(arrayObj2.GetValue(i));
							bHasChanges |= bArrayChanged[i];
						}
						break;

					case TypeCode.SByte:
						for (var i = 0; i < iCnt; i++)
						{
							bArrayChanged[i] = Convert.ToSByte(arrayObj1.GetValue(i)) != Convert.ToSByte(arrayObj2.GetValue(i));
							bHasChanges |= bArrayChanged[i];
						}
						break;

					case TypeCode.Single:
						for (var i = 0; i < iCnt; i++)
						{
							bArrayChanged[i] = Convert.ToSingle(arrayObj1.GetValue(i)) != Convert.ToSingle(arrayObj2.GetValue(i));
							bHasChanges |= bArrayChanged[i];
						}
						break;

					case TypeCode.String:
						for (var i = 0; i < iCnt; i++)
						{
							bArrayChanged[i] = Convert.ToString(arrayObj1.GetValue(i)).GetHashCode() !=
							                   Convert.ToString(arrayObj2.GetValue(i)).GetHashCode();
							bHasChanges |= bArrayChanged[i];
						}
						break;

					case TypeCode.UInt16:
						for (var i = 0; i < iCnt; i++)
						{
							bArrayChanged[i] = Convert.ToUInt16(arrayObj1.GetValue(i)) != Convert.ToUInt16(arrayObj2.GetValue(i));
							bHasChanges |= bArrayChanged[i];
						}
						break;

					case TypeCode.UInt32:
						for (var i = 0; i < iCnt; i++)
						{
							bArrayChanged[i] = Convert.ToUInt32(arrayObj1.GetValue(i)) != Convert.ToUInt32(arrayObj2.GetValue(i));
							bHasChanges |= bArrayChanged[i];
						}
						break;

					case TypeCode.UInt64:
						for (var i = 0; i < iCnt; i++)
						{
							bArrayChanged[i] = Convert.ToUInt64(arrayObj1.GetValue(i)) != Convert.ToUInt64(arrayObj2.GetValue(i));
							bHasChanges |= bArrayChanged[i];
						}
						break;

					default:
						return false;
				}

				return bHasChanges;
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Returns true at the first differing leaf and recurses into nested arrays. Equal nested
		/// parts let the loop continue. Different lengths, an array paired with a non-array,
		/// unsupported types or exceptions give false.
		/// </summary>
		private bool CompareStructs(object obj1, object obj2)
		{
			try
			{
				if (!(obj1 is Array arrayObj1) || !(obj2 is Array arrayObj2)) return false;

				var cnt1 = arrayObj1.Length;
				var cnt2 = arrayObj2.Length;
				if (cnt1 != cnt2) return false;

				for (var i = 0; i < cnt1; i++)
				{
					var val1 = arrayObj1.GetValue(i);
					var val2 = arrayObj2.GetValue(i);

					if (val1 is Array)  // is array
					{
						if (!(val2 is Array)) return false;

						if (CompareStructs(val1, val2))
						{
							return true;
						}
					}
					else // simple type
					{
						switch (Type.GetTypeCode(val1.GetType()))
						{
							case TypeCode.Boolean:
								if (Convert.ToBoolean(val1) != Convert.ToBoolean(val2)) return true;
								break;

							case TypeCode.Byte:
								if (Convert.ToByte(val1) != Convert.ToByte(val2)) return true;
								break;

							case TypeCode.Char:
								if (Convert.ToChar(val1) != Convert.ToChar(val2)) return true;
								break;

							case TypeCode.DateTime:
								if (Convert.ToDateTime(val1) != Convert.ToDateTime(val2)) return true;
								break;

							case TypeCode.Double:
								if (Convert.ToDouble(val1) != Convert.ToDouble(val2)) return true;
								break;

							case TypeCode.Int16:
								if (Convert.ToInt16(val1) != Convert.ToInt16(val2)) return true;
								break;

							case TypeCode.Int32:
								if (Convert.ToInt32(val1) != Convert.ToInt32(val2)) return true;
								break;

							case TypeCode.Int64:
								if (Convert.ToInt64(val1) != Convert.ToInt64(val2)) return true;
								break;

							case TypeCode.SByte:
								if (Convert.ToSByte(val1) != Convert.ToSByte(val2)) return true;
								break;

							case TypeCode.Single:
								if (Convert.ToSingle(val1) != Convert.ToSingle(val2)) return true;
								break;

							case TypeCode.String:
								if (Convert.ToString(val1).GetHashCode() != Convert.ToString(val2).GetHashCode()) return true;
								break;

							case TypeCode.UInt16:
								if (Convert.ToUInt16(val1) != Convert.ToUInt16(val2)) return true;
								break;

							case TypeCode.UInt32:
								if (Convert.ToUInt32(val1) != Convert.ToUInt32(val2)) return true;
								break;

							case TypeCode.UInt64:
								if (Convert.ToUInt64(val1) != Convert.ToUInt64(val2)) return true;
								break;

							default:
								return false;
						}
					}
				}
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Null gives the type's default, and a value already of the right type is returned
		/// unchanged. Arrays of a wrong type give null. Booleans try a number first: "1" gives
		/// true, while "True" fails Convert.ToInt32 and falls back to Convert.ToBoolean. Any
		/// failure gives null.
		/// </summary>
		internal object ConvertToOrgType(object valueToConvert)
		{
			try
			{
				if (valueToConvert == null) return VariableManager.GetDefaultValue(DataType);

				// no convert - if correct type already
				if (IsOrgType(valueToConvert)) return valueToConvert;

				var toType = DataType; // get type code

				// we have here a dynamic array type -> cant convert
				if (IsArray) return null;

				switch (toType)
				{
					case TypeCode.Object: // we have structs = object[] if it was not an array !!
						return valueToConvert;

					case TypeCode.DateTime:
						return Convert.ToDateTime(valueToConvert);

					case TypeCode.String:
						return valueToConvert.ToString();

					case TypeCode.Boolean:
						try
						{
							return Convert.ToInt32(valueToConvert) != 0;
						}
						catch
						{
							return Convert.ToBoolean(valueToConvert);
						}

					case TypeCode.Empty:
					case TypeCode.DBNull:
						return null;
				}

				return Convert.ChangeType(valueToConvert, TypeCode);
			}
			catch (Exception)
			{
			}

			return null;
		}

		/// <summary>
		/// Both sides must be arrays. A string array is only accepted as string[] and replaces the
		/// stored array whole, leaving the flags untouched. Other types are delegated, and the
		/// flags are replaced with the per-item result.
		/// </summary>
		private bool ConvertToOrgTypeArray(TypeCode type, ref object objOrgArray, object valueToConvert, ref bool[] bChanged)
		{
			try
			{
				if (valueToConvert == null) return false;

				var toType = type; // get type code

				if (!(objOrgArray is Array)) return false;

				if (!(valueToConvert is Array))
				{
					return false;
				}

				if (toType == TypeCode.String)
				{
					if (valueToConvert is string[] arrOrgType)
					{
						objOrgArray = arrOrgType;
						return true;
					}

					return false;
				}

				objOrgArray = VariableTypeInfoExtensions.ConvertToOrgTypeArray(DataType, (Array)objOrgArray, (Array)valueToConvert, out var changed);
				bChanged = changed.ToArray();
				return true;
			}
			catch (Exception)
			{
			}

			return false;
		}

		/// <summary>
		/// Structs are object[] of equal length. Nested object[] recurse, nested typed arrays go
		/// through ConvertToOrgTypeArray, and simple items are converted to the type of the item
		/// they replace, so field types are kept. Any failure or exception returns false.
		/// </summary>
		private bool ConvertToOrgTypeStruct(ref object objOrgStruct, object valueToConvert)
		{
			try
			{
				if (!(objOrgStruct is Array) || !(valueToConvert is Array)) return false;

				var arralrObjOrgStruct = (object[])objOrgStruct;
				var arralrValueToConvert = (Array)valueToConvert;

				var cnt1 = arralrObjOrgStruct.Length;
				var cnt2 = arralrValueToConvert.Length;
				if (cnt1 != cnt2) return false; // not equal

				for (var i = 0; i < cnt1; i++)
				{
					var val2 = arralrValueToConvert.GetValue(i);

					if (arralrObjOrgStruct[i] is Array) // is array
					{
						if (!(val2 is Array)) return false;
						var type = arralrObjOrgStruct[i].GetType();
						if (type == typeof(object[])) // struct
						{
							if (!ConvertToOrgTypeStruct(ref arralrObjOrgStruct[i], val2))
							{
								return false;
							}
						}
						else // array
						{
							var bChanged = new bool[((Array)arralrObjOrgStruct[i]).Length];
							if (!ConvertToOrgTypeArray(Type.GetTypeCode(type), ref arralrObjOrgStruct[i], val2, ref bChanged))
							{
								return false;
							}
						}
					}
					else // simple type
					{
						arralrObjOrgStruct[i] = VariableTypeInfoExtensions.ChangeToDataType(Type.GetTypeCode(arralrObjOrgStruct[i].GetType()), val2);
					}
				}
			}
			catch
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// Converts obj2 to the type of obj1 before comparing. Example: int 5 and long 5 are equal.
		/// Int16 and SByte are compared as double. Unlisted types, such as Decimal, and failed
		/// conversions give false, so they count as changed.
		/// </summary>
		private bool ValuesAreEqual(object obj1, object obj2)
		{
			if (obj1 == null) return obj2 == null;
			if (obj2 == null) return false;

			try
			{
				var type1 = Type.GetTypeCode(obj1.GetType());
				var type2 = Type.GetTypeCode(obj2.GetType());

				switch (type1)
				{
					case TypeCode.Boolean:
						return (bool)obj1 == Convert.ToBoolean(obj2);
					case TypeCode.Byte:
						return Convert.ToByte(obj1) ==
						       Convert.ToByte(obj2);
					case TypeCode.Char:
						return (char)obj1 == Convert.ToChar(obj2);
					case TypeCode.DateTime:
						return (DateTime)obj1 == Convert.ToDateTime(obj2);
					case TypeCode.Double:
						return (double)obj1 == Convert.ToDouble(obj2);
					case TypeCode.Empty:
						return type2 == TypeCode.Empty;
					case TypeCode.Int16:
						return Convert.ToDouble(obj1) == Convert.ToDouble(obj2);
					case TypeCode.Int32:
						return (int)obj1 == Convert.ToInt32(obj2);
					case TypeCode.Int64:
						return Convert.ToInt64(obj1) == Convert.ToInt64(obj2);
					case TypeCode.SByte:
						return Convert.ToDouble(obj1) == Convert.ToDouble(obj2);
					case TypeCode.Single:
						return (float)obj1 == Convert.ToSingle(obj2);
					case TypeCode.String:
						return (string)obj1 == Convert.ToString(obj2);
					case TypeCode.UInt16:
						return (ushort)obj1 == Convert.ToUInt16(obj2);
					case TypeCode.UInt32:
						return (uint)obj1 == Convert.ToUInt32(obj2);
					case TypeCode.UInt64:
						return (ulong)obj1 == Convert.ToUInt64(obj2);
				}
			}
			catch (Exception)
			{
			}

			return false;
		}

		/// <summary>
		/// Only swaps the metadata; the stored value and the limit observers are not rebuilt.
		/// </summary>
		internal void UpdateInfo(RemVariableInfo info)
		{
			this.info = info;
		}

		#endregion

		#region Sub Types

		/// <summary>
		/// Keeps the latest value of a limit variable, for GetItemMinValue and GetItemMaxValue to
		/// read.
		/// </summary>
		private class VariableValueObserver : IVariableValueChangeObserver
		{
			public string VariableFullName { get; }

			public bool IsAttached { get; set; }

			public object Value { get; private set; }

			public VariableValueObserver(string variableName, object initValue)
			{
				VariableFullName = variableName;
				Value = initValue;
			}

			public void Update(RemVariableValueChange valueChange)
			{
				// Unlike Variable.Update, a missing value is stored as null rather than ignored.
				Value = valueChange?.Value;
			}
		}

		#endregion
	}
}
