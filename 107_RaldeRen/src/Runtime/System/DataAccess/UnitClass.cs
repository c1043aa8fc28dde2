/*
 * Converts values between the raw form read from or written to the server kernel and the
 * user-facing form, using a linear equation y = slope * x + offset plus decimal-point rounding.
 * The equation comes from the current unit, which is fetched by a switch id. For Variable classes
 * the id is the value of a switch variable; for Language classes it is the current language id.
 * InitializeAsync must run first: it loads the initial unit and subscribes to the events that
 * trigger RefreshUnitAsync. That method recomputes slope and offset and publishes a new
 * CurrentUnit, which CalculateValue and ReverseCalculateValue read on each call.
 */
#region

using System;
using System.Threading.Tasks;

using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.System.Diagnostics;
using RaldeRen.Runtime.System.Language;

#endregion

namespace RaldeRen.Runtime.System.DataAccess
{
    /// <summary>
    /// <Description>Represents data type transformation of <see cref="IVariable"/>.</Description>
    /// </summary>
    internal class UnitClass : IUnitClass, IDisposable
    {
        /// <summary>
        /// Set before any await in InitializeAsync, so a second call returns a completed task even
        /// while the first load is still running.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// Slope 1 and offset 0 make the transform an identity until a unit has been loaded, and
        /// again after a refresh finds no unit.
        /// </summary>
        private double slope = 1d;

        private double offset;

        private readonly RemUnitClass remUnitClass;

        /// <summary>
        /// Stays null until a unit is found; the calculation methods read its DecPoint.
        /// </summary>
        private Unit currentUnit;

        private readonly IServerRuntimeClient client;

        /// <summary>
        /// The variable whose raw value selects the unit; it is set only for Variable classes, and
        /// only when the variable manager finds it.
        /// </summary>
        private IVariable switchVar;

        /// <summary>
        /// <Description>Gets data access unit class name.</Description>
        /// <ReturnValue>Data access unit class name.</ReturnValue>
        /// </summary>
        public string Name => this.remUnitClass.Name;

        /// <summary>
        /// <Description>Gets the id of the unit class</Description>
        /// <ReturnValue>UnitClass id.</ReturnValue>
        /// </summary>
        public int Id => this.remUnitClass.ID;

        /// <summary>
        /// <Description>Gets the switch type of the unit class</Description>
        /// <ReturnValue>Type of the switch</ReturnValue>
        /// </summary>
        public RemUnitClassSwitchType SwitchType => this.remUnitClass.Type;

        /// <summary>
        /// <Description>Event on unit changed</Description>
        /// </summary>
        public event EventHandler<Unit> UnitChanged;

        /// <summary>
        /// <Description>Gets data access unit text in language defined on IDataAccess.</Description>
        /// <ReturnValue>Data access unit text.</ReturnValue>
        /// </summary>
        public Unit CurrentUnit
        {
            get => this.currentUnit;

            private set
            {
                // The event fires on every assignment, including null and a unit equal to the
                // previous one.
                this.currentUnit = value;
                this.UnitChanged?.Invoke(this, this.currentUnit);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitClass"/> class.
        /// </summary>
        /// <param name="remUnitClass">The remote unit class.</param>
        /// <param name="client">The server runtime client.</param>
        public UnitClass(RemUnitClass remUnitClass, IServerRuntimeClient client)
        {
            Guard.ThrowIfArgumentNull(nameof(remUnitClass), remUnitClass);

            Guard.ThrowIfArgumentNull(nameof(client), client);

            this.remUnitClass = remUnitClass;

            this.client = client;
        }

        /// <summary>
        ///  <Description>Initializes the unit class.</Description>
        /// </summary>
        public Task InitializeAsync()
        {
            if (!this.isInitialized)
            {
                this.isInitialized = true;

                // Switch types other than Variable and Language load no unit and fall through to
                // the completed task.
                switch (this.SwitchType)
                {
                    case RemUnitClassSwitchType.Variable:
                        return this.InitSwitchUnitAsync();

                    case RemUnitClassSwitchType.Language:
                        // The handler is subscribed before the first load, so a language change
                        // during that load also triggers a refresh.
                        this.client.LanguageChanging += this.HandleLanguageChangingAsync;
                        return this.ChangeUnitLcidAsync(this.client.LanguageManager.CurrentLcid);
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The handler is async void, so all exceptions are swallowed here; otherwise they would
        /// escape to the thread that raised the event.
        /// </summary>
        private async void HandleLanguageChangingAsync(object sender, int lcid)
        {
            try
            {
                await this.ChangeUnitLcidAsync(lcid).ConfigureAwait(false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// <Description>Calculates value as entered by user from value read from kernel.</Description>
        /// <Param name="normalizedValue">RawValue to be calculated.</Param>
        /// <Param name="dataType">Type code indicating how result should be rounded (to10^DecPoint).</Param>
        /// <ReturnValue>Calculated result.</ReturnValue>
        /// </summary>
        public object CalculateValue(object normalizedValue, TypeCode dataType)
        {
            // Each element is converted recursively, and the result is always a double[], even for
            // Single. Single elements are narrowed to float precision first and then stored as
            // double.
            if (normalizedValue is Array arr)
            {
                var result = new double[arr.Length];
                for (int i = 0; i < arr.Length; i++)
                {
                    var value = this.CalculateValue(arr.GetValue(i), dataType);
                    result[i] = (dataType == TypeCode.Single) ? Convert.ToSingle(value) : (double)value;
                }

                return result;
            }
            try
            {
                if (normalizedValue == null)
                {
                    // A null value is treated as zero, so it still receives the offset. For
                    // example, with offset 5, null becomes 5.
                    normalizedValue = 0f;
                }

                var val = Convert.ToDouble(normalizedValue);

                // Example: with X1=0, Y1=0, X2=100, Y2=10, the slope is 0.1 and the offset is 0,
                // so a raw 50 becomes 5.
                val = (val * this.slope) + this.offset;

                val = (double)val.CalculateDecPointValue(this.currentUnit.DecPoint, CalculatedDirection.ReadFromKernel, dataType);

                if (dataType == TypeCode.Single)
                {
                    return Convert.ToSingle(val);
                }

                return val;
            }
            catch (Exception)
            {
                return (dataType == TypeCode.Single) ? 0f : 0d;
            }
        }

        /// <summary>
        /// <Description>Reverses calculated value as entered by user to raw value which should be written to kernel.</Description>
        /// <Param name="calculatedValue">Value to be reversed calculated.</Param>
        /// <Param name="dataType">Type code indicating how result should be rounded (to10^DecPoint).</Param>
        /// <ReturnValue>Reversed calculated result.</ReturnValue>
        /// </summary>
        public object ReverseCalculateValue(object calculatedValue, TypeCode dataType)
        {
            if (calculatedValue is Array arr)
            {
                var result = new double[arr.Length];
                for (int i = 0; i < arr.Length; i++)
                {
                    var value = this.ReverseCalculateValue(arr.GetValue(i), dataType);

                    result[i] = (dataType == TypeCode.Single) ? Convert.ToSingle(value) : (double)value;
                }

                return result;
            }
            try
            {
                if (calculatedValue == null)
                {
                    calculatedValue = 0f;
                }

                var val = Convert.ToDouble(calculatedValue);

                // This inverts the read equation. Continuing the example, a user value of 5
                // becomes (5 - 0) / 0.1 = 50 before rounding for the kernel.
                val = (val - this.offset) / this.slope;

                val = (double)val.CalculateDecPointValue(this.currentUnit.DecPoint, CalculatedDirection.SendToKernel, dataType);

                if (dataType == TypeCode.Single)
                {
                    return Convert.ToSingle(val);
                }

                return val;
            }
            catch (Exception)
            {
                return (dataType == TypeCode.Single) ? 0f : 0d;
            }
        }

        private Task<string> GetUnitTextAsync(string localizableText)
        {
            // Keys are resolved through the language manager as server application text; any other
            // string is used literally as the unit text.
            if (localizableText.IsLocalizableTextKey())
            {
                return this.client.LanguageManager.GetTextAsync(TextType.ServerApplication, localizableText);
            }

            return Task.FromResult(localizableText);
        }

        private Task ChangeUnitLcidAsync(int newLCID)
        {
            // The language id is passed as the switch id, and the language-change flag is set so
            // RefreshUnitAsync can skip Variable classes.
            return this.RefreshUnitAsync(newLCID, true);
        }

        private async Task InitSwitchUnitAsync()
        {
            if (this.SwitchType != RemUnitClassSwitchType.Variable)
            {
                return;
            }

            var v = await this.client.VariableManager.GetVariableAsync(this.remUnitClass.VariableName).ConfigureAwait(false);

            this.switchVar = v;

            if (this.switchVar != null)
            {
                // If the switch variable's own process unit class is this class, subscribing would
                // make the unit depend on itself. In that case the class is only traced and keeps
                // its identity transform.
                if (this.switchVar.ProcessUnitClass != null && this.switchVar.ProcessUnitClass.Name == this.Name)
                {
                    VariableManager.TraceSource.WriteLine(DebugTraceLevel.Info, VariableManagerDebugFlags.Unit, "CircularUnit, Class:{0}, Item:{1}", this.Name, "todo");
                }
                else
                {
                    // The Changed handler is subscribed before AttachAsync, so changes that arrive
                    // during attachment also trigger a refresh.
                    this.switchVar.Changed += this.HandleSwitchVariableChangedAsync;
                    await this.switchVar.AttachAsync(false).ConfigureAwait(false);

                    // The switch variable's raw value at attach time selects the initial unit. A
                    // non-integer value throws here and faults the initialization task.
                    await this.RefreshUnitAsync(Convert.ToInt32(this.switchVar.RawValue), false).ConfigureAwait(false);
                }
            }
            else
            {
                try
                {
                    var str = this.remUnitClass.VariableName;
                    // When no variable with this name exists, the name itself is read as a numeric
                    // switch id, and an empty name means id 0. A non-numeric name is only traced,
                    // which leaves the identity transform in place.
                    int lcid = (string.IsNullOrEmpty(str) ? 0 : Convert.ToInt32(str));
                    await this.RefreshUnitAsync(lcid, false).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    VariableManager.TraceSource.WriteLine(DebugTraceLevel.Info, VariableManagerDebugFlags.Unit, "DataAccess.UnitItemUnknown, Class:{0}, Item:{1}", this.Name, this.remUnitClass.VariableName);
                }
            }

            // This subscription runs on every path that gets here, including the circular case, so
            // language changes also reach Variable classes.
            this.client.LanguageChanging += this.HandleLanguageChangingAsync;
        }

        private async void HandleSwitchVariableChangedAsync(object sender, VariableChangedEventArgs e)
        {
            ServerRuntimeClient.TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Variable, "switch variable changed");
            try
            {
                // Updates with bad quality are ignored, so the current unit stays as it was.
                if (!e.Quality.IsGood)
                {
                    return;
                }

                var switchId = Convert.ToInt32(e.RawValue);
                await this.RefreshUnitAsync(switchId, false).ConfigureAwait(false);
            }
            catch (Exception)
            {
            }
        }

        private async Task RefreshUnitAsync(int switchId, bool triggeredByLanguageChange)
        {
            var remUnit = await this.client.VariableManager.GetUnitAsync(this.remUnitClass.ID, switchId).ConfigureAwait(false);

            // For Variable classes, a language change keeps the current unit unless the fetched
            // unit exists and its text is a localizable key.
            if (triggeredByLanguageChange && this.remUnitClass.Type == RemUnitClassSwitchType.Variable)
            {
                // do not update if we're in language change mode
                // and the unit was set from script (not from a localizable key)
                if (!(remUnit?.UnitText).IsLocalizableTextKey())
                {
                    return;
                }

                if (remUnit == null)
                {
                    return;
                }
            }

            if (remUnit != null)
            {
                // Slope and offset are updated before the text lookup awaits, so calculations can
                // use the new equation while CurrentUnit still holds the old unit.
                this.ComputeLinearEquationCoefficients(remUnit);

                var text = await this.GetUnitTextAsync(remUnit.UnitText).ConfigureAwait(false);

                this.CurrentUnit = new Unit
                {
                    Name = this.Name,
                    DecPoint = remUnit.DecimalPoint,
                    Offset = this.offset,
                    Slope = this.slope,
                    LocalizableText = remUnit.UnitText,
                    Text = text,
                    X1 = remUnit.X1,
                    Y1 = remUnit.Y1,
                    X2 = remUnit.X2,
                    Y2 = remUnit.Y2,
                };
            }
            else
            {
                // When no unit is found, the transform is reset to identity and CurrentUnit
                // becomes null. From then on the calculation methods return zero until a unit is
                // loaded.
                this.slope = 1d;
                this.offset = 0d;
                this.CurrentUnit = null;

                VariableManager.TraceSource.WriteLine(DebugTraceLevel.Info, VariableManagerDebugFlags.Unit, "DataAccess.NoUnitInClass", this.Name, switchId);
            }
        }

        private void ComputeLinearEquationCoefficients(RemUnit unit)
        {
            var dx = unit.X2 - unit.X1;
            // Equal X values would make the slope divide by zero, so the slope falls back to 1.
            // The offset then becomes Y1 - X1; for example, X1=X2=10 and Y1=15 give offset 5.
            if (dx == 0)
            {
                this.slope = 1d;
            }
            else
            {
                this.slope = (unit.Y2 - unit.Y1) / dx;
            }

            // The offset makes the line pass through (X1, Y1). For example, the points (0, 32) and
            // (100, 212) give slope 1.8 and offset 32.
            this.offset = unit.Y1 - (this.slope * unit.X1);
        }

        /// <summary>
        /// <Description>Returns a definitive string that represents this instance.</Description>
        /// <ReturnValue>A string that represents this instance.</ReturnValue>
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        public void Dispose()
        {
            // Only the language handler is detached, and only for Language classes.
            if (this.SwitchType == RemUnitClassSwitchType.Language)
            {
                this.client.LanguageChanging -= this.HandleLanguageChangingAsync;
            }
        }
    }
}
