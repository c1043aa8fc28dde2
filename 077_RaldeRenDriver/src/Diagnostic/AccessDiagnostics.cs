using System;


namespace RaldeRen.Driver.Diagnostic
{
    /// <summary class="engine" id="AccessDiagnostics_AccessDiagnostics_Class">
    /// Class which implements the diagnostics information for one driver data access operation.
    /// </summary>
    /// <example>
    /// Although the class provides several public properties and methods,
    /// all values are set automatically by the driver. 
    /// Thus the driver implementer/user cannot set any value. 
    /// Setting values is supposed to happen solely by the driver.
    /// Typically the driver's developer should not care at all 
    /// about this class, since all data retrieval is done automatically.
    /// </example>
    public class AccessDiagnostics
    {
        #region internal data
        /// <summary>
        /// Total reads, counted by both the positive and negative increments.
        /// </summary>
        internal uint CountRead { get; private set; }
        #endregion internal data

        #region private methods

        private void IncreaseCountRead()
        {
            // The counter wraps to 0 only after reaching uint.MaxValue, so it never overflows. All
            // the other counters follow the same rule.
            if (CountRead < uint.MaxValue)
            {
                CountRead++;
            }
            else
            {
                CountRead = 0;
            }
        }


        #endregion private methods

        #region internal data
        internal uint ReadPositive { get; private set; }
        #endregion internal data

        #region public methods

        /// <summary class="engine" id="AccessDiagnostics_IncreaseReadPositive_Member">
        /// This method increases the counter for read operations which were accomplished successfully.
        /// <remarks>Called from Runtime</remarks>
        /// </summary>
        public void IncreaseReadPositive()
        {
            // The total is increased first, so after a wrap the total and its parts can briefly
            // disagree.
            IncreaseCountRead();
            if (ReadPositive < uint.MaxValue)
            {
                ReadPositive++;
            }
            else
            {
                ReadPositive = 0;
            }
        }
        #endregion public methods

        #region internal data
        internal uint ReadNegative { get; private set; }
        #endregion internal data
        #region public methods

        /// <summary class="engine" id="AccessDiagnostics_IncreaseReadNegative_Member">
        /// This method increases the counter for read operations which were NOT accomplished successfully.
        /// <remarks>Called from Runtime</remarks>
        /// </summary>
        public void IncreaseReadNegative()
        {
            IncreaseCountRead();
            if (ReadNegative < uint.MaxValue)
            {
                ReadNegative++;
            }
            else
            {
                ReadNegative = 0;
            }
        }

        #endregion public methods
        #region internal data
        internal uint WriteCounter { get; private set; }
        #endregion internal data
        #region private methods

        /// <summary>
        /// Total writes, counted by both the positive and negative increments.
        /// </summary>
        private void IncreaseWriteCounter()
        {
            if (WriteCounter < uint.MaxValue)
            {
                WriteCounter++;
            }
            else
            {
                WriteCounter = 0;
            }
        }
        #endregion private methods
        #region internal data
        internal uint WritePositive { get; private set; }
        #endregion internal data
        #region public methods

        /// <summary class="engine" id="AccessDiagnostics_IncreaseWritePositive_Member">
        /// This method increases the counter for write operations which were accomplished successfully.
        /// <remarks>Called from Runtime</remarks>
        /// </summary>
        public void IncreaseWritePositive()
        {
            IncreaseWriteCounter();
            if (WritePositive < uint.MaxValue)
            {
                WritePositive++;
            }
            else
            {
                WritePositive = 0;
            }
        }
        #endregion public methods
        #region internal data
        internal uint WriteNegative { get; private set; }
        #endregion internal data
        #region public methods

        /// <summary class="engine" id="AccessDiagnostics_IncreaseWriteNegative_Member">
        /// This method increases the counter for write operations which were NOT accomplished successfully.
        /// <remarks>Called from Runtime</remarks>
        /// </summary>
        public void IncreaseWriteNegative()
        {
            IncreaseWriteCounter();
            if (WriteNegative < uint.MaxValue)
            {
                WriteNegative++;
            }
            else
            {
                WriteNegative = 0;
            }
        }
        #endregion public methods
        #region internal data
        internal TimeSpan LastDuration { get; private set; }

        #region public methods
        /// <summary class="engine" id="AccessDiagnostics_IncreaseDuration_Member">
        /// This method stores the duration of the last accomplished access operation (in milliseconds) and adds it to the total duration.
        /// <remarks>Called from Runtime</remarks>
        /// </summary>
        /// <param name="milliseconds">duration of last accomplished access operation (in milliseconds)</param>
        public void IncreaseDuration(int milliseconds)
        {
            // Negative values are accepted and reduce TotalDuration.
            TimeSpan timeSpan = TimeSpan.FromMilliseconds(milliseconds);
            LastDuration = timeSpan;

            // TimeSpan addition throws OverflowException if the sum passes TimeSpan.MaxValue.
            TotalDuration += timeSpan;
        }
        #endregion public methods
        #endregion internal data
        #region public methods
        /// <summary class="engine" id="AccessDiagnostics_SetValueWritten_Member">
        /// This method stores the value which was to be written to the device.
        /// <remarks>Called from Runtime</remarks>
        /// </summary>
        /// <param name="value">value which was to be written to the device</param>
        public void SetValueWritten(Object value)
        {
            LastActValueWritten = value;
        }
        #endregion public methods
        #region public methods
        /// <summary class="engine" id="AccessDiagnostics_SetValueRead_Member">
        /// This method stores the value which was read from the device.
        /// <remarks>Called from Runtime</remarks>
        /// </summary>
        /// <param name="value">value which was read from the device</param>
        public void SetValueRead(Object value)
        {
            LastActValueRead = value;
        }
        #endregion public methods
        #region internal data
        internal Object LastActValueRead { get; private set; }

        internal Object LastActValueWritten { get; private set; }

        internal TimeSpan TotalDuration { get; private set; }
        /// <summary>
        /// Nothing in this class ever assigns it, so it keeps its default value.
        /// </summary>
        internal DateTime LastActTimeStamp { get; private set; }
        #endregion internal data
    }
}
