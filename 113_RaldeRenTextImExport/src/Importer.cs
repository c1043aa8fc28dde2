/*
 * Writes translated texts from import files into a project file through its writer, one target
 * language at a time. For each imported text, its group and its text must still exist in the
 * project. The existing text is then checked against the import options: only empty targets, an
 * unchanged source text and matching @-parameters. Every rejection or warning is added to the
 * import file's Errors. After all languages are saved, the last-modified stamp is updated and
 * other windows are told by a broadcast message to reload.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	internal static class Importer
	{
		private static readonly Regex regexTextParameters = new Regex(@"@(?<Number>\d+)*(?<Command>[^@]?)(?<Parameter>.*?)@", RegexOptions.Compiled);

		public static void Import(ProjectFile projectFile, ImportFileCollection importFiles, ImportParameters importParameters)
		{
			var projectFileWriter = projectFile.GetProjectFileWriter();
			projectFileWriter.Open();
			foreach (var targetLanguage in importParameters.TargetLanguages)
			{
				var importFile = importFiles[targetLanguage];

				// The writer must know the current language before Write is called, and it is
				// saved per language with SaveTargetLanguage.
				projectFileWriter.SetTargetLanguage(targetLanguage, importFile);
				foreach (var text in importFile.Texts)
				{
					var sourceText = text.LocalizedTexts.GetText(importFile.SourceLanguage.Lcid);
					var targetText = text.LocalizedTexts.GetText(targetLanguage.Lcid);
					var textGroup = projectFile.TextGroups.GetItem(text.Path);
					if (textGroup != null)
					{
						var oldText = projectFile.Texts.GetItem(text.FullName);
						if (oldText != null)
						{
							var import = true;
							var oldSourceText = oldText.LocalizedTexts.GetText(importFile.SourceLanguage.Lcid);
							var oldTargetText = oldText.LocalizedTexts.GetText(targetLanguage.Lcid);
							// All checks run even after one fails, so each problem is recorded;
							// any failure blocks the write.
							if (importParameters.TextSelection == ImportSelection.EmptyTexts && !string.IsNullOrEmpty(oldTargetText))
							{
								import = false;
								importFile.Errors.Add(new TextError(text.FullName, TextState.TargetNotEmpty, targetLanguage, oldTargetText));
							}
							if (importParameters.CheckOnIdenticalSourceLanguage && oldSourceText != sourceText)
							{
								// Nur bei vorhandenen Texten melden, da bei neuen Texten ein Übersetzungsprogramm verwendet werden kann
								import = false;
								importFile.Errors.Add(new TextError(text.FullName, TextState.SourceTextsDifferent, importFile.SourceLanguage, TextRes.GetText("MsgProjectImport", oldSourceText, sourceText)));
							}
							if (importParameters.CheckTextParameters && !CompareTextParameter(oldSourceText, targetText, oldText, targetLanguage, importFile))
							{
								import = false;
							}
							if (import)
							{
								// A text exactly 255 characters long from Excel is only flagged as
								// possibly cut off; it is still written.
								if (targetText.Length == 255 && importFile.FileType == FileTypeImExport.Excel)
								{
									importFile.Errors.Add(new TextError(text.FullName, TextState.TextMaybeTruncated, targetLanguage, targetText));
								}

								// The order matters: replacing "\r\n" first turns each Windows
								// line break into a single backslash-n pair, while replacing "\n"
								// first would leave the "\r" to produce a second pair.
								targetText = targetText.Replace("\r\n", "\\n"); // \r\n entfernen
								targetText = targetText.Replace("\n", "\\n"); // nackten \n entfernen
								targetText = targetText.Replace("\r", "\\n"); // nackten \r entfernen
								targetText = targetText.Replace("\t", " "); // \t durch Leerzeichen ersetzen
								projectFileWriter.Write(oldText, textGroup, targetText);
							}
						}
						else
						{
							importFile.Errors.Add(new TextError(text.FullName, TextState.TextDefinitionNoMoreExisting, targetLanguage, targetText));
						}
					}
					else
					{
						importFile.Errors.Add(new TextError(text.FullName, TextState.GroupDefinitionNoMoreExisting, targetLanguage, targetText));
					}
				}
				projectFileWriter.SaveTargetLanguage();
			}
			// Last-modified is updated while the writer is still open; the reload notice is sent
			// only after Dispose.
			var importedTextCount = importFiles.TotalTextCount;
			if (importedTextCount > 0) projectFileWriter.UpdateLastModified();
			projectFileWriter.Dispose();
			if (importedTextCount > 0)
			{
				NotifyReload(projectFile);
			}
		}

		private static bool CompareTextParameter(string sourceText, string targetText, LocalizableText text, Language targetLanguage, ImportFile importFile)
		{
			var sourceParameterDataList = new List<ParameterData>();
			var targetParameterDataList = new List<ParameterData>();
			foreach (Match match in regexTextParameters.Matches(sourceText))
			{
				var pd = new ParameterData();
				int.TryParse(match.Groups["Number"].Value, out pd.Number);
				pd.Command = match.Groups["Command"].Value;
				pd.Parameter = match.Groups["Parameter"].Value;
				sourceParameterDataList.Add(pd);
			}
			foreach (Match match in regexTextParameters.Matches(targetText))
			{
				var pd = new ParameterData();
				int.TryParse(match.Groups["Number"].Value, out pd.Number);
				pd.Command = match.Groups["Command"].Value;
				pd.Parameter = match.Groups["Parameter"].Value;
				targetParameterDataList.Add(pd);
			}
			if (sourceParameterDataList.Count == 0 && targetParameterDataList.Count == 0)
			{
				return true;
			}
			// A copy is iterated because matched entries are removed from the source list inside
			// the loop.
			foreach (var sourceParameterData in new List<ParameterData>(sourceParameterDataList))
			{
				ParameterData targetParameterData;
				if (sourceParameterData.Command == "i" || sourceParameterData.Command == "g" || sourceParameterData.Command == "J")
				{
					targetParameterData = targetParameterDataList.FirstOrDefault(pd => pd.Equals(sourceParameterData));
				}
				else
				{
					targetParameterData = targetParameterDataList.FirstOrDefault(pd => pd.Number == sourceParameterData.Number && pd.Command == sourceParameterData.Command);
				}
				// FirstOrDefault on a struct list returns a default value whose Command is null
				// when nothing matched.
				if (targetParameterData.Command != null)
				{
					sourceParameterDataList.Remove(sourceParameterData);
					targetParameterDataList.Remove(targetParameterData);
				}
			}
			if (sourceParameterDataList.Count == 0 && targetParameterDataList.Count == 0)
			{
				return true;
			}
			// Each unmatched source parameter is reported; leftover target parameters are reported
			// only when every source parameter matched.
			foreach (var sourceParameterData in sourceParameterDataList)
			{
				importFile.Errors.Add(new TextError(text.FullName, TextState.TextParameterError, targetLanguage, TextRes.GetText("MsgParameterError", sourceText, sourceParameterData.ToString(), targetText)));
			}
			if (sourceParameterDataList.Count == 0)
			{
				foreach (var targetParameterData in targetParameterDataList)
				{
					importFile.Errors.Add(new TextError(text.FullName, TextState.TextParameterError, targetLanguage, TextRes.GetText("MsgParameterError", sourceText, targetParameterData.ToString(), targetText)));
				}
			}
			return false;
		}

		/// <summary>
		/// RegisterWindowMessage gives every process the same message id for the same string. The
		/// string combines project file name, product version and directory, so only listeners for
		/// this project react, and the current process id is passed in wParam.
		/// </summary>
		private static void NotifyReload(ProjectFile projectFile)
		{
			// Notify about changed Database
			var currentProcessId = Process.GetCurrentProcess().Id; // don't take Parent Process Id (wizard)
			const string messageName = "VW7_DB_Modified_Message";
			var path = Path.GetDirectoryName(projectFile.FullFileName);
			var message = NativeMethods.RegisterWindowMessage(messageName + "_" + Path.GetFileNameWithoutExtension(projectFile.FullFileName) + "_" + projectFile.ProductVersion + "_" + path);
			NativeMethods.SendNotifyMessage(NativeMethods.HWND_BROADCAST, message, currentProcessId, 0);
		}

		private struct ParameterData
		{
			public int Number;
			public string Command;
			public string Parameter;

			public override string ToString()
			{
				// A Number of 0 (no digits) is left out: Number 2 with Command "s" gives "@2s@",
				// while Number 0 gives "@s@".
				return Number == 0 ? "@" + Command + Parameter + "@" : string.Format("@{0}{1}{2}@", Number, Command, Parameter);
			}
		}
	}
}
