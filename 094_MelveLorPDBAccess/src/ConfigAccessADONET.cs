/*
 * Stores configuration values as rows of the TcfgSystem table. Each row is identified by a Section
 * and an Entry and holds the value as text plus a numeric DataType code (0 bool, 1, 4 and 5
 * integer, 2 double, 3, 6 and 7 string). Every command runs on the connection passed to the
 * constructor, joins the caller's transaction when one is given, and binds values through
 * positional '?' parameters whose order must match the SQL text. Reading turns the text back into
 * a value through the type code, and cfgReadValue rewrites an entry whose stored code disagrees
 * with the caller's default. OpcConfigEntry carries rows from pattern-matched sections, and
 * TerminateSQLChars escapes quotes for SQL text built by hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// System.Data namespace
using System.Data;

// System.Data.OleDb namespace
using System.Data.OleDb;

using MelveLor.Development.Services;

namespace MelveLor.PDB.Access
{
    #region internal class ConfigAccessADONET

    /// <summary>
    /// Holds no state besides the connection; opening, closing and disposing that connection stay
    /// with the caller.
    /// </summary>
    internal class ConfigAccessADONET
    {
        #region Private Variables

        private OleDbConnection cnn;

        #endregion

        #region Constructor

        public ConfigAccessADONET(OleDbConnection Connection)
        {
            cnn = Connection;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only drops the reference; the connection is neither closed nor disposed, and commands
        /// run afterwards on this instance have no connection to execute on.
        /// </summary>
        public void Dispose()
        {
            cnn = null;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// OleDb binds parameters by position and ignores their names, so values must be added in
        /// the order their '?' marks appear. A null value is stored as an empty string.
        /// </summary>
        private static void AddParameter(OleDbCommand cmd, string value)
        {
            cmd.Parameters.AddWithValue("?", value ?? string.Empty);
        }

        /// <summary>
        /// Turns stored text into a value for a DataType code. For example, ('1', 0) gives true,
        /// ('42', 5) gives 42, and ('2.5', 2) gives 2.5 under a culture that uses '.' as the
        /// decimal separator. Codes outside 0 to 7 give null, and non-numeric text for a numeric
        /// code throws FormatException.
        /// </summary>
        private object Cast(string value, int datatype)
        {
            object result = null;

            switch (datatype)
            { 
                case 0: //bool
                    result = (Convert.ToInt32(value) != 0);
                    break;

                case 1: //long
                case 4: //ulong
                case 5: //ushort
                    result = Convert.ToInt32(value);
                    break;

                case 2: //double
                    result = Convert.ToDouble(value);
                    break;

                case 3: //string
                case 6: //hex string
                case 7: //bin string
                    result = value;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Mirrors Cast's grouping of codes so cfgReadValue can compare a stored code with a
        /// default's type. An unknown code yields null, which never equals a default's type.
        /// </summary>
        private System.Type GetSystemTypeFromDBType(int nDbDataType)
        {
            System.Type result = null;

            switch (nDbDataType) 
            { 
                case 0: //bool
                    result = typeof(bool);
                    break;
                case 2: //double
                        result = typeof(double);
                    break;

                case 1: //long
                case 4: //ulong
                case 5: //ushort
                    result = typeof(Int32);
                    break;

                case 3: //string
                case 6: //hex string
                case 7: //bin string
                    result = typeof(string);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Converts by a target type instead of a code. Any type other than bool, Int32 or double
        /// gets the raw text back, so a long or float default receives a string.
        /// </summary>
        private object Cast(string value, System.Type datatype)
        {
            if (datatype == typeof(bool)) //bool
            {
                return Convert.ToInt32(value) != 0;
            }
            else if (datatype == typeof(Int32)) //Int32
            {
                return Convert.ToInt32(value);
            }
            else if (datatype == typeof(double)) //double
            {
                 return Convert.ToDouble(value);
            }
            else //string, hex string, bin string
            {
                return value;
            }
        }
        #endregion

        #region PDB Device Configuration Database Functions

        /// <summary>
        /// Returns DefaultValue when no row matches or the lookup fails; failures are logged rather
        /// than thrown to the caller.
        /// </summary>
        public object cfgReadValue(string Section, string Entry, object DefaultValue, OleDbTransaction Transaction)
        {
            OleDbCommand cmd = null;
            OleDbDataReader reader = null;
            object retVal = DefaultValue;

            try
            {
                cmd = new OleDbCommand("SELECT [Value], [DataType] FROM TcfgSystem WHERE ([Section] = ?) AND ([Entry] = ?)", this.cnn);
                // Section and Entry are trimmed before matching, so ' Global ' looks for the row
                // stored as 'Global'.
                AddParameter(cmd, Section.Trim());
                AddParameter(cmd, Entry.Trim());
                cmd.Transaction = Transaction;
                reader = cmd.ExecuteReader(System.Data.CommandBehavior.SingleRow);

                if (reader.Read())
                {
                    // A null Value column reads as empty text. A null DataType makes the int cast
                    // throw, which the outer handler logs while DefaultValue is returned.
                    string sValue = reader[0] != DBNull.Value ? (string)reader[0] : "";
                    int nDataType = (int)reader[1];

                    if (DefaultValue != null)
                    {
                        System.Type typeFromDB = GetSystemTypeFromDBType(nDataType);
                        System.Type typeFromDefaultValue = DefaultValue.GetType();

                        // When the stored code maps to the default's type, the stored code drives
                        // the conversion; for example, code 5 with default 0 both mean Int32.
                        if (typeFromDB == typeFromDefaultValue)
                        {
                            retVal = Cast(sValue, nDataType);
                        }
                        else
                        { 
                            try
                            {
                                // On a mismatch, the text is converted to the default's type and
                                // written back with the matching code in the same transaction. For
                                // example, '1' stored with code 1 and read with default false
                                // returns true and rewrites the row as '1' with code 0.
                                retVal = Cast(sValue, typeFromDefaultValue);
                                try
                                {
                                    this.cfgWriteValue(Section, Entry, retVal, Transaction);
                                    // Corrections for Global/IsLocked and config/StorageWithNames,
                                    // compared case-insensitively, are not logged. Failures of the
                                    // write-back are swallowed, so the converted value is still
                                    // returned.
                                    bool ignore = string.Equals(Section, "Global", StringComparison.InvariantCultureIgnoreCase) && string.Equals(Entry, "IsLocked", StringComparison.InvariantCultureIgnoreCase);
                                    ignore = ignore || (string.Equals(Section, "config", StringComparison.InvariantCultureIgnoreCase) && string.Equals(Entry, "StorageWithNames", StringComparison.InvariantCultureIgnoreCase));
                                    if (!ignore)
                                    {
                                        string sLogMsg = string.Format("ConfigEntry's DataType was corrected automaticly.{0}Section: {1}{0}Entry: {2}", Environment.NewLine, Section, Entry);
                                        ErrLog.Log(System.Reflection.MethodInfo.GetCurrentMethod(), sLogMsg, ErrorType.Information);
                                    }
                                }
                                catch (Exception)
                                { 
                                }
                            }
                            catch (Exception exc)
                            {
                                // If the conversion itself fails, retVal keeps DefaultValue and
                                // the entry is logged as needing a manual check.
                                string sLogMsg = string.Format("Reading ConfigEntry{0}Section: {1}{0}Entry: {2}{0}Message: Please validate manually!", Environment.NewLine, Section, Entry);
                                ErrLog.Log(System.Reflection.MethodInfo.GetCurrentMethod(), sLogMsg, exc, ErrorType.Error);
                            }
                        }
                    }
                    else
                    {
                        // With a null default there is no type to compare against, so the stored
                        // code alone decides the result type.
                        retVal = Cast(sValue, nDataType);
                    }
                }
            }
            catch (Exception exc)
            {
                string sLogMsg = string.Format("Reading ConfigEntry{0}Section: {1}{0}Entry: {2}{0}Message: Please validate manually!", Environment.NewLine, Section, Entry);
                ErrLog.Log(System.Reflection.MethodInfo.GetCurrentMethod(), sLogMsg, exc, ErrorType.Error);
            }
            finally
            {
                // The reader is closed before the command is disposed, and the transaction
                // reference is cleared, whether or not the read succeeded.
                if (reader != null)
                {
                    reader.Close();
                }
                reader = null;

                if (cmd != null)
                {
                    cmd.Transaction = null;
                    cmd.Dispose();
                }
                cmd = null;
            }

            return retVal;
        }

        public void cfgWriteValue(string Section, string Entry, object Value, OleDbTransaction Transaction)
        {
            string sValue = "";
            int nDataType = 0;

            // Chooses the text and type code from the value's runtime type. A bool becomes '1' or
            // '0' with code 0, an Int32 gets code 1, and a double gets code 2 using the current
            // culture's formatting. Strings and every other type get code 3 via ToString, so a
            // long is stored as a string.
            if (Value is string)
            {
                sValue = (string)Value;
                nDataType = 3;
            }
            else if (Value is System.Boolean)
            {
                sValue = ((bool)Value ? "1" : "0");
                nDataType = 0;
            }
            else if (Value is System.Double)
            {
                sValue = Value.ToString();
                nDataType = 2;
            }
            else if (Value is System.Int32)
            {
                sValue = Value.ToString();
                nDataType = 1;
            }
            else
            {
                sValue = Value.ToString();
                nDataType = 3;
            }

            // Fist try an update
            String sSql = "UPDATE TcfgSystem Set [Value] = ?, [DataType] = " + nDataType.ToString() + " WHERE ([Section] = ?) AND ([Entry] = ?)";
            // The type code goes into the SQL as a literal because it comes only from the fixed
            // set above; Value, Section and Entry are bound as parameters in that order.
            OleDbCommand cmd = new OleDbCommand(sSql, this.cnn);
            AddParameter(cmd, sValue);
            AddParameter(cmd, Section.Trim());
            AddParameter(cmd, Entry.Trim());
            cmd.Transaction = Transaction;
            // Zero updated rows means the entry does not exist yet, so the same command is reused
            // for an INSERT. Its parameters are cleared and re-added because the insert expects
            // Section, Entry, Value in that order.
            if (cmd.ExecuteNonQuery() == 0)
            {
            	// if no update than insert
            	sSql = "INSERT INTO TcfgSystem ([Section], [Entry], [Value], [DataType]) VALUES " +
            		"(?, ?, ?, " + nDataType.ToString() + ")";
            	cmd.CommandText = sSql;
                cmd.Parameters.Clear();
                AddParameter(cmd, Section.Trim());
                AddParameter(cmd, Entry.Trim());
                AddParameter(cmd, sValue);
                cmd.ExecuteNonQuery();
            }
            cmd.Transaction = null;
            cmd.Dispose(); cmd = null;
        }

        public void DeleteSection(string Section, OleDbTransaction Transaction)
        {
            // Removes every entry of the section in one statement; a section with no rows simply
            // deletes nothing.
            OleDbCommand cmd = new OleDbCommand("DELETE * FROM TcfgSystem WHERE [Section] = ?", this.cnn);
            AddParameter(cmd, Section.Trim());
            cmd.Transaction = Transaction;
            cmd.ExecuteNonQuery();
            cmd.Transaction = null;
            cmd.Dispose(); cmd = null;
        }

        public void DeleteEntry(string Section, string Entry, OleDbTransaction Transaction)
        {
            OleDbCommand cmd = new OleDbCommand("DELETE * FROM TcfgSystem WHERE ([Section] = ?) AND ([Entry] = ?)", this.cnn);
            AddParameter(cmd, Section.Trim());
            AddParameter(cmd, Entry.Trim());
            cmd.Transaction = Transaction;
            cmd.ExecuteNonQuery();
            cmd.Transaction = null;
            cmd.Dispose(); cmd = null;
        }

        public void RenameEntry(string section, string oldEntryName, string newEntryName, OleDbTransaction Transaction)
        {
            // Section and old name are trimmed for matching, while the new name is stored exactly
            // as passed.
            OleDbCommand cmd = new OleDbCommand("UPDATE TcfgSystem SET [Entry] = ? WHERE ([Section] = ?) AND ([Entry] = ?)", this.cnn);
            AddParameter(cmd, newEntryName);
            AddParameter(cmd, section.Trim());
            AddParameter(cmd, oldEntryName.Trim());
            cmd.Transaction = Transaction;
            cmd.ExecuteNonQuery();
            cmd.Transaction = null;
            cmd.Dispose(); cmd = null;
        }

        public System.Collections.Hashtable EnumEntries(string Section, OleDbTransaction Transaction)
        {
            OleDbCommand cmd = null;

            cmd = new OleDbCommand("SELECT [Entry], [Value], [DataType] FROM TcfgSystem WHERE ([Section] = ?)", cnn);
            AddParameter(cmd, Section.Trim());
            cmd.Transaction = Transaction;

            Hashtable hashtable = new Hashtable();

            OleDbDataReader reader = cmd.ExecuteReader();
            object obj = null;
            
            while (reader.Read())
            {
                string sValue = (string)reader[1];
                int nDataType = (int)reader[2];

                obj = Cast(sValue, nDataType);

                // Maps each Entry to its converted value; a section holding the same Entry twice
                // makes Hashtable.Add throw ArgumentException.
                hashtable.Add(reader[0], obj);
            }

            reader.Close();

            cmd.Transaction = null;
            cmd.Dispose(); cmd = null;

            return hashtable;
        }

        public OpcConfigEntry[] EnumOpcEntries(string Section, OleDbTransaction Transaction)
        {
            List<OpcConfigEntry> configEntries = new List<OpcConfigEntry>();

            // Section is used as a LIKE pattern here, so the caller supplies wildcards such as
            // '%', and rows from several sections can come back.
            using (OleDbCommand cmd = new OleDbCommand("SELECT [Section], [Entry], [Value], [DataType] FROM TcfgSystem WHERE ([Section] LIKE ?)", cnn))
            {
                AddParameter(cmd, Section.Trim());
                cmd.Transaction = Transaction;

                using (OleDbDataReader reader = cmd.ExecuteReader())
                {
                    object obj = null;

                    while (reader.Read())
                    {
                        // Missing text reads as empty, and a missing DataType counts as a string
                        // (code 3).
                        string sValue = ""; 
                        if (reader[2] != null && reader[2] != DBNull.Value)
                        { 
                            sValue = (string)reader[2];
                        }

                        OpcConfigEntry configEntry = new OpcConfigEntry();
                        configEntry.Section = (string)reader[0];
                        configEntry.Entry = (string)reader[1];
                                                
                        int nDataType = 3;
                        if (reader[3] != null && reader[3] != DBNull.Value)
                        { 
                            nDataType = (int)reader[3];
                        }
                        // Every value is handed out as text. A bool stored as '1' becomes '-1',
                        // while all other values keep their stored text; for example, code 0 with
                        // '1' gives '-1', and code 1 with '42' gives '42'.
                        if (nDataType == 0 && sValue == "1")
                        {
                            obj = Cast("-1", 3);
                        }
                        else
                        { 
                            obj = Cast(sValue, 3);
                        }

                        configEntry.Value = obj;

                        configEntries.Add(configEntry);
                    }
                }

                cmd.Transaction = null;
            }

            return configEntries.ToArray();
        }

        public void DeleteOpcEntries(String sProgID, OleDbTransaction Transaction)
        {
            using (OleDbCommand cmd = new OleDbCommand("DELETE * FROM TcfgSystem WHERE [Section] LIKE ?", cnn))
            {
                // Deletes every section that starts with the ProgID followed by a dot. For
                // example, 'Srv.1' removes 'Srv.1.Items' but not 'Srv.10'.
                AddParameter(cmd, sProgID + ".%");
                cmd.Transaction = Transaction;
                cmd.ExecuteNonQuery();
                cmd.Transaction = null;
            }
        }

        public Hashtable EnumSections(OleDbTransaction Transaction)
        {
            OleDbCommand cmd = null;

            // Each distinct section name is stored as both key and value, giving a set of section
            // names.
            cmd = new OleDbCommand("SELECT DISTINCT [TcfgSystem.Section] FROM TcfgSystem", cnn);
            cmd.Transaction = Transaction;

            Hashtable hashtable = new Hashtable();

            OleDbDataReader reader = cmd.ExecuteReader();
            
            while (reader.Read())
            {
                hashtable.Add(reader[0], reader[0]);
            }
            reader.Close();

            cmd.Transaction = null;
            cmd.Dispose(); cmd = null;

            return hashtable;
        }

        #endregion

    }
   
    /// <summary>
    /// Plain holder for one TcfgSystem row; EnumOpcEntries always fills Value with a string.
    /// </summary>
    public class OpcConfigEntry
    {
        public string Section;
        public string Entry;
        public object Value;
    }
    

    /// <summary>
    /// Doubles each single quote so text can sit inside a quoted SQL literal. For example, it's
    /// becomes it''s and a'b' becomes a''b''; null and empty input come back unchanged.
    /// </summary>
    internal class TerminateSQLChars
    {
        /// <summary>
        /// Terminates the SQL apostroph. Usage:TerminateSQLChars.TerminateApostroph(sSQLStringToTerminate)
        /// </summary>
        /// <param name="sSQLStringToTerminate">Input SQL string to terminate.</param>
        public static string TerminateApostroph(string sSQLStringToTerminate)
        {
            string sResult = sSQLStringToTerminate;

            if (!string.IsNullOrEmpty(sSQLStringToTerminate))
            {
                char charToTerminate = '\'';
                string sCheck = charToTerminate.ToString();
                if (sResult.Contains(sCheck))
                {
                    string[] replaceArray = sResult.Split(charToTerminate);
                    sResult = string.Join(charToTerminate.ToString() + charToTerminate.ToString(), replaceArray);
                }
            }

            return sResult;
        }
    }
    #endregion
}
