/*
 * Pairs a customer Guid and name with the Functions read from that customer's element; OEMSettings
 * merges those Functions only while an add-on with the same Id is installed.
 */
namespace Lanrovel.Engineering.OEMManagement
{
    using System;

    internal class Customer
    {
        #region Constructors

        public Customer(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        #endregion Constructors

        #region Properties

        public Guid Id { get; set; }
        public string Name { get; set; }
        public Functions Functions { get; set; }

        #endregion Properties
    }
}
