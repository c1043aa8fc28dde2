/*
 * Parses the command-line arguments through ArgsParserHelper and calls ExecuteIn32BitExe only when
 * the helper's ErrorCode is 0. It returns any nonzero ErrorCode as the exit code, -1 if any
 * exception escapes, and 0 otherwise.
 */
using System;
using SybeRen.PDB.Global.Helper.DAOHelper32Bit;

namespace RaldeRen.DAO.Helper32Bit
{
    class Program
    {
        #region Methods

        static Int32 Main(String[] args)
        {
            var iReturn = -1;
            try
            {
                // With fewer than two arguments, or a null helper, nothing runs and the process
                // still exits with 0.
                if (args != null && args.Length > 1)
                {
                    var arghelper = ArgsParserHelper.GetArgsParserHelper(args);
                    if (arghelper != null)
                    {
                        switch (arghelper.ErrorCode)
                        {
                            case 0:
                                arghelper.ExecuteIn32BitExe();
                                break;
                            default:
                                return arghelper.ErrorCode;
                        }
                    }
                }
            }
            catch
            {
                return iReturn;
            }
            return 0;
        }

        #endregion
    }
}
