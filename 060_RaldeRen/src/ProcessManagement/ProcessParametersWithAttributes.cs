/*
 * Fills the properties of a ProcessParameters subclass from command-line arguments by reflection
 * and builds its help text from attributes. An argument first loses a leading "/" or "--" and is
 * matched to a property by name, with no regard to case; if no property takes it, the argument's
 * name itself is offered as the value of the type's default property, which works as a switch.
 * OnSetDefaultValues copies DefaultValueAttribute values into properties, and OnGetHelpText lists
 * the described properties and switches in aligned columns.
 */
using System.ComponentModel;
using System.Reflection;
using RaldeRen.Runtime;

namespace RaldeRen.ProcessManagement
{
    /// <summary>
    /// Implements the <see cref="ProcessParameters"/> using attributes
    /// </summary>
    public class ProcessParametersWithAttributes : ProcessParameters
    {
        /// <summary>
        /// Initializes a instance of the <see cref="ProcessParametersWithAttributes"/> class.
        /// </summary>
        public ProcessParametersWithAttributes(string[] args)
            : base(args)
        {
        }

        /// <summary>
        /// Sets the property named by the argument with the specified value.
        /// </summary>
        /// <param name="argument">The argument naming the property.</param>
        /// <param name="value">The value to set.</param>
        protected override bool OnSetPropertyFromArgument(string argument, string value)
        {
            // An argument with neither prefix is used unchanged, and a single dash is not removed,
            // so "/port" and "--port" both become "port", while "-port" stays "-port".
            var propertyName = argument;
            if (argument.StartsWith("/"))
            {
                propertyName = argument.Substring(1);
            }
            else if (argument.StartsWith("--"))
            {
                propertyName = argument.Substring(2);
            }

            {
                var type = GetType();
                // When the name matches but the value can't be converted, for example "abc" for an
                // enum property, the code goes on to the default-property fallback.
                if (type.TryGetProperty(propertyName, out var propertyInfo))
                {
                    if (propertyInfo.TrySetPropertyValue(value, this))
                        return true;
                }

                // In this fallback the argument's value is discarded, and the stripped name
                // becomes the value. For an enum default property, "/install" sets it to a member
                // named Install if one exists.
                if (type.TryGetDefaultProperty(out var defaultPropertyInfo))
                {
                    if (defaultPropertyInfo.TrySetPropertyValue(value: propertyName, target: this))
                        return true;
                }
            }
            // False means neither a named property nor the default property accepted the argument.
            return false;
        }

        protected override void OnSetDefaultValues()
        {
            foreach (var pi in this.GetType().GetProperties())
            {
                var defaultValueAttribute = pi.GetCustomAttribute<DefaultValueAttribute>();
                if (defaultValueAttribute != null)
                {
                    // The attribute's value is assigned as it stands, without conversion, so it
                    // must already have the property's type, or SetValue throws.
                    pi.SetValue(this, defaultValueAttribute.Value);
                }
            }
        }

        protected override string OnGetHelpText()
        {
            // "Application" is used when there is no entry assembly.
            var applicationName = Assembly.GetEntryAssembly()?.GetName().Name ?? "Application";
            string helpText = applicationName + "\r\n";
            var typeDescription = GetType().GetCustomAttribute<DescriptionAttribute>()?.Description;
            if (!string.IsNullOrEmpty(typeDescription))
            {
                helpText += typeDescription;
            }
            helpText += "\r\n\r\nParameter syntax: " + applicationName + " /<parameter>[=<value>] <switch>";
            helpText += "\r\n                  " + applicationName + " --<parameter>[=<value>] <switch>";
            helpText += "\r\n                  " + applicationName + " /<parameter>[:<value>] <switch>";
            helpText += "\r\n                  " + applicationName + " --<parameter>[:<value>] <switch>";

            helpText += "\r\n\r\nParameters:";
            helpText += "\r\n";
            helpText += GetPropertyDescriptions().Aggregate(string.Empty, (current, parameterValue) => current + ("\t" + parameterValue + "\r\n"));
            helpText += "\r\n\r\nSwitches:";
            helpText += "\r\n";
            helpText += GetDefaultSwitchDescriptions().Aggregate(string.Empty, (current, parameterValue) => current + ("\t" + parameterValue + "\r\n"));

            return helpText;
        }

        private IEnumerable<string> GetDefaultSwitchDescriptions()
        {
            if (this.GetType().TryGetDefaultProperty(out var defaultPropertyInfo))
            {
                if (defaultPropertyInfo.PropertyType.IsEnum)
                {
                    var names = defaultPropertyInfo.PropertyType.GetEnumNames();
                    // The longest enum name sets the column width. With names Install and Run the
                    // width is 7, so Run is padded with four spaces before the description.
                    var maxLength = names.Max(n => n.Length);

                    foreach (var name in names)
                    {
                        // Only enum members that carry a DescriptionAttribute are listed.
                        var descriptionAttribute = defaultPropertyInfo.PropertyType.GetField(name.ToString())
                                                                                        ?.GetCustomAttribute<DescriptionAttribute>();
                        if (descriptionAttribute != null)
                        {
                            var format = $"{{0,-{maxLength}}}   {{1}}";
                            yield return string.Format(format, name, descriptionAttribute.Description);
                        }
                    }
                }
                else
                {
                    // A default property that isn't an enum appears as a single "<value>" line, or
                    // not at all if it has no description.
                    var defaultDescriptionAttribute = defaultPropertyInfo.GetCustomAttribute<DescriptionAttribute>();

                    if (defaultDescriptionAttribute == null)
                        yield break;

                    yield return "<value>   " + (defaultDescriptionAttribute?.Description ?? string.Empty);
                }
            }
        }

        private IEnumerable<string> GetPropertyDescriptions()
        {
            var pis = this.GetType().GetProperties();
            // The width is taken over all public properties, including ones without a description,
            // so the column can be wider than any name that is shown.
            var maxLength = pis.Max(p => p.Name.Length);
            foreach (var pi in pis)
            {
                var descriptionAttribute = pi.GetCustomAttribute<DescriptionAttribute>();
                if (descriptionAttribute != null)
                {
                    var format = $"{{0,-{maxLength}}}   {{1}}";
                    yield return string.Format(format, pi.Name, descriptionAttribute.Description);
                }
            }
        }
    }
}
