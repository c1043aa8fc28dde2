/*
 * Describes an XML namespace of the form clr-namespace:Name;assembly=Assembly together with the
 * XML prefix used for it. Instances come from CreateNamespace, which uses the full assembly
 * display name, from CreateWellKnownNamespace, which uses the short name, or from parsing such a
 * string. The shared sys namespace for the assembly of System.Array is built once in the static
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace RaldeRen.Xaml
{
    public static partial class XamlSerializer
    {
        public class ClrNamespace
        {
            /// <summary>
            /// Error-level Obsolete makes any use a compile error.
            /// </summary>
            [Obsolete("BackwardsCompatibility to 7.1 without SP", true)]
            static readonly Dictionary<Type, ClrNamespace> clrNamespaceCache = new Dictionary<Type, ClrNamespace>();

            const string ClrNamespacePrefix = "clr-namespace:";
            const string AssemblyPrefix = "assembly=";
            const string Template = ClrNamespacePrefix + "{0}" + ";" + AssemblyPrefix + "{1}";

            static ClrNamespace()
            {

                MscoreLibSystemNamespace = CreateWellKnownNamespace(typeof(System.Array));
                // Fixed prefix sys, which the serializer registers before numbering any other
                // prefixes.
                MscoreLibSystemNamespace.Prefix = "sys";
            }

            private ClrNamespace()
            {
            }

            /// <summary>
            /// Parses the form that Namespace produces; clr-namespace:Shop.Model;assembly=Shop
            /// gives Shop.Model and Shop. A string without exactly one semicolon, or a part with
            /// the wrong lead text, leaves the matching property null.
            /// </summary>
            public ClrNamespace(string serializedNamespace)
            {
                var frags = serializedNamespace.Split(';');
                if (frags.Length == 2)
                {
                    if (!String.IsNullOrEmpty(frags[0]) && frags[0].StartsWith(ClrNamespacePrefix))
                        this.ClrNamespaceName = frags[0].Substring(ClrNamespacePrefix.Length);
                    if (!String.IsNullOrEmpty(frags[1]) && frags[1].StartsWith(AssemblyPrefix))
                        this.AssemblyName = frags[1].Substring(AssemblyPrefix.Length);
                }
            }


            internal static ClrNamespace CreateNamespace(Type type)
            {
                // The full display name includes version, culture and public key token.
                return new ClrNamespace() { ClrNamespaceName = type.Namespace, AssemblyName = type.Assembly.GetName().FullName };
            }

            internal static ClrNamespace CreateWellKnownNamespace(Type type)
            {
                return new ClrNamespace() { ClrNamespaceName = type.Namespace, AssemblyName = type.Assembly.GetName().Name };
            }

            public string Prefix { get; internal set; }
            public string ClrNamespaceName { get; internal set; }
            public string AssemblyName { get; internal set; }

            /// <summary>
            /// Rebuilt from the two names on each access; the prefix is not part of it.
            /// </summary>
            public XNamespace Namespace { get { return String.Format(Template, ClrNamespaceName, AssemblyName); } }

            public static ClrNamespace MscoreLibSystemNamespace { get; private set; }

            [Obsolete("BackwardsCompatibility to 7.1 without SP", true)]
            public static ClrNamespace GetClrNamespace(Type type)
            {
                if (clrNamespaceCache.ContainsKey(type))
                {
                    return clrNamespaceCache[type];
                }
                ClrNamespace newClrNamespace = CreateNamespace(type);
                clrNamespaceCache.Add(type, newClrNamespace);
                return newClrNamespace;
            }
        }
    }
}
