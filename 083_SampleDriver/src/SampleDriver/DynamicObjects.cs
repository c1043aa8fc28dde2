namespace SampleDriver
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using SampleDriver.DynamicFunctions;

    /// <summary>
    /// Holds the sample objects of the driver and hands reads and writes of an item to them.
    /// <para>An item address is <c>Name</c> or <c>Name.Parameter</c>. Name begins with the function
    /// of the object (Sinus, Sawtooth, Rectangle, Random, Rollight, DynamicChange, Engine,
    /// Structure20), e.g. <c>Sinus1</c>; all addresses with the same name share one object.
    /// <c>Name</c> alone is the value of the object (OnGetResult/OnSetValue), <c>Name.Max</c> a
    /// parameter (e.g. OnGetSinusMaxResult/OnSetSinusMaxValue).</para>
    /// </summary>
    internal class DynamicObjects
    {
        private delegate void ResultHandler(object sender, ItemResultEventArgs args);

        private delegate void ValueHandler(object sender, ItemValueEventArgs args);

        private static readonly KeyValuePair<string, Func<object, ISampleObject>>[] functions =
        {
            new KeyValuePair<string, Func<object, ISampleObject>>("Sinus", initialValue => new Sinus()),
            new KeyValuePair<string, Func<object, ISampleObject>>("Sawtooth", initialValue => new Sawtooth()),
            new KeyValuePair<string, Func<object, ISampleObject>>("Rectangle", initialValue => new Rectangle()),
            new KeyValuePair<string, Func<object, ISampleObject>>("Random", initialValue => new RandomObject()),
            new KeyValuePair<string, Func<object, ISampleObject>>("Rollight", initialValue => new Rollight(initialValue ?? 0u)),
            new KeyValuePair<string, Func<object, ISampleObject>>("DynamicChange", initialValue => new DynamicChange()),
            new KeyValuePair<string, Func<object, ISampleObject>>("Engine", initialValue => new Engine()),
            new KeyValuePair<string, Func<object, ISampleObject>>("Structure20", initialValue => new Structure20()),
        };

        private readonly Dictionary<string, ISampleObject> objects;
        private readonly Dictionary<string, ResultHandler> resultHandlers = new Dictionary<string, ResultHandler>();
        private readonly Dictionary<string, ValueHandler> valueHandlers = new Dictionary<string, ValueHandler>();

        /// <param name="objects">The object list of the driver, keyed by object name.</param>
        internal DynamicObjects(Dictionary<string, ISampleObject> objects)
        {
            this.objects = objects;
        }

        /// <summary>
        /// Checks an item address and binds it to its sample object, which is created with the
        /// first address of its name.
        /// </summary>
        /// <param name="address">Address of the item.</param>
        /// <param name="initialValue">Initial value of the item (its type is the type of a Rollight).</param>
        /// <returns>false if the name begins with no function or the object has no such parameter.</returns>
        internal bool AddItem(string address, object initialValue)
        {
            lock (this.objects)
            {
                if (this.resultHandlers.ContainsKey(address))
                {
                    return true;
                }

                int dot = address.IndexOf('.');
                string name = dot < 0 ? address : address.Substring(0, dot);
                string parameter = dot < 0 ? string.Empty : address.Substring(dot + 1);

                ISampleObject sampleObject;
                if (!this.objects.TryGetValue(name, out sampleObject))
                {
                    Func<object, ISampleObject> create = null;
                    foreach (var function in functions)
                    {
                        if (name.StartsWith(function.Key, StringComparison.OrdinalIgnoreCase))
                        {
                            create = function.Value;
                            break;
                        }
                    }
                    if (create == null)
                    {
                        return false;
                    }
                    sampleObject = create(initialValue);
                }

                string typeName = sampleObject.GetType().Name;
                ResultHandler resultHandler = dot < 0
                    ? sampleObject.OnGetResult
                    : (ResultHandler)FindHandler(typeof(ResultHandler), sampleObject,
                        "OnGet" + parameter + "Result", "OnGet" + typeName + parameter + "Result");
                ValueHandler valueHandler = dot < 0
                    ? sampleObject.OnSetValue
                    : (ValueHandler)FindHandler(typeof(ValueHandler), sampleObject,
                        "OnSet" + parameter + "Value", "OnSet" + typeName + parameter + "Value", "OnSet" + typeName + parameter);
                if (resultHandler == null)
                {
                    return false;
                }

                this.objects[name] = sampleObject;
                this.resultHandlers[address] = resultHandler;
                this.valueHandlers[address] = valueHandler;
                return true;
            }
        }

        /// <summary>
        /// Lets the sample object of <see cref="ItemResultEventArgs.ItemPath"/> fill in the current value.
        /// </summary>
        internal void ProcessRequest(object sender, ItemResultEventArgs args)
        {
            ResultHandler handler;
            lock (this.objects)
            {
                this.resultHandlers.TryGetValue(args.ItemPath, out handler);
            }
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// Hands the value of a write to the sample object of <see cref="ItemValueEventArgs.ItemPath"/>.
        /// An item without a write handler keeps the bad quality.
        /// </summary>
        internal void ProcessValue(object sender, ItemValueEventArgs args)
        {
            ValueHandler handler;
            lock (this.objects)
            {
                this.valueHandlers.TryGetValue(args.ItemPath, out handler);
            }
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// One calculation step of every dynamic object.
        /// </summary>
        internal void Run(int updateRate)
        {
            foreach (IDynamicObject dynamicObject in this.DynamicObjectList())
            {
                dynamicObject.Run(updateRate);
            }
        }

        /// <summary>
        /// Stops every dynamic object (the driver ends).
        /// </summary>
        internal void Stop()
        {
            foreach (IDynamicObject dynamicObject in this.DynamicObjectList())
            {
                dynamicObject.Stop();
            }
        }

        private List<IDynamicObject> DynamicObjectList()
        {
            List<IDynamicObject> list = new List<IDynamicObject>();
            lock (this.objects)
            {
                foreach (ISampleObject sampleObject in this.objects.Values)
                {
                    IDynamicObject dynamicObject = sampleObject as IDynamicObject;
                    if (dynamicObject != null)
                    {
                        list.Add(dynamicObject);
                    }
                }
            }
            return list;
        }

        private static Delegate FindHandler(Type handlerType, object target, params string[] methodNames)
        {
            foreach (string methodName in methodNames)
            {
                MethodInfo method = target.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
                if (method != null)
                {
                    return Delegate.CreateDelegate(handlerType, target, method, false);
                }
            }
            return null;
        }
    }
}
