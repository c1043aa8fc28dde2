/*
 * Extension methods that turn remote service filters, parameters and password results into the
 * forms the Mdb adapter uses. ToTextParameters keeps indexed parameters in index order and
 * converts each through GetParameterValue, while the alarm and custom helpers split Param1/Param2
 * from the other named parameters. HasIndex writes a derived index back to the parameter it
 * checks.
 */
using static RaldeRen.Server.Communicator;
using System;
using System.Linq;
using Microsoft.Win32;

using RaldeRen.ProjectServerExtension.Alarm;

using RaldeRen.RemoteService;

using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Runtime.Shared;
using RaldeRen.Server;

namespace RaldeRen.Runtime.Mdb {
	// various extension methods for tables or adapters
	internal static class AdapterExtensions {
		/// <summary>
		/// Opens the project's registry key only to test that it exists; the key is disposed right
		/// away.
		/// </summary>
		public static bool IsProjectRegistered(this TorrerelRegistryKeys keys, string projectName) {
			using (RegistryKey key = keys.GetProjectKey(projectName)) {
				return key != null;
			}
		}

		public static bool Fits(this RemVariablesFilter filter, StructureInfo structInfo) {
            // && binds tighter than ||, so a null Structures list matches every structure while an
            // empty, non-null list matches none.
            return filter.Structures != null && filter.Structures.Contains(structInfo.Name) || filter.Structures == null;
		}

		/// <summary>
		/// A null or empty Types list puts no limit on type; the search string is an ordinal,
		/// case-sensitive substring match on the name.
		/// </summary>
		public static bool Fits(this RemVariablesFilter filter, VariableInfo varInfo) {
			bool fits = true;

			if (filter.Types != null && filter.Types.Length > 0) {
				fits = filter.Types.Contains(varInfo.DataType);
			}

			if (fits && !string.IsNullOrEmpty(filter.SearchString)) {
				fits = varInfo.Name.Contains(filter.SearchString);
			}

			return fits;
		}

		/// <summary>
		/// Null or empty input gives null rather than an empty array; parameters without an index
		/// are dropped and the rest are ordered by index.
		/// </summary>
		public static object[] ToTextParameters(this RemParameterValue[] parameterValues) {
			if (parameterValues != null && parameterValues.Length > 0) {
				return parameterValues.Where(par => par.Parameter.HasIndex()).OrderBy(par => par.Parameter.Index.Value).Select(par => par.GetParameterValue()).ToArray();
			}
			return null;
		}

        public static bool HasIndex(this IParameter parameter)
        {
            if (parameter == null)
            {
                return false;
            }

            if (parameter.Index.HasValue)
            {
                return true;
            }

            // With no stored index, a numeric name is read as one-based and saved as a zero-based
            // index, e.g. Name "3" sets Index 2, so later calls return true at once.
            int index;
            if (!int.TryParse(parameter.Name, out index))
            {
                return false;
            }

            parameter.Index = index - 1;
            return true;
        }

		public static object GetParameterValue(this RemParameterValue parameterValue) {
			RemValueParameterValue valuePar = parameterValue as RemValueParameterValue;
			if (valuePar != null) {
				if (valuePar.Value != null) {
					if (valuePar.Value is DateTime dt) {
						return dt.ToOADateLimits();
					}
					return valuePar.Value;
				} else if (valuePar.Parameter != null && valuePar.Parameter.Type == ParameterType.IFixedValueParameter) {
					var value = ((IFixedValueParameter)valuePar.Parameter).Value;

                    if (value is DateTime dt)
                    {
                        return dt.ToOADateLimits();
                    }

                    return value;
				} else {
					return null;
				}
			}
			RemLocalizableTextParameterValue textPar = parameterValue as RemLocalizableTextParameterValue;
			if (textPar != null) {
				return textPar.LocalizableText.ToTextId();
			}
			// Only value parameters and localizable text parameters are converted; any other
			// subtype throws.
			throw new NotSupportedException(string.Format("Mdb does not Support Parameter of Type '{0}'.", parameterValue.GetType()));
		}
		public static object[] ToAlarmParameters(this RemParameter[] parameters) {
			// Defaults are an empty string and 0 for missing Param1/Param2; if a name occurs
			// twice, the later parameter wins.
			object[] pars = new object[2] { string.Empty, 0 };
			if (parameters != null && parameters.Length > 0) {
				foreach (var par in parameters) {
					if (par.Name == ParameterConstants.PARAM1) {
						pars[0] = par.ToParam1();
					} else if (par.Name == ParameterConstants.PARAM2) {
						pars[1] = par.ToParam2();
					}
				}
			}
			return pars;
		}

		public static object[] ToAlarmParameters(this RemParameterValueCollection parameters) {
			return new object[]{
				parameters.GetParam1Value(),
				parameters.GetParam2Value()
			};
		}

		public static System.Collections.Generic.IEnumerable<object> ToCustomParameters(this RemParameterValueCollection parameters) {
			var ignoredParameterNames = new AttachedSystemParameterNames[] {
                AttachedSystemParameterNames.Text,
                AttachedSystemParameterNames.Param1,
                AttachedSystemParameterNames.Param2
			}.Select(p => p.ToName());

			// Iterated lazily; indexed parameters and the Text, Param1 and Param2 system names are
			// skipped, and a present source is added as a fourth element.
			foreach (var par in parameters.Where(par => !par.Parameter.Index.HasValue && ignoredParameterNames.All(name => name != par.Name))) {
				var source = par.GetSource();
				if (source != null) {
					yield return new object[]{
							par.Name,
							par.Parameter.Type,
							par.GetValue(),
							source
						};
				} else {
					yield return new object[]{
							par.Name,
							par.Parameter.Type,
							par.GetValue()
						};
				}
			}
		}

		/// <summary>
		/// Maps change-password outcomes onto verify-password outcomes; a mismatched re-entry maps
		/// to OldPasswordInvalid, and unlisted values become None.
		/// </summary>
		public static RemVerifyPasswordSuccess ToVerifyPasswordSuccess(this RemChangePasswordSuccess result) {
			switch (result) {
				case RemChangePasswordSuccess.InvalidPassword:
					return RemVerifyPasswordSuccess.PasswordFault;
				case RemChangePasswordSuccess.LockedPassword:
					return RemVerifyPasswordSuccess.LockedPassword;
				case RemChangePasswordSuccess.PasswordDidNotMatchReentered:
					return RemVerifyPasswordSuccess.OldPasswordInvalid;
				case RemChangePasswordSuccess.PasswordUsed:
					return RemVerifyPasswordSuccess.PasswordUsed;
				case RemChangePasswordSuccess.PasswordTooLong:
					return RemVerifyPasswordSuccess.PasswordTooLong;
				case RemChangePasswordSuccess.PasswordTooShort:
					return RemVerifyPasswordSuccess.PasswordTooShort;
				default:
					return RemVerifyPasswordSuccess.None;
			}
		}
	}
}
