using RaldeRen.NetCommands;

namespace RaldeRen.RemoteService
{
    /// <summary>
    ///  Represents the remoting class RemLogActivationResult.
    /// </summary>
    public class RemLogActivationResult
    {
        /// <summary>
        /// Base for activation results, so every result carries the category it refers to.
        /// </summary>
        [Order(416)]
        public string CategoryFullName
        {
            get;
            set;
        }
    }

    /// <summary>
    ///  Represents the remoting class RemCategoryActivation.
    /// </summary>
    public class RemCategoryActivation : RemLogActivationResult
    {
        /// <summary>
        /// Activation state of a whole category, reported together with the category name from the
        /// base class.
        /// </summary>
        [Order(422)]
        public bool Enabled
        {
            get;
            set;
        }
    }

    /// <summary>
    ///  Represents the remoting class RemEventActivationCollection.
    /// </summary>
    public class RemEventActivationCollection : RemLogActivationResult
    {
        /// <summary>
        /// Per-event activation states of one category; the array may hold any number of events,
        /// including none.
        /// </summary>
        [Order(428)]
        public RemEventActivation[] EventActivations
        {
            get;
            set;

        }
    }

    /// <summary>
    ///  Represents the remoting class RemEventActivation.
    /// </summary>
    public class RemEventActivation
    {
        [Order(435)]
        public string EventName
        {
            get;
            set;
        }

        [Order(438)]
        public bool Enabled
        {
            get;
            set;
        }
    }

    /// <summary>
    ///  Represents the remoting class RemLogActivation.
    /// </summary>
    public class RemLogActivation
    {
        /// <summary>
        /// Request to enable or disable logging for a category, optionally narrowed to the listed
        /// event names.
        /// </summary>
        [Order(445)]
        public string CategoryFullName
        {
            get;
            set;
        }

        [Order(448)]
        public string[] EventNames
        {
            get;
            set;
        }

        [Order(451)]
        public bool Enabled
        {
            get;
            set;
        }
    }
}
