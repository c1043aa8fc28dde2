/*
 * Serializes an element tree to spreadsheet XML. CreateHeaderAsync writes the declaration and
 * processing instructions, which must come before the root. WriteXmlElementAsync then writes each
 * element recursively from the virtual members of ElementObject, in the order: namespace
 * declarations, attributes, child elements, value text, end tag.
 */
namespace RaldeRen.Runtime.MultipleTableDocument.Internals
{
    using System.Xml;
    using System;
    using System.Threading.Tasks;
    using System.Threading;

    internal class XmlElementWriter
    {
        public static async Task CreateHeaderAsync(XmlWriter writer, int? checkSum)
        {
            await writer.WriteStartDocumentAsync().ConfigureAwait(false);
            await writer.WriteProcessingInstructionAsync("mso-application", "progid=\"Excel.Sheet\"").ConfigureAwait(false);
            // The parser reads this instruction back and passes the number to the Workbook for
            // IsValid.
            if (checkSum != null)
            {
                await writer.WriteProcessingInstructionAsync("Checksum", checkSum.Value.ToString()).ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Declarations and attributes must be written before any child or text, because XmlWriter
        /// rejects attributes once content has started. Cancellation is checked between steps, so a
        /// cancelled write throws OperationCanceledException and leaves the output unfinished.
        /// </summary>
        public static async Task WriteXmlElementAsync(XmlWriter writer, ElementObject elementObject, CancellationToken cancellation)
        {
            var defaultNamespace = elementObject.GetDefaultNamespace();
            cancellation.ThrowIfCancellationRequested();
            if (defaultNamespace == null)
            {
                // With a null namespace, XmlWriter uses the default namespace in scope, so
                // children inherit the spreadsheet namespace set on the Workbook root.
                await writer.WriteStartElementAsync(null,elementObject.ElementName, null).ConfigureAwait(false);
            }
            else
            {
                await writer.WriteStartElementAsync(null, elementObject.ElementName, defaultNamespace).ConfigureAwait(false);
            }
            var declarations = elementObject.GetNamespaceDeclarations();
            if (declarations != null)
            {
                foreach (var declaration in declarations)
                {
                    cancellation.ThrowIfCancellationRequested();
                    await WriteNamespaceDeclarationAsync(writer, declaration).ConfigureAwait(false);
                }
            }


            cancellation.ThrowIfCancellationRequested();
            var attributes = elementObject.GetAttributes();
            if (attributes != null)
            {
                foreach (var attribut in attributes)
                {
                    cancellation.ThrowIfCancellationRequested();
                    await WriteXmlAttributAsync(writer, attribut).ConfigureAwait(false);
                }
            }

            var subElements = elementObject.GetSubElements();
            if (subElements != null)
            {
                foreach (var subElement in subElements)
                {
                    cancellation.ThrowIfCancellationRequested();
                    // Null entries are skipped, for example a Workbook with no DocumentProperties.
                    if (subElement == null)
                    {
                        continue;
                    }
                    await WriteXmlElementAsync(writer, subElement, cancellation).ConfigureAwait(false);
                }
            }

            cancellation.ThrowIfCancellationRequested();
            var value = elementObject.GetValue();
            if (value != null)
            {
                await writer.WriteStringAsync(value).ConfigureAwait(false);
            }

            cancellation.ThrowIfCancellationRequested();
            await writer.WriteEndElementAsync().ConfigureAwait(false);
        }

        public static Task WriteNamespaceDeclarationAsync(XmlWriter writer, NamespaceDeclaration namespaceDeclaration)
        {
            // With LocalName set, this writes declarations such as xmlns:ss="urn:..."; without it,
            // the prefix itself becomes the attribute name, giving a plain xmlns declaration.
            if (namespaceDeclaration.LocalName != null)
            {
                return writer.WriteAttributeStringAsync(namespaceDeclaration.Prefix, namespaceDeclaration.LocalName, null, namespaceDeclaration.Urn);
            }
            else
            {
                return writer.WriteAttributeStringAsync(null, namespaceDeclaration.Prefix, null, namespaceDeclaration.Urn);
            }
        }

        public static Task WriteXmlAttributAsync(XmlWriter writer, AttributObject attributObject)
        {
            // Attributes go into the spreadsheet namespace, so they take the prefix declared for
            // it on the root, for example ss:Type="Number".
            return writer.WriteAttributeStringAsync(null, attributObject.AttributName, "urn:schemas-microsoft-com:office:spreadsheet", attributObject.GetValue());
        }
    }
}
