using System;
using RaldeRen.Communication.Authorization;

namespace FAST.UI.Auth
{
    /// <summary>
    /// Authenticate returns a Guid token that GetUserRole maps to a panel role; Dispose is declared
    /// here because the interface does not derive from IDisposable.
    /// </summary>
    public interface IAuth
    {
        // Methoden für Auth-Plugin
        /// <summary>
        /// Diese Methode authorisiert einen User am CODESYS PLC
        /// </summary>
        /// <returns>Authorization TOKEN</returns>
        Guid Authenticate(string userName, string password, string domain);
        /// <summary>
        /// Diese Methode liefert die zum UserToken gehörige RaldeRen UserRole
        /// </summary>
        /// <returns>AuthorizationRoles</returns>
        AuthorizationRoles GetUserRole(Guid userToken);
        void Dispose();
    }
}
