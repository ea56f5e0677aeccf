/*
 * Exception that ImportWizard's Next handler reports as MassLynx not being installed.
 */
using System;

namespace WcfRawDataReaderClient
{
    public class MassLynxNotInstalledException : Exception
    {
    }
}
