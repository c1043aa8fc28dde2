/*
 * Holds the single column-name constant, FlushFileBuffers, used by the trend configuration helper.
 */
namespace MelveLor.PDB.Access.Systems.Trend.Helper.Configuration
{
    internal class TrendConfigurationConsts
    {
        #region Columns

        internal class Columns
        {
            internal const string FlushFileBuffers = "FlushFileBuffers";
        }

        #endregion
    }
}
