/*
 * Event data pairing an item handle with its new value, both fixed in the constructor and exposed
 * read-only.
 */
using System;

namespace RaldeRen.PDBLink
{
    public class ClientValueChangeEventArgs : EventArgs
    {
        long m_lItemHandle;
        /// <summary>
        /// Untyped, so receivers cast it to the item's own type; null is accepted.
        /// </summary>
        object m_NewValue;

        public ClientValueChangeEventArgs(long lItemHandle,object NewValue)
        {
            this.m_lItemHandle = lItemHandle;
            this.m_NewValue = NewValue;
        }

        public long ItemHandle
        {
            get
            {
                return this.m_lItemHandle;
            }
        }

        public object NewValue
        {
            get
            {
                return this.m_NewValue;
            }
        }
    }
}
