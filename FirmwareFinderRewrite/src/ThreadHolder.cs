/*
 * Holds the arguments for one later createThread call, so that the entry-list search can queue
 * every (G, g, slice) combination first and a controller can build the threads later.
 */
using System.Collections.Generic;

namespace FirmwareFinderRewrite
{
    class ThreadHolder
    {
        /// <summary>
        /// Shown in the current-search label when its thread starts.
        /// </summary>
        public string threadName;

        public bool skip_knwon_v_f;
        public List<string> known_v_list;

        public ValuesForSearch values;
        /// <summary>
        /// The entry's own v slices: FinderParallel.range holds only the last entry's by the time
        /// the workers start.
        /// </summary>
        public Range range;
        /// <summary>
        /// Slice index into range. Each holder covers exactly one slice for one G and g pair.
        /// </summary>
        public int t_c;
        public int g_big_start_thread;
        public int g_small_start_thread;

        public ThreadHolder(string threadName, bool skip_knwon_v_f, List<string> known_v_list, ValuesForSearch values, Range range, int t_c, int g_big_start_thread, int g_small_start_thread)
        {
            this.threadName = threadName;

            this.skip_knwon_v_f = skip_knwon_v_f;
            this.known_v_list = known_v_list;

            this.values = values;
            this.range = range;
            this.t_c = t_c;
            this.g_big_start_thread = g_big_start_thread;
            this.g_small_start_thread = g_small_start_thread;
        }
    }
}
