/*
 * Base document view that adds a file name, project path, selection tracking and dirty and close
 * events on top of AbstractViewContent. Its defaults report a writable, clean document, and Save
 * and Load do nothing until a subclass overrides them.
 */
using System;

namespace MelveLor.IDE.Gui
{
    public abstract class AbstractDocumentView : AbstractViewContent, IDocumentView
    {
        public string ProjectPath
        {
            get;
            set;
        }

        public string FileName { get; set; } = "";

        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsDirty
        {
            get { return false; }
        }

        public virtual bool SaveAlways
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Saves to the current FileName through the overridable Save(string). FileName starts as
        /// an empty string, so an unset name reaches the overload as "".
        /// </summary>
        public virtual void Save()
        {
            Save(FileName);
        }

        public virtual void Save(string fileName)
        {
        }

        public virtual void Load()
        {
        }

        /// <summary>
        /// Holds whichever of Selected or Deselected ran last and is read back through IsSelected.
        /// Overrides of those two methods must call the base version, or this flag stops changing.
        /// </summary>
        protected bool _isSelected;

        public virtual void Selected()
        {
            _isSelected = true;
        }

       public virtual void Deselected()
        {
            _isSelected = false;
        }

        /// <summary>
        /// Fired when the dirty flag of this document changes.
        /// </summary>
        public event EventHandler DirtyChanged;

       public bool IsSelected
       {
           get
           {
               return _isSelected;
           }
       }

        /// <summary>
        /// Subclasses call this when their IsDirty value changes. With no subscribers nothing is
        /// raised.
        /// </summary>
        protected virtual void OnDirtyChanged()
        {
            if (DirtyChanged != null)
            {
                DirtyChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler OnClosed;

        /// <summary>
        /// Public so that an owner can raise OnClosed from outside the view. With no subscribers it
        /// does nothing.
        /// </summary>
        public void FireOnClose()
        {
            if (OnClosed != null)
            {
                OnClosed(this, EventArgs.Empty);
            }
        }
    }
}
