/*
 * Base for import file readers: a reader is opened, Analyse reads header data, then Read returns
 * one text per call until it returns false.
 */
using System;

namespace RaldeRen.TextImExport
{
	internal abstract class ImportFileReader : IDisposable
	{
		protected readonly ImportFile ImportFile;

		protected ImportFileReader(ImportFile importFile)
		{
			ImportFile = importFile;
		}

		public abstract void Open();
		public abstract void Analyse();
		public abstract bool Read(out LocalizableText text);
		public abstract void Dispose();
	}
}
