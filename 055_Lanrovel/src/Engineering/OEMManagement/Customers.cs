/*
 * Reads the Customer children of a Customers element into a fixed array and exposes them as an
 * enumerable sequence. Read returns an empty collection whenever a level is missing, so callers
 * can enumerate without null checks.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Lanrovel.Engineering.OEMManagement
{
	using System.Collections;

	class Customers : IEnumerable<Customer>
	{
		private Customer[] customers;

        /// <summary>
        /// Each Customer needs an Id attribute that Guid.Parse accepts; a missing Id gives an empty
        /// string, which throws FormatException out of Read, and OEMSettings.Read turns that into a
        /// failed load.
        /// </summary>
        internal static Customers Read(XmlElement parentElement)
        {
            var customers = new Customers();

            if (parentElement == null)
                return customers;

            var customersElement = parentElement["Customers"];

            if (customersElement == null)
                return customers;

            var customersNodes = customersElement.SelectNodes("Customer");

            if (customersNodes == null || customersNodes.Count == 0)
                return customers;

            // The array is sized from the node count and filled in document order, so the sequence
            // keeps the file's order of customers.
            customers.customers = new Customer[customersNodes.Count];

            int cnt = 0;

            foreach (XmlElement node in customersNodes)
            {
                var id = node.GetAttribute("Id");
                var name = node.GetAttribute("Name");

                var customerGuid = Guid.Parse(id);

                customers.customers[cnt] = new Customer(customerGuid, name)
                {
                    Functions = Functions.Read(node)
                };
                cnt++;
            }

            return customers;
        }

		public IEnumerator<Customer> GetEnumerator()
		{
            // customers stays null when Read found nothing, and that yields an empty sequence
            // here.
            if (customers == null)
                yield break;

            for (int i = 0; i < customers.Length; i++)
            {
                yield return customers[i];
            }
		}

        IEnumerator IEnumerable.GetEnumerator()
        {
        	return this.GetEnumerator();
        }
	}
}
