/*
 * Presents one addressed part of another value object, such as a single bit or a section of bits,
 * as a variable object of its own. When the address names a bit or a bit section, the type,
 * limits, units and initial value are derived from the address info; otherwise they come from the
 * associated object. Diagnostic change handlers are collected locally. The object subscribes to
 * its source only while at least one handler is attached and forwards each change with itself as
 * sender.
 */
namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    using System;

    using RaldeRen.ProjectFileModel;
    using RaldeRen.RemoteService;
    using RaldeRen.Runtime.Internals;
    using RaldeRen.RuntimeManagement.Diagnostics;

    internal class TransientVariableObject : IVariableObject
    {
        private readonly object diagnosticChangeLock = new object();
        private RemDynamicValue maximum;
        private RemDynamicValue minimum;

        internal TransientVariableObject(IVariableValueObject associatedVariableObject, VariableAddressInfo variableAddressInfo)
        {
            this.ValueInstance = associatedVariableObject;

            this.AddressInfo = variableAddressInfo;
            // The full name comes from the address, so it names the addressed part rather than the
            // source.
            this.FullName = this.AddressInfo.FormattedName;
        }

        #region public properties

        public VariableAddressInfo AddressInfo { get; }

        // For patterns / contract readable value
        public string Comment => this.ValueInstance.Comment;

        /// <summary>
        /// Bit and bit-section views have no display unit.
        /// </summary>
        public string DisplayUnitName => this.AddressInfo.IsBitSectionType || this.AddressInfo.IsSingleBitType ? null : this.ValueInstance.DisplayUnitName;

        public string FullName { get; }

        // For patterns / contract readable value
        public RemDynamicValue Maximum
        {
            get
            {
                if (this.AddressInfo.IsBitSectionType)
                {
                    // The maximum is computed once and cached; for example a BitCount of 2 gives
                    // (1 << 2) - 1 = 3.
                    return this.maximum ??= new RemDynamicValue { Value = (1 << this.AddressInfo.BitCount) - 1 };
                }

                if (this.AddressInfo.IsSingleBitType)
                {
                    // The limits are cached in fields on first read, because for bit views they
                    // depend only on the fixed address. A single bit has a maximum of true, and
                    // both kinds of bit view have a minimum of false.
                    return this.maximum ??= new RemDynamicValue() { Value = true };
                }

                return this.ValueInstance.Maximum;
            }
        }

        public RemDynamicValue Minimum
        {
            get
            {
                if (this.AddressInfo.IsBitSectionType || this.AddressInfo.IsSingleBitType)
                {
                    return this.minimum ??= new RemDynamicValue() { Value = false };
                }

                return this.ValueInstance.Minimum;
            }
        }

        public IVariableValueObject ValueInstance { get; }

        public IVariableObjectInstance VariableInstance => this.ValueInstance.VariableInstance;

        public uint VariableHandle { get; set; }

        /// <summary>
        /// This is the source's own type, not the narrower type that DataType reports for bit
        /// views.
        /// </summary>
        public TypeCode OriginalDataType => this.ValueInstance.DataType;

        public TypeCode DataType
        {
            get
            {
                if (this.AddressInfo.IsBitSectionType)
                {
                    // A bit section gets the smallest unsigned type that fits its width: 5 bits
                    // give Byte, 12 give UInt16 and 20 give UInt32.
                    return this.AddressInfo.BitCount switch
                    {
                        <= 8 => TypeCode.Byte,
                        <= 16 => TypeCode.UInt16,
                        _ => TypeCode.UInt32
                    };
                }

                if (this.AddressInfo.IsSingleBitType)
                {
                    return TypeCode.Boolean;
                }

                return this.ValueInstance.DataType;
            }
        }

        /// <summary>
        /// A view of one addressed part is never an array.
        /// </summary>
        public bool IsArray => false;

        #endregion

        #region public methods

        public void SetTracking(VariableValueTrackingFilters trackFilter)
        {
            // Tracking is registered on the source's tracking handler together with this address;
            // nothing happens when there is no handler.
            this.ValueInstance?.TrackingHandler?.AddTrackType(trackFilter, this.AddressInfo);
        }

        public int[] GetFieldOffset()
        {
            // A transient view has no field layout.
            return null;
        }

        public int[] GetFieldSize()
        {
            return null;
        }

        public RemVariableValue GetInitialValue()
        {
            // The initial value is taken from the source's current value through the address. It
            // is reported as succeeded and of good quality, stamped with the current time.
            return new RemVariableValue()
            {
                ErrorCode = RemVariableValueErrorCode.Succeeded,
                Quality = (ushort)DataQuality.Good,
                Timestamp = FastDateTime.Now,
                VariableHandle = this.VariableHandle,
                Value = this.AddressInfo.GetValue(this.ValueInstance.Value)
            };
        }

        public RemUnitClass GetProcessUnitClass()
        {
            // Bit views carry no process unit class.
            if (this.AddressInfo.IsBitSectionType || this.AddressInfo.IsSingleBitType)
            {
                return null;
            }

            return this.ValueInstance.GetProcessUnitClass();
        }

        public virtual DiagnosticReadableValue GetDiagnosticReadableValue()
        {
            // Value is the source's discrete value for this address, while activity, unit, quality
            // and timestamp all come from the source itself.
            return new DiagnosticReadableValue()
            {
                Value = this.ValueInstance.GetDiscreteValue(this.AddressInfo),
                Active = this.ValueInstance.MustBeActive,
                CurrentProcessUnit = this.ValueInstance.CurrentProcessUnitText,
                QualityInfo = this.ValueInstance.Quality.ToString(),
                Timestamp = this.ValueInstance.Timestamp,
                VariableName = this.FullName
            };
        }

        event EventHandler<DiagnosticChangeEventArgs> IVariableObject.DiagnosticChange
        {
            add
            {
                // The wrapper subscribes to its source when the first handler is added and
                // unsubscribes when the last handler is removed.
                lock (this.diagnosticChangeLock)
                {
                    bool hadHandlers = this.DiagnosticChange != null;
                    this.DiagnosticChange += value;
                    if (!hadHandlers && this.DiagnosticChange != null)
                    {
                        this.ValueInstance.DiagnosticChange += this.OnDiagnosticChange;
                    }
                }
            }

            remove
            {
                lock (this.diagnosticChangeLock)
                {
                    bool hadHandlers = this.DiagnosticChange != null;
                    this.DiagnosticChange -= value;
                    if (hadHandlers && this.DiagnosticChange == null)
                    {
                        this.ValueInstance.DiagnosticChange -= this.OnDiagnosticChange;
                    }
                }
            }

        }

        /// <summary>
        /// Backing event for the explicit interface event; whether it is null shows whether the
        /// source is currently subscribed.
        /// </summary>
        private event EventHandler<DiagnosticChangeEventArgs> DiagnosticChange;

        private void OnDiagnosticChange(object sender, DiagnosticChangeEventArgs e)
        {
            // The handler list is read under the lock and invoked outside it, so handlers run
            // without holding the lock and a concurrent remove does not change this call.
            EventHandler<DiagnosticChangeEventArgs> temp;
            lock (this.diagnosticChangeLock)
            {
                temp = this.DiagnosticChange;
            }

            temp?.Invoke(this, e);
        }

        #endregion
    }
}
