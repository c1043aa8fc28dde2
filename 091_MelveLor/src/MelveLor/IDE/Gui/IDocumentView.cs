using System;

namespace MelveLor.IDE.Gui
{
    /// <summary>
    ///  This interface describes the basic behaviour of a view content
    /// in the ViewContent class.
    /// </summary>
	public interface IDocumentView : IViewContent, IDisposable
    {
        string FileName { get; set; }

        /// <summary>
        /// Gets if the content is readonly.
        /// </summary>
        bool IsReadOnly { get; }


        /// <summary>
        /// Gets if the content is dirty.
        /// </summary>
        bool IsDirty { get; }


        /// <summary>
        /// Gets if the content should not be closed automatically on project close.
        /// This is used f.e. for the StartPage.
        /// </summary>
        bool SaveAlways { get; }


        void Save();


        void Save(string fileName);


        void Load();


        void Selected();
        void Deselected();

        /// <summary>
        /// This Event is called when the dirty flag is changed
        /// </summary>
        event EventHandler DirtyChanged;

        /// <summary>
        /// This Event is called when the view is closed
        /// </summary>
       event EventHandler OnClosed;

       /// <summary>
       /// Raises OnClosed. The workspace calls it when the view closes.
       /// </summary>
       void FireOnClose();

    }
}
