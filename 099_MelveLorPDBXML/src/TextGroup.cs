/*
 * A tree node with a name, params and a full name, holding integer-keyed text plus named sets of
 * such text, and owning a collection of child nodes built around itself. The constructor rejects a
 * null name or params, while Parent stays null until code in the same assembly assigns it.
 * Assigning Name raises NameChanged so listeners can react, but changing Fullname raises nothing.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;

namespace MelveLor.PDB.XML
{
    internal class TextGroup
    {
        TextGroup _parent;
        string _name;
        string _params;
        string _fullname;
        TextGroupCollection _chidren;

        public event EventHandler NameChanged;

        Dictionary<int, string> _text = new Dictionary<int, string>();
        Dictionary<string, Dictionary<int, string>> _texts = new Dictionary<string, Dictionary<int, string>>();

        /// <summary>
        /// Only name and param are checked, so fullname may be null.
        /// </summary>
        public TextGroup(string name, string param, string fullname)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (param == null)
            {
                throw new ArgumentNullException("param");
            }

            // The child collection is created here with this node passed to it, so Children is
            // never null.
            _chidren = new TextGroupCollection(this);
            _name = name;
            _params = param;
            _fullname = fullname;
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        public TextGroup Parent
        {
            get { return _parent; }
            // A node whose parent is never assigned keeps a null Parent.
            internal set { _parent = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // The event fires even when the new value equals the old one, and this setter
                // performs no null check.
                _name = value;
                OnNameChanged();
            }
        }

        /// <summary>
        /// Gets the params.
        /// </summary>
        public string Params
        {
            get { return _params; }
        }

        /// <summary>
        /// Gets or sets the fullname.
        /// </summary>
        public string Fullname
        {
            get { return _fullname; }
            // Unlike Name, this setter raises no event.
            set { _fullname = value; }
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        public TextGroupCollection Children
        {
            get { return _chidren; }
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        public Dictionary<int, string> Text
        {
            // The live dictionary is returned, so callers' edits change this node's state
            // directly.
            get { return _text; }
        }

        /// <summary>
        /// Gets the texts.
        /// </summary>
        public Dictionary<string, Dictionary<int, string>> Texts
        {
            get { return _texts; }
        }

        /// <summary>
        /// The null check skips raising the event when no handler is attached, and derived classes
        /// may override this method.
        /// </summary>
        protected virtual void OnNameChanged()
        {
            if (NameChanged != null)
            {
                NameChanged(this, EventArgs.Empty);
            }
        }
    }
}
