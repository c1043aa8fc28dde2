namespace RaldeRen.Runtime.System.Alarm
{
    /// <summary>
    /// Constants of the Alarm contract.
    /// </summary>
    public static class Contract
    {
    }
}
