/*
 * Holds static state shared across the program: an integer percentage and one BackgroundWorker
 * instance created with the class.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EASY.UI.Wizard.Progress
{
    
    public class ProgressWorker
    {
        /// <summary>
        /// Starts at zero and is shared by every user of the class.
        /// </summary>
        public static int ProgressPercentage;
        
        /// <summary>
        /// Handles the create project backgroundworker
        /// </summary>
        public static BackgroundWorker CreateProjectWorker = new BackgroundWorker();
    }
}
