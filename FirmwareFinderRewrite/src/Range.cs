/*
 * Splits an inclusive integer range into a fixed number of "start-end" slices, one per worker
 * index. The first and last bounds of a slice are read back as integers. An index past the slice
 * count reads as 0.
 */
using System;
using System.Collections.Generic;

namespace FirmwareFinderRewrite
{

    class Range
    {
        public List<string> rangeList = new List<string>();
        public Range(int start, int end, int c_thread)
        {
            rangeList = getThreadsDiapason(start, end, c_thread);
        }

        /// <summary>
        /// Uses a 1-based id, unlike the two integer getters, which are 0-based.
        /// </summary>
        public string getRangeString(int rangeId)
        {
            if (rangeList.Count < rangeId) { return null; }
            return rangeList[rangeId - 1];
        }

        public int getFirstRangeInt(int rangeId)
        {
            // Ids at or past the slice count give 0 instead of throwing.
            if (rangeList.Count <= rangeId) { return 0; }
            return Int32.Parse(rangeList[rangeId].Split('-')[0]);
        }

        public int getLastRangeInt(int rangeId)
        {
            if (rangeList.Count <= rangeId) { return 0; }
            return Int32.Parse(rangeList[rangeId].Split('-')[1]);
        }

        private List<string> getThreadsDiapason(int start, int end, int c_thread)
        {
            // Integer division outside any try, so c_thread 0 throws DivideByZeroException.
            // Example: 0..99 over 4 gives step 24. The slices are 0-24, 25-48 and 49-72, and the
            // last is stretched to 73-99.
            int p_thread = (end - start) / c_thread;

            Console.WriteLine(p_thread);

            List<int> st1 = new List<int>();
            List<int> en1 = new List<int>();


            st1.Add(start);
            en1.Add(start + p_thread);

            try
            {
                for (int i = 1; i < c_thread; i++)
                {
                    // Each slice starts one past the previous end and spans step values. Only the
                    // first slice spans step + 1 values.
                    st1.Add(en1[i - 1] + 1);
                    en1.Add(en1[i - 1] + p_thread);

                }
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
            }


            // The last thread's slice ends at end, so the remainder of the division is searched.
            en1[c_thread - 1] = end;

            List<string> rangelist = new List<string>();
            try
            {
                // Produces c_thread entries, indices 0 to c_thread - 1.
                for (int i = 0; i < c_thread; i++)
                {
                    string temp = st1[i] + "-" + en1[i];
                    rangelist.Add(temp);
                }
            }
            catch (Exception e)
            {
                Logger.e(e.Message);

            }
            return rangelist;
        }
    }
}
