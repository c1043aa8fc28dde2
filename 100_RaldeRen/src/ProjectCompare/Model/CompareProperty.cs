using System;
using System.ComponentModel;
using RaldeRen.ProjectCompare.Extensions;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Compares one value read from the left and right object through a getter and writes it back
    /// through a setter.
    /// </summary>
    public class CompareProperty : CompareBase
    {
        /// <summary>
        /// The default getter returns null, but the constructor always replaces it, so a null
        /// valueGetter fails on first use.
        /// </summary>
        private readonly Func<object,object> ValueGetter = o => null;
        private readonly Action<CompareBase, object, Side, object> ValueSetter;
        private object valueLeft;

        private object valueRight;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompareProperty"/> class
        /// </summary>
        /// <param name="objectLeft">the left object in which the informed property should be compared with.
        /// ATTENTION: null is allowed!</param>
        /// <param name="objectRight">the right object in which the informed property should be compared with.
        /// ATTENTION: null is allowed!</param>
        /// <param name="valueGetter">method to get the value from an object</param>
        /// <param name="valueSetter">method to set the value to an object</param>
        /// <param name="name">the name of this instance. If it is not specified, the name of the first instance that is not null of the objectLeft and objectRight instances is taken</param>
        /// <param name="parent">parent of this instance; null if this instance is the root object</param>
        public CompareProperty(ISystem systemLeft, ISystem systemRight, object objectLeft, object objectRight, Func<object,object> valueGetter, Action<CompareBase, object, Side, object> valueSetter, string name, CompareBase parent, CompareObjectType objectType = CompareObjectType.Property)
            : base(systemLeft, systemRight, objectLeft, objectRight, name, parent, objectType)
        {
            ValueGetter = valueGetter;
            ValueSetter = valueSetter;
            // Subscribed before the values are assigned, so each assignment below already triggers
            // RefreshState.
            PropertyChanged += OnValueChanged;
            // A missing object on one side gives a null value, which CalculateState reports as
            // present on the other side only.
            ValueLeft = ObjectLeft != null ? ValueGetter.Invoke(ObjectLeft) : null;
            ValueRight = ObjectRight != null ? ValueGetter.Invoke(ObjectRight) : null;
            // Needed when both values stay null, as the setters then raise no change and state
            // would never be computed.
            RefreshState();
        }

        internal void PasteRightValue(object obj)
        {
            // Writes only when this property was marked as copied to that side; a null setter
            // makes paste a no-op.
            if (CopyState.HasFlag(CopyState.CopiedToRight))
            {
                ValueSetter?.Invoke(this, obj, Side.Right, ValueRight);
            }
        }

        internal void PasteLeftValue(object obj)
        {
            if (CopyState.HasFlag(CopyState.CopiedToLeft))
            {
                ValueSetter?.Invoke(this, obj, Side.Left, ValueLeft);
            }
        }

        /// <summary>
        /// Reloads the cached value when the compared object on a side is replaced, before the base
        /// reacts.
        /// </summary>
        protected override void OnObjectLeftOrRightChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ObjectLeft":
                    ValueLeft = ObjectLeft == null ? null : ValueGetter.Invoke(ObjectLeft);
                    break;
                case "ObjectRight":
                    ValueRight = ObjectRight == null ? null : ValueGetter.Invoke(ObjectRight);
                    break;
            }
            base.OnObjectLeftOrRightChanged(sender, e);
        }

        /// <summary>
        /// the value of the compared property of the left object of this compare
        /// </summary>
        public object ValueLeft
        {
            get
            {
                return valueLeft;
            }
            set
            {
                // Equals skips notification when the value is unchanged, so state is not
                // recalculated needlessly.
                if (!Equals(value, valueLeft))
                {
                    valueLeft = value;
                    OnPropertyChanged("ValueLeft");
                }
            }
        }

        /// <summary>
        /// the value of the compared property of the right object of this compare
        /// </summary>
        public object ValueRight
        {
            get
            {
                return valueRight;
            }
            set
            {
                if (!Equals(value, valueRight))
                {
                    valueRight = value;
                    OnPropertyChanged("ValueRight");
                }
            }

        }

        private void OnValueChanged(object sender, PropertyChangedEventArgs e)
        {
            if ("ValueLeft".Equals(e.PropertyName) || "ValueRight".Equals(e.PropertyName))
            {
                RefreshState();
            }
        }

        protected override CompareState CalculateState()
        {
            CompareState stateProperty;
            // Equal values win first, so two nulls are Identical; otherwise a null side means the
            // other side only.
            if (Lambda.CompareObjects(ValueLeft, ValueRight))
            {
                stateProperty = CompareState.Identical;
            }
            else if (ValueLeft == null)
            {
                stateProperty = CompareState.RightOnly;
            }
            else if (ValueRight == null)
            {
                stateProperty = CompareState.LeftOnly;
            }
            else
            {
                stateProperty = CompareState.Different;
            }
            // The value state comes first, so Different from the value cannot be weakened by the
            // base state.
            return CompareStateHelper.Combine(stateProperty, base.CalculateState());
        }
    }
}
