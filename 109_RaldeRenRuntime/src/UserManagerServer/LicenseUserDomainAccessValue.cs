/*
 * Checks the user-domain-access license entry against whether the runtime needs an external user
 * manager. The current value comes from the delegate passed in. The license value is read as an
 * integer from the license file, and the two are compared to decide whether the setup is allowed.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.IniFile;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals.IniFile;
using RaldeRen.Runtime.Internals.License;

namespace RaldeRen.Runtime.UserManagerServer
{
   internal class LicenseUserDomainAccessValue : LicenseValueBase<bool>
   {
      private readonly Func<bool> needsExternalUserMgr;

      public LicenseUserDomainAccessValue(Func<bool> needsExternalUserMgr) : base(LicenseSection.UserManager, LicenseKey.UserDomainAccess, true)
      {
         this.needsExternalUserMgr = needsExternalUserMgr;
      }


      protected override bool OnCheckValue(bool currentValue, bool licenseValue)
      {
         // Fails only when the feature is needed and the license denies it: current true with
         // license false gives false, and every other pairing gives true.
         return licenseValue || !currentValue;
      }

      protected override bool OnGetCurrentValue()
      {
         return needsExternalUserMgr();
      }

      protected override Task<bool> OnValidateValue(JsonIniFileReader jsonIniFileReader, bool currentValue)
      {
         // Any nonzero integer grants access. If no integer can be read, the license value set
         // earlier stays in place.
         if (PropertyValue.TryGetIntValue(jsonIniFileReader, out var jsonValue))
         {
            SetLicenseValue(jsonValue != 0);
         }

         return Task.FromResult(OnCheckValue(currentValue, Value));
      }
   }
}
