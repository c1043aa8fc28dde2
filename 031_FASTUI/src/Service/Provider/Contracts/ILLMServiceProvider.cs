/*
 * Contract for the LLM license service. It exposes the license manager view and read-only counts
 * of application credits and allowed web clients. Its license-manager operations return
 * LLM_ERROR_CODES, while its interface and check calls return plain int status values.
 */
using System;

using FAST.UI.LLM.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public interface ILLMServiceProvider
    {
        #region Methoden

        bool LLMChangedFunction(String xml);

        #endregion

        #region Properties

        ILLM LLMLicenseManager { get; set; }
        uint VisualizationApplicationCredits { get; }
        uint AllowedDefaultWebClients { get; }
        bool LLMServiceActive { get; set; }

        #region Events
        event EventHandler<LLMChangedEventArgs> LLMChanged;

        #endregion

        #endregion

        #region Methoden

        uint GetMaxNumberOfAllowedWebClients(uint customWebClients, object licValue);

        int GetMinNumberOfAllowedWebClients();

        void FreeHGlobalMemory();

        LLM.LLM_ERROR_CODES InitLicenseManager();

        LLM.LLM_ERROR_CODES GetInfoLicenseManager();

        LLM.LLM_ERROR_CODES RemoveLicenseKey();

        LLM.LLM_ERROR_CODES GetLicenseKey();

        /// <summary>
        /// SetLicenseKeyStructure takes the key as a uint and ReturnLicenseKey yields a uint, the
        /// same width as ILLMLicenseKey.LicenseKey.
        /// </summary>
        void SetLicenseKeyStructure(uint licenseKey);

        uint ReturnLicenseKey();

        LLM.LLM_ERROR_CODES GetTotalAppCreditInfo();

        bool CloseLicenseManager();

        int OpenInterface();

        int CloseInterface();

        int CheckConfiguredAC();

        int CheckMaxAC();

        int CheckInterfaceOpened();
        #endregion
    }
}
