/*
 * Wraps another variable object under its own full name and variable handle. Every other property,
 * every method and the diagnostic change event are passed straight to the wrapped object. The
 * wrapper holds no value state of its own.
 */
namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    using System;

    using RaldeRen.ProjectFileModel;
    using RaldeRen.RemoteService;
    using RaldeRen.Runtime.Internals;
    using RaldeRen.RuntimeManagement.Diagnostics;

    internal class InternalVariableObject : IVariableObject
    {
        private readonly IVariableObject variableObject;

        #region constructor

        internal InternalVariableObject(IVariableObject variableObject, string name)
        {
            this.FullName = name;
            this.variableObject = variableObject;
        }

        #endregion

        #region public properties

        public string FullName { get; }

        /// <summary>
        /// The handle is stored here and is not passed to the wrapped object, so the wrapper and
        /// the object it wraps can carry different handles.
        /// </summary>
        public uint VariableHandle { get; set; }

        public RemDynamicValue Maximum => variableObject.Maximum;

        public RemDynamicValue Minimum => variableObject.Minimum;

        public TypeCode DataType => variableObject.DataType;

        public bool IsArray => variableObject.IsArray;

        #endregion

        #region public methods

        public void SetTracking(VariableValueTrackingFilters trackFilter)
        {
            variableObject.SetTracking(trackFilter);
        }

        public VariableAddressInfo AddressInfo => variableObject.AddressInfo;

        public TypeCode OriginalDataType => variableObject.OriginalDataType;

        public IVariableValueObject ValueInstance => variableObject.ValueInstance;

        public IVariableObjectInstance VariableInstance => variableObject.VariableInstance;

        public RemVariableValue GetInitialValue()
        {
            return variableObject.GetInitialValue();
        }

        public int[] GetFieldOffset()
        {
            return variableObject.GetFieldOffset();
        }

        public int[] GetFieldSize()
        {
            return variableObject.GetFieldSize();
        }

        public DiagnosticReadableValue GetDiagnosticReadableValue()
        {
            return variableObject.GetDiagnosticReadableValue();
        }

        /// <summary>
        /// Handlers are attached directly to the wrapped object's event, so the wrapped object
        /// raises them and this wrapper does not.
        /// </summary>
        event EventHandler<DiagnosticChangeEventArgs> IVariableObject.DiagnosticChange
        {
            add => variableObject.DiagnosticChange += value;
            remove => variableObject.DiagnosticChange -= value;
        }

        #endregion
    }
}
