using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using MelveLor.PDB.Helper;

namespace MelveLor.Sample.Brw
{
    /// <summary>
    /// Class to handle and show all resources
    /// </summary>
    public class TextResource : IDisposable
    {
        private Assembly _assembly;
        private ResourceManager _resourceManager;
        private string _fullResourceName;
        /// <summary>
        /// Defaults to the tool's UI culture, for example 1033. This number becomes the suffix of
        /// every resource key.
        /// </summary>
        private string _sLcid = RaldeRenInfoHelper.RaldeRenInfo.Culture.LCID.ToString();

        #region Constructor/Destructor

        /// <summary>
        /// The ResourceManager is created lazily on the first lookup, so constructing this object
        /// never touches resources.
        /// </summary>
        public TextResource(Assembly assembly, string fulltype)
        {
            _assembly = assembly;
            _fullResourceName = fulltype;
        }

        public void Dispose()
        {
            _assembly = null;
            _resourceManager = null;
        }
        /// <summary>
        /// Language
        /// </summary>
        public string LCID
        {
            get
            {
                return _sLcid;
            }
            set
            {
                _sLcid = value;
            }
        }
        #endregion

        /// <summary>
        /// Get Resource Text
        /// </summary>
        ///<param name="name">Resource Name</param>
        ///<returns>Resource Text, if not found "n/a"</returns>
        public string GetText(String name)
        {
            return GetResourceText(name);
        }

        /// <summary>
        /// Get Resource Text and insert parameter.
        /// </summary>
        ///<param name="name">Resource Name</param>
        ///<param name="args">Resource Parameter</param>
        ///<returns>Resource Text, if not found "n/a"</returns>
        public string GetTextParams(String name, params Object[] args)
        {
            return FormatText(GetResourceText(name), args);
        }

        /// <summary>
        /// Settings of captions for each control and all other resources for each window.
        /// </summary>
        ///<param name="control">Windows form</param>
        public void LoadTexts(Control control)
        {
            String resourceText;

            resourceText = GetText(control.Name);
            // A missing resource gives null and leaves the control's text unchanged.
            if (resourceText != null)
            {
                if (control.Tag != null)
                {
                    // A control whose Tag is "NO" keeps its design-time text, but its children are
                    // still processed.
                    if (!(string.Equals(control.Tag.ToString(), "NO")))
                        control.Text = resourceText;
                }
                else
                    control.Text = resourceText;
            }

            // Recurses into all child controls so a whole form is captioned in one call.
            foreach (Control resourceControl in control.Controls)
            {
                LoadTexts(resourceControl);
            }
        }

        private string GetResourceText(string name)
        {
            string text;
            if (_resourceManager == null)
                _resourceManager = new ResourceManager(_fullResourceName, _assembly);
            try
            {
                // The key is the name plus the LCID, for example "ShowLogfile.1033". A key that is
                // not found returns null and does not throw.
                text = _resourceManager.GetString(name + "." + _sLcid);
            }
            catch
            {
                // Lookup failures, such as a missing resource file, give "@name" so the missing
                // key is visible in the UI.
                text = "@" + name;
            }
            return text;
        }

        /// <summary>
        /// Format string with parameters
        /// </summary>
        ///<param name="Text">Text to format</param>
        ///<param name="args">Parameters to insert</param>
        ///<returns>formatted text</returns>
        /// <example>Shorter version of code:
        ///<code>
        ///path = string.Format(path,"Project",".xml");
        ///return path;
        ///</code>
        ///follows:
        ///<code>
        ///return(FormatText(path,"Projekt",".xml"));
        ///</code>
        ///</example>
        private string FormatText(String Text, params Object[] args)
        {
            string TmpText = Text;
            try
            {
                // Turns literal backslash-n escapes from resource text into real line breaks.
                TmpText = TmpText.Replace("\\n", "\n");
                TmpText = TmpText.Replace("\\", "\\");
                TmpText = TmpText.Replace("\\t", "\t");

                // Without arguments the text is not passed to String.Format, so literal braces
                // stay intact.
                if (args.GetLength(0) > 0)
                {
                    TmpText = String.Format(TmpText, args);
                }
            }
            catch (Exception)
            {
            }
            // Any formatting error is swallowed, and the text is returned as processed up to that
            // point.
            return TmpText;
        }
    }
}
