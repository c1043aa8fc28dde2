using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Texts
{
    /// <summary>
    /// Command which is send back to the web client as a response to a QGetLocalizedTexts command. The command
    /// contains a list of all requested localized texts with their localized texts in given language.
    /// Hint: The display texts may contain formatting, i.e. e.g. a "%86.3f" format. In this case an
    /// item should exist in Web.config so that the format is applied on the client like on server.
    /// </summary>
    public class RGetLocalizedTexts : IResponseCommand
    {
        /// <summary>
        /// Gets or sets the request ID.
        /// </summary>
        /// <value>The request ID.</value>
        public string RequestID { get; set; }
        /// <summary>
        /// Gets or sets the authorized.
        /// </summary>
        /// <value><c>true</c> if authorized; otherwise, <c>false</c>.</value>
        public bool Authorized { get; set; }
        /// <summary>
        /// Gets the texts.
        /// </summary>
        /// <value>A list of <see cref="FullQualifiedLocalizedText"/> objects.</value>
        public List<FullQualifiedLocalizedText> Texts { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RGetLocalizedTexts"/> class.
        /// </summary>
        public RGetLocalizedTexts()
        {
            // Authorized defaults to true, so a handler must clear it explicitly to deny access.
            Authorized = true;
            // Texts has a private setter, so this is the only list instance, and Add appends to it
            // in call order.
            Texts = new List<FullQualifiedLocalizedText>();
        }

        /// <summary>
        /// Adds the specified text with id and display text, i.e. with "texts" including format qualifying.
        /// Hint: The display texts may contain formatting, i.e. e.g. a "%86.3f" format. In this case an
        /// item should exist in Web.config so that the format is applied on the client like on server.
        /// </summary>
        /// <param name="nameValue">The text to add.</param>
        public void Add(FullQualifiedLocalizedText nameValue)
        {
            // Duplicate entries are kept, and a null entry is stored as is.
            Texts.Add(nameValue);
        }
    }
}
