using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// A node that holds child containers and leaf objects and folds their states into its own
    /// state.
    /// </summary>
    public class CompareContainer : CompareObject
    {
        private CompareState containersState;

        private CompareState objectsState;
        /// <summary>
        /// Initializes a new instance of the <see cref="CompareContainer"/> class
        /// </summary>
        /// <param name="objectLeft">the object of the left system with which this instance is compared to</param>
        /// <param name="objectRight">the object of the right system with which this instance is compared to</param>
        /// <param name="name">the name of this instance. If it is not specified, the name of the first instance that is not null of the objectLeft and objectRight instances is taken</param>
        /// <param name="parent">parent of this instance; null if this instance is the root object</param>
        public CompareContainer(ISystem systemLeft, ISystem systemRight, object objectLeft, object objectRight, string name, CompareBase parent, CompareObjectType objectType, ISet<string> ignoringPropSet = null)
            : base(systemLeft, systemRight, objectLeft, objectRight, name, parent, objectType, ignoringPropSet)
        {
            // The collections are created and hooked before any child is added, so the first Add
            // already recalculates ContainersState and ObjectsState.
            Containers = new CompareCollection();
            Containers.CollectionChanged += OnContainersCollectionChanged;
            Objects = new CompareCollection();
            Objects.CollectionChanged += OnObjectsCollectionChanged;
        }

        /// <summary>
        /// the containers of this compare
        /// </summary>
        public CompareCollection Containers { get; }

        /// <summary>
        /// state of the container of this compare
        /// </summary>
        public CompareState ContainersState
        {
            get
            {
                return containersState;
            }
            set
            {
                // Skipping unchanged values stops RefreshState from firing again for every child
                // event that leaves the combined result the same.
                if (containersState != value)
                {
                    containersState = value;
                    OnPropertyChanged("ContainersState");
                    RefreshState();
                }
            }
        }

        /// <summary>
        /// the objects of this compare
        /// </summary>
        public CompareCollection Objects { get; }

        /// <summary>
        /// state of the objects of this compare
        /// </summary>
        public CompareState ObjectsState 
        {
            get
            {
                return objectsState; 
            }
            set
            {
                if (objectsState != value)
                {
                    objectsState = value;
                    OnPropertyChanged("ObjectsState");
                    RefreshState();
                }
            }
        }

        /// <summary>
        /// adds the specified container to the containers of this instance
        /// </summary>
        /// <param name="container">the container to add</param>
        public void AddContainer(CompareContainer container)
        {
            if (container != null)
            {
                Containers.Add(container);
            }
        }

        /// <summary>
        /// adds the specified containers to the containers of this instance
        /// </summary>
        /// <param name="containers">the containers to add</param>
        public void AddContainers(IEnumerable<CompareContainer> containers)
        {
            Containers.AddAll(containers);
        }

        /// <summary>
        /// adds the specified object to the objects of this instance
        /// </summary>
        /// <param name="object">the object to add</param>
        public void AddObject(CompareObject @object)
        {
            if (@object != null)
            {
                Objects.Add(@object);
            }
        }

        /// <summary>
        /// adds the specified objects to the objects of this instance
        /// </summary>
        /// <param name="containers">the objects to add</param>
        public void AddObjects(IEnumerable<CompareObject> containers)
        {
            Objects.AddAll(containers);
        }


        /// <summary>
        /// returns all first level childs of this container
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<CompareBase> GetAllFirstLevelChilds()
        {
            // Base children (text infos and properties) come after containers and objects, so tree
            // order is containers, objects, then properties.
            return Containers.Concat(Objects).Concat(base.GetAllFirstLevelChilds());
        }

        protected override CompareState CalculateState()
        {
            // Own properties are combined first, then objects, then containers; Different wins
            // from any step, for example Identical + RightOnly + LeftOnly gives Different.
            return CompareStateHelper.Combine(CompareStateHelper.Combine(base.CalculateState(), ObjectsState) , ContainersState);
        }

        /// <summary>
        /// Recomputed from scratch on every change; an empty collection yields None, which Combine
        /// treats as neutral.
        /// </summary>
        private void CheckContainersState()
        {
            var state = CompareState.None;
            foreach (var container in Containers)
            {
                state = CompareStateHelper.Combine(state, container.State);
            }
            ContainersState = state;
        }

        private void CheckObjectsState()
        {
            var state = CompareState.None;
            foreach (var @object in Objects)
            {
                state = CompareStateHelper.Combine(state, @object.State);
            }
            ObjectsState = state;
        }

  
        /// <summary>
        /// Handlers are only attached to new items and never detached, so removed children still
        /// raise recalculation when their state changes.
        /// </summary>
        private void OnContainersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems)
                {
                    ((CompareBase)newItem).PropertyChanged += OnContainersElementStateChanged;
                }
            }
            CheckContainersState();
        }

        /// <summary>
        /// Only State changes matter; other property notifications from children are ignored to
        /// avoid needless recalculation.
        /// </summary>
        private void OnContainersElementStateChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "State")
            {
                CheckContainersState();
            }
        }

        private void OnObjectsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems)
                {
                    ((CompareBase)newItem).PropertyChanged += OnObjectsElementStateChanged;
                }
            }
            CheckObjectsState();
        }

        private void OnObjectsElementStateChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "State")
            {
                CheckObjectsState();
            }
        }
    }
}
