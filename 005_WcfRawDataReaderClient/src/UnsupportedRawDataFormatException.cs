/*
 * A custom exception that can only be created without arguments.
 */
using System;

namespace WcfRawDataReaderClient
{
    public class UnsupportedRawDataFormatException : Exception
    {
        public UnsupportedRawDataFormatException()
        {
        }
    }
}
