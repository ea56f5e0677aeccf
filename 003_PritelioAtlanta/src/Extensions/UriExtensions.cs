/*
 * Hands a URI's string to Process.Start so the system opens it, swallowing Win32Exception and
 * FileNotFoundException so a failed launch is silent.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Pritelio.Atlanta.Extensions
{
    public static class UriExtensions
    {
        public static void Navigate(this Uri uri)
        {
            try
            {
                Process.Start(uri.ToString());
            }
            catch (Win32Exception) { }
            catch (FileNotFoundException) { }
        }
    }
}
