/*
 * Follows an integer switch variable that selects the active unit of a unit class. The chosen
 * unit's two reference points become a linear slope and offset, which are announced through
 * UnitChanged. InitializeAsync first applies the unit keyed "0" and then subscribes to the switch,
 * if one is named. Each later switch value is looked up by its invariant string form.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.Runtime.VariableServer
{
    public class UnitClassObject : ValueChangeCallbackHandler<int>
    {
        private const int DefaultSwitchState = 0;
        private readonly UnitClass unitClass;

        internal UnitClassObject(UnitClass unitClass, IVariableConnectionManager connectionManager) : base(connectionManager)
        {
            this.unitClass = unitClass;
        }


        public event EventHandler<UnitChangedEventArgs> UnitChanged;

        public Unit CurrentUnit { get; set; }

        public UnitClass Definition { get => this.unitClass; }

        public string Name => unitClass.Name;

        public double Offset { get; private set; }

        public double Slope { get; private set; }

        public override Task OnValueChangedAsync(VariableValueChange<int> e)
        {
            // Runs on the thread pool; the returned task ends after the UnitChanged handlers have
            // run. Int32.MaxValue and Int32.MinValue are treated like unknown keys and reset the
            // mapping to neutral.
            return Task.Run(() =>
            {
                if (e.Value < Int32.MaxValue && e.Value > Int32.MinValue && unitClass.Units.TryGetValue(e.Value.ToString(System.Globalization.CultureInfo.InvariantCulture), out var unit))
                {
                    this.HandleUnitChanged(unit);
                }
                else
                {
                    this.HandleUnitChanged(null);
                }
            });
        }

        private void HandleUnitChanged(Unit unit)
        {
            if (unit != null)
            {
                // The line runs through (X1,Y1) and (X2,Y2). For example, (0,32) and (100,212)
                // give Slope 1.8 and Offset 32, so 100 maps to 212.
                var run = unit.X2 - unit.X1;
                Slope = Math.Abs(run) < run / 10000.0 ? 1.0 : (unit.Y2 - unit.Y1) / run;
                Offset = unit.Y1 - Slope * unit.X1;
            }
            else
            {
                // No unit: the identity mapping is used.
                this.Offset = 0.0;
                this.Slope = 1.0;
            }

            this.CurrentUnit = unit;
            UnitChanged?.Invoke(this, new UnitChangedEventArgs { Offset = this.Offset, Slope = this.Slope });
        }

        public Task InitializeAsync()
        {
            this.HandleUnitChanged(unitClass.Units.Contains(DefaultSwitchState.ToString(System.Globalization.CultureInfo.InvariantCulture)) ? unitClass.Units[DefaultSwitchState.ToString(System.Globalization.CultureInfo.InvariantCulture)] : null);
            if (string.IsNullOrEmpty(unitClass.Switch))
            {
                return Task.CompletedTask;
            }

            return AddConnectionAsync(unitClass.Switch);
        }
    }

    public class UnitChangedEventArgs : EventArgs
    {
        public double Offset { get; set; }

        public double Slope { get; set; }
    }
}
