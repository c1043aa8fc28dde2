/*
 * Holds the column names for user editor tables as string constants nested in Columns, used as
 * UserConsts.Columns.Name and so on. Each value is the same text as its constant's name.
 */
using System;

using MelveLor.Development.Services;
using MelveLor.PDB;

namespace RaldeRen.PDB.TORTABEX.Systems.Security.Helper.User
{
    /// <summary>
    ///  Definition of UserConsts
    /// </summary>
    class UserConsts
    {
      

        internal class Columns
        {
            internal const String ID = "ID";
            internal const String Name = "Name";
            internal const String Checksum = "Checksum";
            internal const String Comment = "Comment";
            internal const String UserGroup = "UserGroup";
            internal const String FullName = "FullName";
            internal const String Password = "Password";
            internal const String UserState = "UserState";
            internal const String Code = "Code";
            internal const String PasswordCrypt = "PasswordCrypt";
            internal const String RemoteUserGroupMapping = "RemoteUserGroupMapping";
        }
    }
}
