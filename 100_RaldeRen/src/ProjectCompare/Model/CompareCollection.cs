/*
 * Observable collection of compare nodes. AddAll adds a sequence one item at a time, so a change
 * notification fires for each item, and a null sequence adds nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RaldeRen.ProjectCompare.Model
{
    public class CompareCollection : ObservableCollection<CompareBase>
    {
        public void AddAll(IEnumerable<CompareBase> compareBases)
        {
            if (compareBases != null)
            {
                foreach (var compareBase in compareBases)
                {
                    Add(compareBase);
                }
            }
        }
    }
}
