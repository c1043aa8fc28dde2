using System.IO;
using System.Windows.Markup;

namespace Parser.Sample.SampleData
{
    /// <summary>
    /// Allows to read the sample data from a file.
    /// </summary>
    public class SampleDataSource
    {
        /// <summary>
        /// Data root
        /// </summary>
        private SampleAddresspace root;

        /// <summary>
        /// Gets data root
        /// </summary>
        public SampleAddresspace Root
        {
            // This stays null until ReadDataFromFile succeeds. StartParseProcess and ParseNode
            // dereference it without a check.
            get { return root; }
        }

        /// <summary>
        /// Reads the data from the specified file.
        /// </summary>
        /// <param name="path">The path to file from which the data should be read.</param>
        /// <returns><c>True</c> if read was succesfull; <c>false</c> otherwise.</returns>
        public bool ReadDataFromFile(string path)
        {
            // The cast throws if the XAML root is another type, and a missing file throws from
            // FileStream. Neither case returns false.
            bool success = false;

            // open the stream
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // load the object as sample addresspace element
                root = (SampleAddresspace)XamlReader.Load(stream);

                // check if it has been read successfully 
                if (root != null) success = true;
            }

            return success;
        }
    }
}
