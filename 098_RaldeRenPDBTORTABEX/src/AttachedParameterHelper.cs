/*
 * Moves attached parameters between a project-model ParameterCollection and four other forms:
 * dialog-side text-attached parameter objects, the "Parameter1" and "Parameter2" columns of a data
 * row, binary files in a content directory, and the attached parameters of items looked up in a
 * language system. Indexed text-attached parameters are swapped as a group:
 * SetTextAttachedParameters clears them and rebuilds them from the dialog list, and
 * GetTextAttachedParameters maps them back. Parameter1 and Parameter2 are kept in the collection
 * only while they differ from a caller-given default. Fixed content parameters hold just a file
 * name; the bytes live in a file under the content directory that the helpers here write, read and
 * delete.
 */
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.Shared;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace RaldeRen.PDB.TORTABEX
{
	/// <summary>
	/// Stateless static helpers. The only values they share are the two system parameter names
	/// derived from AttachedSystemParameterNames.
	/// </summary>
	internal class AttachedParameterHelper
	{
		/// <summary>
		/// Replaces the indexed text-attached parameters of defintionParameters with ones built
		/// from the dialog list. The method does nothing if either argument is null. Removal runs
		/// before adding, so a parameter that appears in both the old and new sets ends up in the
		/// collection only once. It is taken from the dialog list.
		/// </summary>
		internal static void SetTextAttachedParameters(List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase> textAttachedParameters, ParameterCollection defintionParameters)
		{
			if (textAttachedParameters != null && defintionParameters != null)
			{
				// Remove all attached parameters except the fixed ones
				List<ParameterBase> removableAttachedParameters = new List<ParameterBase>();
				foreach (ParameterBase parameterBase in defintionParameters)
				{
					// Only indexed parameters of the six text-attached kinds are removed. A
					// parameter with no index is kept even if it has one of these types, such as
					// the Parameter1 LocalizableTextParameter that SetParameter1ValueInObject adds
					// without an index. Indexed parameters of other kinds, such as
					// FixedValueParameter, are kept too.
					if (parameterBase.Index.HasValue)
					{
						if (parameterBase is VariableParameter)
						{
							removableAttachedParameters.Add(parameterBase);
						}
						else if (parameterBase is VariableTextParameter)
						{
							removableAttachedParameters.Add(parameterBase);
						}
						else if (parameterBase is LocalizableTextParameter)
						{
							removableAttachedParameters.Add(parameterBase);
						}
						else if (parameterBase is LocalizableEnumerationParameter)
						{
							removableAttachedParameters.Add(parameterBase);
						}
						else if (parameterBase is SystemTimeParameter)
						{
							removableAttachedParameters.Add(parameterBase);
						}
						else if (parameterBase is ObjectTextParameter)
						{
							removableAttachedParameters.Add(parameterBase);
						}
					}
				}

				foreach (ParameterBase removableAttachedParameter in removableAttachedParameters)
				{
					defintionParameters.Remove(removableAttachedParameter);
				}

				// now add the new ones
				foreach (MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase textAttachedParameter in textAttachedParameters)
				{
					// Each dialog item is matched by an as-cast cascade and turned into the model
					// type of the same kind. Some fields change name on the way:
					// LocalizableFullName becomes LocalizableText, LocalizableGroupFullName
					// becomes TextGroupFullName, UseUTC becomes UTC, and a parent-text item
					// becomes an ObjectTextParameter. An item that matches none of the six kinds
					// is dropped.
					MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterVariableValue textAttachedParameterVariableValue = textAttachedParameter as MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterVariableValue;
					if (textAttachedParameterVariableValue != null)
					{
						// The copied Index is what lets a later call to this method see the
						// parameter as removable and replace it.
						defintionParameters.Add(new VariableParameter()
						{
							Index = textAttachedParameterVariableValue.Index,
							Name = textAttachedParameterVariableValue.Name,
							Comment = textAttachedParameterVariableValue.Comment,
							Storable = textAttachedParameterVariableValue.Storable,
							VariableName = textAttachedParameterVariableValue.VariableName,
							UseUnitConversion = textAttachedParameterVariableValue.UseUnitConversion,
							AvoidCache = textAttachedParameterVariableValue.AvoidCache
						});
					}
					else
					{
						MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterVariableText textAttachedParameterVariableText = textAttachedParameter as MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterVariableText;
						if (textAttachedParameterVariableText != null)
						{
							defintionParameters.Add(new VariableTextParameter()
							{
								Index = textAttachedParameterVariableText.Index,
								Name = textAttachedParameterVariableText.Name,
								Comment = textAttachedParameterVariableText.Comment,
								Storable = textAttachedParameterVariableText.Storable,
								VariableName = textAttachedParameterVariableText.VariableName
							});
						}
						else
						{
							MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterLocalizableText textAttachedParameterLocalizableText = textAttachedParameter as MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterLocalizableText;
							if (textAttachedParameterLocalizableText != null)
							{
								defintionParameters.Add(new LocalizableTextParameter()
								{
									Index = textAttachedParameterLocalizableText.Index,
									Name = textAttachedParameterLocalizableText.Name,
									Comment = textAttachedParameterLocalizableText.Comment,
									Storable = textAttachedParameterLocalizableText.Storable,
									LocalizableText = textAttachedParameterLocalizableText.LocalizableFullName
								});
							}
							else
							{
								MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterLocalizableEnumurable textAttachedParameterLocalizableEnumurable = textAttachedParameter as MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterLocalizableEnumurable;
								if (textAttachedParameterLocalizableEnumurable != null)
								{
									defintionParameters.Add(new LocalizableEnumerationParameter()
									{
										Index = textAttachedParameterLocalizableEnumurable.Index,
										Name = textAttachedParameterLocalizableEnumurable.Name,
										Comment = textAttachedParameterLocalizableEnumurable.Comment,
										Storable = textAttachedParameterLocalizableEnumurable.Storable,
										VariableName = textAttachedParameterLocalizableEnumurable.VariableName,
										TextGroupFullName = textAttachedParameterLocalizableEnumurable.LocalizableGroupFullName
									});
								}
								else
								{
									MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterSystemTime textAttachedParameterSystemTime = textAttachedParameter as MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterSystemTime;
									if (textAttachedParameterSystemTime != null)
									{
										defintionParameters.Add(new SystemTimeParameter()
										{
											Index = textAttachedParameterSystemTime.Index,
											Name = textAttachedParameterSystemTime.Name,
											Comment = textAttachedParameterSystemTime.Comment,
											Storable = textAttachedParameterSystemTime.Storable,
											UTC = textAttachedParameterSystemTime.UseUTC
										});
									}
									else
									{
										MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterParentText textAttachedParameterParentText = textAttachedParameter as MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterParentText;
										if (textAttachedParameterParentText != null)
										{
											defintionParameters.Add(new ObjectTextParameter()
											{
												Index = textAttachedParameterParentText.Index,
												Name = textAttachedParameterParentText.Name,
												Comment = textAttachedParameterParentText.Comment,
												Storable = textAttachedParameterParentText.Storable,
												HierarchicalKey = textAttachedParameterParentText.HierarchicalKey,
												UseText = textAttachedParameterParentText.UseText
											});
										}
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Inverse of SetTextAttachedParameters. It builds dialog objects for every indexed
		/// parameter of the six kinds, in collection order. Unindexed parameters and other kinds
		/// are skipped. A null collection gives an empty list, never null. A Set followed by a Get
		/// returns the same six-kind set, with field names mapped back.
		/// </summary>
		internal static List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase> GetTextAttachedParameters(ParameterCollection parameterCollection)
		{
			List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase> textAttachedParameters = new List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>();
			if (parameterCollection != null)
			{
				foreach (ParameterBase parameterBase in parameterCollection)
				{
					if (parameterBase.Index.HasValue)
					{
						VariableParameter variableParameter = parameterBase as VariableParameter;
						if (variableParameter != null)
						{
							// Index is known to have a value here because of the check above, so
							// the -1 fallback does not come into play.
							textAttachedParameters.Add (new MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterVariableValue
							{
								Index = variableParameter.Index.GetValueOrDefault(-1),
								Comment = variableParameter.Comment,
								Storable = variableParameter.Storable,
								Name = variableParameter.Name,
								VariableName = variableParameter.VariableName,
								UseUnitConversion = variableParameter.UseUnitConversion,
								AvoidCache = variableParameter.AvoidCache,
							});//V
						}
						else
						{
							VariableTextParameter variableTextParameter = parameterBase as VariableTextParameter;
							if (variableTextParameter != null)
							{
								textAttachedParameters.Add(new MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterVariableText
								{
									Index = variableTextParameter.Index.GetValueOrDefault(-1),
									Comment = variableTextParameter.Comment,
									Name = variableTextParameter.Name,
									Storable = variableTextParameter.Storable,
									VariableName = variableTextParameter.VariableName
								});//VT
							}
							else
							{
								LocalizableTextParameter localizableTextParameter = parameterBase as LocalizableTextParameter;
								if (localizableTextParameter != null)
								{
									textAttachedParameters.Add(new MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterLocalizableText
									{
										Index = localizableTextParameter.Index.GetValueOrDefault(-1),
										Comment = localizableTextParameter.Comment,
										Name = localizableTextParameter.Name,
										Storable = localizableTextParameter.Storable,
										LocalizableFullName = localizableTextParameter.LocalizableText
									});//LT
								}
								else
								{
									LocalizableEnumerationParameter localizableEnumerationParameter = parameterBase as LocalizableEnumerationParameter;
									if (localizableEnumerationParameter != null)
									{
										textAttachedParameters.Add(new MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterLocalizableEnumurable
										{
											Index = localizableEnumerationParameter.Index.GetValueOrDefault(-1),
											Comment = localizableEnumerationParameter.Comment,
											Name = localizableEnumerationParameter.Name,
											Storable = localizableEnumerationParameter.Storable,
											LocalizableGroupFullName = localizableEnumerationParameter.TextGroupFullName,
											VariableName = localizableEnumerationParameter.VariableName
										});//LE
									}
									else
									{
										SystemTimeParameter systemTimeParameter = parameterBase as SystemTimeParameter;
										if (systemTimeParameter != null)
										{
											textAttachedParameters.Add(new MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterSystemTime
											{
												Index = systemTimeParameter.Index.GetValueOrDefault(-1),
												Comment = systemTimeParameter.Comment,
												Name = systemTimeParameter.Name,
												Storable = systemTimeParameter.Storable,
												UseUTC = systemTimeParameter.UTC
											});//ST
										}
										else
										{
											ObjectTextParameter objectTextParameter = parameterBase as ObjectTextParameter;
											if (objectTextParameter != null)
											{
												textAttachedParameters.Add(new MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterParentText
												{
													Index = objectTextParameter.Index.GetValueOrDefault(-1),
													Comment = objectTextParameter.Comment,
													Name = objectTextParameter.Name,
													Storable = objectTextParameter.Storable,
													UseText = objectTextParameter.UseText,
													HierarchicalKey = objectTextParameter.HierarchicalKey
												});//PT
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return textAttachedParameters;
		}

		#region Parameter1, Parameter2
		internal static void SetParameter1ValueInObject(ParameterCollection attachedParameters, DataRowInfo dataRowInfo, string defaultValue)
		{
			// GetValue returns an object, and the cast requires the stored column value to be a
			// string.
			string param1Value = (string)dataRowInfo.GetValue("Parameter1", defaultValue);
			if (param1Value != defaultValue)
			{
				// When an entry with this name exists, it is updated in place if it already has
				// the needed type, which keeps its Index and Comment. Otherwise it is replaced.
				if (attachedParameters.Contains(FileSerializationNameParameter1))
				{
					LocalizableTextParameter param1LocalizableTextParameter;
					if (param1Value.StartsWith("@"))
					{
						param1LocalizableTextParameter = attachedParameters[FileSerializationNameParameter1] as LocalizableTextParameter;
						if (param1LocalizableTextParameter != null)
						{
							// Remove(0, 1) drops only the first character, so "@@x" becomes the
							// key "@x".
							param1LocalizableTextParameter.LocalizableText = param1Value.Remove(0, 1);
						}
						else
						{
							// An entry of the wrong type, for example a FixedValueParameter when
							// the new value starts with "@", is removed by name. A new storable
							// parameter with no index and the default comment takes its place.
							attachedParameters.RemoveNamedElement(FileSerializationNameParameter1);
							attachedParameters.Add(new LocalizableTextParameter()
							{
								Name = FileSerializationNameParameter1,
								LocalizableText = param1Value.Remove(0, 1),
								Storable = true
							});
						}
					}
					else
					{
						FixedValueParameter fixedValueParameter = attachedParameters[FileSerializationNameParameter1] as FixedValueParameter;
						if (fixedValueParameter != null)
						{
							fixedValueParameter.Value = param1Value;
						}
						else
						{
							attachedParameters.RemoveNamedElement(FileSerializationNameParameter1);
							attachedParameters.Add(new FixedValueParameter()
							{
								Name = FileSerializationNameParameter1,
								Value = param1Value,
								Storable = true
							});
						}
					}
				}
				else
				{
					if (param1Value.StartsWith("@"))
					{
						attachedParameters.Add(new LocalizableTextParameter()
						{
							Name = FileSerializationNameParameter1,
							LocalizableText = param1Value.Remove(0, 1),
							Storable = true
						});
					}
					else
					{
						attachedParameters.Add(new FixedValueParameter()
						{
							Name = FileSerializationNameParameter1,
							Value = param1Value,
							Storable = true
						});
					}
				}
			}
			else
			{
				if (attachedParameters.Contains(FileSerializationNameParameter1))
				{
					attachedParameters.RemoveNamedElement(FileSerializationNameParameter1);
				}
			}
		}
		/// <summary>
		/// Integer counterpart of SetParameter1ValueInObject, with no "@" handling. A value equal
		/// to defaultValue removes the entry. An existing FixedValueParameter gets the new value.
		/// An existing entry of any other type is left unchanged, so the row's value is not stored
		/// in that case.
		/// </summary>
		internal static void SetParameter2ValueInObject(ParameterCollection attachedParameters, DataRowInfo dataRowInfo, int defaultValue)
		{
			// The cast unboxes, so the column must hold a boxed int. For example, a long value
			// would make the cast fail.
			int param2Value = (int)dataRowInfo.GetValue("Parameter2", defaultValue);
			if (param2Value != defaultValue)
			{
				if (attachedParameters.Contains(FileSerializationNameParameter2))
				{
					FixedValueParameter fixedValueParameter = attachedParameters[FileSerializationNameParameter2] as FixedValueParameter;
					if (fixedValueParameter != null)
					{
						fixedValueParameter.Value = param2Value;
					}
				}
				else
				{
					// New Parameter2 entries are storable and carry no index or comment.
					attachedParameters.Add(CreateFixedValueParameter(FileSerializationNameParameter2, param2Value, storable: true));
				}
			}
			else
			{
				if (attachedParameters.Contains(FileSerializationNameParameter2))
				{
					attachedParameters.RemoveNamedElement(FileSerializationNameParameter2);
				}
			}
		}

		internal static void WriteParameter1InDataRow(ParameterCollection attachedParameters, DataRow dataRow, string defaultValue)
		{
			dataRow["Parameter1"] = defaultValue;
			if (attachedParameters.Contains(FileSerializationNameParameter1))
			{
				FixedValueParameter fixedValueParameter = attachedParameters[FileSerializationNameParameter1] as FixedValueParameter;
				if (fixedValueParameter != null)
				{
					dataRow["Parameter1"] = fixedValueParameter.Value;
				}
				else
				{
					LocalizableTextParameter localizableTextParameter = attachedParameters[FileSerializationNameParameter1] as LocalizableTextParameter;
					if (localizableTextParameter != null)
					{
						dataRow["Parameter1"] = "@" + localizableTextParameter.LocalizableText;
					}
				}
			}
		}
		/// <summary>
		/// Writes the default, then overwrites it with the FixedValueParameter value unboxed to int
		/// when such a parameter exists. An entry of another type under the name leaves the default
		/// in place.
		/// </summary>
		internal static void WriteParameter2InDataRow(ParameterCollection attachedParameters, DataRow dataRow, int defaultValue)
		{
			dataRow["Parameter2"] = defaultValue;
			if (attachedParameters.Contains(FileSerializationNameParameter2))
			{
				FixedValueParameter fixedValueParameter = attachedParameters[FileSerializationNameParameter2] as FixedValueParameter;
				dataRow["Parameter2"] = fixedValueParameter != null ? (int)fixedValueParameter.Value : defaultValue;
			}
		}
		#endregion

		#region Attached System Parameters
		/// <summary>
		/// The names are the enum member names returned by ToString. They are the keys used with
		/// Contains, the indexer and RemoveNamedElement throughout the Parameter1 and Parameter2
		/// code.
		/// </summary>
		internal static string FileSerializationNameParameter1 => AttachedSystemParameterNames.Param01Name.ToString();
		internal static string FileSerializationNameParameter2 => AttachedSystemParameterNames.Param02Name.ToString();
		/// <summary>
		/// Matches either system name, ignoring case under the invariant culture.
		/// </summary>
		private static bool IsParameterNameParam1OrParam2(string parameterName)
		{
			return String.Equals(parameterName, FileSerializationNameParameter1, StringComparison.InvariantCultureIgnoreCase) || String.Equals(parameterName, FileSerializationNameParameter2, StringComparison.InvariantCultureIgnoreCase);
		}
		/// <summary>
		/// Factory methods for the parameter kinds. When the optional arguments are omitted, a
		/// parameter has no index, an empty comment and is not storable.
		/// </summary>
		private static FixedValueParameter CreateFixedValueParameter(string name, object value, int? index = null, string comment = "", bool storable = false)
		{
			return new FixedValueParameter()
			{
				Name = name,
				Value = value,
				Index = index,
				Comment = comment,
				Storable = storable
			};
		}
		private static FixedContentParameter CreateFixedContentParameter(string name, string fileName, int? index = null, string comment = "", bool storable = false)
		{
			return new FixedContentParameter()
			{
				Name = name,
				FileName = fileName,
				Index = index,
				Comment = comment,
				Storable = storable
			};
		}
		private static LocalizableValueParameter CreateLocalizableValueParameter(string name, string valueKey, int? index = null, string comment = "", bool storable = false)
		{
			return new LocalizableValueParameter()
			{
				Name = name,
				Comment = comment,
				ValueKey = valueKey,
				Storable = storable,
				Index = index
			};
		}
		private static LocalizableTextParameter CreateLocalizableTextParameter(string name, string localizableText, int? index = null, string comment = "", bool storable = false)
		{
			return new LocalizableTextParameter()
			{
				Name = name,
				LocalizableText = localizableText,
				Index = index,
				Comment = comment,
				Storable = storable
			};
		}

		/// <summary>
		/// If the name exists, only Value is replaced; index, comment and storable apply only when
		/// a new parameter is created. The existing entry is cast with as and then dereferenced, so
		/// it must be a FixedValueParameter.
		/// </summary>
		internal static void SetFixedValueParameter(ParameterCollection attachedParameters, string name, object value, int? index = null, string comment = "", bool storable = false)
		{
			FixedValueParameter fixedValueParameter = null;
			if (attachedParameters.Contains(name))
			{
				fixedValueParameter = attachedParameters[name] as FixedValueParameter;
				fixedValueParameter.Value = value;
			}
			else
			{
				fixedValueParameter = CreateFixedValueParameter(name, value, index, comment, storable);
				attachedParameters.Add(fixedValueParameter);
			}
		}
		/// <summary>
		/// Returns defaultValue when the name is absent or its entry is not a FixedValueParameter.
		/// </summary>
		internal static object GetFixedValueParameterValue(ParameterCollection attachedParameters, string name, object defaultValue)
		{
			object returnValue = defaultValue;
			if (attachedParameters.Contains(name))
			{
				FixedValueParameter fixedValueParameter = (attachedParameters[name] as FixedValueParameter);
				if (fixedValueParameter != null)
				{
					returnValue = fixedValueParameter.Value;
				}
			}
			return returnValue;
		}
		/// <summary>
		/// Returns null when the name is absent or its entry has another type.
		/// </summary>
		internal static FixedValueParameter GetFixedValueParameter(ParameterCollection attachedParameters, string name)
		{
			FixedValueParameter returnValue = null;
			if (attachedParameters.Contains(name))
			{
				returnValue = (attachedParameters[name] as FixedValueParameter);
			}
			return returnValue;
		}
		/// <summary>
		/// Removes the entry only if it is a FixedValueParameter. A parameter of another type with
		/// the same name stays.
		/// </summary>
		internal static void RemoveFixedValueParameter(ParameterCollection attachedParameters, string name)
		{
			if (attachedParameters.Contains(name))
			{
				if (attachedParameters[name] is FixedValueParameter)
				{
					attachedParameters.RemoveNamedElement(name);
				}
			}
		}

		/// <summary>
		/// A non-null value writes the bytes to a file in contentDirectory and makes sure a content
		/// parameter points to that file. A null value, or bytes that cannot be written, deletes
		/// both the file and the parameter.
		/// </summary>
		internal static void SetFixedContentParameter(ParameterCollection attachedParameters, string contentDirectory, string name, byte[] value, int? index = null, string comment = "", bool storable = false)
		{
			FixedContentParameter fixedContentParameter = null;
			// Create file name
			string fileName = "";
			if (value != null)
			{
				// An existing parameter keeps its file name, so new bytes overwrite the same file.
				// A new parameter gets an unused file name and is added to the collection before
				// the write is attempted.
				if (attachedParameters.Contains(name))
				{
					fixedContentParameter = attachedParameters[name] as FixedContentParameter;
					fileName = fixedContentParameter.FileName;
				}
				else
				{
					fileName = CreateBinaryDataFileName(contentDirectory);
					fixedContentParameter = CreateFixedContentParameter(name, fileName, index, comment, storable);
					attachedParameters.Add(fixedContentParameter);
				}
				// The path is the content directory and the stored file name joined with a
				// backslash. For example, "content" and "BinaryDataFile0.vwbin" give
				// "content\BinaryDataFile0.vwbin".
				if (!SaveToBinaryFile(value, contentDirectory + @"\" + fileName))
				{
					// Content that could not be written is not referenced by a parameter.
					RemoveFixedContentParameterFile(contentDirectory, fixedContentParameter);
					attachedParameters.Remove(fixedContentParameter);
				}
			}
			else
			{
				// A null value removes both the file and the parameter. Nothing happens if no
				// FixedContentParameter has this name.
				FixedContentParameter param2FixedContentParameter = GetFixedContentParameter(attachedParameters, name);
				// Remove file
				if (param2FixedContentParameter != null)
				{
					RemoveFixedContentParameterFile(contentDirectory, param2FixedContentParameter);
					attachedParameters.Remove(param2FixedContentParameter);
				}
			}
		}
		/// <summary>
		/// Returns null when there is no FixedContentParameter with this name or its file cannot be
		/// read, because ReadFromBinaryFile turns read errors into null.
		/// </summary>
		internal static byte[] GetFixedContentParameterByteArrayValue(ParameterCollection attachedParameters, string contentDirectory, string name)
		{
			byte[] returnValue = null;
			FixedContentParameter fixedContentParameter = GetFixedContentParameter(attachedParameters, name);
			if (fixedContentParameter != null)
			{
				returnValue = ReadFromBinaryFile(contentDirectory + @"\" + fixedContentParameter.FileName);
			}
			return returnValue;
		}
		private static FixedContentParameter GetFixedContentParameter(ParameterCollection attachedParameters, string name)
		{
			FixedContentParameter returnValue = null;
			if (attachedParameters.Contains(name))
			{
				returnValue = (attachedParameters[name] as FixedContentParameter);
			}
			return returnValue;
		}
		/// <summary>
		/// Creates the content directory if it is missing. It then probes BinaryDataFile0.vwbin,
		/// BinaryDataFile1.vwbin and so on, and returns the first name with no file on disk. If
		/// files 0 and 1 exist, the result is BinaryDataFile2.vwbin. The name is not reserved until
		/// a file is written under it, so two calls without a write in between return the same
		/// name.
		/// </summary>
		internal static string CreateBinaryDataFileName(string contentDirectory)
		{
			string fileName = "";

			if (!Directory.Exists(contentDirectory))
			{
				Directory.CreateDirectory(contentDirectory);
			}
			int counter = 0;
			do
			{
				fileName = String.Format("BinaryDataFile{0}.vwbin", counter);
				counter++;
			} while (File.Exists(Path.Combine(contentDirectory, fileName)));
			return fileName;
		}
		/// <summary>
		/// FileMode.Create creates the file or truncates an existing one. Any exception is caught
		/// and reported as false, and the caller then drops the parameter.
		/// </summary>
		internal static bool SaveToBinaryFile(byte[] data, string fileName)
		{
			bool returnValue = false;
			try
			{
				using (FileStream fileStreamToWrite = new FileStream(fileName, FileMode.Create))
				{
					using (BinaryWriter binaryWriter = new BinaryWriter(fileStreamToWrite))
					{
						binaryWriter.Write(data);
						returnValue = true;
					}
				}
			}
			catch (Exception exception) { }
			return returnValue;
		}
		/// <summary>
		/// Returns the whole file, or null if reading throws, for example when the file is missing
		/// or access is denied.
		/// </summary>
		internal static byte[] ReadFromBinaryFile(string fileName)
		{
			try
			{
				return File.ReadAllBytes(fileName);
			}
			catch (Exception exception) { }
			return null;
		}
		/// <summary>
		/// Deletes the file of each FixedContentParameter in the collection. The parameters
		/// themselves stay in the collection.
		/// </summary>
		internal static void RemoveFixedContentParameterFiles(ParameterCollection attachedParameters, string contentDirectory)
		{
			foreach (ParameterBase parameterBase in attachedParameters)
			{
				FixedContentParameter fixedContentParameterToDelete = parameterBase as FixedContentParameter;
				if (fixedContentParameterToDelete != null)
				{
					RemoveFixedContentParameterFile(contentDirectory, fixedContentParameterToDelete);
				}
			}
		}
		/// <summary>
		/// Deletes the file only if it exists. Errors are ignored, so a file that cannot be deleted
		/// stays on disk without being reported.
		/// </summary>
		private static void RemoveFixedContentParameterFile(string contentDirectory, FixedContentParameter fixedContentParameterToDelete)
		{
			try
			{
				if (File.Exists(contentDirectory + @"\" + fixedContentParameterToDelete.FileName))
				{
					File.Delete(contentDirectory + @"\" + fixedContentParameterToDelete.FileName);
				}
			}
			catch (Exception exception) { }
		}
		#endregion

		#region Language System
		/// <summary>
		/// Looks up the item by its localizable key and replaces its "VariableNames" entries with
		/// ones built from paramNames by ToVariableNamesParameters. A null or empty paramNames only
		/// removes the old entry. If the item is not found or its type is not handled by
		/// GetAttachedParameters, nothing changes.
		/// </summary>
		internal static void SetTextParams(LanguageSystem languageSystem, string localizableName, string paramNames)
		{
			ParameterCollection parameters = GetAttachedParameters(languageSystem, localizableName);

			if (parameters != null)
			{
				if (parameters.Contains("VariableNames"))
				{
					parameters.RemoveNamedElement("VariableNames");
				}

				if (!String.IsNullOrEmpty(paramNames))
				{
					IEnumerable<ParameterBase> parameterBases = paramNames.ToVariableNamesParameters();
					if (parameterBases != null)
					{
						parameters.AddRange(parameterBases);
					}
				}
			}
		}

		/// <summary>
		/// Returns null when the collection is null or has no "VariableNames" entry.
		/// </summary>
		internal static string GetTextParams(ParameterCollection parameters)
		{
			if (parameters != null && parameters.Contains("VariableNames"))
			{
				return parameters.GetVariableNamesAsString();
			}

			return null;
		}

		/// <summary>
		/// Returns the AttachedParameters of the item found under the key. The type check is an
		/// exact runtime-type comparison, not is. A subclass of one of the fourteen listed types
		/// therefore falls through and gives null, as does a key that finds no item.
		/// </summary>
		private static ParameterCollection GetAttachedParameters(LanguageSystem languageSystem, string localizableName)
		{
			IHierarchicalItem item = languageSystem.GetHierarchicalItemByLocalizableKey(localizableName);
			if (item != null)
			{
				ParameterCollection parameterCollection = item.GetParameters() as ParameterCollection;

				if (item.GetType() == typeof(TextDefinition))
				{
					return (item as TextDefinition).AttachedParameters;
				}
				else if (item.GetType() == typeof(Variable))
				{
					return (item as Variable).AttachedParameters;
				}
				else if (item.GetType() == typeof(StructureMember))
				{
					return (item as StructureMember).AttachedParameters;
				}
				else if (item.GetType() == typeof(TrendArchive))
				{
					return (item as TrendArchive).AttachedParameters;
				}
				else if (item.GetType() == typeof(Trend))
				{
					return (item as Trend).AttachedParameters;
				}
				else if (item.GetType() == typeof(AlarmClass))
				{
					return (item as AlarmClass).AttachedParameters;
				}
				else if (item.GetType() == typeof(AlarmGroup))
				{
					return (item as AlarmGroup).AttachedParameters;
				}
				else if (item.GetType() == typeof(Alarm))
				{
					return (item as Alarm).AttachedParameters;
				}
				else if (item.GetType() == typeof(BitBlockAlarmType))
				{
					return (item as BitBlockAlarmType).AttachedParameters;
				}
				else if (item.GetType() == typeof(BitBlockAlarm))
				{
					return (item as BitBlockAlarm).AttachedParameters;
				}
				else if (item.GetType() == typeof(ValueAlarmType))
				{
					return (item as ValueAlarmType).AttachedParameters;
				}
				else if (item.GetType() == typeof(ValueAlarm))
				{
					return (item as ValueAlarm).AttachedParameters;
				}
				else if (item.GetType() == typeof(UserGroup))
				{
					return (item as UserGroup).AttachedParameters;
				}
				else if (item.GetType() == typeof(Right))
				{
					return (item as Right).AttachedParameters;
				}
			}
			return null;
		}
		#endregion
	}
}
