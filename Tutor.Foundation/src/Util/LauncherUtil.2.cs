/*
 * Opens web links in the user's preferred browser, falling back to the shell, and finds a running
 * process by name. The browser path comes from the registry. The user's per-protocol choice for
 * http is tried first, then the system-wide http command. Only the executable part between the
 * first pair of quotes is kept. Any registry or parsing failure ends in an empty path, which makes
 * the launcher hand the URL to the shell instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;

namespace Tutor.Foundation.Util
{
    public class LauncherUtil
    {
        /// <summary>
        ///     Launches an Url/GeneralUrl with the default browser.
        ///     If the default browser can not be determined, the original method of using '<code>start</code>' is used.
        /// </summary>
        /// <param name="url">
        ///     An Url pointing to a ressource that should be opened.
        /// </param>
        public static void LaunchUrlWithDefaultBrowser(string url)
        {
            try
            {
                // An empty path means no browser executable was found, so the shell resolves the
                // URL through its own protocol association. Otherwise the URL is passed as the
                // browser's command-line argument.
                var path = GetDefaultBrowserPath();
                if (string.IsNullOrEmpty(path))
                    Process.Start(url);
                else
                    Process.Start(path, url);
            }
            catch (Exception exp) when (exp is InvalidOperationException || exp is FileNotFoundException || exp is Win32Exception)
            {
                // Only these three exception types are logged here; others propagate to the
                // caller. CommonLogger is rate-limited per call site, so repeated failures may not
                // all appear in the log.
                Logger.CommonLogger.Fatal(exp, "Launch url faild");
            }
        }

        /// <summary>
        ///     Attempts to find the most apropriate process to close.
        /// </summary>
        /// <param name="possibleNames">
        ///     List of names that should be checked for.
        /// </param>
        /// <returns>
        ///     The matching process or null in case it is not running at all.
        /// </returns>
        public static Process FindProcessByName(List<string> possibleNames)
        {
            // Returns the first match in the order GetProcesses yields, not in the order of
            // possibleNames. The match is exact and case-sensitive against names without the .exe
            // extension. It returns null when nothing matches.
            var processes = Process.GetProcesses();
            return processes.FirstOrDefault(process => possibleNames.Contains(process.ProcessName));
        }

        /// <summary>
        ///     Determine the browser and its path, that the user preferes to use when browsing the web / Web.
        /// </summary>
        /// <returns>
        ///     The absoute filepath of the default browser (including the file name itself).
        /// </returns>
        private static string GetDefaultBrowserPath()
        {
            var urlAssociation = @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\" + "http";
            var browserPathKey = @"$BROWSER$\shell\open\command";
            RegistryKey userChoiceKey = null;
            var path = string.Empty;
            try
            {
                // The UserChoice subkey of the http association holds the ProgId of the browser
                // the user picked; it is absent when no explicit choice was made.
                userChoiceKey = Registry.CurrentUser.OpenSubKey(urlAssociation + @"\UserChoice", false);

                // if user browser choice was not found, fallback to system default browser                   
                if (userChoiceKey != null)
                {
                    // A missing ProgId value or a missing command key throws, which the catch
                    // below turns into an empty result.
                    var progId = userChoiceKey.GetValue("ProgId").ToString();
                    userChoiceKey.Close();

                    var concreteBrowserKey = browserPathKey.Replace("$BROWSER$", progId);
                    var kp = Registry.ClassesRoot.OpenSubKey(concreteBrowserKey, false);
                    // GetValue(null) reads the key's default (unnamed) value, the full open
                    // command line of the browser.
                    path = CleanifyBrowserPath(kp.GetValue(null) as string);
                    kp.Close();

                    // If the resolved executable does not exist on disk, the code falls through to
                    // the system-wide association instead of returning a dead path.
                    if (new FileInfo(path).Exists)
                        return path;
                }

                // The system-wide HTTP open command is preferred; the per-user association key is
                // tried only if that class key is missing.
                var key = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false) ??
                          Registry.CurrentUser.OpenSubKey(urlAssociation, false);
                if (key == null)
                    return string.Empty;

                var value = CleanifyBrowserPath(key.GetValue(null) as string);
                key.Close();
                return value;
            }
            catch (Exception exp)
            {
                Logger.CommonLogger.Fatal(exp, "Get default browser faild");
                return string.Empty;
            }
        }

        /// <summary>
        ///     Converts the obtained browserpath string to a readable path.
        /// </summary>
        /// <param name="p">
        ///     The browserPath previously obtained.
        /// </param>
        /// <returns>
        ///     The path to the default browser.
        /// </returns>
        private static string CleanifyBrowserPath(string p)
        {
            // Example: a command such as "C:\B\b.exe" -- "%1" splits on quotes into an empty
            // string, C:\B\b.exe, " -- ", %1 and an empty string, so element 1 is the executable
            // path. A command with no quotes makes the indexing throw, and the caller's catch then
            // returns an empty path.
            var splitted = p.Split('\"');
            return splitted[1];
        }
    }
}
