namespace Lanrovel.Engineering
{
	/// <summary>
	/// May be returned by method with <see cref="TResultType" /> or with error object as return value.
	/// Additionally returns an original context object, so that is object can be handled by the calling method.
	/// </summary>
	/// <typeparam name="TContextType">The type of the context type.</typeparam>
	/// <typeparam name="TResultType">The type of the result type.</typeparam>
	public interface IResult<out TContextType, out TResultType> : IResult<TResultType>
	{
		/// <summary>
		/// Gets the context object.
		/// </summary>
		TContextType ContextObject { get; }
	}
}
