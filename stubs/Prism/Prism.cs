// Stand-in for Prism (Prism.Core, not served): the MVVM base class, delegate commands and the event
// aggregator as far as the setup frame pages call them; written from their callers.
namespace Prism.Mvvm
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>Base class of view models that raise property change notifications.</summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            this.RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace Prism.Commands
{
    using System;
    using System.Windows.Input;

    /// <summary>A command that calls delegates.</summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            this.execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            this.canExecute = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => this.canExecute();

        public void Execute(object parameter) => this.execute();

        public void RaiseCanExecuteChanged() => this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}

namespace Prism.Events
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>On which thread a subscriber is called.</summary>
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    /// <summary>Base class of events of the aggregator.</summary>
    public abstract class EventBase
    {
    }

    /// <summary>An event with a payload.</summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> subscribers = new List<Action<TPayload>>();

        /// <summary>
        /// Subscribes <paramref name="action"/>; a UI thread subscriber is called through the
        /// synchronization context it subscribed on.
        /// </summary>
        public void Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            Action<TPayload> subscriber = action;
            SynchronizationContext context = SynchronizationContext.Current;
            if (threadOption == ThreadOption.UIThread && context != null)
            {
                subscriber = payload => context.Post(_ => action(payload), null);
            }
            else if (threadOption == ThreadOption.BackgroundThread)
            {
                subscriber = payload => ThreadPool.QueueUserWorkItem(_ => action(payload));
            }

            lock (this.subscribers)
            {
                this.subscribers.Add(subscriber);
            }
        }

        /// <summary>Calls every subscriber with <paramref name="payload"/>.</summary>
        public void Publish(TPayload payload)
        {
            List<Action<TPayload>> current;
            lock (this.subscribers)
            {
                current = new List<Action<TPayload>>(this.subscribers);
            }

            foreach (var subscriber in current)
            {
                subscriber(payload);
            }
        }
    }

    /// <summary>Hands out one instance of each event type; the setup frame hands one in.</summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>()
            where TEventType : EventBase, new();
    }
}
