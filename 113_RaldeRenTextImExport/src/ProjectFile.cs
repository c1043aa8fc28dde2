using System;
using System.IO;
using System.Text;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	/// <summary>
	/// The texts of one project file: its languages, text groups and localizable texts, read by the
	/// reader that fits the file's type (<see cref="ProjectFileType" />) and written back by the
	/// matching writer.
	/// </summary>
	class ProjectFile
	{
		public ProjectFile(string fullFileName)
		{
			FullFileName = Path.GetFullPath(fullFileName);
		}

		public string FullFileName { get; }

		public ProjectFileType FileType { get; private set; }

		public string ProductVersion { get; set; }

		public bool StoreLanguagesExplicit { get; set; }

		public Language DevelopmentLanguage { get; set; } = Language.Empty;

		public LanguageCollection Languages { get; } = new LanguageCollection();

		public TextGroupCollection TextGroups { get; } = new TextGroupCollection();

		public LocalizableTextCollection Texts { get; set; } = new LocalizableTextCollection();

		public TranslationMemoryExchange Tmx { get; private set; }

		/// <summary>
		/// Reads languages, text groups and texts; an unknown file type throws
		/// <see cref="UnknownFileTypeException" />.
		/// </summary>
		public void Load()
		{
			FileType = GetFileType(FullFileName);

			Languages.Clear();
			TextGroups.Clear();
			Texts.Clear();
			using (ProjectFileReader reader = GetProjectFileReader())
			{
				reader.Open();
				reader.GetLanguages();
				reader.GetGroups();
				reader.GetTexts();
			}

			string tmxFileName = TranslationMemoryExchange.GetFullFileName(FullFileName);
			Tmx = Program.Settings.UseTranslationMemory && File.Exists(tmxFileName) ? TranslationMemoryExchange.Load(tmxFileName) : null;
		}

		public ProjectFileReader GetProjectFileReader()
		{
			switch (FileType)
			{
				case ProjectFileType.Access: return new ProjectFileReaderAccess(this);
				case ProjectFileType.Xml: return new ProjectFileReaderXml(this);
				case ProjectFileType.Tortabex: return new ProjectFileReaderTortabex(this);
				default: throw new UnknownFileTypeException(FullFileName);
			}
		}

		public ProjectFileWriter GetProjectFileWriter()
		{
			switch (FileType)
			{
				case ProjectFileType.Access: return new ProjectFileWriterAccess(this);
				case ProjectFileType.Xml: return new ProjectFileWriterXml(this);
				case ProjectFileType.Tortabex: return new ProjectFileWriterTortabex(this);
				default: throw new UnknownFileTypeException(FullFileName);
			}
		}

		/// <summary>
		/// Access databases start with the Jet signature, XML projects with a MelveLorProjectFile
		/// root, and Tortabex projects are .xaml files with a ProjectFile root.
		/// </summary>
		static ProjectFileType GetFileType(string fileName)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException(TextRes.GetText("exFileNotFound", fileName), fileName);

			byte[] head = new byte[512];
			int count;
			using (var stream = File.OpenRead(fileName))
				count = stream.Read(head, 0, head.Length);

			string text = Encoding.UTF8.GetString(head, 0, count);
			if (text.Contains("Standard Jet DB") || text.Contains("Standard ACE DB"))
				return ProjectFileType.Access;
			if (text.Contains("<MelveLorProjectFile"))
				return ProjectFileType.Xml;
			if (text.Contains("<ProjectFile"))
				return ProjectFileType.Tortabex;
			return ProjectFileType.Unknown;
		}
	}

	/// <summary>
	/// Reads the texts of a project file into its <see cref="ProjectFile" />.
	/// </summary>
	abstract class ProjectFileReader : IDisposable
	{
		protected ProjectFileReader(ProjectFile projectFile)
		{
			ProjectFile = projectFile;
		}

		protected ProjectFile ProjectFile { get; }

		public abstract void Open();

		public abstract void GetLanguages();

		public abstract void GetGroups();

		public abstract void GetTexts();

		public abstract void Dispose();
	}

	/// <summary>
	/// Writes the translations of one target language back into a project file.
	/// </summary>
	abstract class ProjectFileWriter : IDisposable
	{
		protected ProjectFileWriter(ProjectFile projectFile)
		{
			ProjectFile = projectFile;
		}

		protected ProjectFile ProjectFile { get; }

		protected Language TargetLanguage { get; private set; }

		protected FileInfo FileInfo { get; private set; }

		public abstract void Open();

		public virtual void SetTargetLanguage(Language targetLanguage, FileInfo fileInfo)
		{
			TargetLanguage = targetLanguage;
			FileInfo = fileInfo;
		}

		public abstract void Write(LocalizableText projectText, TextGroup textGroup, string targetText);

		public abstract void SaveTargetLanguage();

		public abstract void UpdateLastModified();

		public abstract void Dispose();
	}
}
