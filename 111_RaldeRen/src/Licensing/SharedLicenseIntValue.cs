/*
 * Tracks an integer license quota shared by several project hosts, where the maximum comes from
 * the project server through a compiled expression and -1 means unlimited. The base class keeps
 * each host's granted amount, this class sums those grants into the used count, and the static
 * Validate decides whether a new request fits; the nullable variant reuses it.
 */
namespace RaldeRen.Licensing;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using RaldeRen.Diagnostics;
using RaldeRen.License;
using RaldeRen.LicenseManagement;

internal class SharedLicenseIntValue : SharedLicenseValue<int>
{
    private readonly Func<IProjectServer, int> getValueFunc;

    internal SharedLicenseIntValue(KnownProjectServer psId, Expression<Func<IProjectServer, int>> expression, ServerManagerTraceSource traceSource) : base(expression.GetPropertyFullName(psId), traceSource)
    {
        // Compiled once here so each lookup calls a delegate instead of handling the expression
        // tree again.
        this.getValueFunc = expression.Compile();
    }

    public static LicenseValue Validate(int max, int used, int requestedValue, ServerManagerTraceSource traceSource, string propertyFullName)
    {
        // Remaining headroom, kept at -1 for unlimited; for example max 10 and used 7 give 3.
        int available = max == -1 ? -1 : max - used;

        if (requestedValue < 0)
        {
            traceSource.TraceError(RuntimeManagementTraceGroups.License, $"Invalid requested value '{requestedValue}' for '{propertyFullName}'");
            return new LicenseValue() { Valid = false, Current = used, License = available };
        }

        int future = used + requestedValue;

        // With max 10 and used 7, a request of 4 gives future 11 and is rejected, while 3 is
        // approved with Current 10, so Current includes the request.
        if ((max != -1) && future > max)
        {
            return new LicenseValue() { Valid = false, Current = used, License = available };
        }

        return new LicenseValue() { Valid = true, Current = future, License = available };
    }

    protected override bool OnTryGetCurrentUsedValue(IProjectServer ps, ICollection<int> requestedLicensesValues, out (int max, int used) valueTuple)
    {
        try
        {
            // Any exception from reading the maximum or summing the grants counts as "not
            // available" instead of propagating.
            valueTuple = (this.getValueFunc(ps), requestedLicensesValues.Sum());
            return true;
        }
        catch
        {
            valueTuple = default;
            return false;
        }
    }

    protected override LicenseValue OnValidate(int max, int used, int requestedValue)
    {
        return Validate(max, used, requestedValue, this.TraceSource, this.PropertyFullName);
    }

    protected override string OnGetLicenseValueText(int value)
    {
        return value == -1 ? "unlimited" : value.ToString();
    }
}
