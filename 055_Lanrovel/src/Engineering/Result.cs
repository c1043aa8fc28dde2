namespace Lanrovel.Engineering
{
    /// <summary>
    /// This class implements the result with a cntext and result object
    /// </summary>
    public class Result<TContextType, TResultType> : Result<TResultType>, IResult<TContextType, TResultType>
    {
        /// <summary>
        /// The context object
        /// </summary>
        private readonly TContextType contextObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="Result&lt;TContextType, TResultType&gt;"/> class.
        /// </summary>
        /// <param name="contextObject">The context object.</param>
        /// <param name="resultObject">The result object.</param>
        /// <param name="error">The error object</param>
        public Result(TContextType contextObject, TResultType resultObject, object error)
            : base(resultObject, error)
        {
            // The context travels with the result and does not affect HasError.
            this.contextObject = contextObject;
        }

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        public TContextType ContextObject
        {
            get { return contextObject; }
        }
    }

    /// <summary>
    /// This class implements the result with a result object
    /// </summary>
    public class Result<TResultType> : IResult<TResultType>
    {
        /// <summary>
        /// The result object
        /// </summary>
        private readonly TResultType resultObject;
        /// <summary>
        /// A non-null error marks the result as failed; the result object may still be set
        /// alongside it.
        /// </summary>
        private readonly object error;

        /// <summary>
        /// Initializes a new instance of the <see cref="Result{TResultType}"/> class.
        /// </summary>
        /// <param name="resultObject">The result object.</param>
        /// <param name="error">The error object</param>
        public Result(TResultType resultObject, object error)
        {
            this.resultObject = resultObject;
            this.error = error;
        }

        /// <summary>
        /// Gets the result value.
        /// </summary>
        /// <value>The value.</value>
        public TResultType ResultObject
        {
            get { return resultObject; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IResult{TResultType}"/> has an error.
        /// </summary>
        /// <value><c>true</c> if has error; otherwise, <c>false</c>.</value>
        public bool HasError
        {
            // Errors are signalled only by a non-null error object, not by the result value, so a
            // null or default result with no error is a success.
            get { return error != null; }
        }

        /// <summary>
        /// Gets the error object.
        /// </summary>
        /// <value>The error.</value>
        public object ErrorObject
        {
            get { return error; }
        }

        /// <summary>
        /// A null member is appended as nothing, e.g. a result of 5 with no error gives "Result
        /// [Result = 5, Error = ]".
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder("Result [");
            sb.Append("Result = ");
            sb.Append(ResultObject);
            sb.Append(", Error = ");
            sb.Append(ErrorObject);
            sb.Append("]");

            return sb.ToString();
        }
    }
}
