/*
 * Shows an About dialog with the designer's version and a set of hyperlinks to local documents and
 * web pages. The constructor sets the UI culture from the registry first, then builds the XAML,
 * then points the links at the installed documents, and then reads the version. When a link is
 * followed, a missing local file produces an error box; any other target is handed to
 * Process.Start.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using EASY.UI.WpfTools.Helper;
using IDE.Extensibility.About;
using Microsoft.Win32;
using Task = System.Threading.Tasks.Task;


namespace EASY.UI.PackageImplementation.AboutDialog
{
    /// <summary>
    /// Interaction logic for CustomAboutDialog.xaml
    /// </summary>
    public partial class CustomAboutDialog : AboutDialogUserControlBase
    {
        /// <summary>
        /// Defaults to an empty string until the constructor assigns the value read from the
        /// registry.
        /// </summary>
        public static readonly DependencyProperty EASYUIDesignerVersionProperty = DependencyProperty.Register("EASYUIDesignerVersion", typeof(string), typeof(CustomAboutDialog), new FrameworkPropertyMetadata(""));

        public string EASYUIDesignerVersion
        {
            get { return (string)GetValue(EASYUIDesignerVersionProperty); }
            set { SetValue(EASYUIDesignerVersionProperty, value); }
        }

        public CustomAboutDialog()
        {
            // Runs before InitializeComponent so that resource strings read while the XAML loads,
            // and afterwards, resolve against the chosen UI culture.
            SetCultureFromEASYUIDesignerLcid();
            InitializeComponent();
            // Must follow InitializeComponent, because the named hyperlinks are null until the
            // XAML has been loaded.
            SetLocalizedNavigateUri();
            EASYUIDesignerVersion = RegistryHelper.CheckEASYUIDesignerVersion();
        }

        private void SetCultureFromEASYUIDesignerLcid() 
        {
            int? lcid = RegistryHelper.GetEASYUIDesignerLcid();
            // With no stored LCID, the thread keeps its current UI culture.
            if (lcid != null) 
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo((int)lcid);
            }
        }

        private void SetLocalizedNavigateUri()
        {
            TrySetNavigateUri(SoftwareLicenseTermsLink, GetFullPathFromResource(Properties.Resources.About_SoftwareLicenseTermsPath));
            TrySetNavigateUri(PrivacyNoticeLink, GetFullPathFromResource(Properties.Resources.About_PrivacyNoticePath));
            TrySetNavigateUri(OpenSourceNoticeLink, GetFullPathFromResource(Properties.Resources.About_OpenSourceNoticePath));
            TrySetNavigateUri(ImprintLink, GetFullPathFromResource(Properties.Resources.About_ImprintPath));
            // Unlike the four document links above, these use the Uri constructor, which throws on
            // a malformed value instead of leaving the link unchanged.
            CyberSecurityLink.NavigateUri = new Uri(Properties.Resources.About_CyberSecurityLink);
            CertLink.NavigateUri = new Uri(Properties.Resources.About_CERTLink);
        }

        private string GetFullPathFromResource(string resourceValue)
        {
            // For example, an install path C:\App and resource docs\terms.pdf give
            // C:\App\docs\terms.pdf; a null or empty install path returns the resource value as
            // is.
            string torrerelInstallationPath = RegistryHelper.GetTorrerelInstallationPath();
            if (!String.IsNullOrEmpty(torrerelInstallationPath))
            {
                return Path.Combine(torrerelInstallationPath, resourceValue);
            }
            return resourceValue;
        }

        private void TrySetNavigateUri(Hyperlink hyperlink, string uriString)
        {
            // Relative or malformed strings fail here, so the NavigateUri set in the XAML stays in
            // place.
            if (Uri.TryCreate(uriString, UriKind.Absolute, out Uri localPath))
            {
                hyperlink.NavigateUri = localPath;
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Hyperlink_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            (sender as Hyperlink).NavigateUri = new Uri("https://www.vendor.example/documents/licensing_contractual_conditions_software.pdf");
        }


        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Only file URIs get an existence check; web URIs go straight to Process.Start.
            if (e.Uri.IsFile && !File.Exists(e.Uri.LocalPath))
            {
                MessageBox.Show($"{Properties.Resources.About_ErrorFileNotFoundText}:\n{e.Uri.LocalPath}", Properties.Resources.About_ErrorFileNotFoundTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            }

            // Marks the navigation handled so that the event is not routed any further.
            e.Handled = true;
        }
    }
}
