using System;
using System.Collections.Generic;

namespace FirmwareFinderRewrite
{
    /// <summary>
    /// Splits the inclusive range from startBytes to endBytes into threadsCount "first-last"
    /// strings, one per worker thread, built once in the constructor.
    /// </summary>
    public class RangeThreaeds
    {
        private long startBytes;
        private long endBytes;
        private int threadsCount;
        public List<string> rangeList = new List<string>();

        public RangeThreaeds(long startBytes, long endBytes, int threadsCount)
        {
            this.startBytes = startBytes;
            this.endBytes = endBytes;
            this.threadsCount = threadsCount;
            this.rangeList = GetThreadsDiapason(this.startBytes, this.endBytes, this.threadsCount);
        }

        public string GetRangeString(int rangeId)
        {
            if (rangeList.Count <= rangeId)
                return null;
            return rangeList[rangeId];
        }
        /// <summary>
        /// Ids past the end give 0 rather than throwing, so callers cannot tell an out-of-range id
        /// from a range that really starts at 0.
        /// </summary>
        public long GetFirstRangeInt(int rangeId)
        {
            if (rangeList.Count <= rangeId)
                return 0;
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
            // threadsCount of 0 throws DivideByZeroException here, before any catch block.
            long count1 = (endBytes - startBytes) / threadsCount;
            List<long> list1 = new List<long>();
            List<long> list2 = new List<long>();
            list1.Add(startBytes);
            list2.Add(startBytes + count1);
            try
            {
                for (int index = 1; index < threadsCount; ++index)
                {
                    list1.Add(list2[index - 1] + 1);
                    list2.Add(list2[index - 1] + count1);
                }
            }
            catch (Exception)
            {
            }
            // Pushes the last chunk's end out to exactly endBytes, since integer division can
            // leave a remainder uncovered.
            long num = list2[threadsCount - 1] + (endBytes - list2[threadsCount - 1]);
            list2[threadsCount - 1] = num;
            List<string> stringList = new List<string>();
            try
            {
                for (int index = 0; index < threadsCount; ++index)
                    stringList.Add(list1[index] + "-" + list2[index]);
            }
            catch (Exception)
            {
            }
            return stringList;
        }
    }
}
