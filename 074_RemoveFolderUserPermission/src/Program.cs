/*
 * Removes the first Everyone access rule from an application folder under Program Files and
 * re-enables inherited permissions on it. It then deletes files named "Microsoft.Build…" from one
 * subfolder, in that order.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace RemoveFolderUserPermission
{
    class Program
    {
        static void RemoveFolderUserPermission()
        {
            string strFolder = Environment.ExpandEnvironmentVariables(@"%ProgramFiles%\Lanrovel");
            Console.WriteLine(strFolder);

            DirectoryInfo directoryInfo = new DirectoryInfo(strFolder);
            DirectorySecurity directorySecurity = Directory.GetAccessControl(strFolder);
            // Explicit and inherited rules are both read, with identities as account names so they
            // compare with the translated Everyone name.
            AuthorizationRuleCollection rules = directorySecurity.GetAccessRules(true, true, typeof(NTAccount));

            //Get Everyone SID
            SecurityIdentifier everyOne = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            // Translating the well-known SID yields the localized account name, so the match also
            // works on non-English systems.
            NTAccount everyoneAccount = (NTAccount)everyOne.Translate(typeof(NTAccount));

            //Remove rule of everyone
            foreach (FileSystemAccessRule rule in rules)
            {
                if (rule.IdentityReference.Value == everyoneAccount.Value)
                {
                    directorySecurity.RemoveAccessRuleSpecific(rule);
                    // Only the first matching rule is removed; any other Everyone rules remain.
                    break;
                }
            }
            // False unprotects the ACL so parent rules flow in; the second argument is ignored
            // then.
            directorySecurity.SetAccessRuleProtection(false, true); //enable inherited ACLs

            //Set it to directory
            directoryInfo.SetAccessControl(directorySecurity);
        }

        static void RemoveMicrosoftBuildV14Files()
        {
            string strFolder = Environment.ExpandEnvironmentVariables(@"%ProgramFiles%\Lanrovel\EASYUIDesigner\");
            Console.WriteLine(strFolder);

            DirectoryInfo directoryInfo = new DirectoryInfo(strFolder);
            // Only top-level files are listed; subfolders are not searched.
            foreach (FileInfo fileInfo in directoryInfo.GetFiles())
            {
                if (fileInfo.Name.StartsWith("Microsoft.Build"))
                {
                    Console.WriteLine("deleting " + fileInfo.FullName);

                    fileInfo.Delete();
                }
            }
        }

        static void Main(string[] args)
        {
            RemoveFolderUserPermission();
            RemoveMicrosoftBuildV14Files();
        }
    }
}
