// Stand-in for Catel.MVVM.ViewModelBase and Catel.Data.PropertyData (Catel, not served here): the
// registered-property store 008's wizard pages call.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Catel.Data
{
    /// <summary>
    /// A property registered on a view model type: its name, type and default value.
    /// </summary>
    public class PropertyData
    {
        public PropertyData(string name, Type type, object defaultValue)
        {
            Name = name;
            Type = type;
            DefaultValue = defaultValue;
        }

        public string Name { get; }
        public Type Type { get; }
        public object DefaultValue { get; }
    }
}

namespace Catel.MVVM
{
    using Catel.Data;

    /// <summary>
    /// Marks a view model property that holds the model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ModelAttribute : Attribute
    {
    }

    /// <summary>
    /// View model whose properties are registered once per type and stored per instance; setting a
    /// changed value raises PropertyChanged.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected static PropertyData RegisterProperty(string name, Type type, object defaultValue)
        {
            return new PropertyData(name, type, defaultValue);
        }

        protected T GetValue<T>(PropertyData property)
        {
            if (values.TryGetValue(property.Name, out object value))
                return (T)value;
            return property.DefaultValue == null ? default(T) : (T)property.DefaultValue;
        }

        protected void SetValue(PropertyData property, object value)
        {
            if (values.TryGetValue(property.Name, out object old) && Equals(old, value))
                return;

            values[property.Name] = value;
            RaisePropertyChanged(property.Name);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
