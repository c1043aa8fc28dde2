namespace SampleDriver.SeeWaterDD
{
    /// <summary>
    /// Simulated sea water distillation device of the sample driver. The driver hands the same
    /// instance to its protocol factory; no item of the sample reads it yet.
    /// </summary>
    internal class DistillationDevice
    {
    }
}
