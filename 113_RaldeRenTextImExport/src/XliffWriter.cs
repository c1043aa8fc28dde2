/*
 * Builds an XLIFF 1.2 document in memory for one target language and saves it to disk only when
 * Dispose is called. The calls must come in the order CreateFile, WriteHeader, WriteData and
 * Dispose. CreateFile makes the document, WriteHeader adds the XML declaration, WriteData builds
 * the xliff, file and body elements and one trans-unit per exported text, and Dispose writes the
 * file. Trans-units go either directly into body or into nested group elements that follow the
 * text's dotted Path.
 */
using System.IO;
using System.Linq;
using System.Xml;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	internal class XliffWriter : ExportFileWriter
	{
		#region Private Felder
		private XmlDocument xliffDoc;
		private string fileName;
		private readonly string originalFileName;
		#endregion

		#region Konstruktoren
		public XliffWriter(ExportParameters exportParameters, ProjectFile projectFile, string originalFileName)
			: base(exportParameters, projectFile)
		{
			this.originalFileName = originalFileName;
		}
		#endregion

		#region Öffentliche Methoden
		public override void CreateFile(string fileName)
		{
			this.fileName = fileName;
			// Every other method uses this document, so none of them may run before CreateFile.
			xliffDoc = new XmlDocument();
		}

		public override void WriteHeader(Language targetLanguage)
		{
			// Adds the declaration to the document as a processing instruction named "xml" before
			// any element.
			XmlProcessingInstruction pi = xliffDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
			xliffDoc.AppendChild(pi);
		}

		/// <summary>
		/// Only one call per CreateFile is possible, because an XmlDocument accepts a single root
		/// element and this method appends the xliff root every time.
		/// </summary>
		public override FileInfo WriteData(Language targetLanguage)
		{
			FileInfo fileInfo = new FileInfo();
#pragma warning disable CA1305 // Specify IFormatProvider
			// Wurzel
			XmlElement root = xliffDoc.CreateElement("xliff");
			xliffDoc.AppendChild(root);
			XmlAttribute attr = xliffDoc.CreateAttribute("version");
			attr.Value = "1.2";
			root.Attributes.Append(attr);
			// The namespace is written as a plain attribute, while the elements are created
			// without a namespace.
			attr = xliffDoc.CreateAttribute("xmlns");
			attr.Value = "urn:oasis:names:tc:xliff:document:1.2";
			root.Attributes.Append(attr);
			// file-Elemnt
			XmlElement file1 = xliffDoc.CreateElement("file");
			root.AppendChild(file1);
			attr = xliffDoc.CreateAttribute("original");
			attr.Value = originalFileName;
			file1.Attributes.Append(attr);
			// The source and target Lcids are read once here and reused for every text in the
			// loop.
			var sourceLcid = ExportParameters.SourceLanguage.Lcid;
			attr = xliffDoc.CreateAttribute("source-language");
			attr.Value = ExportParameters.SourceLanguage.Name;
			file1.Attributes.Append(attr);
			var targetLcid = targetLanguage.Lcid;
			attr = xliffDoc.CreateAttribute("target-language");
			attr.Value = targetLanguage.Name;
			file1.Attributes.Append(attr);
			attr = xliffDoc.CreateAttribute("datatype");
			attr.Value = "plaintext";
			file1.Attributes.Append(attr);
			// body-Element
			XmlElement body = xliffDoc.CreateElement("body");
			file1.AppendChild(body);
			// Texte exportieren
			foreach (LocalizableText text in ProjectTexts.Where(text => ExportConditionsApply(ExportParameters, fileInfo, targetLanguage, text, TmxTexts.GetItem(text.Key))))
			{
				// trans-unit-Element
				XmlElement transUnit = xliffDoc.CreateElement("trans-unit");
				attr = xliffDoc.CreateAttribute("id");
				// The id joins the group path and the text name. For example, Path "Main.Menu" and
				// name "Open" give "Main.Menu.Open".
				attr.Value = text.Path + "." + text.Name;
				transUnit.Attributes.Append(attr);
				string txt;
				// source-Element
				XmlElement source = xliffDoc.CreateElement("source");
				txt = text.LocalizedTexts.GetText(sourceLcid);
				// An empty or missing string leaves an empty source element, so every trans-unit
				// still has both source and target.
				if (!string.IsNullOrEmpty(txt))
				{
					source.InnerText = txt;
				}
				transUnit.AppendChild(source);
				// target-Element
				XmlElement target = xliffDoc.CreateElement("target");
				txt = text.LocalizedTexts.GetText(targetLcid);
				if (!string.IsNullOrEmpty(txt))
				{
					target.InnerText = txt;
				}
				transUnit.AppendChild(target);
				// alt-trans-Elemente
				if (ExportParameters.AdditionalLanguages.Count > 0)
				{
					// A single alt-trans holds one target per additional language, and each target
					// carries its language name in xml:lang.
					XmlElement altTrans = xliffDoc.CreateElement("alt-trans");
					transUnit.AppendChild(altTrans);
					foreach (Language language in ExportParameters.AdditionalLanguages)
					{
						XmlElement target2 = xliffDoc.CreateElement("target");
						attr = xliffDoc.CreateAttribute("xml:lang");
						attr.Value = language.Name;
						target2.Attributes.Append(attr);
						txt = text.LocalizedTexts.GetText(language.Lcid);
						if (!string.IsNullOrEmpty(txt))
						{
							target2.InnerText = txt;
						}
						altTrans.AppendChild(target2);
					}
				}
				// note-Element
				if (!string.IsNullOrEmpty(text.Description))
				{
					XmlElement note = xliffDoc.CreateElement("note");
					note.InnerText = text.Description;
					transUnit.AppendChild(note);
				}
				// Verbindung zu den anderen Text-Elementen herstellen
				if (ExportParameters.FlattenHierarchy)
				{
					// A flat hierarchy puts every trans-unit directly under body. Otherwise each
					// trans-unit goes into the deepest group for its Path.
					body.AppendChild(transUnit);
				}
				else
				{
					XmlElement group = GetGroupElement(xliffDoc, text);
					group.AppendChild(transUnit);
				}
				// Only the target language is counted, once per exported text.
				fileInfo.TextCounts[targetLanguage]++;
			}
			return fileInfo;
#pragma warning restore CA1305 // Specify IFormatProvider
		}

		public override void Dispose()
		{
			// Nothing reaches the disk before this point. The directory is created so that saving
			// into a new folder does not fail.
			Directory.CreateDirectory(Path.GetDirectoryName(fileName));
			xliffDoc.Save(fileName);
		}
		#endregion

		#region Private Methoden
		/// <summary>
		/// Walks down from body and either finds or creates a group for each prefix of the dotted
		/// Path. Example: "Main.Menu.File" gives the nested groups "Main", "Main.Menu" and
		/// "Main.Menu.File", and the innermost group is returned. Texts that share a prefix reuse
		/// the same groups.
		/// </summary>
		private XmlElement GetGroupElement(XmlDocument document, LocalizableText text)
		{
			// Groups anlegen
			string[] subGroups = text.Path.Split('.');
			// This lookup only works after WriteData has appended the xliff, file and body
			// elements.
			XmlElement parent = document["xliff"]["file"]["body"];
			for (int i = 0; i < subGroups.Length; i++)
			{
				// The id is the full prefix up to the current level, not just that level's
				// segment, so a group id is unique across the whole document.
				string groupId = string.Join(".", subGroups, 0, i + 1);
				XmlElement group = parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(node => node.Name == "group" && node.GetAttribute("id") == groupId);
				if (group == null)
				{
					group = document.CreateElement("group");
					XmlAttribute attr = document.CreateAttribute("id");
					attr.Value = groupId;
					group.Attributes.Append(attr);
					parent.AppendChild(group);
				}
				parent = group;
			}
			return parent;
		}
		#endregion
	}
}
