using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Base of the compare nodes and the UI options: raises PropertyChanged for a property.
    /// </summary>
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
