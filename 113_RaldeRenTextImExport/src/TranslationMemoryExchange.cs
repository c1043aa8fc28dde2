/*
 * Keeps a TMX translation memory file beside a project file in step with the project's texts.
 * Create builds one from a project and Load parses one from disk, and both fill the shared
 * SourceLanguage, TargetLanguages and Texts. Update aligns these with the project and drops
 * translations whose source text changed. Save writes everything back in a form ReadHeader and
 * ReadBody parse again: each text becomes a tu whose tuid is its name and whose group prop is its
 * path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Xml;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	class TranslationMemoryExchange
	{
		#region Static Create/Load methods

		public static TranslationMemoryExchange Create(ProjectFile projectFile)
		{
			// Create tmx object

			var tmx = new TranslationMemoryExchange();
			// Same naming rule as GetFullFileName: a project at dir\app.proj gives dir\app.tmx.
			tmx.FullFileName = Path.Combine(Path.GetDirectoryName(projectFile.FullFileName), Path.GetFileNameWithoutExtension(projectFile.FullFileName)) + ".tmx";
			tmx.CreationDate = DateTime.UtcNow;
			tmx.CreationId = Environment.UserName.ToUpperInvariant();
			tmx.SourceLanguage = projectFile.DevelopmentLanguage;
			// Every project language except the development language becomes a target.
			tmx.TargetLanguages = new LanguageCollection(projectFile.Languages.Where(language => (language != tmx.SourceLanguage)));
			// The collection holds the project's own text objects, not copies.
			tmx.Texts = new LocalizableTextCollection(projectFile.Texts);

			return tmx;
		}

		public static TranslationMemoryExchange Load(string fullFileName)
		{
			// Load tmx object from file

			TranslationMemoryExchange tmx = null;

			tmx = new TranslationMemoryExchange { FullFileName = fullFileName };

			// DtdProcessing.Ignore skips the tmx14.dtd doctype that Save writes instead of
			// resolving it.
			var settings = new XmlReaderSettings
				{
					IgnoreComments = true,
					IgnoreProcessingInstructions = true,
					IgnoreWhitespace = true,
					DtdProcessing = DtdProcessing.Ignore
				};

			using (var reader = XmlReader.Create(tmx.FullFileName, settings))
			{
				reader.MoveToContent();
				// ReadHeader and ReadBody advance the shared reader themselves up to their closing
				// tags, so this loop resumes after each section.
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (reader.Name == "header")
						{
							tmx.ReadHeader(reader);
						}
						else if (reader.Name == "body")
						{
							tmx.ReadBody(reader);
						}
					}
				}
			}

			return tmx;
		}

		public static string GetFullFileName(string fullProjectFileName)
		{
			return Path.Combine(Path.GetDirectoryName(fullProjectFileName), Path.GetFileNameWithoutExtension(fullProjectFileName)) + ".tmx";
		}

		#endregion

		#region Properties

		public Language SourceLanguage { get; private set; } = Language.Empty;

		public LanguageCollection TargetLanguages { get; private set; } = new LanguageCollection();

		public LocalizableTextCollection Texts { get; private set; } = new LocalizableTextCollection();

		#endregion

		#region Constructor

		TranslationMemoryExchange()
		{
		}

		#endregion

		#region Header properties

		public DateTime CreationDate { get; private set; }

		public string CreationId { get; private set; }

		public string FullFileName { get; private set; }

		#endregion

		#region Methods

		public void Update(ProjectFile projectFile)
		{
			// synchronize the languages
			for (var index = TargetLanguages.Count - 1; index >= 0; index--)
			{
				if (!projectFile.Languages.Contains(TargetLanguages[index]))
				{
					TargetLanguages.RemoveAt(index);
				}
			}

			foreach (var language in projectFile.Languages)
			{
				if (language == projectFile.DevelopmentLanguage)
					continue;

				if (!TargetLanguages.Contains(language))
				{
					TargetLanguages.Add(language);
				}
			}

			// synchronize the texts
			for (var index = Texts.Count - 1; index >= 0; index--)
			{
				if (!projectFile.Texts.Contains(Texts[index].Key))
				{
					Texts.RemoveAt(index);
				}
			}

			// Compares texts under the memory's own source language, not under the project's
			// development language.
			var sourceLcid = this.SourceLanguage.Lcid;
			foreach (var text in projectFile.Texts)
			{
				var exchangeText = Texts.GetItem(text.Key);
				// When the stored source text differs from the project's, say "Open" against
				// "Open...", every target translation is removed and the new source text stored,
				// so translations of the old wording are not kept.
				if ((exchangeText != null) && (exchangeText.LocalizedTexts.GetText(sourceLcid) != text.LocalizedTexts.GetText(sourceLcid)))
				{
					foreach (var languageTarget in TargetLanguages)
					{
						exchangeText.LocalizedTexts.Remove(languageTarget.Lcid);
					}
					// Removed before Add because Dictionary.Add throws on an existing key.
					exchangeText.LocalizedTexts.Remove(sourceLcid);
					exchangeText.LocalizedTexts.Add(sourceLcid, text.LocalizedTexts.GetText(sourceLcid));
				}
			}

			// New texts are added as the project's own objects, so later changes to their
			// translations in the project show here too.
			foreach (var text in projectFile.Texts)
			{
				if (!Texts.Contains(text.Key))
				{
					Texts.Add(text);
				}
			}
		}

		/// <summary>
		/// Overwrites the file at FullFileName; the change date and change id always take the
		/// current time and user, while the creation values are kept.
		/// </summary>
		public void Save()
		{
			// create the tmx file

			var settings = new XmlWriterSettings
				{
					Indent = true,
					IndentChars = "\t",
					NewLineOnAttributes = true
				};

			using (var writer = XmlWriter.Create(FullFileName, settings))
			{
				// standard xml header
				writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");

				// root tag
				writer.WriteDocType("tmx", null, "tmx14.dtd", null);
				writer.WriteStartElement("tmx", null);
				writer.WriteAttributeString("version", "1.4");

				writer.WriteStartElement("header", null);

				writer.WriteAttributeString("creationtool", "RaldeRen.TranslationManager");
				writer.WriteAttributeString("creationtoolversion", "1.0");
				writer.WriteAttributeString("segtype", "paragraph");
				writer.WriteAttributeString("srclang", SourceLanguage.Name);
				writer.WriteAttributeString("adminlang", System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
				writer.WriteAttributeString("o-tmf", "RaldeRen-Project");
				writer.WriteAttributeString("datatype", "unknown");
				// ReadHeader parses this value back with DateTime.TryParse and falls back to
				// DateTime.MinValue if that fails.
				writer.WriteAttributeString("creationdate", CreationDate.ToISO8601String());
				writer.WriteAttributeString("creationid", CreationId);
				writer.WriteAttributeString("changedate", DateTime.UtcNow.ToISO8601String());
				writer.WriteAttributeString("changeid", Environment.UserName.ToUpperInvariant());

				foreach (var language in TargetLanguages)
				{
					writer.WriteStartElement("prop", null);
					writer.WriteAttributeString("type", "targetlang");
					writer.WriteString(language.Name);
					writer.WriteEndElement();
				}

				writer.WriteEndElement();

				writer.WriteStartElement("body", null);

				foreach (LocalizableText text in Texts)
				{
					writer.WriteStartElement("tu", null);
					// Name and Path are stored separately so that ReadBody can rebuild the same
					// FullName.
					writer.WriteAttributeString("tuid", text.Name);

					writer.WriteStartElement("prop", null);
					writer.WriteAttributeString("type", "group");
					writer.WriteString(text.Path);
					writer.WriteEndElement();

					// Writes one tuv for every stored language entry of the source or a current
					// target language, with the language resolved through GetLanguage.
					foreach (var item in text.LocalizedTexts)
					{
						var itemLanguage = GetLanguage(item.Key);
						if (itemLanguage == null)
							continue;
						writer.WriteStartElement("tuv", null);
						writer.WriteAttributeString("xml", "lang", null, itemLanguage.Name);
						writer.WriteStartElement("seg", null);
						writer.WriteString(item.Value);
						writer.WriteEndElement();
						writer.WriteEndElement();
					}

					writer.WriteEndElement();
				}

				writer.WriteEndElement();
				writer.WriteEndElement();

				writer.Flush();
			}
		}

		/// <summary>
		/// Returns null for an LCID that is neither the source nor a current target, which Save
		/// uses to skip translations of dropped languages.
		/// </summary>
		Language GetLanguage(int lcid)
		{
			if (SourceLanguage.Lcid == lcid) return SourceLanguage;
			return TargetLanguages.FirstOrDefault(language => (language.Lcid == lcid));
		}

		#endregion

		#region ReadXml

		/// <summary>
		/// Reads srclang, creationdate and creationid from the header start tag and then, unless
		/// the header is empty, reads up to its end tag.
		/// </summary>
		void ReadHeader(XmlReader reader)
		{
			// set attributes

			SourceLanguage = new Language(reader.GetAttribute("srclang"));

			DateTime date;
			CreationDate = DateTime.TryParse(reader.GetAttribute("creationdate"), out date) ? date : DateTime.MinValue;
			CreationId = reader.GetAttribute("creationid");

			if (reader.IsEmptyElement)
				return;

			// Set by a targetlang prop so that only the next text node is taken as a language
			// name, and reset afterwards so that other text is ignored.
			var isTargetLang = false;

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						if (reader.Name == "prop")
						{
							switch (reader.GetAttribute("type"))
							{
								case "targetlang":
									isTargetLang = true;
									break;
							}
						}
						break;

					case XmlNodeType.Text:
						if (isTargetLang)
						{
							TargetLanguages.Add(new Language(reader.Value));
							isTargetLang = false;
						}
						break;

					case XmlNodeType.EndElement:
						switch (reader.Name)
						{
							case "header":
								return;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Builds texts with a small state machine over tu, prop, tuv and seg elements until the
		/// body end tag. For a tu with tuid "File", a group prop "Form1.Menu" and a de-DE tuv whose
		/// seg is "Datei", it creates a text with Path Form1.Menu and Name File and stores "Datei"
		/// under that language's LCID.
		/// </summary>
		void ReadBody(XmlReader reader)
		{
			LocalizableText text = null;

			string value = null;

			bool isTUGroup = false;

			bool isSegment = false;

			Language language = Language.Empty;

			string tuid = null;

			while (reader.Read())
			{
				// An empty seg element produces no end tag, so it is stored here when the element
				// itself is read.
				if (reader.IsEmptyElement && (reader.Name == "seg"))
				{
					text.LocalizedTexts.Add(language.Lcid, value);
				}
				else
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							switch (reader.Name)
							{
								case "tu":
									tuid = reader.GetAttribute("tuid");
									break;

								case "tuv":
									language = new Language(reader.GetAttribute("xml:lang"));
									break;

								case "prop":
									switch (reader.GetAttribute("type"))
									{
										case "group":
											// The text is created here with an empty path, so a tu
											// needs its group prop before its segments; a
											// non-empty prop replaces that text from its text
											// node.
											text = new LocalizableText(tuid, string.Empty);
											isTUGroup = !reader.IsEmptyElement;
											break;
									}
									break;

								case "seg":
									// Starts the segment as empty, so a seg without any text
									// content stores an empty string.
									value = string.Empty;
									isSegment = true;
									break;
							}
							break;

						case XmlNodeType.Text:
							if (isTUGroup)
							{
								text = new LocalizableText(tuid, reader.Value);
								isTUGroup = false;
							}
							else
							{
								if (isSegment)
								{
									value = reader.Value;
									isSegment = false;
								}
							}
							break;

						case XmlNodeType.EndElement:
							switch (reader.Name)
							{
								case "body":
									return;

								case "tu":
									// Adds the finished text; Texts rejects a second tu with the
									// same full name.
									Texts.Add(text);
									break;

								case "prop":
									isTUGroup = false;
									break;

								case "seg":
									text.LocalizedTexts.Add(language.Lcid, value);
									break;
							}
							break;
					}
				}
			}
		}

		#endregion
	}
}
