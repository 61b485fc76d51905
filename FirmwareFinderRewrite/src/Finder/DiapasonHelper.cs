/*
 * Splits the range from a start value to an end value into one contiguous chunk per thread when
 * the object is constructed, and lets callers read the chunks back by index or in order. Every
 * chunk but the last holds the integer quotient of the range width over the thread count. The last
 * chunk also takes the remainder and ends exactly at the end value.
 */
using System;
using System.Collections.Generic;

namespace FirmwareFinderRewrite.Finder
{
    class DiapasonHelper
    {
        private int startValue;
        private int endValue;
        private int diffValue;
        private int remValue;
        private int itterPerThread;

        private int threadsCount = 1;
        private List<ThreadValues> threadValuesList = new List<ThreadValues>();

        public DiapasonHelper(int threadsCount, int startValue, int endValue)
        {
            this.threadsCount = threadsCount;
            this.startValue = startValue;
            this.endValue = endValue;
            GenerateDiapasons();
        }

        /// <summary>
        /// Example: 3 threads over 0 to 10 give width 10, quotient 3 and remainder 1, so the chunks
        /// are 0–2, 3–5 and 6–10. A thread count of zero throws DivideByZeroException at the
        /// modulo.
        /// </summary>
        private void GenerateDiapasons()
        {
            diffValue = endValue - startValue;
            remValue = diffValue % threadsCount;
            itterPerThread = diffValue / threadsCount;
            int offset = 0;


            for (int i = 0; i < threadsCount; i++)
            {
                if (i == threadsCount - 1)
                {
                    // The last end works out to start + diff, which is the end value itself, so
                    // the whole range is covered.
                    threadValuesList.Add(new ThreadValues(startValue + offset, startValue + offset + itterPerThread + remValue));
                }
                else
                {
                    // Chunk ends are inclusive, hence the minus one; the offset then moves to the
                    // next chunk's start.
                    threadValuesList.Add(new ThreadValues(startValue + offset, startValue + offset + itterPerThread - 1));
                    offset += itterPerThread;
                }
            }
        }

        /// <summary>
        /// Passes each chunk's start and end to the callback, in the order the chunks were created.
        /// </summary>
        public void ForEach(Action<int, int> callback)
        {
            threadValuesList.ForEach((ThreadValues threadValues) =>
            {
                callback.Invoke(threadValues.GetStart(), threadValues.GetEnd());
            });
        }

        public int GetDiapasonsCount()
        {
            return threadValuesList.Count;
        }

        public ThreadValues GetThreadValues(int index)
        {
            return threadValuesList[index];
        }

        public class ThreadValues
        {
            private int startValue;
            private int endValue;

            public ThreadValues(int startValue, int endValue)
            {
                this.startValue = startValue;
                this.endValue = endValue;
            }

            public int GetStart()
            {
                return startValue;
            }

            public int GetEnd()
            {
                return endValue;
            }

            public string GetDebug()
            {
                return startValue + ":" + endValue;
            }
        }
    }
}
