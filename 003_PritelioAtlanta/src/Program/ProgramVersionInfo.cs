using System;
using System.IO;
using System.Reflection;
using Pritelio.Atlanta.Extensions;

namespace Pritelio.Atlanta.Program
{
    public static class ProgramVersionInfo
    {
        public static string Product { get; private set; }
        public static string Company { get; private set; }
        public static Version Version { get; private set; }
        public static FileInfo StartupExe { get; private set; }

        /// <summary>
        /// Read once from the entry assembly. When there is none, such as under unmanaged hosting,
        /// Product and Company are empty while Version and StartupExe stay null. Either is empty too
        /// when the entry assembly lacks its attribute.
        /// </summary>
        static ProgramVersionInfo()
        {
            var entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly == null)
            {
                Product = string.Empty;
                Company = string.Empty;
                return;
            }

            Product = entryAssembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? string.Empty;
            Company = entryAssembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? string.Empty;
            Version = entryAssembly.GetName().Version;
            StartupExe = new FileInfo(entryAssembly.Location);
        }
    }
}
