using PropertyTools;

namespace ProjectSettings.Data
{
    /// <summary>
    /// Checkable class.
    /// </summary>
    public class CheckableItem : Observable
    {
        #region Declaration
        /// <summary>
        /// Backing field for IsChecked; set it through the property so change notification fires.
        /// </summary>
        private bool isChecked;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether IsChecked
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                // SetValue raises PropertyChanged only when the value actually changes; the name
                // passed must match the property name or bound check boxes will not update.
                this.SetValue(ref this.isChecked, value, "IsChecked");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Name
        /// </summary>
        public string Name { get; set; }
        #endregion
    }
}
