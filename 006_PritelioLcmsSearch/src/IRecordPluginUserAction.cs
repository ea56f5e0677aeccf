/*
 * A recorded user action: a name, an optional time taken, and XML attributes carrying its details.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Pritelio.Lcms.Search
{
    public interface IRecordPluginUserAction
    {
        string Name { get; }

        TimeSpan? TimeTaken { get; }

        IEnumerable<XAttribute> Attributes { get; }
    }
}
