// DO NOT CHANGE NAMESPACE
namespace RaldeRen.Xaml
{
    /// <summary>
    /// Stateless two-way binding conversion: each direction receives the value and returns the
    /// converted result.
    /// </summary>
    public interface ITransformer
    {
        /// <summary>
        /// The function (backward) used for the XAML binding, which converts the values from target
        /// to source.
        /// </summary>
        /// <param name="source">This instance will be called with the OldValue of the target-property</param>
        /// <param name="propertyName">The name of the target-property (Value)</param>
        object Backward(object source, string propertyName);

        /// <summary>
        /// The function (forward) used for the XAML binding, which converts the values from source to
        /// target.
        /// </summary>
        /// <param name="source">This instance will be called with the NewValue of the target-property</param>
        /// <param name="propertyName">The name of the target-property (Value)</param>
        object Forward(object source, string propertyName);
    }
}
