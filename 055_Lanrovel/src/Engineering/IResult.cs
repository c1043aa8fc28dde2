namespace Lanrovel.Engineering
{
    /// <summary>
    /// Represents the result of a service operation.
    /// </summary>
    /// <typeparam name="TResultType">The type of the result.</typeparam>
    public interface IResult<out TResultType>
    {
        /// <summary>
        /// Gets the actual result object.
        /// </summary>
        /// <value>The result object.</value>
        TResultType ResultObject { get; }

        /// <summary>
        /// Gets a value indicating whether an error occurred or not.
        /// </summary>
        /// <value><c>true</c> if an error occured otherwise <c>false</c>.</value>
        bool HasError { get; }

        /// <summary>
        /// Gets the error object, describing the error in a more detailed way.
        /// </summary>
        /// <value>The error object.</value>
        object ErrorObject { get; }
    }

    /// <summary>
    /// Represents the result of a service operation.
    /// </summary>
    /// <typeparam name="TContextType">The type of the context object.</typeparam>
    /// <typeparam name="TResultType">The type of the result object.</typeparam>
    public interface IResult<out TContextType, out TResultType> : IResult<TResultType>
    {
        /// <summary>
        /// Gets the context object which was created before the operation has been performed.
        /// </summary>
        /// <value>The context object.</value>
        TContextType ContextObject { get; }
    }
}
