/*
 * Models parameters and their runtime values. The RemParameter subclasses name a value's source (a
 * fixed value, a variable, a localizable key or text, an enumeration, a variable's text or the
 * system time) and report their kind through OnGetType. The RemParameterValue subclasses hold one
 * value for such a parameter, with quality and timestamp: InitializeAsync fills it,
 * UpdateValueAsync rereads the source, RecalculateValueAsync relocalizes it and SetValueAsync
 * writes it directly. The fixed and localized subclasses fall back to the parameter's own value
 * and type name.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;

using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals;
using RaldeRen.NetCommands;
using RaldeRen.Runtime.FormatingText;

namespace RaldeRen.RemoteService
{

    public abstract class RemParameter : IParameter
    {
        /// <summary>
        /// Gets the parameter type for this parameter.
        /// </summary>
        /// <returns>The for this parameter type.</returns>
        protected abstract ParameterType OnGetType();

        [Order(101)]
        public string Name
        {
            get;
            set;
        }

        [Order(102)]
        public int? Index
        {
            get;
            set;
        }

        [Order(103)]
        public string Comment
        {
            get;
            set;
        }

        [Order(104)]
        public bool Storable
        {
            get;
            set;
        }

        [Order(105)]
        public string LocalizableName
        {
            get;
            set;
        }

        public ParameterType Type
        {
            get { return OnGetType(); }
        }

        /// <summary>
        /// Null on either side returns the other operand, so null + null is null. Only two
        /// fixed-value parameters can be added: when TryAddValueByType succeeds, its result is
        /// written into the left operand's Value and that same left instance is returned, so the
        /// left parameter changes in place. When it fails, an ArgumentOutOfRangeException is
        /// thrown.
        /// </summary>
        public static RemParameter operator +(RemParameter leftParameter, RemParameter rightParameter)
        {
            if (leftParameter == null)
                return rightParameter;

            if (rightParameter == null)
                return leftParameter;

            switch (leftParameter)
            {
                case RemFixedValueParameter leftFixedValueParameter when rightParameter is RemFixedValueParameter rightFixedValueParameter:
                    {
                        if (leftFixedValueParameter.Value.TryAddValueByType(rightFixedValueParameter.Value, out var result))
                        {
                            leftFixedValueParameter.Value = result;
                            return leftFixedValueParameter;
                        }

                        throw new ArgumentOutOfRangeException(nameof(leftParameter));
                    }

                // These six kinds throw ArgumentException naming both parameters. A fixed-value
                // left operand with a non-fixed right one fails the first case's condition,
                // matches none of these and reaches the final ArgumentOutOfRangeException, as does
                // any other subclass.
                case RemLocalizableEnumerationParameter _:
                case RemLocalizableTextParameter _:
                case RemLocalizableValueParameter _:
                case RemSystemTimeParameter _:
                case RemVariableParameter _:
                case RemVariableTextParameter _:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                        @"Arithmetic addition is not available on {0} ({1}) to parameter {2} ({3}) ",
                        leftParameter.Name, leftParameter.Type, rightParameter.Name, rightParameter.Type));
            }

            throw new ArgumentOutOfRangeException(nameof(leftParameter));
        }
    }

    public class RemLocalizableValueParameter : RemParameter, ILocalizableValueParameter
    {
        [Order(0)]
        public string ValueKey
        {
            get; set;
        }

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        /// <returns>The type of the parameter.</returns>
        protected override ParameterType OnGetType()
        {
            return ParameterType.ILocalizableValueParameter;
        }
    }

    public class RemFixedValueParameter : RemParameter, IFixedValueParameter
    {
        [Order(0)]
        public object Value
        {
            get; set;
        }

        [Order(1)]
        public string TypeName
        {
            get; set;
        }

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        /// <returns>The type of the parameter.</returns>
        protected override ParameterType OnGetType()
        {
            return ParameterType.IFixedValueParameter;
        }
    }

    public class RemVariableParameter : RemParameter, IVariableParameter
    {
        [Order(0)]
        public string VariableName
        {
            get; set;
        }

#pragma warning disable CS0618
        [Order(1)]
        public bool AvoidCache
        {
            get; set;
        }

        [Order(2)]
        public bool UseUnitConversion
        {
            get; set;
        }
#pragma warning restore CS0618

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        /// <returns>The type of the parameter.</returns>
        protected override ParameterType OnGetType()
        {
            return ParameterType.IVariableParameter;
        }
    }

    public class RemLocalizableEnumerationParameter : RemParameter, ILocalizableEnumerationParameter
    {
        [Order(0)]
        public string VariableName
        {
            get; set;
        }

        [Order(1)]
        public string TextGroupFullName
        {
            get; set;
        }

#pragma warning disable CS0618
        [Order(2)]
        public bool AvoidCache
        {
            get; set;
        }

        [Order(3)]
        public bool UseUnitConversion
        {
            get; set;
        }
#pragma warning restore CS0618

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        /// <returns>The type of the parameter.</returns>
        protected override ParameterType OnGetType()
        {
            return ParameterType.ILocalizableEnumerationParameter;
        }
    }

    public class RemSystemTimeParameter : RemParameter, ISystemTimeParameter
    {
        [Order(0)]
        public bool UTC
        {
            get; set;
        }

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        /// <returns>The type of the parameter.</returns>
        protected override ParameterType OnGetType()
        {
            return ParameterType.ISystemTimeParameter;
        }
    }

    public class RemVariableTextParameter : RemParameter, IVariableTextParameter
    {
        [Order(0)]
        public string VariableName
        {
            get; set;
        }

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        /// <returns>The type of the parameter.</returns>
        protected override ParameterType OnGetType()
        {
            return ParameterType.IVariableTextParameter;
        }
    }

    public class RemLocalizableTextParameter : RemParameter, ILocalizableTextParameter
    {
        [Order(0)]
        public string LocalizableText
        {
            get; set;
        }

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        /// <returns>The type of the parameter.</returns>
        protected override ParameterType OnGetType()
        {
            return ParameterType.ILocalizableTextParameter;
        }
    }

    /// <summary>
    /// Parameter is read and written only through the abstract hooks, so each subclass decides
    /// where it is kept. Name, LocalizableName and Storable read through Parameter and throw
    /// NullReferenceException while none is set.
    /// </summary>
    public abstract class RemParameterValue
    {
        protected abstract IParameter OnGetParameter();
        protected abstract void OnSetParameter(IParameter parameter);

        public string Name => Parameter.Name;

        public string LocalizableName => Parameter.LocalizableName;

        public bool Storable => Parameter.Storable;

        [Order(103)]
        public IParameter Parameter
        {
            get => OnGetParameter();
            set => OnSetParameter(value);
        }
    }

    public class RemValueParameterValue : RemParameterValue, IRemParameterValue, IRemValueParameterValue, IFormattable
    {
        /// <summary>
        /// Reads go through the virtual OnGetValue, so a subclass can supply a fallback when the
        /// field is null; writes always go straight to the field.
        /// </summary>
        [Order(0)]
        public object Value
        {
            get => OnGetValue();
            set => this.value = value;
        }

        protected virtual object OnGetValue()
        {
            return value;
        }

        [Order(1)]
        public DateTime Timestamp
        {
            get; set;
        }

        [Order(2)]
        public int Quality
        {
            get; set;
        }

        private object value = null;
        private IParameter remParamter = null;

        protected override IParameter OnGetParameter()
        {
            return remParamter;
        }

        protected override void OnSetParameter(IParameter parameter)
        {
            this.remParamter = parameter;
        }

        Task IRemParameterValue.InitializeAsync(ILocalizationValuesService objectService, int language, object value)
        {
            return OnInitializeAsync(objectService, language, value);
        }

        Task IRemParameterValue.RecalculateValueAsync(ILocalizationValuesService objectService, int language)
        {
            return OnRecalculateValueAsync(objectService, language);
        }

        /// <summary>
        /// A null service completes at once and leaves the value as it is. Only this entry point
        /// has the guard, so OnInitializeAsync reaching OnUpdateValueAsync for a variable parameter
        /// needs a non-null service.
        /// </summary>
        Task IRemParameterValue.UpdateValueAsync(ILocalizationValuesService objectService)
        {
            if (objectService == null)
            {
                return Task.CompletedTask;
            }

            return OnUpdateValueAsync(objectService);
        }

        Task IRemParameterValue.SetValueAsync(ILocalizationValuesService objectService, int lcid, object value, int quality, DateTime timestamp)
        {
            return OnSetParameterValueAsync(objectService, value, quality, timestamp);
        }

        /// <summary>
        /// Writes quality and timestamp before the value and returns a completed task; being
        /// virtual and Task-returning, overrides may do asynchronous work.
        /// </summary>
        public virtual Task OnSetParameterValueAsync(ILocalizationValuesService objectService, object value, int quality, DateTime timestamp)
        {
            Quality = quality;
            Timestamp = timestamp;
            Value = value;

            return Task.CompletedTask;
        }

        protected virtual async Task OnUpdateValueAsync(ILocalizationValuesService objectService)
        {
            // Type patterns never match null, so a value with no parameter falls to the default
            // and throws, as does any parameter kind other than system time and variable.
            switch (Parameter)
            {
                case ISystemTimeParameter systemTimeParameter:
                    // The value is UtcNow or local Now depending on the UTC flag, but the
                    // timestamp is always local Now.
                    await OnSetParameterValueAsync(objectService, systemTimeParameter.UTC ? FastDateTime.UtcNow : FastDateTime.Now, (ushort)DataQuality.Good, FastDateTime.Now)
                        .ConfigureAwait(false);
                    break;

                case IVariableParameter variableParameter:
                    var value = await objectService.GetVariableValueAsync(variableParameter.VariableName, variableParameter.AvoidCache)
                        .ConfigureAwait(false);

                    // A null read leaves Value untouched and only marks quality and time through
                    // SetConfigError.
                    if (value != null)
                    {
                        await OnSetParameterValueAsync(objectService, value.Value, value.Quality, value.Timestamp)
                            .ConfigureAwait(false);
                    }
                    else
                    {
                        SetConfigError();
                    }

                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected virtual Task OnRecalculateValueAsync(ILocalizationValuesService objectService, int language)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// With Value 5 and value null, 5 is kept. With value 7, 7 is written with Good quality and
        /// the current time. With both null, the source is read through OnUpdateValueAsync.
        /// language is unused in this class.
        /// </summary>
        protected virtual Task OnInitializeAsync(ILocalizationValuesService objectService, int language, object value)
        {
            if (Value != null && value == null)
            { // value exists already and should not change
                return Task.CompletedTask; // do not overwrite current value
            }

            if (value != null)
            { // deterministic value is presented
                return OnSetParameterValueAsync(objectService, value, (ushort)DataQuality.Good, FastDateTime.Now);
            }

            // use value source from parameter or update
            return OnUpdateValueAsync(objectService);
        }

        /// <summary>
        /// Only FormatException is caught, and its message becomes the returned text; any other
        /// exception propagates.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            try
            {
                return OnParameterToString(format, formatProvider);
            }
            catch (FormatException exc)
            {
                return exc.Message;
            }
        }

        protected virtual string OnParameterToString(string format, IFormatProvider formatProvider)
        {
            if (Value is DateTime dateTime)
            {
                if (ParameterValueFormatter.IsDateTimeParameterFormat(format))
                {
                    format = format.Substring(1);
                }

                return ParameterValueFormatter.FormatParameter(dateTime, format, formatProvider);
            }
            else
            {
                if (ParameterValueFormatter.IsDateTimeParameterFormat(format))
                {
                    // Value contains OA Date
                    return ParameterValueFormatter.FormatParameter(DateTime.FromOADate(Convert.ToDouble(Value, CultureInfo.InvariantCulture)), format.Substring(1), formatProvider);
                }
                else
                {
                    return ParameterValueFormatter.FormatParameter(Value, format, formatProvider);
                }
            }
        }

        /// <summary>
        /// Writes the fixed quality code 4 and the current local time; Value is left unchanged.
        /// </summary>
        public void SetConfigError()
        {
            this.Quality = 4;
            this.Timestamp = FastDateTime.Now;
        }
    }

    /// <summary>
    /// Fills itself from a fixed-value parameter without using the service, and falls back to that
    /// parameter's value and type name whenever its own are null.
    /// </summary>
    public class RemFixedValueParameterValue : RemValueParameterValue
    {
        private string typeName;

        [Order(0)]
        public string TypeName
        {
            get => typeName ?? (Parameter is IFixedValueParameter fixedValueParameter ? fixedValueParameter.TypeName : null);
            set => typeName = value;
        }

        /// <summary>
        /// Because of this fallback, Value reads non-null whenever the fixed parameter has a value,
        /// which shapes the null checks in the overrides below.
        /// </summary>
        protected override object OnGetValue()
        {
            object value = base.OnGetValue();
            if (value == null)
            {
                if (Parameter is IFixedValueParameter fixedValueParameter)
                {
                    value = fixedValueParameter.Value;
                }
            }
            return value;
        }

        /// <summary>
        /// Does nothing unless the parameter is a fixed-value one, and never calls the base logic.
        /// Given value 3, it sets Value 3 and TypeName to the runtime short name Int32. With value
        /// null and Value reading null, it copies the parameter's Value and TypeName. Either write
        /// sets Good quality and the current time.
        /// </summary>
        protected override Task OnInitializeAsync(ILocalizationValuesService objectService, int language, object value)
        {
            if (!(Parameter is IFixedValueParameter fixedValueParameter))
            {
                return Task.CompletedTask;
            }

            if ((Value == null) || (value != null))
            { // Initialyionzation is valid only if value is null or new value to initialize is given
                Value = value ?? fixedValueParameter.Value;
                TypeName = value?.GetType().Name ?? fixedValueParameter.TypeName;
                Timestamp = FastDateTime.Now;
                Quality = (ushort)DataQuality.Good;
            }
            return Task.CompletedTask;
        }

        protected override Task OnUpdateValueAsync(ILocalizationValuesService objectService)
        {
            // Value reads null here only when the field and the fixed parameter's value are both
            // null, so this branch stamps Good quality, the current time and the parameter's type
            // name while Value stays null. Other parameter kinds are ignored, not thrown on.
            if (Value == null)
            {
                if (Parameter is IFixedValueParameter fixedValueParameter)
                {

                    Quality = (ushort)DataQuality.Good;
                    Timestamp = FastDateTime.Now;
                    Value = fixedValueParameter.Value;
                    TypeName = fixedValueParameter.TypeName;
                }
            }

            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Gets its value from a localization lookup. A RemLocalizableValueParameter is not an
    /// IFixedValueParameter, so with one the inherited initialize and update steps do nothing and
    /// the inherited fallbacks yield null. The value arrives only through recalculation, and the
    /// Language property is never set by these methods.
    /// </summary>
    public class RemLocalizedValueParameterValue : RemFixedValueParameterValue
    {
        [Order(0)]
        public int Language
        {
            get; set;
        }

        /// <summary>
        /// Skips the lookup once Value reads non-null, so it fetches at most once until Value is
        /// cleared.
        /// </summary>
        public async Task InitializeParameterValueAsync(ILocalizationValuesService objectService, int language)
        {
            if (Value != null)
                return;

            await OnRecalculateValueAsync(objectService, language).ConfigureAwait(false);
        }

        protected override async Task OnRecalculateValueAsync(ILocalizationValuesService objectService, int language)
        {
            // Needs both a localizable-value parameter and a non-null service, or nothing changes.
            // The result, null included, replaces Value; Quality and Timestamp stay as they were.
            if (Parameter is ILocalizableValueParameter localizableValueParameter && objectService != null)
            {
                var value = await objectService.GetLocalizedValueAsync(language, localizableValueParameter.ValueKey)
                    .ConfigureAwait(false);

                Value = value;
            }
        }
    }



}
