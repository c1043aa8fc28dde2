namespace Lanrovel.Engineering
{
	/// <summary>
	/// May be returned by method with <see cref="TResultType" /> or with error object as return value.
	/// </summary>
	/// <typeparam name="TResultType">The type of the result type.</typeparam>
	public interface IResult<out TResultType>
	{
		/// <summary>
		/// Gets the result object.
		/// </summary>
		TResultType ResultObject { get; }

		/// <summary>
		/// Gets a value indicating whether this result object has error.
		/// </summary>
		bool HasError { get; }

		/// <summary>
		/// Gets the error object. That means the method that is returning this result object has failed.
		/// </summary>
		object ErrorObject { get; }
	}
}
