/*
 * Lets a plugin pass named user actions to the recorder given through SetUsageDataRecorder, each
 * with an optional duration and XML attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Pritelio.RawDataReader.Interfaces
{
    public interface IRecordPluginUsageData
    {
        void RecordAction(IRecordPluginUserAction userAction);
    }

    public interface IRecordPluginUserAction
    {
        string Name { get; }
        Nullable<TimeSpan> TimeTaken { get; }
        IEnumerable<XAttribute> Attributes { get; }
    }
}
