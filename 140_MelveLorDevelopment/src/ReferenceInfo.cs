namespace MelveLor.Development
{
    /// <summary>
    /// An assembly a device needs loaded into the runtime.
    /// </summary>
    public class ReferenceInfo
    {
        public ReferenceInfo(string assemblyFile)
        {
            AssemblyFile = assemblyFile;
        }

        public string AssemblyFile { get; }
    }
}
