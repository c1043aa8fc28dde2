/*
 * Groups XML-serializable data classes that implement the certificates view contracts. A view
 * holds a top-level component array, and each component holds a name, an instance ID and its own
 * child array. Together they form a tree that XmlSerializer walks recursively. Properties are
 * plain field-backed get/set pairs with no checks.
 */
namespace FAST.UI.NORLEVIK.Contracts {
    using System.Xml.Serialization;

    public class NORLEVIK {
        public NORLEVIK() {
        }

        /// <summary>
        /// AnonymousType keeps this XML type unnamed in a schema, so it is defined inline in its
        /// parent element.
        /// </summary>
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class NORLEVIKCertificatesView : ILCHCertificatesView {
            
            private NORLEVIKCertificatesViewComponent[] componentsField;

            public NORLEVIKCertificatesViewComponent[] Components {
                get {
                    return this.componentsField;
                }
                set {
                    // Stores the given array itself, not a copy, so later edits by the caller show
                    // through.
                    this.componentsField = value;
                }
            }
        }
        
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class NORLEVIKCertificatesViewComponent : ILCHCertificatesViewComponent {

            private string nameField;
            private string instanceIDField;
            private NORLEVIKCertificatesViewComponent[] componentField;

            public string Name {
                get {
                    return this.nameField;
                }
                set {
                    this.nameField = value;
                }
            }

            public string InstanceID {
                get {
                    return this.instanceIDField;
                }
                set {
                    this.instanceIDField = value;
                }
            }

            /// <summary>
            /// Each child is written as a repeated Component element directly inside its parent,
            /// with no wrapping array element.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Component")]
            public NORLEVIKCertificatesViewComponent[] Component {
                get {
                    return this.componentField;
                }
                set {
                    this.componentField = value;
                }
            }
        }
    }
}
