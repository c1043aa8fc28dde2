/*
 * Reads a project stored in an OLE DB database into a ProjectFile: product version, languages, the
 * text group tree, ordinary texts and alarm parameter texts. Open must run first because it opens
 * the connection and sets the flag that makes later reads convert ANSI text to Unicode. GetTexts
 * reads ProjectFile.Languages and ProjectFile.TextGroups, so GetLanguages and GetGroups have to
 * fill them beforehand. Groups, texts and channels are sorted with a natural string compare before
 * they are added, and a text whose full name is already present is not added again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using V7 = RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	internal class ProjectFileReaderAccess : ProjectFileReader
	{
		private readonly OleDbConnection _cnnProject;
		private bool _isRaldeRenStudioProjectFile;

		public ProjectFileReaderAccess(ProjectFile projectFile) : base(projectFile)
		{
			// Only the connection object is created here; it is opened in Open and released in
			// Dispose.
			_cnnProject = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=\"" + projectFile.FullFileName + "\"");
		}
		public override void Open()
		{
			_cnnProject.Open();
			string version;
			using (var cmd = new OleDbCommand("SELECT [Value] FROM [TcfgSystem] WHERE [Section]='Global' AND ([Entry]='MelveLorVersion' OR [Entry]='RaldeRenVersion') ", _cnnProject))
			{
				// Either of the two version entries is accepted; if there is no row, the result is
				// null and the file is rejected.
				version = cmd.ExecuteScalar() as string;
			}
			if (version == null)
			{
				throw new UnknownFileTypeException(ProjectFile.FullFileName);
			}
			ProjectFile.ProductVersion = version;
			// A version starting with "4" switches on ANSI-to-Unicode conversion of every text
			// read later.
			_isRaldeRenStudioProjectFile = version.StartsWith("4");
		}

		public override void GetLanguages()
		{
			// Each column of TidxTexts named "L" plus a number is one project language; for
			// example, "L1033" gives LCID 1033.
			using (var projectSchema = _cnnProject.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, "TidxTexts", null }))
			{
				if (projectSchema != null)
				{
					foreach (DataRow row in projectSchema.Rows)
					{
						var columnName = (string)row["COLUMN_NAME"];
						if (columnName.StartsWith("L"))
						{
							var lcid = Convert.ToInt32(columnName.Substring(1));
							var newLanguage = new V7.Language(lcid);
							ProjectFile.Languages.Add(newLanguage);
						}
					}
				}
			}
			// A missing or unparsable LCID entry is ignored, leaving DevelopmentLanguage as it
			// was.
			try
			{
				using (var cmd = new OleDbCommand("SELECT [Value] FROM [TcfgSystem] WHERE [Section] = 'Global' AND [Entry] = 'LCID'", _cnnProject))
				{
					var lcid = Int32.Parse((string)cmd.ExecuteScalar());
					var newLanguage = new V7.Language(lcid);
					ProjectFile.DevelopmentLanguage = newLanguage;
				}
			}
			catch
			{
			}
		}

		private void GetGroups(string parentFullName, int parentID)
		{
			// Top-level groups have ParentID 0 or null, and children are queried by the parent ID.
			// The recursion goes depth first and adds each group before its subgroups, so a parent
			// always precedes its children in TextGroups.
			using (var cmd = new OleDbCommand("SELECT ID, Name FROM TidxGroups WHERE ParentID = " + (string.IsNullOrEmpty(parentFullName) ? "0 OR IsNull(ParentID)" : parentID.ToString()), _cnnProject))
			{
				var groupsInGroup = new List<TextGroup>();
				using (var rd = cmd.ExecuteReader())
				{
					if (rd != null)
					{
						while (rd.Read())
						{
							// Rows with a null or empty name are skipped, which also drops their
							// subgroups.
							var name = rd["Name"] == DBNull.Value ? string.Empty : (string)rd["Name"];
							if (!string.IsNullOrEmpty(name))
							{
								groupsInGroup.Add(new TextGroup(name, parentFullName, (int)rd["ID"]));
							}
						}
					}
				}
				groupsInGroup.Sort((t1, t2) => TextHelper.NaturalStringCompare(t1.Name, t2.Name));
				foreach (var group in groupsInGroup)
				{
					ProjectFile.TextGroups.Add(group);
					GetGroups(group.FullName, group.ID);
				}
			}
		}

		private void GetAlarmGroups(string parentFullName, int parentID)
		{
			// Same walk over alarm groups, but the root is chosen by a parentID of 0 and the tree
			// is placed under the "_AlarmParams" path.
			using (var cmd = new OleDbCommand("SELECT ID, Name FROM TalaGroups WHERE ParentID = " + (parentID == 0 ? "0 OR IsNull(ParentID)" : parentID.ToString()), _cnnProject))
			{
				var groupsInGroup = new List<TextGroup>();
				using (var rd = cmd.ExecuteReader())
				{
					if (rd != null)
					{
						while (rd.Read())
						{
							var name = rd["Name"] == DBNull.Value ? string.Empty : (string)rd["Name"];
							if (!string.IsNullOrEmpty(name))
							{
								groupsInGroup.Add(new TextGroup(name, parentFullName, (int)rd["ID"]));
							}
						}
					}
				}
				groupsInGroup.Sort((t1, t2) => TextHelper.NaturalStringCompare(t1.Name, t2.Name));
				foreach (var group in groupsInGroup)
				{
					ProjectFile.TextGroups.Add(group);
					GetAlarmGroups(group.FullName, group.ID);
				}
			}
		}

		public override void GetGroups()
		{
			GetGroups(string.Empty, 0);
			GetAlarmGroups("_AlarmParams", 0);
		}

		private void GetLanguageSystemTexts()
		{
			// One parameterised command is reused for every group; only the parent ID value
			// changes.
			using (var cmd = new OleDbCommand("SELECT * FROM TidxTexts WHERE ParentID = @parentID ", _cnnProject))
			{
				cmd.Parameters.Add("@parentID", OleDbType.Integer);
				// Groups whose full name starts with an underscore are handled by GetAlarms
				// instead.
				foreach (var textGroup in ProjectFile.TextGroups.Where(tg => !tg.FullName.StartsWith("_")))
				{
					var textsInGroup = new List<LocalizableText>();
					cmd.Parameters["@parentID"].Value = textGroup.ID;
					using (var rd = cmd.ExecuteReader())
					{
						if (rd != null)
						{
							var ID = rd.GetOrdinal("ID");
							while (rd.Read())
							{
								var text = new LocalizableText(rd["Name"] == DBNull.Value ? string.Empty : (string)rd["Name"], textGroup.FullName);
								if (!string.IsNullOrEmpty(text.Name))
								{
									text.ID = rd.GetInt32(ID);
									text.Description = rd["Description"] == DBNull.Value ? string.Empty : (string)rd["Description"];
									foreach (var language in ProjectFile.Languages)
									{
										// Each language is read from its own "L"+LCID column, and
										// null becomes an empty string.
										var column = rd["L" + language.Lcid];
										var localizedText = column == DBNull.Value ? string.Empty : (string)column;
										if (_isRaldeRenStudioProjectFile)
										{
											localizedText = TextHelper.ConvertAnsiToUnicode(localizedText, language);
										}
										text.LocalizedTexts.Add(language.Lcid, localizedText);
									}
									textsInGroup.Add(text);
								}
							}
						}
					}
					textsInGroup.Sort((t1, t2) => TextHelper.NaturalStringCompare(t1.Name, t2.Name));
					foreach (var text in textsInGroup)
					{
						// If two texts get the same full name, the first one added wins.
						if (!ProjectFile.Texts.Contains(text.FullName))
						{
							ProjectFile.Texts.Add(text);
						}
					}
				}
			}
		}

		private TextGroupCollection GetAlarmParameters()
		{
			var alarmParameters = new TextGroupCollection();
			// Channels become groups with an empty parent path; they are kept in a local
			// collection, not in ProjectFile.TextGroups.
			using (var cmd = new OleDbCommand("SELECT ID, Name, Description FROM TalaMessageChannels WHERE DataType = 2", _cnnProject)) // Ausgabetexte verwenden
			{
				var alarmParametersChannels = new List<TextGroup>();
				using (var rd = cmd.ExecuteReader())
				{
					if (rd != null)
					{
						while (rd.Read())
						{
							var name = rd["Name"] == DBNull.Value ? string.Empty : (string)rd["Name"];
							if (!string.IsNullOrEmpty(name))
							{
								var alarmParameterChannel = new TextGroup(name, string.Empty, (int)rd["ID"]);
								alarmParameterChannel.Description = rd["Description"] == DBNull.Value ? string.Empty : (string)rd["Description"];
								alarmParametersChannels.Add(alarmParameterChannel);
							}
						}
					}
				}
				alarmParametersChannels.Sort((t1, t2) => TextHelper.NaturalStringCompare(t1.Name, t2.Name));
				foreach (var group in alarmParametersChannels)
				{
					alarmParameters.Add(group);
				}
			}
			return alarmParameters;
		}

		private LocalizableTextCollection GetAlarms()
		{
			// Alarms are loaded only as a lookup by ID for parameter texts: name, path, comment as
			// description and ID, without any localized texts.
			var alarms = new LocalizableTextCollection();
			using (var cmd = new OleDbCommand("SELECT * FROM TalaMessages WHERE ParentID = @parentID ", _cnnProject))
			{
				cmd.Parameters.Add("@parentID", OleDbType.Integer);
				foreach (var textGroup in ProjectFile.TextGroups.Where(tg => tg.FullName.StartsWith("_")))
				{
					var textsInGroup = new List<LocalizableText>();
					cmd.Parameters["@parentID"].Value = textGroup.ID;
					using (var rd = cmd.ExecuteReader())
					{
						if (rd != null)
						{
							var ID = rd.GetOrdinal("ID");
							while (rd.Read())
							{
								var text = new LocalizableText(rd["Name"] == DBNull.Value ? string.Empty : (string)rd["Name"], textGroup.FullName);
								if (!string.IsNullOrEmpty(text.Name))
								{
									text.Description = rd["Comment"] == DBNull.Value ? string.Empty : (string)rd["Comment"];
									text.ID = rd.GetInt32(ID);
									textsInGroup.Add(text);
								}
							}
						}
					}
					textsInGroup.Sort((t1, t2) => TextHelper.NaturalStringCompare(t1.Name, t2.Name));
					foreach (var text in textsInGroup)
					{
						alarms.Add(text);
					}
				}
				return alarms;
			}
		}

		private void GetAlarmParametersTexts()
		{
			var alarmParameters = GetAlarmParameters();
			var alarms = GetAlarms();
			using (var cmd = new OleDbCommand("SELECT * FROM TalaMessageOutput WHERE ChannelID = @channelID ", _cnnProject))
			{
				cmd.Parameters.Add("@channelID", OleDbType.Integer);
				foreach (var alarmParameter in alarmParameters)
				{
					var textsInGroup = new List<LocalizableText>();
					cmd.Parameters["@channelID"].Value = alarmParameter.ID;
					using (var rd = cmd.ExecuteReader())
					{
						if (rd != null)
						{
							var ID = rd.GetOrdinal("ID");
							var ParentID = rd.GetOrdinal("ParentID");
							while (rd.Read())
							{
								// The ParentID of an output row is the alarm's ID; rows whose
								// alarm is not found are dropped.
								var alarmID = rd.GetInt32(ParentID);
								var alarm = alarms.FirstOrDefault(a => a.ID == alarmID);
								if (alarm != null)
								{
									// The text is named channel@alarm and placed in the alarm's
									// group; for example, channel "Out" and alarm "Motor" give
									// "Out@Motor".
									var text = new LocalizableText(alarmParameter.Name + "@" + alarm.Name, alarm.Path);
									text.ID = rd.GetInt32(ID);
									// Descriptions are joined with " @ " only when both exist, so
									// "A" and "B" give "A @ B"; otherwise the non-empty one is
									// used.
									if (string.IsNullOrEmpty(alarmParameter.Description))
									{
										text.Description = alarm.Description;
									}
									else if (string.IsNullOrEmpty(alarm.Description))
									{
										text.Description = alarmParameter.Description;
									}
									else
									{
										text.Description = alarmParameter.Description + " @ " + alarm.Description;
									}
									foreach (var language in ProjectFile.Languages)
									{
										var column = rd["L" + language.Lcid];
										var message = string.Empty;
										if (column != DBNull.Value)
										{
											// These columns hold raw bytes that are decoded as
											// UTF-16, unlike the string columns of TidxTexts.
											message = System.Text.Encoding.Unicode.GetString((byte[])column);
										}
										if (_isRaldeRenStudioProjectFile)
										{
											message = TextHelper.ConvertAnsiToUnicode(message, language);
										}
										text.LocalizedTexts.Add(language.Lcid, message);
									}
									textsInGroup.Add(text);
								}
							}
						}
					}
					textsInGroup.Sort((t1, t2) => TextHelper.NaturalStringCompare(t1.Name, t2.Name));
					foreach (var text in textsInGroup)
					{
						if (!ProjectFile.Texts.Contains(text.FullName))
						{
							ProjectFile.Texts.Add(text);
						}
					}
				}
			}
		}

		public override void GetTexts()
		{
			// Ordinary texts are added before alarm parameter texts, so on a full-name clash the
			// ordinary text is kept.
			GetLanguageSystemTexts();
			GetAlarmParametersTexts();
		}

		public override void Dispose()
		{
			_cnnProject.Dispose();
		}
	}
}
