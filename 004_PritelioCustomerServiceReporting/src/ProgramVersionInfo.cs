/*
 * Reads the product name, company, version and file location of the process's entry assembly. When
 * there is no entry assembly, each property returns null instead of throwing. Product and Company
 * share one generic attribute lookup.
 */
using System;
using System.IO;
using System.Reflection;

namespace Pritelio.CustomerService.Reporting
{
    public static class ProgramVersionInfo
    {
        public static string Product
        {
            get
            {
                try
                {
                    // With no entry assembly, GetCustomAttribute throws ArgumentNullException,
                    // which the catch below turns into null. An assembly without the attribute
                    // yields null directly.
                    var attribute = ApplicationAttribute<AssemblyProductAttribute>();
                    return attribute == null ? null : attribute.Product;
                }
                catch (ArgumentNullException)
                {
                    return null;
                }
            }
        }

        public static string Company
        {
            get
            {
                try
                {
                    var attribute = ApplicationAttribute<AssemblyCompanyAttribute>();
                    return attribute == null ? null : attribute.Company;
                }
                catch (ArgumentNullException)
                {
                    return null;
                }
            }
        }

        public static Version Version
        {
            get
            {
                try
                {
                    // The null entry assembly is checked explicitly here, unlike the attribute
                    // lookups, which rely on the caught exception.
                    var assembly = Assembly.GetEntryAssembly();
                    if (assembly == null) { return null; }

                    return assembly.GetName().Version;
                }
                catch (NullReferenceException)
                {
                    return null;
                }
            }
        }

        public static FileInfo StartupExe
        {
            get
            {
                try
                {
                    var assembly = Assembly.GetEntryAssembly();
                    if (assembly == null) { return null; }

                    var location = assembly.Location;
                    if (location == null) { return null; }

                    return new FileInfo(location);
                }
                catch (NullReferenceException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns null when the entry assembly lacks the attribute. The cast cannot fail because
        /// the lookup is by typeof(T).
        /// </summary>
        private static T ApplicationAttribute<T>() where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(T));
        }
    }
}
