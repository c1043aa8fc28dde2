namespace RaldeRen.TextImExport
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.IO;
    using RaldeRen.Tools;

    /// <summary>
    /// Schreibt in Projektdateien vom Typ <see cref="ProjectFileType.VisInfo" />
    /// </summary>
    /// <seealso cref="RaldeRen.TextImExport.ProjectFileWriter" />
    class ProjectFileWriterAccess : ProjectFileWriter
    {
        /// <summary>
        /// Each writer owns this one connection; it is opened in Open and disposed in Dispose.
        /// </summary>
        OleDbConnection _cnnProject;
        OleDbCommand _cmdLanguageSystem;
        OleDbCommand _cmdAlarmParameters;

        /// <summary>
        /// True only when ProductVersion starts with "4"; in that case the texts are converted to
        /// ANSI before writing.
        /// </summary>
        bool _isRaldeRenStudioProjectFile;

        /// <summary>
        /// Either 255 or 1024 after Open, and used as the length limit for language system texts.
        /// </summary>
        int _maximumTextLength;


        public ProjectFileWriterAccess(ProjectFile projectFile) : base(projectFile)
        {
            _cnnProject = new OleDbConnection(string.Format(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=""{0}""", projectFile.FullFileName));
            // Throws if ProductVersion is null, for example when the reader found no
            // configuration.
            _isRaldeRenStudioProjectFile = projectFile.ProductVersion.StartsWith("4");
        }

        #region Overrides

        /// <summary>
        /// Öffnet die Projektdatei
        /// </summary>
        public override void Open()
        {
            // Datenbank komprimieren
            try
            {
                // Compaction has to finish before the connection opens, because it replaces the
                // file on disk; any failure is ignored and the uncompacted file is used.
                CompactAccessDB(_cnnProject.ConnectionString, ProjectFile.FullFileName);
            }
            catch { }

            // Datenbank-Connect aufbauen
            _cnnProject.Open();

            // Textfieldlänge ermitteln (255 oder 1024)
            int writeTextLength = 255;
            // The length stays 255 when the entry is missing or not numeric, and any value other
            // than 255 or 1024 is reset to 255.
            using (OleDbCommand command = new OleDbCommand("SELECT [Value] FROM [TcfgSystem] WHERE [Section]='Global' AND [Entry]='TextFieldMaxLength'", _cnnProject))
            {
                object o = command.ExecuteScalar();
                if (o != DBNull.Value && o != null && int.TryParse(o.ToString(), out writeTextLength))
                {
                    // Sicherstellen, dass Textängen immer einen Sinnvollen Wert bekommen
                    if (writeTextLength != 255 && writeTextLength != 1024) writeTextLength = 255;
                }
            }
            _maximumTextLength = writeTextLength;
        }

        /// <summary>
        /// Setzt die Zielsprache die in die Datei geschrieben werden soll
        /// </summary>
        /// <param name="targetLanguage">Die Zielsprache</param>
        /// <param name="fileInfo">Die Einstellungen für die Textüberführung</param>
        public override void SetTargetLanguage(Language targetLanguage, FileInfo fileInfo)
        {
            base.SetTargetLanguage(targetLanguage, fileInfo);

            _cmdLanguageSystem?.Dispose();
            _cmdLanguageSystem = new OleDbCommand();
            _cmdLanguageSystem.Connection = _cnnProject;
            // The column name is built from the lcid, for example L1031, so the table must have a
            // column for each target language.
            _cmdLanguageSystem.CommandText = $"UPDATE `TidxTexts` SET `L{TargetLanguage.Lcid}` = ? WHERE `ID` = ?";
            // Parameters are positional (?), so they must be added in the order they appear in the
            // statement: text first, ID second.
            _cmdLanguageSystem.Parameters.Add("ImportText", OleDbType.VarWChar);
            _cmdLanguageSystem.Parameters.Add("ID", OleDbType.Integer);

            _cmdAlarmParameters?.Dispose();
            _cmdAlarmParameters = new OleDbCommand();
            _cmdAlarmParameters.Connection = _cnnProject;
            _cmdAlarmParameters.CommandText = $"UPDATE `TalaMessageOutput` SET `L{TargetLanguage.Lcid}` = ? WHERE `ID` = ?";
            // Alarm parameter texts are stored as a binary blob of UTF-16 bytes rather than as a
            // text column.
            _cmdAlarmParameters.Parameters.Add("ImportText", OleDbType.LongVarBinary);
            _cmdAlarmParameters.Parameters.Add("ID", OleDbType.Integer);
        }

        /// <summary>
        /// Schreibt die Daten des <see cref="ProjectText" />-Objekts in die Objekte des <see cref="RaldeRen.FileTypes.IFileDb" />
        /// </summary>
        /// <param name="projectText">Das Objekt welches die Daten enthält.</param>
        /// <param name="textGroup">Die Textgruppe zu welcher der Text gehört.</param>
        /// <param name="targetText">Der Zieltext</param>
        public override void Write(LocalizableText projectText, TextGroup textGroup, string targetText)
        {
            // TextObjekt als Alarmparametertext ist ein hartkodierter Name
            if (textGroup.FullName.StartsWith("_"))
            {
                WriteAlarmParametersTexts(projectText, targetText);
            }
            else
            {
                WriteLanguageSystemText(projectText, targetText);
            }
        }

        /// <summary>
        /// Speichert die Daten der aktuellen Zielsprache
        /// </summary>
        public override void SaveTargetLanguage()
        {
            // The command is disposed after each language; SetTargetLanguage creates it again for
            // the next one.
            _cmdLanguageSystem?.Dispose();
        }

        /// <summary>
        /// Raumdzeit wird die Zeit des letzten Schreibvorgangs in der Datei gesetzt.
        /// </summary>
        public override void UpdateLastModified()
        {
            using (OleDbCommand lastModified = new OleDbCommand("UPDATE [TcfgSystem] SET [Value] = @DateLastModified WHERE [Section] = 'Global' AND [Entry] = 'DateLastModified' ", _cnnProject))
            {
                // The value is stored as an invariant string, not as a date type.
                lastModified.Parameters.AddWithValue("@DateLastModified", DateTime.Now.ToInvariantString());
                lastModified.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Gibt Ressourcen frei
        /// </summary>
        public override void Dispose()
        {
            _cmdLanguageSystem?.Dispose();
            _cmdAlarmParameters?.Dispose();
            _cnnProject.Dispose();
        }
        #endregion



        #region Helper div.
        /// <summary>
        /// Schreibt Texte des Sprachenmanagement
        /// </summary>
        /// <param name="projectText">Projektmodell-Text</param>
        /// <param name="targetText">Zieltext</param>
        void WriteLanguageSystemText(LocalizableText projectText, string targetText)
        {
            // If the ANSI conversion fails, the error is recorded and the unconverted text is
            // still written.
            string writeText = targetText;

            // Wenn es sich bei der Zielsprache um eine ANSI-kompatible Sprache handelt, muss vor dem Schreiben der Text konvertiert werden
            if (_isRaldeRenStudioProjectFile)
            {
                try
                {
                    writeText = TextHelper.ConvertUnicodeToAnsi(targetText, TargetLanguage);
                }
                catch (System.Text.EncoderFallbackException ex)
                {
                    FileInfo.Errors.Add(new TextError(projectText.FullName, TextState.NotConvertibleToAnsi, TargetLanguage, targetText, ex.CharUnknown.ToString()));
                }
            }

            // Text enthält mehr Zeichen als die Textfeldlänge des Projekts
            if (targetText.Length > _maximumTextLength)
            {
                FileInfo.Errors.Add(new TextError(projectText.FullName, TextState.TextTooLong, TargetLanguage, targetText, _maximumTextLength.ToString()));
                return;
            }

            _cmdLanguageSystem.Parameters[0].Value = writeText;
            _cmdLanguageSystem.Parameters[1].Value = projectText.ID;

            // Datensatzfeld zu lang
            try
            {
                _cmdLanguageSystem.ExecuteNonQuery();
                // The count is raised only after a successful update.
                FileInfo.TextCounts[TargetLanguage]++;
            }
            catch (OleDbException ex)
            {
                // Falls Datensatzfeld zu lang ist, dann melde dies
                if (ex.ErrorCode == -2147467259) FileInfo.Errors.Add(new TextError(projectText.FullName, TextState.DataSetTooLong));
                else throw;
            }
        }


        /// <summary>
        /// Schreibt Parametertexte von Alarmen
        /// </summary>
        /// <param name="projectText">Projektmodell-Text</param>
        /// <param name="targetText">Zieltext</param>
        void WriteAlarmParametersTexts(LocalizableText projectText, string targetText)
        {
            string writeText = targetText;

            // Wenn es sich bei der Zielsprache um eine ANSI-kompatible Sprache handelt, muss vor dem Schreiben der Text konvertiert werden
            if (_isRaldeRenStudioProjectFile)
            {
                try
                {
                    writeText = TextHelper.ConvertUnicodeToAnsi(targetText, TargetLanguage);
                }
                catch (System.Text.EncoderFallbackException ex)
                {
                    FileInfo.Errors.Add(new TextError(projectText.FullName, TextState.NotConvertibleToAnsi, TargetLanguage, targetText, ex.CharUnknown.ToString()));
                }
            }

            // Alarm-Parametertexte 
            // Alarmtexte haben eine max. Länge von Int32.MaxLength
            if (targetText.Length > Int32.MaxValue)
            {
                FileInfo.Errors.Add(new TextError(projectText.FullName, TextState.TextTooLong, TargetLanguage, targetText, _maximumTextLength.ToString()));
                return;
            }
            else
            {
                // For example, "AB" becomes 4 bytes: 41 00 42 00.
                byte[] blobValue = System.Text.Encoding.Unicode.GetBytes(writeText);

                _cmdAlarmParameters.Parameters[0].Value = blobValue;
                _cmdAlarmParameters.Parameters[1].Value = projectText.ID;

                // Datensatzfeld zu lang
                try
                {
                    _cmdAlarmParameters.ExecuteNonQuery();
                    FileInfo.TextCounts[TargetLanguage]++;
                }
                catch (OleDbException ex)
                {
                    // Falls Datensatzfeld zu lang ist, dann melde dies
                    if (ex.ErrorCode == -2147467259) FileInfo.Errors.Add(new TextError(projectText.FullName, TextState.DataSetTooLong));
                    else throw;
                }
            }
        }

        /// <summary>
        /// Komprimiert eine f01-Datei
        /// </summary>
        /// <param name="connectionString">Die Verbindungszeichenfolge der Datenbank.</param>
        /// <param name="mdbFileName">Die MS Access Datei</param>
        public static void CompactAccessDB(string connectionString, string mdbFileName)
        {
            // A fixed temporary name means that two compactions running at once would collide.
            string tempFileName = Path.GetTempPath() + "TempVWN.mdb";
            object jro = Activator.CreateInstance(Type.GetTypeFromProgID("JRO.JetEngine"));
            object[] oj = new object[] { connectionString, $@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=""{tempFileName}"";Jet OLEDB:Engine Type=5" };
            try
            {
                jro.GetType().InvokeMember("CompactDatabase", System.Reflection.BindingFlags.InvokeMethod, null, jro, oj);
                // The original file is deleted only after compaction succeeded; if the move then
                // fails, only the temporary copy remains.
                File.Delete(mdbFileName);
                File.Move(tempFileName, mdbFileName);
            }
            finally
            {
                // Releases the COM object even when compaction throws.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(jro);
            }
        }

        #endregion
    }
}
