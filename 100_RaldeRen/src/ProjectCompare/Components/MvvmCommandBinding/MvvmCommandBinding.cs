using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;

namespace RaldeRen.ProjectCompare.Components.MvvmCommandBinding
{
    /// <summary>
    /// One item of FreezableMvvmCommandBindingCollection: a freezable, so that it takes the owner's
    /// inheritance context. It binds a routed command (Command) to a view model's command (Target):
    /// the collection set on an element through the attached CommandBindings property gives the
    /// element one command binding per item, which runs the target when the routed command (from a
    /// menu item or a key) reaches the element.
    /// </summary>
    public class MvvmCommandBinding : Freezable
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(MvvmCommandBinding));

        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(ICommand), typeof(MvvmCommandBinding));

        public static readonly DependencyProperty CommandBindingsProperty =
            DependencyProperty.RegisterAttached("CommandBindings", typeof(FreezableMvvmCommandBindingCollection), typeof(MvvmCommandBinding), new PropertyMetadata(null, OnCommandBindingsChanged));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public ICommand Target
        {
            get { return (ICommand)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        public static FreezableMvvmCommandBindingCollection GetCommandBindings(DependencyObject element)
        {
            return (FreezableMvvmCommandBindingCollection)element.GetValue(CommandBindingsProperty);
        }

        public static void SetCommandBindings(DependencyObject element, FreezableMvvmCommandBindingCollection value)
        {
            element.SetValue(CommandBindingsProperty, value);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new MvvmCommandBinding();
        }

        /// <summary>
        /// The target is read when the command runs, so a binding resolved later still counts.
        /// </summary>
        private static void OnCommandBindingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            var bindings = (FreezableMvvmCommandBindingCollection)e.NewValue;
            void Add(IEnumerable items)
            {
                foreach (MvvmCommandBinding binding in items)
                {
                    element.CommandBindings.Add(new CommandBinding(binding.Command,
                        (s, a) => binding.Target?.Execute(a.Parameter),
                        (s, a) => a.CanExecute = binding.Target?.CanExecute(a.Parameter) == true));
                }
            }

            Add(bindings);
            ((INotifyCollectionChanged)bindings).CollectionChanged += (s, a) => Add(a.NewItems ?? new object[0]);
        }
    }
}
