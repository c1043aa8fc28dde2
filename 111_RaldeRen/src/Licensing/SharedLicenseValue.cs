/*
 * Base for license values that several project hosts share on one server. It keeps a thread-safe
 * map of each host's granted amount. Derived classes turn that map and the server's maximum into a
 * (max, used) pair and decide whether a request fits. RequestValue converts the raw request, drops
 * the host's earlier grant, validates and records the grant only if approved. ReleaseValue removes
 * a host's grant and traces what remains.
 */
namespace RaldeRen.Licensing;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using RaldeRen.Diagnostics;
using RaldeRen.License;
using RaldeRen.LicenseManagement;
using RaldeRen.RuntimeManagement;

internal abstract class SharedLicenseValue<T> : ISharedLicenseValue
    where T : struct
{
    protected abstract bool OnTryGetCurrentUsedValue(IProjectServer ps, ICollection<T> requestedLicensesValues, out (T max, T used) valueTuple);

    protected abstract LicenseValue OnValidate(T max, T used, T requestedValue);

    protected abstract string OnGetLicenseValueText(T value);

    /// <summary>
    /// Holds one entry per host, and the sum of the values is what derived classes report as used.
    /// </summary>
    private readonly ConcurrentDictionary<IProjectHost, T> requestedLicenses = new ConcurrentDictionary<IProjectHost, T>();

    internal SharedLicenseValue(string propertyFullName, ServerManagerTraceSource traceSource)
    {
        this.TraceSource = traceSource;
        this.PropertyFullName = propertyFullName;
    }

    public string PropertyFullName { get; }

    public ServerManagerTraceSource TraceSource { get; }

    public void ReleaseValue(IProjectHost projectHost, IProjectServer projectServer)
    {
        // A host without a grant is ignored, so nothing is traced.
        if (this.requestedLicenses.TryRemove(projectHost, out var value))
        {
            if (this.TryGetCurrentValues(projectServer, out var valueTuple))
            {
                this.TraceSource.TraceInformation(RuntimeManagementTraceGroups.License, $"Release license '{this.PropertyFullName}' ({value}) by '{projectHost.ProjectKey}', remaining {(valueTuple.used)} of {valueTuple.max}.");
            }
        }
    }

    public LicenseValue RequestValue(IProjectHost projectHost, IProjectServer projectServer, object requestedValue)
    {
        T t;
        try
        {
            // A request that cannot be cast to T is traced and answered with null instead of a
            // LicenseValue.
            t = (T)Convert.ChangeType(requestedValue, typeof(T));
        }
        catch (InvalidCastException)
        {
            this.TraceSource.TraceError(RuntimeManagementTraceGroups.License, $"Invalid type '{requestedValue.GetType()}' for '{PropertyFullName}'");
            return null;
        }

        // Removing first keeps the host's old grant from counting against its new request. If
        // others hold 5 of 10 and this host held 3, a request of 4 checks 5 + 4 and passes. A
        // rejected request leaves the host with no grant at all.
        this.requestedLicenses.TryRemove(projectHost, out _);

        if (!this.TryGetCurrentValues(projectServer, out (T max, T used) valueTuple))
        {
            this.TraceSource.TraceInformation(RuntimeManagementTraceGroups.License, $"License is not available for '{this.PropertyFullName}'");
            return null;
        }

        var licenseValue = this.OnValidate(valueTuple.max, valueTuple.used, t);

        if (licenseValue.Valid)
        {
            // Current already includes this request, so it is cast back to T for display.
            string currentText = this.OnGetLicenseValueText((T)licenseValue.Current);
            string maxText = this.OnGetLicenseValueText(valueTuple.max);
            this.TraceSource.TraceInformation(RuntimeManagementTraceGroups.License, $"Requested license value for '{this.PropertyFullName}' has been approved for '{projectHost.ProjectKey}'. Currently used {currentText}, allowed are {maxText}.");
            this.requestedLicenses.TryAdd(projectHost, t);
        }
        else
        {
            string usedText = this.OnGetLicenseValueText(valueTuple.used);
            string maxText = this.OnGetLicenseValueText(valueTuple.max);
            string requestedText = this.OnGetLicenseValueText(t);
            this.TraceSource.TraceError(RuntimeManagementTraceGroups.License, $"Requested license value for '{this.PropertyFullName}' was rejected for '{projectHost.ProjectKey}'. Currently used {usedText} requested are {requestedText}, allowed are {maxText}.");
        }

        return licenseValue;
    }

    public bool TryGetCurrentValues(IProjectServer ps, out (T max, T used) valueTuple)
    {
        // Derived classes compute used only from the grants stored here, so a rejected or released
        // host no longer counts.
        return this.OnTryGetCurrentUsedValue(ps, this.requestedLicenses.Values, out valueTuple);
    }
}
