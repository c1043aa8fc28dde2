/*
 * Defines the parameter kinds a model item can expose. Each kind reports its ParameterType through
 * GetParameterType and shares name, index, comment, storability and a parent link from
 * ParameterBase. A parameter is placed in the hierarchy only through SetParent, which records the
 * parent together with the parent's property name. LocalizableName and FullFilePath return empty
 * strings until a parent is set. FixedContentParameter keeps its value behind a weak reference and
 * reloads it from file once it has been collected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime;

namespace RaldeRen.ProjectFileModel
{
    [DebuggerDisplay("{DebugDisplayText}")]
    public abstract class ParameterBase : IParameter, IHierarchicalItem<IHierarchicalItem>
    {
        protected abstract ParameterType GetParameterType();
        public ParameterBase()
        {
            // Comment starts as an empty string rather than null.
            Comment = string.Empty;
        }
        public string Name { get; set; }

        public int? Index { get; set; }

        public string Comment { get; set; }

        public bool Storable { get; set; }

        public IHierarchicalItem Parent { get; private set; }

        object IHierarchicalItem.Parent => Parent;

        public string PropertyName { get; private set; }

        /// <summary>
        /// Parent and property name are always set together. Before this call both are null.
        /// </summary>
        public void SetParent(IHierarchicalItem parent, string propertyName)
        {
            Parent = parent;
            PropertyName = propertyName;
        }

        public string GetName()
        {
            return Name;
        }
        public IEnumerable<IParameter> GetParameters()
        {
            return null;
        }

        public string LocalizableName
        {
            get
            {
                if (this.Parent == null)
                    return string.Empty;

                return this.GetSystemName() + ".Parameters." + Parent.PropertyName + this.GetFullName();
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string DebugDisplayText => this.GetType().Name + ": " + this.GetName();

        /// <summary>
        /// Evaluated on each read from the subclass override rather than stored.
        /// </summary>
        public ParameterType Type => GetParameterType();
    }

    public class LocalizableValueParameter : ParameterBase, ILocalizableValueParameter
    {
        public LocalizableValueParameter()
        {
        }
        public string ValueKey { get; set; }

        internal int ID { get; set; }

        protected override ParameterType GetParameterType()
        {
            return ParameterType.ILocalizableValueParameter;
        }
    }

    public class FixedValueParameter : ParameterBase, IFixedValueParameter
    {
        public FixedValueParameter()
        {
        }

        public object Value { get; set; }

        public string TypeName { get; set; }
        protected override ParameterType GetParameterType()
        {
            return RaldeRen.Runtime.ParameterType.IFixedValueParameter;
        }
    }
    /// <summary>
    /// Reports the same ParameterType as FixedValueParameter but loads its value from a content
    /// file instead of holding it directly.
    /// </summary>
    public class FixedContentParameter : ParameterBase, IFixedValueParameter
    {
        WeakReference data;

        protected override ParameterType GetParameterType()
        {
            return RaldeRen.Runtime.ParameterType.IFixedValueParameter;
        }

        /// <summary>
        /// The weak reference lets the garbage collector drop the value. The next read then reloads
        /// it with GetDataFromFile and wraps it again. A null result from the file is returned as
        /// is and is loaded again on every read.
        /// </summary>
        public object Value
        {
            get
            {
                object value = data?.Target;
                if (value == null)
                {
                    value = this.GetDataFromFile();
                    data = new WeakReference(value);
                }
                return value;
            }
            // The internal setter fills the cache without any file access. The value stays
            // collectable and is reloaded from file afterwards.
            internal set
            {
                data = new WeakReference(value);
            }
        }


        public string TypeName { get; set; }

        public string FileName { get; set; }

        public string FullFilePath
        {
            get
            {
                // Returns empty when no file name is set or no parent exists. GetProjectFile is
                // reached only once a parent is present.
                if (string.IsNullOrEmpty(FileName) || Parent == null)
                    return string.Empty;
                return Path.Combine(this.GetProjectFile().ContentDirectory, FileName);
            }
        }
    }

    /// <summary>
    /// Parameter bound to a variable through VariableName, with AvoidCache and UseUnitConversion
    /// stored as flags.
    /// </summary>
    public class VariableParameter : ParameterBase, IVariableParameter
    {

        protected override ParameterType GetParameterType()
        {
            return ParameterType.IVariableParameter;
        }
        public string VariableName { get; set; }

        public bool AvoidCache { get; set; }

        public bool UseUnitConversion { get; set; }
    }

    /// <summary>
    /// Like VariableParameter, but it also names a text group by TextGroupFullName.
    /// </summary>
    public class LocalizableEnumerationParameter : ParameterBase, ILocalizableEnumerationParameter
    {

        protected override ParameterType GetParameterType()
        {
            return ParameterType.ILocalizableEnumerationParameter;
        }

        public string VariableName { get; set; }

        public string TextGroupFullName { get; set; }

        public bool AvoidCache { get; set; }

        public bool UseUnitConversion { get; set; }


    }

    public class ObjectTextParameter : ParameterBase, IObjectTextParameter
    {

        protected override ParameterType GetParameterType()
        {
            return ParameterType.IObjectTextParameter;
        }

        public bool UseText { get; set; }

        public string HierarchicalKey { get; set; }

    }

    public class SystemTimeParameter : ParameterBase, ISystemTimeParameter
    {

        protected override ParameterType GetParameterType()
        {
            return ParameterType.ISystemTimeParameter;
        }

        public bool UTC { get; set; }

    }

    public class VariableTextParameter : ParameterBase, IVariableTextParameter
    {
        protected override ParameterType GetParameterType()
        {
            return ParameterType.IVariableTextParameter;
        }
        public string VariableName { get; set; }
    }

    public class LocalizableTextParameter : ParameterBase, ILocalizableTextParameter
    {

        protected override ParameterType GetParameterType()
        {
            return ParameterType.ILocalizableTextParameter;
        }

        public string LocalizableText { get; set; }

    }
}
