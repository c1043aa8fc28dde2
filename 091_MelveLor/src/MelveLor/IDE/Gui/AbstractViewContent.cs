/*
 * Base IViewContent that stores the caption, content, icon and workspace window. Setting Caption
 * raises CaptionChanged and setting Content raises ContentChanged, after the field is stored. The
 * WorkspaceWindow setter wraps the assignment in two virtual hooks, one before and one after it.
 */
using System;
using System.Drawing;
using MelveLor.IDE.Gui;


namespace MelveLor.IDE.Gui
{
    public abstract class AbstractViewContent : IViewContent
    {
        string caption = "";
        public string Caption
        {
            set
            {
                caption = value;
                // Raised on every set, even when the new caption equals the old one.
                OnCaptionChanged();
            }
            get
            {
                return caption;
            }
        }

        /// <summary>
        /// This field is public, so writing to it directly skips ContentChanged. Only the Content
        /// setter raises the event.
        /// </summary>
        public object content;
        public object Content
        {
            set
            {
                content = value;
                OnContentChanged();
            }
            get
            {
                return content;
            }
        }

        Image icon = null;
        public Image Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
            }
        }

        IWorkspaceWindow workspaceWindow;
        public IWorkspaceWindow WorkspaceWindow
        {
            get
            {
                return workspaceWindow;
            }
            set
            {
                // Runs while the old window is still assigned, so an override can still read it
                // here. The Changed hook sees the new value.
                OnWorkspaceWindowChanging();
                this.workspaceWindow = value;
                OnWorkspaceWindowChanged();
            }
        }


        protected virtual void OnWorkspaceWindowChanging()
        {
        }


        protected virtual void OnWorkspaceWindowChanged()
        {
        }

        public event EventHandler CaptionChanged;
        protected virtual void OnCaptionChanged()
        {
            if (CaptionChanged != null)
            {
                CaptionChanged(this, new EventArgs());
            }
        }

        public event EventHandler ContentChanged;
        protected virtual void OnContentChanged()
        {
            if (ContentChanged != null)
            {
                ContentChanged(this, new EventArgs());
            }
        }

        // to make sure it calls the Dispose() method of inherited classes
        public virtual void Dispose()
        {
        }
        
        public override string ToString()
        {
            // Caption must not be null. The empty default falls back to object.ToString, which
            // returns the type name.
            if (Caption.Length > 0)
                return Caption;

            return base.ToString();
        }
    }
}
