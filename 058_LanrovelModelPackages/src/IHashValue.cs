/*
 * Hash value contract: parsed from text, combined via Add, checked through IsEmpty, and stamped
 * with a save time.
 */
using System;

namespace Lanrovel.Model.Packages
{
    public interface IHashValue
    {
        void Parse(string value);
        bool IsEmpty { get; }
        IHashValue Add(IHashValue hashValue);
        DateTime SaveTime { get; }
        string ToString();
    }
}
