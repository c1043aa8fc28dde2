/*
 * Defines XML-serializable data classes for a commissioning sequencer, which holds an array of
 * components. Each component has a name, an instance ID and its own child component array, so the
 * data forms a recursive tree of any depth. The nested classes are marked as anonymous XML types,
 * so XmlSerializer describes them inline within their parent element rather than as named schema
 * types. Properties only store and return their backing fields, with no validation, and the arrays
 * may be null.
 */
#pragma warning disable 1591

namespace FAST.UI.LCS.Contracts {
    public class LCS {

        /// <summary>
        /// A public parameterless constructor lets XmlSerializer create instances.
        /// </summary>
        public LCS() { }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class LCSCommissioningSequencer : FAST.UI.LCS.Contracts.ILCSCommissioningSequencer {

            private FAST.UI.LCS.Contracts.LCS.LCSCommissioningSequencerComponent[] componentsField;

            /// <summary>
            /// This array has no element attribute, so XmlSerializer writes it inside a wrapping
            /// Components element, unlike Component below.
            /// </summary>
            public FAST.UI.LCS.Contracts.LCS.LCSCommissioningSequencerComponent[] Components {
                get {
                    return this.componentsField;
                }
                set {
                    this.componentsField = value;
                }
            }
        }

        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class LCSCommissioningSequencerComponent : FAST.UI.LCS.Contracts.ILCSCommissioningSequencerComponent {

            private FAST.UI.LCS.Contracts.LCS.LCSCommissioningSequencerComponent[] componentField;

            private string nameField;

            private string instanceIDField;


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
            /// Children are written as repeated Component elements directly inside the parent, with
            /// no wrapper, and each child nests its own children the same way.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Component")]
            public LCS.LCSCommissioningSequencerComponent[] Component {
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
