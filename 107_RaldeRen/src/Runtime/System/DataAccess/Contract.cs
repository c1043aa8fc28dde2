namespace RaldeRen.Runtime.System.DataAccess
{
    /// <summary>
    /// Constants of the DataAccess contract.
    /// </summary>
    public static class Contract
    {
    }
}
