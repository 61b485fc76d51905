/*
 * Splits an inclusive byte range into threadsCount contiguous "start-end" strings once, at
 * construction. It then hands out one chunk by index, either as text or as its parsed start or
 * end. An index past the end gives null or 0 instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace FirmwareFinderRewrite
{
    public class RangeThreaeds
    {
        private long startBytes;
        private long endBytes;
        private int threadsCount;
        public List<string> rangeList = new List<string>();

        /// <summary>
        /// A threadsCount of 0 makes the chunk division throw DivideByZeroException here.
        /// </summary>
        public RangeThreaeds(long startBytes, long endBytes, int threadsCount)
        {
            this.startBytes = startBytes;
            this.endBytes = endBytes;
            this.threadsCount = threadsCount;
            this.rangeList = GetThreadsDiapason(this.startBytes, this.endBytes, this.threadsCount);
        }

        public string GetRangeString(int rangeId)
        {
            // Only an index past the end is caught; a negative one still throws from the list.
            if (rangeList.Count <= rangeId)
                return null;
            return rangeList[rangeId];
        }
        public long GetFirstRangeInt(int rangeId)
        {
            if (rangeList.Count <= rangeId)
                return 0;
            // Parsing splits on '-', so a negative bound would be split at its sign and fail to
            // parse.
            return Int64.Parse(rangeList[rangeId].Split('-')[0]);
        }
        public long GetLastRangeInt(int rangeId)
        {
            if (rangeList.Count <= rangeId)
                return 0;
            return Int64.Parse(rangeList[rangeId].Split('-')[1]);
        }


        /// <summary>
        /// Chunk size is the span from startBytes over threadsCount. Example: 0 to 100 with 3
        /// threads gives 0-33, 34-66, 67-100; the last chunk takes the remainder.
        /// </summary>
        private List<string> GetThreadsDiapason(long startBytes, long endBytes, int threadsCount)
        {
            // Integer division drops the remainder. When the span is smaller than threadsCount the
            // size is 0 and starts pass their ends: 0 to 2 with 4 threads gives 0-0, 1-0, 1-0,
            // 1-2.
            long chunkSize = (endBytes - startBytes) / threadsCount;
            List<long> starts = new List<long>();
            List<long> ends = new List<long>();
            starts.Add(startBytes);
            ends.Add(startBytes + chunkSize);
            try
            {
                for (int index = 1; index < threadsCount; ++index)
                {
                    starts.Add(ends[index - 1] + 1);
                    ends.Add(ends[index - 1] + chunkSize);
                }
            }
            catch (Exception)
            {
            }
            ends[threadsCount - 1] = endBytes;
            List<string> stringList = new List<string>();
            try
            {
                for (int index = 0; index < threadsCount; ++index)
                    stringList.Add(starts[index] + "-" + ends[index]);
            }
            catch (Exception)
            {
            }
            return stringList;
        }
    }
}
