/*
 * Handler delegate and outcome enum for deployment-finished notifications. The outcome is failure,
 * success or cancellation.
 */
namespace MelveLor.IDE.Project
{
    public delegate void DeployFinishedEventHandler(object sender, DeployFinishedEventArgs e);

    public enum DeployFinishedResult
    {
        NotSucceeded,
        Succeeded,
        Canceled
    }
}
