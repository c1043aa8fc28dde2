/*
 * Reads an XLIFF 1.2 file into LocalizableText objects. Open loads the whole document. Analyse
 * takes the source language and first target language from the first file element and collects all
 * trans-unit elements. Each Read then turns the next trans-unit into one text until none remain.
 */
using System;
using System.Xml;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	internal class XliffReader : ImportFileReader
	{
		private XmlDocument _xliffDoc;
		private XmlNamespaceManager _nameSpaceManager;
		private XmlNode _fileElement;
		private XmlNodeList _transunitElements;
		private System.Collections.IEnumerator _transunitEnumerator;
		private Language _firstTargetLanguage;

		public XliffReader(ImportFile importFile)
			: base(importFile)
		{
		}


		public override void Open()
		{
			_xliffDoc = new XmlDocument();
			// Whitespace is kept so that source and target texts keep their spacing.
			_xliffDoc.PreserveWhitespace = true;
			_xliffDoc.Load(ImportFile.FileName);
			_nameSpaceManager = new XmlNamespaceManager(_xliffDoc.NameTable);
			_nameSpaceManager.AddNamespace("xlf", "urn:oasis:names:tc:xliff:document:1.2");
		}

		public override void Analyse()
		{
			_fileElement = _xliffDoc.SelectSingleNode("xlf:xliff/xlf:file", _nameSpaceManager);
			if (_fileElement == null)
			{
				throw new MissingDataException(TextRes.GetText("MsgInvalidXliff"));
			}
			ImportFile.SourceLanguage = Language.TryGetLanguage(_fileElement.Attributes["source-language"].Value);
			_firstTargetLanguage = Language.TryGetLanguage(_fileElement.Attributes["target-language"].Value);
			// An empty target-language attribute adds no target language.
			if (_firstTargetLanguage != Language.Empty)
			{
				ImportFile.TargetLanguages.Add(_firstTargetLanguage);
			}
			_transunitElements = _fileElement.SelectNodes("descendant::xlf:trans-unit", _nameSpaceManager);
			_transunitEnumerator = _transunitElements.GetEnumerator();
			_transunitEnumerator.Reset();
		}

		public override bool Read(out LocalizableText text)
		{
			text = null;
			if (_transunitEnumerator.MoveNext())
			{
				var tu = _transunitEnumerator.Current as XmlElement;
				var id = tu.Attributes["id"].Value;
				int pos;
				// Example: "Main.Dlg.Title" is split at the last dot into path "Main.Dlg" and name
				// "Title", while "ItemSystem.MAIN.Language" is split at the first dot into path
				// "ItemSystem" and name "MAIN.Language".
				if (id.StartsWith("ItemSystem."))
				{
					// first search index of ItemSystem. otherwise Ralderen Import generates subgroups of ItemSystem.MAIN.Language 
					// look into TX66334 -> FileControl.xliff and Project.xliff
					pos = id.IndexOf(".", StringComparison.Ordinal);
				}
				else
				{
					pos = id.LastIndexOf(".", StringComparison.Ordinal);
				}
				if (pos == -1)
				{
					text = new LocalizableText(id, String.Empty);
				}
				else
				{
					text = new LocalizableText(id.Substring(pos + 1), id.Substring(0, pos));
				}
				text.LocalizedTexts[ImportFile.SourceLanguage.Lcid] = tu["source"].InnerText;
				var target = tu["target"];
				// A missing target element stores an empty text for the first target language.
				text.LocalizedTexts[ImportFile.FirstTargetLanguage.Lcid] = target == null ? String.Empty : target.InnerText;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Nothing needs releasing, because the document is already held in memory.
		/// </summary>
		public override void Dispose()
		{
		}
	}
}
