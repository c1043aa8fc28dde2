using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MelveLor.Development
{
    /// <summary>
    /// The studio's small edit dialogs used by property pages: choosing a picture file whose bytes
    /// a node stores, and turning such bytes back into an image.
    /// </summary>
    public static partial class CEditDialogs
    {
        private const string ImageFilter = "Images (*.bmp;*.gif;*.ico;*.jpg;*.png)|*.bmp;*.gif;*.ico;*.jpg;*.png|All files (*.*)|*.*";

        /// <summary>
        /// The bytes of a picture file the user chooses; null when cancelled.
        /// </summary>
        public static byte[] ShowSpecialByteArrayDialog()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = ImageFilter, CheckFileExists = true })
            {
                return dialog.ShowDialog() == DialogResult.OK ? File.ReadAllBytes(dialog.FileName) : null;
            }
        }

        /// <summary>
        /// A folder the user chooses, starting at the given one; null when cancelled.
        /// </summary>
        public static string ShowSelectFolderDialog(string selectedPath)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = selectedPath ?? string.Empty })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
            }
        }

        /// <summary>
        /// The image stored in the bytes; null for no bytes or bytes that hold no image.
        /// </summary>
        public static Image GetSpecialImageFromByteArray(byte[] byteArray)
        {
            if (byteArray == null || byteArray.Length == 0)
            {
                return null;
            }
            try
            {
                using (MemoryStream stream = new MemoryStream(byteArray))
                {
                    return new Bitmap(Image.FromStream(stream));
                }
            }
            catch (System.ArgumentException)
            {
                return null;
            }
        }
    }
}
