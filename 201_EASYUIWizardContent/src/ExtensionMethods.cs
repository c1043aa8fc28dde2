// Written from the designer's (002) calls: lets a window redraw while the UI thread is busy
// (EASY.UI.Wizard.Content.Helper).
using System;
using System.Windows;
using System.Windows.Threading;

namespace EASY.UI.Wizard.Content.Helper
{
    public static class ExtensionMethods
    {
        private static readonly Action EmptyDelegate = () => { };

        /// <summary> Runs the dispatcher down to render priority, so pending layout and drawing of the element happen now. </summary>
        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }
    }
}
