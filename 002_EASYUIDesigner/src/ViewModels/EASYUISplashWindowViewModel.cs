/*
 * Drives application start-up through a splash window. WorkflowSequence runs the steps in a fixed
 * order: clean the temp folder, optionally initialize the system manager, check the license, check
 * packages, enforce a single instance, then either show the wizard (MainView) as a modal dialog or
 * start the IDE directly, as the settings choose. Progress text goes through the InstallingInfo
 * dependency property, and most steps block the UI thread with Refresh plus Thread.Sleep so each
 * text can show. When the wizard closes, WizardWindow_Closed reads MainViewModel.AppState and
 * WizardViewModel.IsCreateProject to decide whether to start the IDE, start a shortcut, shut down,
 * or keep running. The static language service and _isDemoModeAllowed are shared between the
 * license check and the wizard header logic.
 */
namespace EASY.UI.Designer.ViewModels
{
    #region

    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Input;

    using Catel.Services;

    using EASY.UI.Designer.Helper;
    using EASY.UI.WpfTools.Helper;
    using EASY.UI.Designer.Interfaces;
    using EASY.UI.Designer.Models;
    using EASY.UI.Designer.Views;
    using EASY.UI.Wizard.Content.Helper;
    using EASY.UI.Wizard.Content.ViewModels;
    using EASY.UI.Wizard.Content.Views;
    using EASY.UI.Wizard.ViewModels;

    using FAST.UI.LMH.Enums;
    using FAST.UI.Logging.Contracts;

    #endregion

    /// <summary>
    /// Both a DependencyObject and an INotifyPropertyChanged source. Only IsVisible and
    /// InstallingInfo also raise PropertyChanged, through their change callbacks, so bindings that
    /// rely on INotifyPropertyChanged see only those two.
    /// </summary>
    public class EASYUISplashWindowViewModel : DependencyObject, INotifyPropertyChanged, IEASYUISplashWindowViewModel
    {
        #region IsProjectCreate

        /// <summary>Register the IsProjectCreate dependency property.   </summary> 
        public static readonly DependencyProperty IsProjectCreateProperty =
            DependencyProperty.Register(nameof(IsProjectCreate), typeof(bool), typeof(EASYUISplashWindowViewModel),
                new FrameworkPropertyMetadata(false));

        /// <summary>Gets or sets the value of the IsProjectCreate property. This is a dependency property.</summary>
        public bool IsProjectCreate
        {
            // The cast holds because the property is registered as bool with a default of false.
            get => (bool)this.GetValue(IsProjectCreateProperty);

            set => this.SetValue(IsProjectCreateProperty, value);
        }



        #endregion // IsProjectCreate

        #region IsBusy

        /// <summary>Register the IsBusy dependency property.   </summary> 
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(EASYUISplashWindowViewModel),
                new FrameworkPropertyMetadata(false, OnIsBusyChanged));

        /// <summary>Gets or sets the value of the IsBusy property. This is a dependency property.</summary>
        public bool IsBusy
        {
            get => (bool)this.GetValue(IsBusyProperty);

            set => this.SetValue(IsBusyProperty, value);
        }

        /// <summary>
        /// Runs only when the value actually changes. It forwards to the virtual instance overload,
        /// so subclasses can react without touching registration.
        /// </summary>
        private static void OnIsBusyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = (EASYUISplashWindowViewModel)d;
            var oldIsBusy = (bool)e.OldValue;
            // Reads the property rather than e.NewValue. Inside a change callback both hold the
            // same value.
            var newIsBusy = target.IsBusy;
            target.OnIsBusyChanged(oldIsBusy, newIsBusy);
        }

        /// <summary>
        /// Empty hook. IsBusy raises no PropertyChanged, so only dependency-property bindings see
        /// it change.
        /// </summary>
        protected virtual void OnIsBusyChanged(bool oldIsBusy, bool newIsBusy)
        {

        }

        #endregion // IsBusy

     

        #region EASYUIDesignerVersion

        /// <summary>Register the EASYUIDesignerVersion dependency property.   </summary> 
        public static readonly DependencyProperty EASYUIDesignerVersionProperty =
            DependencyProperty.Register(nameof(EASYUIDesignerVersion), typeof(string), typeof(EASYUISplashWindowViewModel),
                new FrameworkPropertyMetadata(""));

        /// <summary>Gets or sets the value of the EASYUIDesignerVersion property. This is a dependency property.</summary>
        public string EASYUIDesignerVersion
        {
            get => (string)this.GetValue(EASYUIDesignerVersionProperty);

            set => this.SetValue(EASYUIDesignerVersionProperty, value);
        }



        #endregion // EASYUIDesignerVersion

        #region IsCancelButtonVisible

        /// <summary>Register the IsCancelButtonVisible dependency property.   </summary> 
        public static readonly DependencyProperty IsCancelButtonVisibleProperty =
            DependencyProperty.Register(nameof(IsCancelButtonVisible), typeof(bool), typeof(EASYUISplashWindowViewModel),
                new FrameworkPropertyMetadata(false));

        /// <summary>Gets or sets the value of the IsCancelButtonVisible property. This is a dependency property.</summary>
        public bool IsCancelButtonVisible
        {
            get => (bool)this.GetValue(IsCancelButtonVisibleProperty);

            set => this.SetValue(IsCancelButtonVisibleProperty, value);
        }



        #endregion // IsCancelButtonVisible

        #region IsVisible

        /// <summary>Register the IsVisible dependency property.   </summary> 
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(EASYUISplashWindowViewModel),
                new FrameworkPropertyMetadata(false, OnIsVisibleChanged));

        /// <summary>Gets or sets the value of the IsVisible property. This is a dependency property.</summary>
        public bool IsVisible
        {
            get => (bool)this.GetValue(IsVisibleProperty);

            set => this.SetValue(IsVisibleProperty, value);
        }

        /// <summary>
        /// Same forwarding pattern as OnIsBusyChanged. It fires only on a real change, for example
        /// the false to true set in the constructor.
        /// </summary>
        private static void OnIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = (EASYUISplashWindowViewModel)d;
            var oldIsVisible = (bool)e.OldValue;
            var newIsVisible = target.IsVisible;
            target.OnIsVisibleChanged(oldIsVisible, newIsVisible);
        }

        protected virtual void OnIsVisibleChanged(bool oldIsVisible, bool newIsVisible)
        {
            // Passes the name explicitly, because CallerMemberName would give this method's own
            // name.
            NotifyPropertyChanged(nameof(IsVisible));
        }

        #endregion // IsVisible

     
        #region InstallingInfo

        /// <summary>Register the InstallingInfo dependency property.   </summary> 
        public static readonly DependencyProperty InstallingInfoProperty =
            DependencyProperty.Register(nameof(InstallingInfo), typeof(string), typeof(EASYUISplashWindowViewModel),
                new FrameworkPropertyMetadata("", OnInstallingInfoChanged));

        /// <summary>Gets or sets the value of the InstallingInfo property. This is a dependency property.</summary>
        public string InstallingInfo
        {
            get => (string)this.GetValue(InstallingInfoProperty);

            set => this.SetValue(InstallingInfoProperty, value);
        }

        /// <summary>
        /// Setting the same string twice does not invoke this callback, so PropertyChanged is not
        /// raised for repeated identical texts.
        /// </summary>
        private static void OnInstallingInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = (EASYUISplashWindowViewModel)d;
            var oldInstallingInfo = (string)e.OldValue;
            var newInstallingInfo = target.InstallingInfo;
            target.OnInstallingInfoChanged(oldInstallingInfo, newInstallingInfo);
        }

        protected virtual void OnInstallingInfoChanged(string oldInstallingInfo, string newInstallingInfo)
        {
            // Raises PropertyChanged so INotifyPropertyChanged listeners also get each new
            // progress text.
            NotifyPropertyChanged(nameof(InstallingInfo));
        }

        #endregion // InstallingInfo

        #region LicenseMessage

        /// <summary>Register the LicenseMessage dependency property.   </summary> 
        public static readonly DependencyProperty LicenseMessageProperty =
            DependencyProperty.Register(nameof(LicenseMessage), typeof(string), typeof(EASYUISplashWindowViewModel),
                new FrameworkPropertyMetadata(""));

        /// <summary>Gets or sets the value of the LicenseMessage property. This is a dependency property.</summary>
        public string LicenseMessage
        {
            get => (string)this.GetValue(LicenseMessageProperty);

            set => this.SetValue(LicenseMessageProperty, value);
        }

        #endregion

        private readonly ILogger _logger;
        /// <summary>
        /// Static, so every instance shares the service passed to the most recently constructed
        /// one. CheckLicense and SetMainViewHeaderText use it for the "Wizard_License" string.
        /// </summary>
        private static ILanguageService _languageService;
        private readonly IEASYUISplashWindowModel _EASYUISplashWindowModel;
        /// <summary>
        /// Overwritten by SetMainViewHeaderText on every wizard Loaded and Activated event, and
        /// null when the sender's DataContext is not a MainViewModel.
        /// </summary>
        public MainViewModel _mainViewModel;
        public MainView WizardWindow;
        /// <summary>
        /// Set to true only by CheckLicense, when no license is found and demo mode is allowed.
        /// SetMainViewHeaderText reads it to switch the wizard into demo mode.
        /// </summary>
        private bool _isDemoModeAllowed;
        /// <summary>
        /// File name of the shortcut that the Download branch of WizardWindow_Closed starts from
        /// the common application data folder.
        /// </summary>
        private const string SybeRenShortcut = "EASY.UI.Designer.lnk";

        /// <summary>
        /// Created once in the constructor. Its IsForceToTop flag is toggled by the workflow
        /// branches and by WizardWindow_Closing.
        /// </summary>
        public ClientStateManager ClientStateManager { get; }
         

        /// <summary>
        /// Must run before WorkflowSequence, because it creates ClientStateManager and hooks the
        /// Topmost callback that the later steps rely on.
        /// </summary>
        public EASYUISplashWindowViewModel(ILogger logger, ILanguageService languageService, IEASYUISplashWindowModel easyUISplashWindowModel)
        {
            this._logger = logger;
            this._logger?.Log("EASYUISplashWindowViewModel ctor before", LogType.Debug);

            _languageService = languageService;
            _EASYUISplashWindowModel = easyUISplashWindowModel;

            // Overrides Topmost metadata for the EASYUISplashWindow type with a default of false
            // and routes every change to this instance's OnTopMostChanged. WPF accepts only one
            // override per type, so a second construction of this class would throw here.
            EASYUISplashWindow.TopmostProperty.OverrideMetadata(typeof(EASYUISplashWindow), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None,
                OnTopMostChanged));

            // Sets the first progress text, then calls Refresh and blocks the thread for 300 ms
            // before the version lookup runs.
            this.InstallingInfo = Properties.Resources.InitializingEASYUIDesigner;
            Application.Current.MainWindow?.Refresh();
            System.Threading.Thread.Sleep(300); 
              
            // Prefixes the registry result with "V", so a result of "1.2" displays as "V1.2".
            this.EASYUIDesignerVersion = "V" + RegistryHelper.CheckEASYUIDesignerVersion();
            // The initial force-to-top state comes from the ForceToTop setting. Closing the wizard
            // later restores it from the same setting.
            this.ClientStateManager = new ClientStateManager { IsForceToTop = Properties.Settings.Default.ForceToTop };
             
            this.IsBusy = true;
            // Changing from the default false triggers OnIsVisibleChanged and so raises
            // PropertyChanged for IsVisible.
            this.IsVisible = true;
             
            this._logger?.Log("EASYUISplashWindowViewModel ctor after", LogType.Debug);
                
        }

        /// <summary>
        /// Runs the start-up steps in order. Each early return leaves the remaining steps undone,
        /// and in the wizard branch the call blocks until the modal wizard closes.
        /// </summary>
        public void WorkflowSequence()
        {
            this._logger?.Log(" WorkflowSequence", LogType.Debug);
          
            // The temp folder is deleted here and again in WizardWindow_Closed. The model's return
            // value is only written to the log.
            this._logger?.Log($"DeleteProgramDataTempFolder : {_EASYUISplashWindowModel.DeleteProgramDataTempFolder()}", LogType.Debug);
            // Resets the static flag before any wizard can run, so a stale value from earlier in
            // the process is not used.
            WizardViewModel.IsProjectCreated = false;
            // Must come before CheckPackageManager, which only runs when InitSystemManager is
            // enabled as well.
            this.InitSystemManager();
            // CheckLicense returns true only after it has already called Shutdown. Shutdown does
            // not stop this method, so the return is what ends the sequence.
            if (this.CheckLicense()) return;

            CheckPackageManager();
              
            if (Properties.Settings.Default.SingleInstance)
            {
                this._logger?.Log(" WorkflowSequence - SingleInstance CheckIfRunning", LogType.Debug);
             
                // With SingleInstance set, the sequence stops here when CheckIfRunning reports
                // another running instance.
                if (WindowsHelper.CheckIfRunning()) return;
            }

            InstallingInfo = Properties.Resources.InitializingEASYUIDesigner;
            Application.Current.MainWindow?.Refresh();
            System.Threading.Thread.Sleep(1000);

            this.InstallingInfo = Properties.Resources.StartingWizard;
            Application.Current.MainWindow?.Refresh();

            if (Properties.Settings.Default.ShowWizard)
            {
                this._logger?.Log(" WorkflowSequence - ShowWizard", LogType.Debug);
              
                // Check single instance
                if (WindowsHelper.AnotherInstanceExists(Properties.Settings.Default.SingleInstance))
                {
                    this.InstallingInfo = Properties.Resources.ClosingIDE;
                    Application.Current.MainWindow?.Refresh();
                    return;
                }
              
                this._logger?.Log(" WorkflowSequence - HandleParameter", LogType.Debug);
           

                // Applies the command-line arguments before the wizard window is created.
                WindowHandleHelper.HandleParameter(App.Args);
                this._logger?.Log(" Instantiation WizardView", LogType.Debug);
               
                // Hides the splash window so that only the modal wizard is visible.
                // WizardWindow_Closed makes it visible again.
                Application.Current?.MainWindow?.Hide();
                this.IsVisible = false;
                this.WizardWindow = new MainView();
                // Handlers must be attached before ShowDialog. The window's Closed event, and with
                // it the main decision logic in WizardWindow_Closed, is raised before ShowDialog
                // returns.
                this.WizardWindow.ContentRendered += this.WizardWindow_ContentRendered;
                this.WizardWindow.Closed += this.WizardWindow_Closed;
                this.WizardWindow.Closing += this.WizardWindow_Closing;
                this.WizardWindow.Loaded += this.WizardWindow_Loaded;
                this.WizardWindow.Activated += this.WizardWindow_Activated;

               
                // Stays true until WizardWindow_ContentRendered clears it once the wizard has
                // drawn its content.
                this.IsBusy = true;
                this._logger?.Log(" Show Wizard", LogType.Debug);
                // Any exception from ShowDialog is logged and swallowed, and WorkflowSequence then
                // returns normally.
                try
                {
                    this.WizardWindow.ShowDialog();
                }
                catch (Exception e)
                {
                    
                    this._logger?.Log(" Show Wizard Error: " + e.Message, LogType.Error);
                }
               
            }
            else // Wizard not Visible
            {
                // Without the wizard, this setting decides whether the process ends after starting
                // the IDE or stays open with the splash window.
                if (Properties.Settings.Default.CloseProjectConfiguratorAfterStartingIDE)
                {
                    // Shows the splash on top with a wait cursor, starts the IDE with an empty
                    // argument, waits 2 seconds and shuts down.
                    Mouse.OverrideCursor = Cursors.Wait; 
                    this.ClientStateManager.IsForceToTop = true;
                    this.InstallingInfo = Properties.Resources.StartingIDE;
                    Application.Current.MainWindow?.Refresh();
                    IsVisible = true;
                    Application.Current.MainWindow?.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Visible);
                    Application.Current.MainWindow?.SetCurrentValue(Window.ShowActivatedProperty, true);
                    Application.Current.MainWindow?.Show();
                    _EASYUISplashWindowModel.StartIDE(""); // Start empty IDE
                    System.Threading.Thread.Sleep(2000);
                    this._logger?.Log(" Starting IDE - Shutdown Project Configurator ", LogType.Debug);
                   
                    Application.Current.Shutdown();
                }
                else // StayInConfigurator
                {
                    // The splash is hidden while the IDE starts, then shown again, and the
                    // application keeps running.
                    this.ClientStateManager.IsForceToTop = false;
                    this.InstallingInfo = Properties.Resources.StartingIDE;
                    Application.Current.MainWindow?.Refresh();
                    System.Threading.Thread.Sleep(500);
                    IsVisible = false;
                    Application.Current.MainWindow?.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Hidden);
                    this._logger?.Log(" StartIDE (empty) ", LogType.Debug);
                    _EASYUISplashWindowModel.StartIDE(""); // Start empty IDE
                    Application.Current.MainWindow?.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Visible);
                    Application.Current.MainWindow?.SetCurrentValue(Window.ShowActivatedProperty, true);
                    Application.Current.MainWindow?.Show();
                }
            }
        }

        /// <summary>
        /// Runs only when both UsePackageManager and InitSystemManager are set. When either is off,
        /// InstallingInfo is left unchanged.
        /// </summary>
        public void CheckPackageManager()
        {
            if (!Properties.Settings.Default.UsePackageManager || !Properties.Settings.Default.InitSystemManager) return;

            this._logger?.Log(" WorkflowSequence - UsePackageManager", LogType.Debug);
           
            // SetCurrentValue changes the value without replacing any binding on InstallingInfo,
            // and it still triggers the change callback.
            SetCurrentValue(InstallingInfoProperty, Properties.Resources.InstallingPackagesFull);
            Application.Current.MainWindow?.Refresh();
            System.Threading.Thread.Sleep(500);

            this._logger?.Log(" CheckPackageManager", LogType.Debug); 
            // The text returned by the model becomes the new progress text, replacing the
            // installing message shown just before.
            SetCurrentValue(InstallingInfoProperty, _EASYUISplashWindowModel.CheckPackageManager());
        }

        /// <summary>
        /// Does nothing unless the InitSystemManager setting is on.
        /// </summary>
        public void InitSystemManager()
        {
            if (!Properties.Settings.Default.InitSystemManager) return;

            this._logger?.Log(" WorkflowSequence - InitSystemManager", LogType.Debug);
          
            // Passes the folder of the assembly that holds EASYUISplashWindow, so a location of
            // C:\App\X.exe gives C:\App.
            var p = typeof(EASYUISplashWindow).Assembly.Location;
            var d = Path.GetDirectoryName(p);
            _EASYUISplashWindowModel.InitSystemManager(d);
        }

        /// <summary>
        /// Returns true only when it has shut the application down, and the caller must then stop.
        /// It returns false when the check is disabled, when the license is valid, or when demo
        /// mode is used.
        /// </summary>
        public bool CheckLicense()
        {
            if (!Properties.Settings.Default.CheckLicense) return false;
            this._logger?.Log(" WorkflowSequence - CheckLicense", LogType.Debug);
            SetCurrentValue(InstallingInfoProperty, Properties.Resources.CheckLicense);
            
            Application.Current.MainWindow?.Refresh();
            System.Threading.Thread.Sleep(300);
            // The model fills hasLicense through the out parameter and returns the message text,
            // which is stored first and may be replaced below.
            SetCurrentValue(LicenseMessageProperty, _EASYUISplashWindowModel.CheckLicense(out var hasLicense, _languageService));
            
            if (!hasLicense)
            {
                // No license and no demo mode: the user is told, then Shutdown is called and true
                // is returned so WorkflowSequence stops.
                if (!Properties.Settings.Default.IsDemoModeAllowed)
                {
                    MessageBox.Show(Properties.Resources.LicenseInformation, "EASY UI Designer - " + Properties.Resources.LicenseHeader, MessageBoxButton.OK, MessageBoxImage.Hand);
                    Application.Current.Shutdown();
                    return true;
                }

                // In demo mode the model's message is replaced by the localized "Wizard_License"
                // text. The flag set next also affects the wizard header.
                SetCurrentValue(LicenseMessageProperty, _languageService.GetString("Wizard_License"));
                this._isDemoModeAllowed = true;
            }
            else
            {
                // Static flag on MainViewModel, set only on the licensed path.
                MainViewModel.IsLicensed = true;
                if (Properties.Settings.Default.IsInternalTest)
                {
                    // When IsInternalTest is set, its description replaces the model's license
                    // message.
                    SetCurrentValue(LicenseMessageProperty, Properties.Settings.Default.InternalTestDescription);
                }
            }

            return false;
        }

        #region Window Events

        /// <summary>
        /// Raised while ShowDialog in WorkflowSequence is still on the call stack. It decides what
        /// happens after the wizard, based on DialogResult, IsCreateProject and
        /// MainViewModel.AppState.
        /// </summary>
        private void WizardWindow_Closed(object sender, EventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            this._logger?.Log($"DeleteProgramDataTempFolder : {this._EASYUISplashWindowModel.DeleteProgramDataTempFolder()}", LogType.Debug);
          
            // Makes the splash visible again. The dispatcher call below is only queued, so the
            // main window's Visibility is set after this handler returns to the dispatcher.
            this.SetCurrentValue(IsVisibleProperty, true);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Application.Current.MainWindow?.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Visible);
            }), System.Windows.Threading.DispatcherPriority.Render);

            // Only the first window whose exact type is EASYUISplashWindow is shown and made
            // topmost, and the loop breaks after it.
            foreach (var window in Application.Current.Windows)
            {
                if (window.GetType() != typeof(EASYUISplashWindow)) continue;
                    ((Window)window).Visibility = Visibility.Visible;
                    ((Window)window).Show();
                    ((Window)window).BringIntoView();
                    ((Window)window).Topmost = true;
               
                break;
            }

            // Runs when DialogResult is false or null, or when the sender is not a MainView. A
            // wizard closed with DialogResult true skips these status texts.
            if (!(sender is MainView {DialogResult: true}))
            {
                // Not creating a project: the saving text, then the closing text, each stays for
                // 1.5 seconds of blocking sleep. The queued BeginInvoke copies run only after this
                // handler returns, in the order they were queued.
                if (WizardViewModel.IsCreateProject == false)
                {
                    ((EASYUISplashWindow)Application.Current.MainWindow)
                   ?.InstallingPackages
                    .SetCurrentValue(System.Windows.Controls.TextBlock.TextProperty, Properties.Resources.SavingProjectConfiguration);
                    ((EASYUISplashWindow)Application.Current.MainWindow)?.InstallingPackages.Refresh();
                    // Queued at Render priority, so this runs only after the handler has finished,
                    // including its sleeps.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ((EASYUISplashWindow)Application.Current.MainWindow)
                        ?.InstallingPackages
                        .SetCurrentValue(System.Windows.Controls.TextBlock.TextProperty, Properties.Resources.SavingProjectConfiguration);
                    }), System.Windows.Threading.DispatcherPriority.Render);
                    ((EASYUISplashWindow)Application.Current.MainWindow)
                   ?.InstallingPackages
                   .SetBinding(System.Windows.Controls.TextBlock.TextProperty, new System.Windows.Data.Binding(Properties.Resources.SavingProjectConfiguration));
                    // Blocks the UI thread so the saving text stays up before it is replaced.
                    System.Threading.Thread.Sleep(1500);
                    ((EASYUISplashWindow)Application.Current.MainWindow)
                    ?.InstallingPackages
                    .SetCurrentValue(System.Windows.Controls.TextBlock.TextProperty, Properties.Resources.ClosingIDE);
                    ((EASYUISplashWindow)Application.Current.MainWindow)?.Refresh();
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ((EASYUISplashWindow)Application.Current.MainWindow)
                        ?.InstallingPackages
                        .SetCurrentValue(System.Windows.Controls.TextBlock.TextProperty, Properties.Resources.ClosingIDE);
                    }), System.Windows.Threading.DispatcherPriority.Render);
                    ((EASYUISplashWindow)Application.Current.MainWindow)
                           ?.InstallingPackages
                           .SetBinding(System.Windows.Controls.TextBlock.TextProperty, Properties.Resources.ClosingIDE);
                    ((EASYUISplashWindow)Application.Current.MainWindow)
                        ?.InstallingPackages
                        .SetBinding(InstallingInfoProperty, new System.Windows.Data.Binding(Properties.Resources.ClosingIDE));
                    ((EASYUISplashWindow)Application.Current.MainWindow)?.Refresh(); 
                    // The second 1.5-second wait, so the closing text is shown before the switch
                    // below runs.
                    System.Threading.Thread.Sleep(1500);
                }
                else
                {
                    ((EASYUISplashWindow)Application.Current.MainWindow)
                    ?.InstallingPackages
                    .SetCurrentValue(System.Windows.Controls.TextBlock.TextProperty, Properties.Resources.CreatingProject);
                    ((EASYUISplashWindow)Application.Current.MainWindow)?.InstallingPackages.Refresh();
                    // Same queued repeat as above, for the project creation text.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ((EASYUISplashWindow)Application.Current.MainWindow)
                        ?.InstallingPackages
                        .SetCurrentValue(System.Windows.Controls.TextBlock.TextProperty, Properties.Resources.CreatingProject);
                    }), System.Windows.Threading.DispatcherPriority.Render);
                 
                    ((EASYUISplashWindow)Application.Current.MainWindow)
                   ?.InstallingPackages
                   .SetBinding(System.Windows.Controls.TextBlock.TextProperty, new System.Windows.Data.Binding(Properties.Resources.CreatingProject));
                }
            }

            // The wizard's final state picks the follow-up. Any value not listed reaches the
            // default branch and throws ArgumentOutOfRangeException from inside this event
            // handler.
            switch (MainViewModel.AppState)
            {
                case ApplicationStateEnum.Language:
                case ApplicationStateEnum.Project:
                case ApplicationStateEnum.Desktop:
                    // Only project creation starts the IDE here. Otherwise the case just breaks
                    // and the application keeps running with the splash visible.
                    if (WizardViewModel.IsCreateProject)
                    {
                        SetCurrentValue(InstallingInfoProperty, Properties.Resources.CreatingProject);
                        Application.Current.MainWindow?.Refresh();

                        this._logger?.Log(" StartIDE with project ", LogType.Debug);
                        // StartIDE with no argument, unlike the empty-string call in
                        // WorkflowSequence. If it returns false, nothing else happens and the
                        // application stays open.
                        if (_EASYUISplashWindowModel.StartIDE())
                        {
                            Mouse.OverrideCursor = Cursors.Wait;
                            SetCurrentValue(InstallingInfoProperty, Properties.Resources.StartingIDE);
                            Application.Current.MainWindow?.Refresh();
                            this.ClientStateManager.IsForceToTop = true; 
                            if (Application.Current.MainWindow != null)
                            {
                                Application.Current.MainWindow.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Visible);
                                Application.Current.MainWindow.SetCurrentValue(Window.ShowActivatedProperty, true);
                                Application.Current.MainWindow.Show(); 
                            }
                            // Keeps the splash on screen for 6 seconds while the IDE starts, then
                            // shuts this application down.
                            System.Threading.Thread.Sleep(6000);
                            this._logger?.Log(" Starting IDE - Shutdown Project Configurator ", LogType.Debug);
                            
                            Application.Current.Shutdown();
                        }
                    }
                 
                    break;
                case ApplicationStateEnum.Download:
                    // Only when no project is being created. Otherwise the case breaks without any
                    // action.
                    if (WizardViewModel.IsCreateProject == false)
                    { 
                        Mouse.OverrideCursor = Cursors.Wait; 
                        this.ClientStateManager.IsForceToTop = true; 
                        SetCurrentValue(InstallingInfoProperty, Properties.Resources.StartingIDE);
                        Application.Current.MainWindow?.Refresh();
                        if (Application.Current.MainWindow != null)
                        {
                            Application.Current.MainWindow.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Visible);
                            Application.Current.MainWindow.SetCurrentValue(Window.ShowActivatedProperty, true);
                            Application.Current.MainWindow.Show();
                        }

                        ((EASYUISplashWindow)Application.Current.MainWindow)
                        ?.InstallingPackages
                        .SetCurrentValue(System.Windows.Controls.TextBlock.TextProperty, Properties.Resources.StartingIDE);
                        ((EASYUISplashWindow)Application.Current.MainWindow)?.InstallingPackages.Refresh();
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            ((EASYUISplashWindow)Application.Current.MainWindow)
                            ?.InstallingPackages
                            .SetCurrentValue(System.Windows.Controls.TextBlock.TextProperty, Properties.Resources.StartingIDE);
                        }), System.Windows.Threading.DispatcherPriority.Render);

                        ((EASYUISplashWindow)Application.Current.MainWindow)
                       ?.InstallingPackages
                       .SetBinding(System.Windows.Controls.TextBlock.TextProperty, new System.Windows.Data.Binding(Properties.Resources.StartingIDE));

                        // A short wait so the starting text can show before the process is
                        // launched.
                        System.Threading.Thread.Sleep(500);
                       


                        var process = new Process();
                        // The path is the common application data folder plus fixed subfolders and
                        // the SybeRenShortcut file name. On .NET Framework, ProcessStartInfo uses
                        // the shell by default, which is what lets a .lnk file be started.
                        var startInfo = 
                            new ProcessStartInfo
                            {
                                FileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                           Path.DirectorySeparatorChar + @"Lanrovel" + Path.DirectorySeparatorChar + @"EASYUIDesigner" + Path.DirectorySeparatorChar +
                                           @"Data" + Path.DirectorySeparatorChar + SybeRenShortcut
                            }; 

                        // Start is called without a check on its result, and the process object is
                        // not kept.
                        process.StartInfo = startInfo;
                        process.Start();

                       
                        // Unlike the earlier loop, this one does not break, so every window whose
                        // ToString matches the given name is shown and made topmost.
                        foreach (var window in Application.Current.Windows)
                        {
                            if (window.ToString() != "EASY.UI.Designer.EASYUISplashWindow") continue;
                            ((Window)window).Visibility = Visibility.Visible;
                            ((Window)window).Show();
                            ((Window)window).BringIntoView();
                            ((Window)window).Topmost = true;
                        }

                        // Keeps the splash up for 6 seconds after the shortcut starts, then ends
                        // the application.
                        System.Threading.Thread.Sleep(6000);
                        this._logger?.Log(" Starting IDE - Shutdown Project Configurator ", LogType.Debug);
                        
                        Application.Current.Shutdown();
                    }
                    
                    break;
                case ApplicationStateEnum.Close:
                case ApplicationStateEnum.CloseWithoutQuestion:
                    // Both close states end the application only when this setting is on.
                    // Otherwise the splash stays open.
                    if (Properties.Settings.Default.CloseProjectConfiguratorAfterStartingIDE)
                    {
                        Mouse.OverrideCursor = Cursors.Arrow;
                        this.ClientStateManager.IsForceToTop = false;
                       
                        SetCurrentValue(IsVisibleProperty, false);
                        this._logger?.Log(" Shutdown Project Configurator ", LogType.Debug);
                     
                        Application.Current.Shutdown();
                    }
                    
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
          
        }
        
        /// <summary>
        /// Sets the wizard header as soon as the window has loaded and puts the wizard start text
        /// on the splash.
        /// </summary>
        private void WizardWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.SetMainViewHeaderText(sender);
            SetCurrentValue(InstallingInfoProperty, Properties.Resources.StartingWizard);
            // The same Refresh extension used elsewhere, called in static form.
            ExtensionMethods.Refresh(Application.Current.MainWindow);
            this._logger?.Log(" Project Configurator loaded", LogType.Debug);
           
        }

        /// <summary>
        /// Closing runs before Closed, so IsForceToTop is reset to the ForceToTop setting before
        /// Closed may change it again.
        /// </summary>
        private void WizardWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.ClientStateManager.IsForceToTop = Properties.Settings.Default.ForceToTop;
            // Queued, so the splash becomes visible only after the wizard's close sequence has
            // returned to the dispatcher.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ((EASYUISplashWindow)Application.Current.MainWindow)
                    ?.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Visible);
            }), System.Windows.Threading.DispatcherPriority.Render);
            // Marks the splash busy again. Nothing later in the shown code clears it.
            SetCurrentValue(IsBusyProperty, true);
        }

        private void WizardWindow_ContentRendered(object sender, EventArgs e)
        {
            // Clears the busy state that WorkflowSequence set just before ShowDialog.
            SetCurrentValue(IsBusyProperty, false);
        }

        private void WizardWindow_Activated(object sender, EventArgs e)
        {
            // Applies the header again on each activation, so it holds even if the DataContext was
            // set after Loaded.
            this.SetMainViewHeaderText(sender);
        }

        #endregion

        /// <summary>
        /// Does nothing when the sender is not a MainView or its DataContext is not a
        /// MainViewModel.
        /// </summary>
        private void SetMainViewHeaderText(object sender)
        {
            this._mainViewModel = ((sender as MainView)?.DataContext as MainViewModel);
            if (this._mainViewModel == null) return;
            // IsDemoModeDeactivator is the inverse of the demo flag from CheckLicense, so it is
            // true when licensed or when the license check was skipped.
            this._mainViewModel.IsDemoModeDeactivator = !this._isDemoModeAllowed;
            if (this._mainViewModel.IsDemoModeDeactivator == false)
            {
                // In demo mode the header reads "EASY UI DESIGNER (" plus the localized
                // "Wizard_License" text plus ") - ". When licensed, the header is left as it was.
                this._mainViewModel.HeaderText = "EASY UI DESIGNER (" + _languageService.GetString("Wizard_License") + ") - " ;
            }
        }

        /// <summary>
        /// Raised whenever Topmost changes on any EASYUISplashWindow, through the metadata override
        /// made in the constructor.
        /// </summary>
        public event EventHandler TopMostChanged;
        private void OnTopMostChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Refreshes the main window, then raises TopMostChanged with the changed splash window
            // as sender and empty event args.
            Application.Current.MainWindow.Refresh();
            this.TopMostChanged?.Invoke((EASYUISplashWindow)d, EventArgs.Empty);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name, and only if a handler is attached.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
 
    }
}
