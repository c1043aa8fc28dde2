/*
 * Header of an LLM data record: a version and a size, both unsigned.
 */
using System;

namespace FAST.UI.Service.Provider.Contracts.LLM
{
    public interface ILLMDataHeader
    {
        uint Version { get; set; }
        uint Size { get; set; }
    }
}
