namespace MelveLor
{
    /// <summary>
    /// The framework a target device runs the runtime on.
    /// </summary>
    public enum FrameworkTypes
    {
        WinForms,
        WindowsCE
    }
}
