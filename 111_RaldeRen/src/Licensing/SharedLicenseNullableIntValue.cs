/*
 * Works like the integer license value, but the server's maximum is nullable. A null maximum, like
 * an exception, counts as the license not being available, so the base class rejects the request
 * with null. Validation is delegated to SharedLicenseIntValue.Validate, so -1 still means
 * unlimited.
 */
namespace RaldeRen.Licensing;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using RaldeRen.Diagnostics;
using RaldeRen.License;
using RaldeRen.LicenseManagement;

internal class SharedLicenseNullableIntValue : SharedLicenseValue<int>
{
    private readonly Func<IProjectServer, int?> getValueFunc;

    internal SharedLicenseNullableIntValue(KnownProjectServer psId, Expression<Func<IProjectServer, int?>> expression, ServerManagerTraceSource traceSource) : base(expression.GetPropertyFullName(psId), traceSource)
    {
        this.getValueFunc = expression.Compile();
    }

    protected override bool OnTryGetCurrentUsedValue(IProjectServer ps, ICollection<int> requestedLicensesValues, out (int max, int used) valueTuple)
    {
        try
        {
            // A null maximum skips the success path and falls through to the default tuple and
            // false below.
            int? max = this.getValueFunc(ps);
            if (max.HasValue)
            {
                valueTuple = (max.Value, requestedLicensesValues.Sum());
                return true;
            }
        }
        catch
        {
        }

        valueTuple = default;
        return false;
    }

    protected override LicenseValue OnValidate(int max, int used, int requestedValue)
    {
        return SharedLicenseIntValue.Validate(max, used, requestedValue, this.TraceSource, this.PropertyFullName);
    }

    protected override string OnGetLicenseValueText(int value)
    {
        return value == -1 ? "unlimited" : value.ToString();
    }
}
