// Stand-in for PropertyTools.Observable (PropertyTools.Wpf, not served here): the members 073 calls.
using System.Collections.Generic;
using System.ComponentModel;

namespace PropertyTools
{
    /// <summary>
    /// Base class that raises PropertyChanged when a property set through SetValue changes.
    /// </summary>
    public abstract class Observable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetValue<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
