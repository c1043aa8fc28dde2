/*
 * Shows a breadcrumb trail for a CompareBase inside the template's PART_NavBarStackPanel. Each
 * element returned by GetThisAndParents gets one button, with separators between the buttons, and
 * clicking a button passes that element to Command. The trail is rebuilt when the template is
 * applied or when CurrentCompareBase, NavButtonStyle or SeparatorDataTemplate changes. Command is
 * read only at click time, so changing it needs no rebuild.
 */
using RaldeRen.ProjectCompare.Extensions;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RaldeRen.ProjectCompare.Model;

namespace RaldeRen.ProjectCompare.Controls
{
	[TemplatePart(Name = "PART_NavBarStackPanel", Type = typeof(StackPanel))]
	public class BreadCrumb : Control
	{
		public static readonly DependencyProperty CommandProperty =
			DependencyProperty.Register("Command", typeof(ICommand), typeof(BreadCrumb), new PropertyMetadata(null));
		public static readonly DependencyProperty CurrentCompareBaseProperty =
			DependencyProperty.Register("CurrentCompareBase", typeof(CompareBase), typeof(BreadCrumb), new PropertyMetadata(null, OnCurrentCompareBasePropertyChanged));
		public static readonly DependencyProperty NavButtonStyleProperty =
			DependencyProperty.Register("NavButtonStyle", typeof(Style), typeof(BreadCrumb), new PropertyMetadata(null, OnUpdateIsNeeded));
		public static readonly DependencyProperty SeparatorDataTemplateProperty =
			DependencyProperty.Register("SeparatorDataTemplate", typeof(DataTemplate), typeof(BreadCrumb), new PropertyMetadata(null, OnUpdateIsNeeded));

		private static void OnCurrentCompareBasePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var bc = d as BreadCrumb;
			if (bc != null)
				bc.Update();
		}

		private static void OnUpdateIsNeeded(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var bc = d as BreadCrumb;
			if (bc != null)
				bc.Update();
		}

		#region Constructor

		public BreadCrumb()
		{
			// Selects the theme style keyed by this type, whose template is expected to supply
			// PART_NavBarStackPanel.
			DefaultStyleKey = typeof(BreadCrumb);
		}

		#endregion

		#region Properties

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		public CompareBase CurrentCompareBase
		{
			get { return (CompareBase)GetValue(CurrentCompareBaseProperty); }
			set { SetValue(CurrentCompareBaseProperty, value); }
		}

		public Style NavButtonStyle
		{
			get { return (Style)GetValue(NavButtonStyleProperty); }
			set { SetValue(NavButtonStyleProperty, value); }
		}

		public DataTemplate SeparatorDataTemplate
		{
			get { return (DataTemplate)GetValue(SeparatorDataTemplateProperty); }
			set { SetValue(SeparatorDataTemplateProperty, value); }
		}

		#endregion

		#region Override Methods

		public override void OnApplyTemplate()
		{
			// If the template lacks the part, or the part is not a StackPanel, the panel stays
			// null and Update does nothing.
			NavBarStackPanel = GetTemplateChild("PART_NavBarStackPanel") as StackPanel;
			Update();
		}

		#endregion

		#region Properties

		protected StackPanel NavBarStackPanel { get; private set; }

		#endregion

		#region Private Methods

		private void Update()
		{
			if (NavBarStackPanel == null)
				return;

			// The panel is cleared before the null check on CurrentCompareBase, so setting that
			// property to null empties the trail.
			NavBarStackPanel.Children.Clear();

			if (CurrentCompareBase == null)
				return;

			var compareBase = CurrentCompareBase.GetThisAndParents().ToList();
			bool isFirst = true;
			foreach (var elem in compareBase)
			{
				// A new separator is loaded from the template for each gap, because one UIElement
				// can have only one parent; three elements give two separators, and none comes
				// before the first.
				if (!isFirst)
					NavBarStackPanel.Children.Add(SeparatorDataTemplate.LoadContent() as UIElement);
				else
					isFirst = false;

				var navButton = new Button
				{
					Content = elem.Name,
					VerticalAlignment = VerticalAlignment.Center,
					Style = NavButtonStyle
				};

				// The foreach variable is fresh on each pass, so each handler executes Command
				// with its own element.
				navButton.Click += (s, o) =>
				{
					if (Command != null)
						Command.Execute(elem);
				};

				NavBarStackPanel.Children.Add(navButton);
			}
		}

		#endregion
	}
}
