namespace RaldeRen.Xaml
{
    /// <summary>
    /// Stateful variant: Backward stores the value and returns nothing, and Forward produces the
    /// target value from the property name alone.
    /// </summary>
    public interface ITransform
    {
        /// <summary>
        /// The function (backward) used for the XAML binding, which converts the values from target
        /// to source.
        /// </summary>
        void Backward(object source, string propertyName);

        /// <summary>
        /// The function (forward) used for the XAML binding, which converts the values from source to
        /// target.
        /// </summary>
        object Forward(string propertyName);
    }
}
