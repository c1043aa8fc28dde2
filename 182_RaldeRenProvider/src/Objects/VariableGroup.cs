using RaldeRen.Settings;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Variable group of a project, as its system hands it out.
    /// </summary>
    public class VariableGroup
    {
        public string Name { get; set; }

        public string Activation { get; set; }

        public ActivationMode ActivationMode { get; set; }

        public int UpdateRate { get; set; }

        public bool AsyncRead { get; set; }

        public bool AsyncWrite { get; set; }
    }
}
