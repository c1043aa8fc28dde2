/*
 * Configures machine-wide registry keys for an installed product after setup and records each step
 * in a temporary log file. Main opens the log, logs its arguments, makes sure the version key
 * exists and holds an installation LCID value, and adds an allow rule for the Everyone group to
 * the company root key and three version keys. It then writes a display-name value and closes the
 * log. Every registry step catches its own exceptions and logs them, so a failing step does not
 * stop the later ones. All methods share the single static log writer.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using Microsoft.Win32;
using System.Security.Principal;
using System.Security.AccessControl;
using System.IO;
using System.Reflection;
using System.Threading;


namespace PostSetupWorker
{
    class Program
    {
        public const string ProductDisplayNameValue = "RaldeRen 7";
        public const string ProductDisplayNameEntry = "ProductDisplayName";

        /// <summary>
        /// Shared by every logging method; it stays null when the log file cannot be created, which
        /// silently turns all writes into no-ops.
        /// </summary>
        private static StreamWriter logFileStream = null;
        private const string RALDERENROOTPATH = "SOFTWARE\\Torrerel GmbH";
        private const string INSTALLATIONLCIDKEYNAME = "InstallationLCID";
        /// <summary>
        /// This key lies below the company root key, so an inheritable rule added on the root can
        /// also reach it.
        /// </summary>
        private const string INSTALLLCIDREGISTRYPATH = "SOFTWARE\\Torrerel GmbH\\RaldeRen\\7.0";
        
        private static void Main(string[] args)
        {
            CreateLogFile();
            if (args == null)
            {
                WriteToLogFile("PostSetupWorker Main args = null");
            }
            else
            {
                WriteToLogFile(string.Format("PostSetupWorker Main args.Length: {0}", args.Length));
                WriteToLogFile(string.Format("PostSetupWorker Date: {0}", DateTime.Now));
                for (int i = 0; i < args.Length; i++)
                {
                    WriteToLogFile(string.Format("PostSetupWorker Main args: {0}" , args[i].ToString()));
                }
            }

            // This runs before the permission grants so that the version key exists by then;
            // otherwise the grant would only log "Registry Key not found".
            PrepareRootRegistryKeys();
            Grant_Everyone_AccessPermission(RALDERENROOTPATH);
            Grant_Everyone_AccessPermission(INSTALLLCIDREGISTRYPATH);
            // These keys are never created here, so when they are absent the grant just logs that
            // and Main moves on.
            Grant_Everyone_AccessPermission("SOFTWARE\\Torrerel GmbH\\RaldeRen\\7.1");
            Grant_Everyone_AccessPermission("SOFTWARE\\Torrerel GmbH\\RaldeRen\\7.2");
          
            SetProductDisplayName();
            CloseLogFile();
        }

        private static void SetProductDisplayName()
        {          
            RegistryKey versionRootKey = null;
            try
            {
                // Opened writable because SetValue needs write access; unlike
                // PrepareRootRegistryKeys, this method never creates a missing key.
                versionRootKey = Registry.LocalMachine.OpenSubKey(INSTALLLCIDREGISTRYPATH, true);
                if (versionRootKey == null)
                {
                    WriteToLogFile(string.Format("Missing registry entry \"{0}\": can not create registry entry \"{1}\"", INSTALLLCIDREGISTRYPATH, ProductDisplayNameEntry));
                }
                else
                {
                    versionRootKey.SetValue(ProductDisplayNameEntry, ProductDisplayNameValue, RegistryValueKind.String);
                }
            }
            catch (Exception ex)
            {
                WriteToLogFile(ex);
                return;
            }
            finally
            {
                if (versionRootKey != null)
                {
                    versionRootKey.Close();
                }
            }
        }
      
        public static void PrepareRootRegistryKeys()
        {          
            RegistryKey versionRootKey = null;
            try
            {
                versionRootKey = Registry.LocalMachine.OpenSubKey(INSTALLLCIDREGISTRYPATH, true);
                if (versionRootKey == null)
                {
                    // CreateSubKey also creates any missing intermediate keys along the path and
                    // opens the result for writing.
                    versionRootKey = Registry.LocalMachine.CreateSubKey(INSTALLLCIDREGISTRYPATH);                 
                }

                if (versionRootKey != null)
                {
                    // Stored as a DWORD and overwritten on each run, so running setup again leaves
                    // the same value.
                    versionRootKey.SetValue(INSTALLATIONLCIDKEYNAME, 1031, RegistryValueKind.DWord); 
                }
            }
            catch (Exception ex)
            {
                WriteToLogFile(ex);
                return;
            }
            finally
            {
                if (versionRootKey != null)
                {
                    versionRootKey.Close();
                }
            }
        }
        
        public static void Grant_Everyone_AccessPermission(string key)
        {
            try
            {
			    // translate Everyone to correct english or german name
                NTAccount account = new SecurityIdentifier(WellKnownSidType.WorldSid, null).Translate(typeof(NTAccount)) as NTAccount;

                // The using block closes the key on every path, including the early return when
                // the key is missing.
                using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(key, true))
                {
				    if (registryKey == null)
					{
                        WriteToLogFile(string.Format("Registry Key not found: {0}" ,key));
						return;
					}

                    RegistrySecurity rs = registryKey.GetAccessControl();
                    // AddAccessRule merges the new rule into the existing list, and
                    // ContainerInherit lets subkeys that inherit permissions pick up read, write
                    // and delete rights.
                    rs.AddAccessRule(new RegistryAccessRule(account.ToString(),
                        RegistryRights.ReadKey | RegistryRights.WriteKey | RegistryRights.Delete,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None,
                        AccessControlType.Allow));
                    // The modified ACL only takes effect once it is written back; any failure here
                    // ends in the catch, which logs it and lets the caller continue with the next
                    // key.
                    registryKey.SetAccessControl(rs);
                }
            }
            catch (Exception e)
            {
                WriteToLogFile(e);
            }
        }

       	public static void CreateLogFile()
        {            
			// GetTempPath returns a path ending in a separator, so the name is appended directly,
			// giving for example "C:\Temp\" plus the file name.
			string fileName = string.Format(@"{0}SybeRen2_PostBuildWorker.log", Path.GetTempPath());
            try
            {
                if (logFileStream == null)
                {
                    // The constructor overwrites an existing log, so only the latest run is kept;
                    // if it throws, the empty catch leaves the field null.
                    logFileStream = new StreamWriter(fileName);
                }
            }
            catch
            {
            }
        }

        private static void WriteToLogFile(Exception ex)
        {
            if (logFileStream != null)
            {
                try
                {
                    logFileStream.WriteLine(CreateExceptionString(ex));
                }
                catch
                {
                }
            }
        }

        private static void CloseLogFile()
        {
            if (logFileStream != null)
            {
                // After the field is reset to null, any further WriteToLogFile calls do nothing.
                logFileStream.Close();
                logFileStream.Dispose();
                logFileStream = null;
            }
        }

        private static void WriteToLogFile(string txt)
        {
            if (logFileStream != null)
            {
                try
                {
                    logFileStream.WriteLine(txt);
                }
                catch
                {
                }
            }
        }

        public static string CreateExceptionString(Exception e)
        {
            StringBuilder sb = new StringBuilder();
            CreateExceptionString(sb, e, string.Empty);
            return sb.ToString();
        }

        private static void CreateExceptionString(StringBuilder sb, Exception e, string indent)
        {
            // The top-level call passes an empty indent, so only nested calls get the "Inner "
            // prefix.
            if (indent == null) indent = string.Empty;
            else if (indent.Length > 0) sb.AppendFormat("{0}Inner ", indent);
            sb.AppendFormat("Exception Found:\n{0}Type: {1}", indent, e.GetType().FullName);
            sb.AppendFormat("\n{0}Message: {1}", indent, e.Message);
            sb.AppendFormat("\n{0}Source: {1}", indent, e.Source);
            sb.AppendFormat("\n{0}Stacktrace: {1}", indent, e.StackTrace);
            if (e.InnerException != null)
            {
                sb.Append("\n");
                // Each nesting level adds two spaces, so an exception with one inner exception
                // gives a second block starting "  Inner Exception Found:" with its fields
                // indented by two spaces.
                CreateExceptionString(sb, e.InnerException, indent + "  ");
            }
        }
    }
}
