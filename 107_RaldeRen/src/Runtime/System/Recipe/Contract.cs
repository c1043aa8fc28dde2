namespace RaldeRen.Runtime.System.Recipe
{
    /// <summary>
    /// Constants of the Recipe contract.
    /// </summary>
    public static class Contract
    {
    }
}
