/*
 * Delegate that receives one flag reporting whether an operation succeeded.
 */
namespace MelveLor.DeviceManager
{
    public delegate void FinishedCallback(bool succeeded);
}
