namespace Lanrovel.Engineering.OEMManagement
{
    /// <summary>
    /// A function switch of the OEM settings, added or removed by name.
    /// </summary>
    internal class Function
    {
        public Function(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsAdded { get; set; }

        public bool IsRemoved { get; set; }
    }
}
