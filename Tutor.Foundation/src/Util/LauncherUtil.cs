/*
 * Opens a URL in the user's default browser and finds a running process whose name is in a given
 * list. The browser comes from the registry: first the per-user http choice, mapped through its
 * ProgId to an open command, then a fallback command key. The executable is the quoted part of
 * that command. Any failure gives an empty path, and launching then lets the shell open the URL
 * itself.
 */
using Microsoft.Win32;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;


namespace Tutor.Foundation.Util
{
    public class LauncherUtil
    {
        public static void LaunchUrlWithDefaultBrowser(string url)
        {
            try
            {
                var browserPath = GetDefaultBrowserPath();
                if (string.IsNullOrEmpty(browserPath))
                {
                    // An empty path means no browser was found, so the shell resolves the URL
                    // through its own association.
                    Process.Start(url);
                }
                else
                {
                    Process.Start(browserPath, url);
                }
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is FileNotFoundException || ex is Win32Exception)
            {
                // Only these start failures are logged; any other exception reaches the caller.
                Logger.CommonLogger.Fatal(ex, "Launch url faild");
            }
        }

        public static Process FindProcessByName(List<string> possibleNames)
        {
            var processList = Process.GetProcesses();
            // Names must match exactly and with the same case, and process names carry no
            // extension; returns null when nothing matches.
            return processList.FirstOrDefault(process => possibleNames.Contains(process.ProcessName));
        }
        static string GetDefaultBrowserPath()
        {
            string key = @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http";
            string browser = "$BROWSER$";
            string browserKeyValue = $@"{browser}\shell\open\command";

            RegistryKey UserChoiceKey = null;
            string BrowserPathValue = string.Empty;
            try
            {
                UserChoiceKey = Registry.CurrentUser.OpenSubKey($@"{key}\UserChoice", false);
                if (UserChoiceKey != null)
                {
                    var userValue = UserChoiceKey.GetValue("ProgId").ToString();
                    UserChoiceKey.Close();
                    // The ProgId replaces the placeholder, so a ProgId X gives the key
                    // X\shell\open\command under the classes root.
                    var actualValue = browserKeyValue.Replace(browser, userValue);

                    using (RegistryKey BrowserPathKey = Registry.ClassesRoot.OpenSubKey(actualValue, false))
                    {
                        BrowserPathValue = CleanifyBrowserPath(BrowserPathKey.GetValue(null) as string);
                    }
                    // The path is returned only if the file exists; otherwise the code falls
                    // through to the fallback keys below.
                    if (new FileInfo(BrowserPathValue).Exists)
                    {
                        return BrowserPathValue;
                    }
                }


                RegistryKey userCustom = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false) ??
                    Registry.CurrentUser.OpenSubKey(key, false);
                if (userCustom == null)
                {
                    return string.Empty;
                }

                using (userCustom)
                {
                    return CleanifyBrowserPath(userCustom.GetValue(null) as string);
                }
            }
            catch (Exception ex)
            {
                Logger.CommonLogger.Fatal(ex, "Get default browser faild");
                return string.Empty;
            }
            finally
            {
                if (UserChoiceKey != null)
                {
                    UserChoiceKey.Close();
                }
            }
        }

        static string CleanifyBrowserPath(string p)
        {
            string[] strArrays = p.Split(new char[] { '\"' });
            // Takes the text between the first two quotes, so "C:\app\b.exe" -- "%1" gives
            // C:\app\b.exe.
            string str = strArrays[1];
            return str;
        }
    }
}
