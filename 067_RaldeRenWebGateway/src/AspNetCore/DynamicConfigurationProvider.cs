/*
 * A provider whose every Set raises a reload, so bound options pick up the new value.
 */
using Microsoft.Extensions.Configuration;

namespace RaldeRen.WebGateway.AspNetCore
{
    class DynamicConfigurationProvider : ConfigurationProvider
    {
        public override void Set(string key, string? value)
        {
            base.Set(key, value);
            OnReload();
        }
    }
}
