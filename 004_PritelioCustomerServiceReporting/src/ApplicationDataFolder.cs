/*
 * Builds per-user and machine-wide data directories under the system's special folders, named
 * company then product from the entry assembly's attributes. Each property read creates the
 * directory, so callers always get one that exists.
 */
using System;
using System.IO;

namespace Pritelio.CustomerService.Reporting
{
    public class ApplicationDataFolder
    {
        private readonly string applicationName;
        private readonly string company;

        public ApplicationDataFolder()
        {
            // Missing attributes become empty strings so Path.Combine never receives null. With
            // both empty, the path is just the special folder itself.
            this.applicationName = ProgramVersionInfo.Product ?? string.Empty;
            this.company = ProgramVersionInfo.Company ?? string.Empty;
        }

        public DirectoryInfo LocalApplicationData
        {
            get
            {
                var path = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
                    Path.Combine(this.company, this.applicationName)));

                // Create does nothing when the directory already exists, so repeated reads are
                // harmless.
                path.Create();

                return path;
            }
        }

        public DirectoryInfo CommonApplicationData
        {
            get
            {
                var path = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    Path.Combine(this.company, this.applicationName)));

                path.Create();

                return path;
            }
        }
    }
}
