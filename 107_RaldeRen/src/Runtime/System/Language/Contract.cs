namespace RaldeRen.Runtime.System.Language
{
    /// <summary>
    /// Constants of the Language contract.
    /// </summary>
    public static class Contract
    {
    }
}
