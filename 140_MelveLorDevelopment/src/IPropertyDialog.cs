namespace MelveLor.Development
{
    /// <summary>
    /// A property page the studio shows for a node or device.
    /// </summary>
    public interface IPropertyDialog
    {
        string Caption { get; }

        object DataSource { set; }

        void SaveData();
    }
}
