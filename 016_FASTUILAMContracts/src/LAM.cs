/*
 * XML-serializable data classes are nested inside LAM. An asset view holds an array of components,
 * and each component holds a name, an instance ID and an array of child components, so the data
 * forms a tree of any depth. Both nested classes are anonymous XML types and fill their contract
 * interfaces with plain field-backed properties.
 */
namespace FAST.UI.LAM.Contracts {
    using System.Xml.Serialization;

    public class LAM {

        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
        public class LAMAssetView : ILAMAssetView {
            
            private LAMAssetViewComponent[] componentsField;

            /// <summary>
            /// With no XmlElement attribute, XmlSerializer writes these items inside a Components
            /// wrapper element, unlike the flattened Component children below.
            /// </summary>
            public LAMAssetViewComponent[] Components {
                get {
                    return this.componentsField;
                }
                set {
                    this.componentsField = value;
                }
            }
        }

        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
        public class LAMAssetViewComponent : ILAMAssetViewComponent {
            
            private string nameField;

            private string instanceIDField;

            private LAMAssetViewComponent[] componentField;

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
            /// XmlElement places each child directly under its parent as a repeated Component
            /// element with no wrapper, and a null array writes none.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Component")]
            public LAMAssetViewComponent[] Component {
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
