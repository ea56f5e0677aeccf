using System.Collections.Generic;
using System.Linq;

namespace MsmsImportExport
{
    public static class MergeOverlappingLines
    {
        /// <summary>
        /// Widens each line's window by the extra minutes on both sides, then merges lines of the
        /// same m/z text whose widened windows overlap. Lines come out grouped by m/z text, in the
        /// order each text first appears, and by start time within a group.
        /// </summary>
        public static IEnumerable<InclusionListLine> CreatedMerged(IEnumerable<InclusionListLine> lines, double extraMinutes)
        {
            var widened = lines.Select(line => new InclusionListLine
            {
                MZ = line.MZ,
                MzText = line.MzText,
                TimeMin = line.TimeMin - extraMinutes,
                TimeMax = line.TimeMax + extraMinutes
            });
            foreach (var sameMz in widened.GroupBy(line => line.MzText))
            {
                InclusionListLine merged = null;
                foreach (var line in sameMz.OrderBy(line => line.TimeMin))
                {
                    if (merged != null && line.TimeMin <= merged.TimeMax)
                    {
                        if (line.TimeMax > merged.TimeMax)
                        {
                            merged.TimeMax = line.TimeMax;
                        }
                        continue;
                    }
                    if (merged != null)
                    {
                        yield return merged;
                    }
                    merged = line;
                }
                yield return merged;
            }
        }
    }
}
