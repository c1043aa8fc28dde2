/*
 * Carries the outcome of a deployment to DeployFinishedEventHandler subscribers. The result is
 * given at construction and stays writable through Result.
 */
namespace MelveLor.IDE.Project
{
    using MelveLor.IDE.Common;

    public class DeployFinishedEventArgs
    {

        DeployFinishedResult result;

        public DeployFinishedEventArgs(DeployFinishedResult result)
        {
            this.result = result;
        }

        public DeployFinishedResult Result
        {
            get
            {
                return this.result;
            }
            set
            {
                this.result = value;
            }
        }
    }
}
