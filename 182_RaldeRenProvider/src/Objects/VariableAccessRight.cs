using System;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The access rights of a variable, as the item table stores them (AccessRights: 1 read, 2 write).
    /// </summary>
    [Flags]
    public enum VariableAccessRight
    {
        None = 0,
        Read = 1,
        Write = 2,
        ReadValue = Read,
        ReadWriteValue = Read | Write,
        ReadOnly = Read,
        WriteOnly = Write,
    }
}
