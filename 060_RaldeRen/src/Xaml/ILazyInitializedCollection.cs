/*
 * Defers creating a collection's values through a settable lazy factory until creation is forced.
 */
using System;
using System.Collections;

// DO NOT CHANGE NAMESPACE
namespace RaldeRen.Xaml
{
    public interface ILazyInitializedCollection
    {
        void EnsureValuesCreated();
        bool ValuesCreated { get; }
        Lazy<ICollection> ValueFactory { get; set; }
    }
}
