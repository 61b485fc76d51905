/*
 * Parses one pipe-separated search entry into inclusive integer bounds. The first field is
 * ignored, and fields 1 to 4 are "start-end" pairs for G, g, v and f. For example,
 * "x|5-5|3-7|300-499|1-10" gives G 5..5, g 3..7, v 300..499 and f 1..10. A missing field throws
 * IndexOutOfRangeException, and a non-number throws FormatException.
 */
using System;

namespace FirmwareFinderRewrite
{
    class ValuesForSearch
    {
        public int g_big_start;
        public int g_big_end;

        public int g_small_start;
        public int g_small_end;

        public int v_start;
        public int v_end;

        public int f_start;
        public int f_end;

        public ValuesForSearch(string values)
        {

            string[] split = values.Split('|');

            string[] temp = split[1].Split('-');

            g_big_start = Int32.Parse(temp[0]);
            g_big_end = Int32.Parse(temp[1]);

            temp = split[2].Split('-');

            g_small_start = Int32.Parse(temp[0]);
            g_small_end = Int32.Parse(temp[1]);

            temp = split[3].Split('-');

            v_start = Int32.Parse(temp[0]);
            v_end = Int32.Parse(temp[1]);

            temp = split[4].Split('-');

            f_start = Int32.Parse(temp[0]);
            f_end = Int32.Parse(temp[1]);
        }
    }
}
