/*
 * Backs the license terms view: it decides whether the view is shown and offers commands that open
 * the legal documents. The contract, privacy and imprint commands open a configured URL when one
 * is set. Otherwise they pick a bundled PDF by UI culture, copy it into a fixed folder under local
 * application data and open the copy. The open-source license PDF always comes from the en-EN
 * folder. If there is nothing to show, the constructor logs an error and marks the terms accepted.
 */
namespace Lanrovel.Setup.Frame.Gui.Content.Terms;

using Lanrovel.Setup.Frame.Contracts;
using Lanrovel.Setup.Frame.Gui.Contracts;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Input;

public class TermsViewModel : BindableBase
{
    private readonly ISetupController controller;
    private readonly IDialogService dialogService;
    private readonly DelegateCommand showTermsCommand;
    private readonly DelegateCommand showFossCommand;
    private readonly DelegateCommand showPrivacyCommand;
    private readonly DelegateCommand showContractCommand;
    private readonly DelegateCommand showPublisherCommand;

    public TermsViewModel(ISetupController controller, IDialogService dialogService)
    {
        this.controller = controller;
        this.dialogService = dialogService;

        // Four commands are created here, each without a CanExecute delegate, so they are always
        // enabled.
        this.showFossCommand = new DelegateCommand(this.OnShowFoss);
        this.showPrivacyCommand = new DelegateCommand(this.OnShowPrivacy);
        this.showContractCommand = new DelegateCommand(this.OnShowContract);
        this.showPublisherCommand = new DelegateCommand(this.OnShowPublisher);

        // When neither a license URL nor license text exists, the error is logged and acceptance
        // is set so it is not left unset.
        if (this.ShowControl == false)
        {
            controller.Log(TextData.LogMissingLicenseTerms, LogLevelType.Error);

            controller.SetLicenseTermsAccepted(true);
        }
    }

    public bool ShowControl
    {
        // Needs a non-null controller and Messages; it is re-read on every access and raises no
        // change notification.
        get =>
            !string.IsNullOrEmpty(controller.Messages.LicenseAgreementUrl) ||
            !string.IsNullOrEmpty(controller.Messages.LicenseTerms);
    }

    public ICommand ShowFossCommand => this.showFossCommand;

    public ICommand ShowPrivacyCommand => this.showPrivacyCommand;

    public ICommand ShowContractCommand => this.showContractCommand;

    public ICommand ShowPublisherCommand => this.showPublisherCommand;

    /// <summary>
    /// Uses ContractsUrl, falling back to the bundled Contract.pdf.
    /// </summary>
    private void OnShowContract()
    {
        var pdfName = "Contract.pdf";
        string externalUrl = controller.Messages.ContractsUrl;

        this.ShowLegalTerms(pdfName, externalUrl);
    }

    /// <summary>
    /// Has no URL option and no culture fallback: only the en-EN copy is used, and if it is missing
    /// nothing happens.
    /// </summary>
    private void OnShowFoss()
    {
        var pdfName = "OpenSourceLicenses.pdf";

        var sourcePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "en-EN", pdfName);
        if (!File.Exists(sourcePath))
        {
            return;
        }

        // letzten Pfad für das kopierte Terms Dokument im Cache speichern
        string localPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Lanrovel",
            "LegalNotes");

        // CreateDirectory does nothing if the folder already exists.
        Directory.CreateDirectory(localPath);

        // kopiertes Dokument lokal speichern
        var fileInLocalPath = Path.Combine(localPath, pdfName);
        // Overwrite is on, so a copy from an earlier run is replaced.
        File.Copy(sourcePath, fileInLocalPath, true);

        // zuvor kopiertes Dokument öffnen
        Process.Start(fileInLocalPath);
    }

    /// <summary>
    /// Uses PrivacyLinkUrl, falling back to the bundled PrivacyPolicy.pdf.
    /// </summary>
    private void OnShowPrivacy()
    {
        var pdfName = "PrivacyPolicy.pdf";
        string externalUrl = controller.Messages.PrivacyLinkUrl;

        this.ShowLegalTerms(pdfName, externalUrl);
    }

    /// <summary>
    /// Uses ImprintUrl, falling back to the bundled Imprint.pdf.
    /// </summary>
    private void OnShowPublisher()
    {
        var pdfName = "Imprint.pdf";
        string externalUrl = controller.Messages.ImprintUrl;

        this.ShowLegalTerms(pdfName, externalUrl);
    }

    /// <summary>
    /// A non-empty URL always wins; the local PDF is searched for only when the URL is null or
    /// empty.
    /// </summary>
    private void ShowLegalTerms(string pdfName, string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            // externe Dokumente öffnen wenn eine URL zur Verfügung steht
            Process.Start(url);
        }
        else
        {
            var basePath = AppDomain.CurrentDomain.BaseDirectory;
            // Full culture name such as de-AT, used first in every fallback list.
            var currentCulture = CultureInfo.CurrentUICulture.Name;

            // Im Paket liegen mehrsprachige Ausgaben des Legal Notes Dokuments zur Auswahl vor.
            // Die erste zielsprachliche Ausgabe wird später geöffnet und
            // angezeigt.
            string[] cultureFallbacks;

            // beginnend mit der aktuellen Kultur (en-US, fr-FR...) und
            // dann bei Bedarf vom 2-stelligen ISO auf englische Ausgabe zurückfallen.
            switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower())
            {
                // For example, de-AT tries de-AT, then de-DE, then en-EN.
                case "de":
                    cultureFallbacks = [currentCulture, "de-DE", "en-EN"];
                    break;
                // For example, en-US tries en-US, then en-EN.
                case "en":
                    cultureFallbacks = [currentCulture, "en-EN"];
                    break;
                // For example, fr-FR tries fr-FR, then en-EN; this list has the same shape as the
                // English one.
                default:
                    {
                        // für alle-sonstigen die Englische Ausgabe öffnen.
                        cultureFallbacks = [currentCulture, "en-EN"];
                    }
                    break;
            }

            // existierende Ausgabe finden
            string sourcePath = null;
            // The order of the list matters: the first culture folder that contains the PDF is
            // used, and later ones are ignored.
            foreach (var i in cultureFallbacks)
            {
                var p = Path.Combine(basePath, i, pdfName);
                if (File.Exists(p))
                {
                    sourcePath = p;
                    break;
                }
            }

            // Ausgabe existiert leider nicht
            if (sourcePath == null)
            {
                // No edition was found in any folder, so nothing is opened and no message is
                // shown.
                return;
            }

            // letzten Pfad für das kopierte Terms Dokument im Cache speichern
            string localPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Lanrovel",
                "LegalNotes");

            // Same target folder as the open-source license copy, so all legal PDFs share it.
            Directory.CreateDirectory(localPath);

            // kopiertes Dokument lokal speichern
            var fileInLocalPath = Path.Combine(localPath, pdfName);
            // Overwrite is on, so a later call for the same PDF replaces the earlier copy, even if
            // it came from another culture folder.
            File.Copy(sourcePath, fileInLocalPath, true);

            // zuvor kopiertes Dokument öffnen
            Process.Start(fileInLocalPath);
        }
    }
}
