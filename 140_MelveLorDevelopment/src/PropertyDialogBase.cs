using System.ComponentModel;
using System.Windows.Forms;

namespace MelveLor.Development
{
    /// <summary>
    /// Base of the studio's property pages: a UserControl that the property window shows as one
    /// tab. Its texts come from the text table named after the page's full type name in the page's
    /// assembly (CText); a text no table holds comes back as its name.
    /// </summary>
    public class PropertyDialogBase : UserControl, ISupportInitialize
    {
        public PropertyDialogBase()
        {
        }

        /// <summary>
        /// Help topic of the page, as the studio's F1 key opens it.
        /// </summary>
        [DefaultValue(null)]
        public string HelpPath { get; set; }

        public virtual string GetText(string name)
        {
            return CText.GetText(GetType().Assembly, GetType().FullName, name);
        }

        public virtual string GetText(string name, params object[] args)
        {
            return CText.GetTextParams(GetType().Assembly, GetType().FullName, name, args);
        }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }
}
