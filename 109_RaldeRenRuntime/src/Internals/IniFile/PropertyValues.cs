/*
 * Wraps license accessors as named property values. A factory picks a class by the shape of the
 * expression: one reads the license file, one reads a project server struct value, one reads a
 * nullable value, and one turns a DisableOption into a bool. Each class compiles its expression
 * once and derives its full name from it. Reads go through the RemoteJsonReader. The base class
 * adds string and int conversion and forwards value requests to the reader under the full name.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

using RaldeRen.LicenseManagement;
using RaldeRen.License;
using RaldeRen.License.Systems;

namespace RaldeRen.Runtime.Internals.IniFile
{
    public abstract class PropertyBaseValue<T> : IPropertyValue
    {
        protected PropertyBaseValue(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public abstract bool TryGetValue(RemoteJsonReader licenseFile, out T value);

        /// <summary>
        /// A null reader yields a completed task with a null result, which the license values treat
        /// as no answer from the server.
        /// </summary>
        public Task<ValueResult<T>> RequestValueAsync(RemoteJsonReader reader, T requestedValue)
        {
            if (reader == null)
                return Task.FromResult<ValueResult<T>>(null);

            return reader.RequestValueAsync(requestedValue, FullName);
        }

        /// <summary>
        /// On success the value's ToString is returned, so a null value still counts as success,
        /// with null text.
        /// </summary>
        public bool TryGetStringValue(RemoteJsonReader licenseFile, out string resultValue)
        {
            if (TryGetValue(licenseFile, out var result))
            {
                resultValue = result?.ToString();
                return true;
            }

            resultValue = null;
            return false;
        }

        /// <summary>
        /// Convert.ToInt32 takes numbers, bools and numeric strings, and turns a null into 0. Any
        /// conversion failure, such as overflow or non-numeric text, is swallowed and reported as
        /// false with 0.
        /// </summary>
        public bool TryGetIntValue(RemoteJsonReader licenseFile, out int resultValue)
        {
            if (TryGetValue(licenseFile, out var result))
            {
                try
                {
                    resultValue = System.Convert.ToInt32(result);
                    return true;
                }
                catch
                {
                }
            }

            resultValue = 0;
            return false;
        }
    }

    public static class PropertyExpression
    {
        public static IPropertyValue Create<T>(Expression<Func<LicenseFile, T>> valueExtension)
        {
            return new PropertyExpression<T>(valueExtension);
        }

        /// <summary>
        /// Used for non-nullable structs. For DisableOption the non-generic overload below wins,
        /// because overload resolution prefers it over the generic one on an equal match.
        /// </summary>
        public static IPropertyValue Create<T>(KnownProjectServer ps, Expression<Func<IProjectServer, T>> valueExpression)
            where T : struct
        {
            return new PropertyProjectServerExpression<T>(valueExpression, ps);
        }

        public static IPropertyValue Create(KnownProjectServer ps, Expression<Func<IProjectServer, DisableOption>> valueExpression)
        {
            return new DisablePropertyExpression(valueExpression, ps);
        }

        /// <summary>
        /// Takes an expression that returns T?, while the stored and reported value type is the
        /// underlying struct T.
        /// </summary>
        public static IPropertyValue CreateNullable<T>(KnownProjectServer ps, Expression<Func<IProjectServer, T?>> valueExpression)
        where T : struct
        {
            return new NullablePropertyExpression<T>(valueExpression, ps);
        }
    }

    public class PropertyExpression<T> : PropertyBaseValue<T>
    {
        public PropertyExpression(Expression<Func<LicenseFile, T>> valueExtension)
            : base(valueExtension.GetPropertyFullName())
        {
            // Compiled once at construction so later reads call a delegate instead of processing
            // the expression tree again.
            getValueFunc = valueExtension.Compile();
        }

        /// <summary>
        /// Hands the compiled function to the reader's license-file lookup, which decides the value
        /// and the success flag.
        /// </summary>
        public override bool TryGetValue(RemoteJsonReader licenseFile, out T value) => 
            licenseFile.TryGetLicenseValue(getValueFunc, out value);

        private readonly System.Func<LicenseFile, T> getValueFunc;
    }

    public class PropertyProjectServerExpression<T> : PropertyBaseValue<T>, IPropertyExpression<T>
        where T : struct
    {
        public PropertyProjectServerExpression(Expression<Func<IProjectServer, T>> valueExtension, KnownProjectServer ps)
            : base(valueExtension.GetPropertyFullName(ps))
        {
            this.ps = ps;
            getValueFunc = valueExtension.Compile();
        }

        /// <summary>
        /// A null reader gives default and false without calling into it.
        /// </summary>
        public override bool TryGetValue(RemoteJsonReader licenseFile, out T value)
        {
            if (licenseFile != null)
            {
                return licenseFile.TryGetProjectServerValue(getValueFunc, out value);
            }
            value = default;
            return false;
        }

        private readonly KnownProjectServer ps;
        private readonly System.Func<IProjectServer, T> getValueFunc;
    }

    public class NullablePropertyExpression<T> : PropertyBaseValue<T>, IPropertyExpression<T>
        where T : struct
    {
        public NullablePropertyExpression(Expression<Func<IProjectServer, T?>> valueExtension, KnownProjectServer ps)
            : base(valueExtension.GetPropertyFullName(ps))
        {
            this.ps = ps;
            getValueFunc = valueExtension.Compile();
        }

        /// <summary>
        /// Same null guard as the struct form; the reader's nullable lookup produces the unwrapped
        /// T and the success flag.
        /// </summary>
        public override bool TryGetValue(RemoteJsonReader licenseFile, out T value)
        {
            if (licenseFile != null)
            {
                return licenseFile.TryGetProjectServerNullableValue(getValueFunc, out value);
            }
            value = default;
            return false;
        }

        private readonly KnownProjectServer ps;
        private readonly System.Func<IProjectServer, T?> getValueFunc;
    }

    public class DisablePropertyExpression : PropertyBaseValue<bool>
    {
        public DisablePropertyExpression(Expression<Func<IProjectServer, DisableOption>> valueExtension, KnownProjectServer ps)
            : base(valueExtension.GetPropertyFullName(ps))
        {
            this.ps = ps;
            getValueFunc = valueExtension.Compile();
        }


        /// <summary>
        /// True only for Disabled, false for any other option; a failed lookup returns false with
        /// the value false.
        /// </summary>
        public override bool TryGetValue(RemoteJsonReader licenseFile, out bool value)
        {
            if (licenseFile.TryGetProjectServerValue(getValueFunc, out DisableOption valueInt))
            {
                value = valueInt == DisableOption.Disabled;
                return true;
            }

            value = default;
            return false;
        }

        private readonly KnownProjectServer ps;
        private readonly System.Func<IProjectServer, DisableOption> getValueFunc;
    }
}
