namespace Lanrovel.Setup.Frame.Contracts.Exceptions
{
    using System;

    /// <summary>
    /// Thrown by a plug-in to end the setup; the frame shows <see cref="Caption"/> and the message.
    /// </summary>
    [Serializable]
    public class EndOfSetupException : Exception
    {
        public EndOfSetupException(string caption, string text)
            : base(text)
        {
            this.Caption = caption;
        }

        public string Caption { get; }
    }
}
