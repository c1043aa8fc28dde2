namespace RaldeRen.Settings
{
    /// <summary>
    /// How a variable group is activated: cyclic, asynchronous, or by an external variable.
    /// </summary>
    public enum ActivationMode
    {
        Cyclic,
        Asynchronous,
        ExternalActivate,
    }
}
