/*
 * Event arguments carrying a folder and a flag, true by default, that a handler may clear to mark
 * the folder as not a sample folder.
 */
using System;
using System.IO;

namespace WcfRawDataReaderClient
{
    public class IsASampleFolderArgs : EventArgs
    {
        public DirectoryInfo Folder { get; private set; }
        public bool IsASampleFolder { get; set; }

        public IsASampleFolderArgs(DirectoryInfo folder)
        {
            Folder = folder;
            IsASampleFolder = true;
         }
    }
}
