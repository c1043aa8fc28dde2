using PropertyTools;
using System.ComponentModel.DataAnnotations;

namespace ProjectSettings.Data
{
    /// <summary>
    /// Pages and views class.
    /// </summary>
    public class PagesAndViews : Observable
    {
        #region Properties
        /// <summary>
        /// Gets or sets the property name.
        /// </summary>
        [Required]
        public string Name { get; set; }

        #endregion
    }
}
