/*
 * Exposes the runtime configuration row as typed settings for the RuntimeConfiguration dialog:
 * startup reading, threading, cycle and idle times, menu and dialog locks, the data directory and
 * an encoded data password. Most properties map one-to-one onto a column, some under a different
 * column name. The password is the one derived value. EncryptPwd mixes it with the row's
 * ProjectName before it is kept in column Encryption, and DecryptPwd reverses that on read, so
 * both must see the same ProjectName.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess;


namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable()]
    public class RuntimeConfigurationNode : DataRowObjectBase
    {
        public RuntimeConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[]{ typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.RuntimeConfiguration) };
            }
        }

        public bool ReadAllItemsOnStartUp
        {
            get
            {
                return (bool)this._dataRow["ReadAllItemsOnStartUp"];
            }
            set
            {
                this._dataRow["ReadAllItemsOnStartUp"] = value;
                OnChanged();
            }
        }

        public bool OneThreadPerClient
        {
            get
            {
                return (bool)this._dataRow["OneThreadPerClient"];
            }
            set
            {
                this._dataRow["OneThreadPerClient"] = value;
                OnChanged();
            }
        }

        public int IdleTime
        {
            get
            {
                // IdleTime and MainCycle below read the short column names idle and cycle.
                return (int)this._dataRow["idle"];
            }
            set
            {
                this._dataRow["idle"] = value;
                OnChanged();
            }
        }

        public int MainCycle
        {
            get
            {
                return (int)this._dataRow["cycle"];
            }
            set
            {
                this._dataRow["cycle"] = value;
                OnChanged();
            }
        }

        public bool EncryptRuntimeData
        {
            get
            {
                return (bool)this._dataRow["EncryptData"];
            }
            set
            {
                this._dataRow["EncryptData"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Stored in the column WaitForDeviceEvent.
        /// </summary>
        public int VW32DriverIdleTime
        {
            get
            {
                return (int)this._dataRow["WaitForDeviceEvent"];
            }
            set
            {
                this._dataRow["WaitForDeviceEvent"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The three Disable flags read through DataRowObjectHelper&lt;bool&gt; instead of the
        /// direct casts used by the flags above.
        /// </summary>
        public bool DisableVariablesDialog
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(this._dataRow, "DisableVariablesDialog");
            }
            set
            {
                this._dataRow["DisableVariablesDialog"] = value;
                OnChanged();
            }
        }


        public bool DisableStartStopExitMenu
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(this._dataRow, "DisableStartStopExitMenu");
            }
            set
            {
                this._dataRow["DisableStartStopExitMenu"] = value;
                OnChanged();
            }
        }

        public bool DisableConfigurationDialog
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(this._dataRow, "DisableConfigurationDialog");
            }
            set
            {
                this._dataRow["DisableConfigurationDialog"] = value;
                OnChanged();
            }
        }

        public bool AllowAccessRaldeRenOPCUAServer
        {
            get
            {
                return (bool)this._dataRow["AllowAccessRaldeRenOPCUAServer"];
            }
            set
            {
                this._dataRow["AllowAccessRaldeRenOPCUAServer"] = value;
                OnChanged();
            }
        }

        public string RuntimeDataDirectory
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "DataDirectory");
            }
            set
            {
                this._dataRow["DataDirectory"] = value;
                OnChanged();
            }
        }

        public string RuntimeDataEncryptionPassword
        {
            // Reads the encoded text and the project name from the row and decodes with
            // DecryptPwd. If ProjectName changes after a password was set, this returns a
            // different string from the one that was stored.
            get
            {
                string encryption = DataRowObjectHelper<string>.TryToGet(this._dataRow, "Encryption");
                return DecryptPwd(encryption, DataRowObjectHelper<string>.TryToGet(this._dataRow, "ProjectName"));
            }
            set
            {
                // Encodes with the current ProjectName before storing, so the Encryption column
                // holds the encoded form rather than the typed text.
                this._dataRow["Encryption"] = EncryptPwd(value, DataRowObjectHelper<string>.TryToGet(this._dataRow, "ProjectName"));
                OnChanged();
            }
        }

        /// <summary>
        /// The character at index i becomes its code times (i + 1), plus the code of the
        /// lower-cased project name at i modulo the project length. Each result is prepended, so
        /// the output is reversed. Example with project X (lower x, 120) and password ab: a gives
        /// 97*1+120 = 217, b gives 98*2+120 = 316, and the result is the characters 316 then 217.
        /// An empty project name with a non-empty password hits i % 0 and throws
        /// DivideByZeroException. A sum above 65535 makes Convert.ToChar throw OverflowException.
        /// </summary>
        private string EncryptPwd(string Pwd, string Project)
        {
            int pwdLength = Pwd.Length;
            int Lengthproject = Project.Length;
            char[] pwdChar = Pwd.ToCharArray();
            char[] Projectvalue = Project.ToLower().ToCharArray();

            string stringencrypt = "";
            for (int i = 0; i < pwdLength; i++)
            {
                stringencrypt = Convert.ToChar(pwdChar[i] * (i + 1) + Projectvalue[i % Lengthproject]).ToString() + stringencrypt;
            }

            return stringencrypt;
        }

        /// <summary>
        /// Walks the input from its last character, because EncryptPwd prepended. It subtracts the
        /// same project character and divides by (i + 1). With project X and input 316,217: i = 0
        /// takes 217-120 = 97 = a, and i = 1 takes (316-120)/2 = 98 = b, giving ab. Integer
        /// division drops any remainder.
        /// </summary>
        private string DecryptPwd(string EncryptedPwd, string Project)
        {
            int pwdLength = EncryptedPwd.Length;
            int Lengthproject = Project.Length;
            char[] pwdChar = EncryptedPwd.ToCharArray();
            char[] Projectvalue = Project.ToLower().ToCharArray();


            int tempnumber = 0;
            string decryptString = "";
            for (int i = 0; i < pwdLength; i++)
            {
                tempnumber = ((pwdChar[pwdLength - i - 1] - Projectvalue[i % Lengthproject]) / (i + 1));
                decryptString = decryptString + Convert.ToChar(tempnumber).ToString();
            }
            return decryptString;
        }
    }
}
