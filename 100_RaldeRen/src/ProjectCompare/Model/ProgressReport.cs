namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// One progress step: a text resource key and the progress value (0..1).
    /// </summary>
    public class ProgressReport
    {
        public ProgressReport(string message, double current)
        {
            this.Message = message;
            this.Current = current;
        }

        public string Message { get; }

        public double Current { get; }
    }
}
