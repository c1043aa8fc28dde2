/*
 * Shows one project's details in a WPF user control, with ProjectInfo and ShowDetails as bindable
 * dependency properties and Side as a plain field. Setting Side recolours SideTextBlock from a
 * brush resource and raises PropertyChanged.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using RaldeRen.ProjectCompare.Model;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Controls
{
    /// <summary>
    /// Interaction logic for ProjectInfoControl.xaml
    /// </summary>
    public partial class ProjectInfoControl : UserControl, INotifyPropertyChanged
    {
        public ProjectInfoControl()
        {
            InitializeComponent();
        }
        #region members

        /// <summary>
        /// Defaults to null. WPF bindings call SetValue directly, so logic added to the ProjectInfo
        /// setter would not run for bound values.
        /// </summary>
        public static readonly DependencyProperty ProjectInfoProperty = DependencyProperty.Register("ProjectInfo", typeof(ProjectInfo), typeof(ProjectInfoControl), new PropertyMetadata(null));
        public static readonly DependencyProperty ShowDetailsProperty = DependencyProperty.Register("ShowDetails", typeof(bool), typeof(ProjectInfoControl), new PropertyMetadata(false));

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds the enum's default until Side is assigned, and no brush is set before then.
        /// </summary>
        Side side;

        #endregion members

        #region properties

        public Side Side
        {
            get { return side; }
            set
            {
                side = value;
                // Any value other than Left or Right keeps the current background.
                // SetResourceReference makes the brush follow later changes to the named resource.
                switch (side)
                {
                    case Side.Left:
                        SideTextBlock.SetResourceReference(TextBlock.BackgroundProperty, "CompareStateLeftOnlyBrush");
                        break;
                    case Side.Right:
                        SideTextBlock.SetResourceReference(TextBlock.BackgroundProperty, "CompareStateRightOnlyBrush");
                        break;
                }

                OnPropertyChanged();
            }
        }

        public ProjectInfo ProjectInfo
        {
            get { return ((ProjectInfo)GetValue(ProjectInfoProperty)); }
            set
            {
                SetValue(ProjectInfoProperty, value);
            }
        }

        public bool ShowDetails
        {
            get { return ((bool)GetValue(ShowDetailsProperty)); }
            set { SetValue(ShowDetailsProperty, value);  }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so the Side setter raises the
        /// event for "Side".
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion methods
    }
}
