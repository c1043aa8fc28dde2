using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using RaldeRen.ProjectCompare.Extensions;
using RaldeRen.Provider;
using MelveLor.PDB;
using ISystem = RaldeRen.Provider.ISystem;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Compares the reflected properties of one left and one right object, including text infos,
    /// and folds their states into PropertiesState.
    /// </summary>
    public class CompareObject : CompareBase
    {
        /// <summary>
        /// Signature (string, int) of the optional static localizer looked up on each compared
        /// type.
        /// </summary>
        private static readonly Type[] GetPropertyDescriptionArgumentList = new[] { typeof(string), typeof(int) };

        /// <summary>
        /// One reflection lookup per type; a null entry means the type has no localizer and the raw
        /// property name is used.
        /// </summary>
        protected static readonly Cache<Type, MethodInfo> LocalizerCache = new Cache<Type, MethodInfo>(
                t => t.GetMethod("GetPropertyDescription", GetPropertyDescriptionArgumentList));

        private readonly ISet<string> propertiesToIgnore;

        private CompareState propertiesState;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompareObject"/> class
        /// </summary>
        /// <param name="objectLeft">the object of the left system with which this instance is compared to</param>
        /// <param name="objectRight">the object of the right system with which this instance is compared to</param>
        /// <param name="name">the name of this instance. If it is not specified, the name of the first instance that is not null of the objectLeft and objectRight instances is taken</param>
        /// <param name="parent">parent of this instance; null if this instance is the root object</param>
        /// <param name="objectType">type who represents this compare instance</param>
        /// <param name="propertiesToIgnore">properties that should not be compared</param>
        public CompareObject(ISystem systemLeft, ISystem systemRight, object objectLeft, object objectRight, string name, CompareBase parent, CompareObjectType objectType, ISet<string> propertiesToIgnore = null)
            : this(systemLeft, systemRight, objectLeft, objectRight, name, parent, objectType)
        {
            // The plug-in properties are dropped unless both projects belong to the plug-in
            // system, since one side would lack them.
            this.propertiesToIgnore = propertiesToIgnore ?? new HashSet<string>();
            var isPluginSystemLeft = systemLeft.Project.ProjectInfo.ProjectType.BelongsToPluginSystem();
            var isPluginSystemRight = systemRight.Project.ProjectInfo.ProjectType.BelongsToPluginSystem();
            if (!isPluginSystemLeft || !isPluginSystemRight)
            {
                this.propertiesToIgnore.Add("PlugInExternal");
                this.propertiesToIgnore.Add("PlugInShared");
                this.propertiesToIgnore.Add("PlugInSystem");
            }
            // Init runs here, after propertiesToIgnore is set, because LoadProperties reads that
            // set; the protected constructor leaves it null.
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompareObject"/> class
        /// </summary>
        /// <param name="objectLeft">the object of the left system with which this instance is compared to</param>
        /// <param name="objectRight">the object of the right system with which this instance is compared to</param>
        /// <param name="name">the name of this instance. If it is not specified, the name of the first instance that is not null of the objectLeft and objectRight instances is taken</param>
        /// <param name="parent">parent of this instance; null if this instance is the root object</param>
        protected CompareObject(ISystem systemLeft, ISystem systemRight, object objectLeft, object objectRight, string name, CompareBase parent, CompareObjectType objectType)
            : base(systemLeft, systemRight, objectLeft, objectRight, name, parent, objectType)
        {
            // Subclasses using this constructor must set up properties themselves, as
            // LoadProperties would fail on the null set.
            propertiesToIgnore = null;
            Properties = new CompareCollection();
            Properties.CollectionChanged += OnPropertiesCollectionChanged;
            TextInfoCompareObjects = new CompareCollection();
            // Text info children share the property handler, so their states also feed
            // PropertiesState.
            TextInfoCompareObjects.CollectionChanged += OnPropertiesCollectionChanged;
        }

        /// <summary>
        /// all properties to display in the view containing the properties of TextInfos an normal properties
        /// </summary>
        public CompareCollection DisplayProperties
        {
            // Builds a new collection on every read: text info properties first, then normal
            // properties.
            get
            {
                var compareCollection = new CompareCollection();
                foreach (var textInfoCompareObject in TextInfoCompareObjects)
                {
                    compareCollection.AddAll(((CompareTextInfos)textInfoCompareObject).Properties);
                }
                compareCollection.AddAll(Properties);
                return compareCollection;
            }
        }

        /// <summary>
        /// the properties of this compare
        /// </summary>
        public CompareCollection Properties { get; }

        /// <summary>
        /// state of the properties of this compare
        /// </summary>
        public CompareState PropertiesState
        {
            get
            {
                return propertiesState;
            }
            set
            {
                if (propertiesState != value)
                {
                    propertiesState = value;
                    OnPropertyChanged("PropertiesState");
                    RefreshState();
                }
            }
        }

        /// <summary>
        /// the TextInfoCompareObjects of this compare
        /// </summary>
        public CompareCollection TextInfoCompareObjects { get; }

        /// <summary>
        /// adds the specified textInfoCompareObject to the TextInfoCompareObjects of this instance
        /// </summary>
        /// <param name="compareTextInfos">the compareTextInfos to add</param>
        public void AddTextInfoCompareObject(CompareTextInfos compareTextInfos)
        {
            TextInfoCompareObjects.Add(compareTextInfos);
        }
         
            
        /// <summary>
        /// returns all first level childs of this compareobject (only properties, since there could be no childs in an object)
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<CompareBase> GetAllFirstLevelChilds()
        {
            return TextInfoCompareObjects.Concat(Properties);
        }


        /// <summary>
        /// pasts the compare properties of this object to the actual objects of this instance
        /// </summary>
        /// <returns>the combined copy state of all pasted properties</returns>
        public CopyState PastePropertiesToObjects()
        {
            // CopyState is a flag set; OR-ing gives CopiedToLeft, CopiedToRight, or both across
            // all pasted properties.
            var result = Model.CopyState.NotCopied;
            foreach (var compareProperty in Properties.Where(p => p.CopyState != CopyState.NotCopied).Cast<CompareProperty>())
            {
                // Each paste call checks its own flag, so only the copied direction is written.
                compareProperty.PasteLeftValue(ObjectLeft); 
                compareProperty.PasteRightValue(ObjectRight);
                result |= compareProperty.CopyState;
            }
            return result;
        }

        protected override CompareState CalculateState()
        {
            return CompareStateHelper.Combine(base.CalculateState(), PropertiesState);
        }


        /// <summary>
        /// Starts the building up of the compare object list
        /// </summary>
        protected void Init()
        {
            // Dummy placeholders and nodes with no object on either side have no properties to
            // load.
            var obj = ObjectLeft ?? ObjectRight;
            if (obj == null || obj is Dummy)
            {
                return;
            }

            LoadProperties();
        }

        protected virtual void LoadProperties()
        {
            // Properties are reflected from whichever side exists, so both sides are assumed to be
            // of the same type.
            var dbInfo = (ObjectLeft ?? ObjectRight).GetType();
            var localizer = LocalizerCache[dbInfo];
            var properties = dbInfo.GetPropertyInfos(true);
            foreach (var prop in properties)
            {
                // Name and Text are shown elsewhere; properties not supported by both project
                // versions are skipped.
                if (prop.Name == "Name" || prop.Name == "Text" || this.propertiesToIgnore.Contains(prop.Name) || !prop.IsSupportedByBoth(DbInfo))
                {
                    continue;
                }
                // Localized label for the current UI culture; falls back to the raw name when
                // there is no localizer or it returns null.
                var propName = (localizer?.Invoke(null, new object[] { prop.Name, Thread.CurrentThread.CurrentUICulture.LCID }) as string) ?? prop.Name;
                if (prop.Name == "TextInfos")
                {
                    // TextInfos become a nested compare so each language text is compared on its
                    // own.
                    var compareTextInfo = new CompareTextInfos(SystemLeft, SystemRight, ObjectLeft, ObjectRight, propName, o => o == null ? null : (IEnumerable<TextInfo>)prop.GetValue(o), prop.PropertySetterCreator(), this, CompareObjectType.TextInfos);
                    TextInfoCompareObjects.Add(compareTextInfo);
                }
                else
                {
                    var compareProperty = new CompareProperty(SystemLeft, SystemRight, ObjectLeft, ObjectRight, o => o == null ? null : prop.GetValue(o), prop.PropertySetterCreator(), propName, this, CompareObjectType.Property);
                    Properties.Add(compareProperty);
                }
            }
        }

        private void CalculatePropertiesState()
        {
            var state = CompareState.None;
            foreach (var compareProperty in DisplayProperties)
            {
                state = CompareStateHelper.Combine(state, compareProperty.State);
                // Different cannot be changed by further Combine calls, so the loop stops early.
                if (state == CompareState.Different)
                {
                    break;
                }
            }
            PropertiesState = state;
        }

        private void OnPropertiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // ThisOrEmpty covers NewItems or OldItems being null, as on Reset or pure add or
            // remove.
            foreach (var newItem in e.NewItems.ThisOrEmpty())
            {
                ((CompareBase)newItem).PropertyChanged += OnPropertiesElementStateChanged;
            }
            foreach (var newItem in e.OldItems.ThisOrEmpty())
            {
                ((CompareBase)newItem).PropertyChanged -= OnPropertiesElementStateChanged;
            }
            CalculatePropertiesState();
        }

        private void OnPropertiesElementStateChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "State")
            {
                CalculatePropertiesState();
            }
        }
    }
}
