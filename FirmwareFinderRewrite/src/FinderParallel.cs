/*
 * Searches a numeric space of update URLs by filling a format string with G, g, v and f values,
 * checking each candidate with a HEAD request on background worker threads, and recording every
 * hit. Each constructor loads the model list and then runs a RunSearch overload. RunSearch splits
 * the v range into per-thread slices with Range, and either builds the threads itself or queues
 * ThreadHolder records for them. A controller method starts those threads, polls their IsAlive
 * state and pushes counters and the progress bar to the main form through Invoke. Workers share
 * itterationCounter and doWorkMain, and they pass each hit to add_found_firmware.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FirmwareFinderRewrite.Properties;
using static System.Text.RegularExpressions.Regex;

namespace FirmwareFinderRewrite
{
    internal class FinderParallel : IDisposable
    {
        /// <summary>
        /// Seconds. Both constructors overwrite it. It is multiplied by 1000 for FFXml, for each
        /// HttpClient in check_url_allow and for the ranged requests in CheckModelFromZip.
        /// </summary>
        private readonly int timeout = 60;

        /// <summary>
        /// One line per model name from the remote list. add_found_firmware labels a hit with the
        /// first entry whose upper-case form is contained in the firmware name.
        /// </summary>
        private List<string> modelsList = new List<string>();
        private List<string> foundFirmwaresList = new List<string>();

        /// <summary>
        /// Worker threads of the current batch. The controllers add to it and poll it, suspend and
        /// resume walk it, and thread_controller_large empties it after each batch.
        /// </summary>
        private List<Thread> threadList = new List<Thread>();
        /// <summary>
        /// The first constructor keeps true; the second reads it from settings. When false,
        /// check_url_allow makes exactly one attempt per URL.
        /// </summary>
        private readonly bool repeatedRequests = true;

        private int threadsCounter;
        /// <summary>
        /// Shared by every worker thread and incremented through Interlocked. It feeds both the
        /// iteration label and the progress bar value.
        /// </summary>
        private long itterationCounter;

        /// <summary>
        /// Read by every worker before each v. Setting it false lets a worker finish the f loop of
        /// its current v and then exit. thread_controller also stops starting holders when it is
        /// false.
        /// </summary>
        private bool doWorkMain;
        /// <summary>
        /// Written only by suspend and resume, and exposed through IsPausedSetterGetter.
        /// </summary>
        private bool isPaused;

        /// <summary>
        /// Inclusive bounds, used only by the parameterless RunSearch. The second constructor
        /// leaves them at 0.
        /// </summary>
        private readonly int threadsCount;
        private readonly int gBigStart;
        private readonly int gBigEnd;
        private readonly int gSmallStart;
        private readonly int gSmallEnd;
        private readonly int fStart;
        private readonly int fEnd;
        private readonly int vStart;
        private readonly int vEnd;

        /// <summary>
        /// The parameterless RunSearch uses this single split of vStart..vEnd for every (G, g).
        /// RunSearch(valuesList) replaces it once per entry.
        /// </summary>
        private Range range;

        private FFXml ffXml;

        private bool threadsState;
        /// <summary>
        /// Queued work for RunSearch(valuesList). The controllers turn each holder into one thread.
        /// </summary>
        private List<ThreadHolder> threadHolderList = new List<ThreadHolder>();

        /// <summary>
        /// The parameter order puts v before f. The whole search runs inside this call: RunSearch
        /// ends in thread_controller_large, so the constructor returns only after every worker
        /// thread has ended.
        /// </summary>
        public FinderParallel(int threadsCount, int timeout, int gBigStart, int gBigEnd, int gSmallStart, int gSmallEnd, int vStart, int vEnd, int fStart, int fEnd)
        {
            this.threadsCount = threadsCount;
            this.timeout = timeout;

            this.gBigStart = gBigStart;
            this.gBigEnd = gBigEnd;
            this.gSmallStart = gSmallStart;
            this.gSmallEnd = gSmallEnd;
            this.fStart = fStart;
            this.fEnd = fEnd;
            this.vStart = vStart;
            this.vEnd = vEnd;

            this.ffXml = new FFXml(timeout * 1000);

            // One "start-end" slice per thread index. For example, 0..99 over 4 threads gives
            // 0-24, 25-48, 49-72 and 73-99.
            this.range = new Range(vStart, vEnd, threadsCount);

            this.modelsList = GetModelsList();

            // The setter adds its value to the number already on the label, so assigning 0 leaves
            // the shown count unchanged.
            this.itterationCounterLabelGetterSetter = 0;

            RunSearch();
        }

        /// <summary>
        /// Entry-list constructor. Each string in valuesList is a pipe-separated entry as parsed by
        /// ValuesForSearch. Whether RunSearch(valuesList) returns before the search ends depends on
        /// isLarge.
        /// </summary>
        public FinderParallel(int threadsCount, int timeout, List<string> valuesList)
        {
            this.threadsCount = threadsCount;
            this.timeout = timeout;

            ffXml = new FFXml(timeout * 1000);

            modelsList = GetModelsList();

            itterationCounterLabelGetterSetter = 0;

            repeatedRequests = Settings.Default.repeated_request;

            RunSearch(valuesList);
        }

        /// <summary>
        /// Builds one thread per Range slice for every (G, g) pair and stores them in threadList
        /// without starting them, then hands control to thread_controller_large, which runs
        /// threadList.
        /// </summary>
        public void RunSearch()
        {
            this.doWorkMain = true;

            // The G loop tests its bound only after a pass, so one pass runs even when gBigStart
            // exceeds gBigEnd. The same holds for the g loop.
            int g_big_start_thread = this.gBigStart;
            int g_big_end_thread = this.gBigEnd;

            bool do_while_l1 = true;

            while (do_while_l1)
            {

                bool do_while_l2 = true;
                // Set once per G, so the g loop below moves on and ends.
                int g_small_start_thread = this.gSmallStart;
                int g_small_end_thread = this.gSmallEnd;

                while (do_while_l2)
                {

                    // One thread per slice index 0 to threadsCount - 1, matching the number of
                    // slices Range produced.
                    for (int t_c = 0; t_c <= this.threadsCount - 1; t_c++)
                    {
                        // The lambdas capture variables, not values, and the threads only run
                        // later in thread_controller_large. By then t_c, g_big_start_thread and
                        // g_small_start_thread have moved on, so each thread gets its own copies
                        // here.
                        int t_c1 = t_c;

                        int g_big_start_thread1 = g_big_start_thread;

                        int g_small_start_thread1 = g_small_start_thread;

                        Thread thread = new Thread(new ThreadStart(() => {

                            // Label updates must run on the UI thread, hence Invoke. The label
                            // text is parsed and rewritten, so the label must hold an integer.
                            Program.mainForm.threads_counter_label.Invoke(new Action(() =>
                            {
                                Program.mainForm.threads_counter_label.Text = (Int32.Parse(Program.mainForm.threads_counter_label.Text) + 1).ToString();
                            }));


                            // Slice bounds for this thread. An index past the slice count yields 0
                            // for both bounds.
                            int v = this.range.getFirstRangeInt(t_c1);
                            int v_end = this.range.getLastRangeInt(t_c1);

                            bool do_while_l1 = true;

                            while (do_while_l1 && doWorkMain)
                            {
                                for (int f = this.fStart; f <= this.fEnd; f++)
                                {
                                    // Counted before the request, so the counter tracks attempted
                                    // URLs, not successes.
                                    Interlocked.Increment(ref itterationCounter);

                                    string url = String.Format(FFConsts.URL_FORMAT_FOR_PHONE, g_big_start_thread1, g_small_start_thread1, v, f);
                                    Task<bool> urlCheck = check_url_allow(url);    
                                    // Workers are plain threads with no SynchronizationContext, so
                                    // the async continuation runs on the thread pool and this
                                    // blocking Wait can complete. Each worker checks one URL at a
                                    // time.
                                    urlCheck.Wait();

                                    // add_found_firmware starts its own thread, so the worker
                                    // moves on to the next f without waiting for metadata
                                    // requests.
                                    if (urlCheck.Result) { add_found_firmware(url, g_big_start_thread1, g_small_start_thread1, v, f); }
                                }

                                v++;

                                if (v > v_end) { do_while_l1 = false; }
                            }


                            // Undoes the increment above once this thread's slice is done or
                            // doWorkMain was cleared.
                            Program.mainForm.threads_counter_label.Invoke(new Action(() =>
                            {
                                Program.mainForm.threads_counter_label.Text = (Int32.Parse(Program.mainForm.threads_counter_label.Text) - 1).ToString();
                            }));
                        })) { IsBackground = true };

                        // Every thread in the run gets the same label text, built from the current
                        // G and the g end, for example "5-7" for G 5 to 7.
                        thread.Name = String.Format(FFConsts.CURRENT_SEARCH_VAULE_FORMAT, g_big_start_thread + "-" + g_big_end_thread, g_small_start_thread + "-" + g_small_end_thread);
                        // Only queued here. thread_controller_large starts every thread in the
                        // list.
                        this.threadList.Add(thread);
                    }

                    g_small_start_thread++;
                    if (g_small_start_thread > g_small_end_thread) { do_while_l2 = false; }
                }

                g_big_start_thread++;

                if (g_big_start_thread > g_big_end_thread) { do_while_l1 = false; }
            }
            // Blocks until every queued thread has ended.
            thread_controller_large();
        }

        /// <summary>
        /// Entry-list search. It fetches the known v values, builds ThreadHolder records for every
        /// entry, G, g and slice, and chooses a controller from isLarge.
        /// </summary>
        public void RunSearch(List<string> valuesList)
        {
            // When set, workers skip any v value reported by the server as already known.
            bool skip_knwon_v_f = Settings.Default.skip_founded;

            // Both start at 0 and only move outward. With non-negative v values the minimum stays
            // 0 and the maximum becomes the largest v end. For example, entries 300-499 and
            // 100-200 give 0 and 499.
            int v_f_max = 0;
            int v_f_min = 0;

            if (skip_knwon_v_f)
            {
                foreach (string element in valuesList)
                {
                    // The fourth pipe field of each entry is its "vstart-vend" pair.
                    string[] _values = element.Split('|');
                    string[] v_pair = _values[3].Split('-');

                    if (v_f_min > int.Parse(v_pair[0])) { v_f_min = int.Parse(v_pair[0]); }
                    if (v_f_max < int.Parse(v_pair[1])) { v_f_max = int.Parse(v_pair[1]); }
                }
            }

            // Stays empty when the request fails. Workers compare v.ToString() against these lines
            // by exact string match.
            List<string> known_v_list = new List<string>();

            // Without the community server no v is known, and the search goes on.
            try
            {
                using (WebClient wc = Utils.GetWebClient())
                {
                    // The response is split on '\n' into one v value per line.
                    known_v_list = wc.DownloadString(string.Format("http://firmware-data.example/projects/hwff/info/ff_get_data.php?known_v_start={0}&known_v_end={1}", v_f_min, v_f_max)).Split('\n').ToList();
                }
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
            }

            // Set true by the first entry that spans more than one G or g value, and never reset
            // for later entries. True runs each (G, g) batch at once and waits for it. False
            // queues every holder and hands them to thread_controller afterwards.
            bool isLarge = false;

            doWorkMain = true;

            // Restarted for each call, then summed over all entries below.
            maxItterations = 0;

            foreach (string element in valuesList)
            {
                ValuesForSearch values = new ValuesForSearch(element);

                // Each holder keeps a reference to this Range, so replacing the field for the next
                // entry does not change slices already queued.
                range = new Range(values.v_start, values.v_end, threadsCount);

                // G-span factor: 1 when the g field is a single value, otherwise the count of values
                // from start to end. For example, "3-7" gives 5.
                int itterations = 1;

                if (values.g_small_start != values.g_small_end) { itterations = values.g_small_end - values.g_small_start + 1; }

                // The estimate is the G-span factor times f_end times the count of v values from
                // v_start to the last slice end. For example, g span 5, f end 10, v start 300 and
                // slice end 499 give 5 * 10 * 200 = 10000. It accumulates across entries and becomes
                // the progress bar maximum.
                maxItterations += itterations *   (values.f_end * (range.getLastRangeInt(range.rangeList.Count - 1) - values.v_start + 1));

                Logger.i("Max itteration : " + maxItterations.ToString());
                // Runs once per entry, so the maximum grows as entries are added. The double total
                // is cast to int for the control.
                Program.mainForm.search_progressbar.Invoke(new Action(() => 
                {
                    Program.mainForm.search_progressbar.Minimum = 0;
                    Program.mainForm.search_progressbar.Maximum = (int)maxItterations;
                    Program.mainForm.search_progressbar.Value = 0;
                }));

                int g_big_start = values.g_big_start;
                int g_big_end = values.g_big_end;

                if (values.g_big_end - values.g_big_start != 0 || values.g_small_end - values.g_small_start != 0) {isLarge = true;}

                if (isLarge) { Logger.i("Large Search"); } else { Logger.i("Small Search"); }

                bool do_while_l1 = true;

                while (do_while_l1)
                {

                    bool do_while_l2 = true;
                    // Set once per G, so the g loop below moves on and ends.
                    int g_small_start_thread = values.g_small_start;
                    int g_small_end_thread = values.g_small_end;

                    while (do_while_l2)
                    {

                        // One holder per slice index. Its name comes from the current G and g.
                        for (int t_c = 0; t_c <= this.threadsCount - 1; t_c++)
                        {
                            ThreadHolder threadHolder = new ThreadHolder(String.Format(FFConsts.CURRENT_SEARCH_VAULE_FORMAT, g_big_start, g_small_start_thread),
                                skip_knwon_v_f, known_v_list, values, range, t_c, g_big_start, g_small_start_thread);
                            threadHolderList.Add(threadHolder);
                        }

                        // In a large search the batch for this (G, g) runs and must finish before
                        // the next g is queued. thread_controller_large blocks this thread until
                        // then.
                        if (isLarge)
                        {
                            thread_controller_large();
                        }

                        g_small_start_thread++;
                        if (g_small_start_thread > g_small_end_thread) { do_while_l2 = false; }
                    }

                    g_big_start++;

                    if (g_big_start > g_big_end) { do_while_l1 = false; }
                }
            }

            // A small search starts all queued holders at once. thread_controller runs them on its
            // own thread, so this method returns at once.
            if (!isLarge) { thread_controller(); }
        }

        /// <summary>
        /// Builds an unstarted background thread that covers slice t_c of range. For each v in the
        /// slice it tries every f from f_start to f_end. All arguments come from one ThreadHolder.
        /// </summary>
        private Thread createThread(bool skip_knwon_v_f, List<string>known_v_list, ValuesForSearch values, Range range, int t_c, int g_big_start_thread, int g_small_start_thread)
        {
            return new Thread(new ThreadStart(() => {

                Program.mainForm.threads_counter_label.Invoke(new Action(() =>
                {
                    Program.mainForm.threads_counter_label.Text = (Int32.Parse(Program.mainForm.threads_counter_label.Text) + 1).ToString();
                }));


                int v = range.getFirstRangeInt(t_c);
                int v_end = range.getLastRangeInt(t_c);

                bool do_while_l1 = true;

                while (do_while_l1 && doWorkMain)
                {
                    for (int f = values.f_start; f <= values.f_end; f++)
                    {
                        // The test runs at the first f, so a known v skips the whole f loop. It
                        // still adds f_end to the counter so progress keeps pace. With f 1 to 10
                        // it adds 10, the number of URLs skipped.
                        if (skip_knwon_v_f && known_v_list.Contains(v.ToString()))
                        {
                            Interlocked.Add(ref itterationCounter, values.f_end);
                            break;
                        }

                        Interlocked.Increment(ref itterationCounter);

                        // A failure for one URL is logged, and the loop goes on with the next f.
                        try
                        {
                            string url = String.Format(FFConsts.URL_FORMAT_FOR_PHONE, g_big_start_thread, g_small_start_thread, v, f);
                            Task<bool> urlCheck = check_url_allow(url);
                            urlCheck.Wait();

                            if (urlCheck.Result) { add_found_firmware(url, g_big_start_thread, g_small_start_thread, v, f); }
                        }
                        catch (Exception ex)
                        {
                            Logger.e(ex.Message);
                        }
                    }

                    v++;

                    if (v > v_end) { do_while_l1 = false; }
                }


                Program.mainForm.threads_counter_label.Invoke(new Action(() =>
                {
                    Program.mainForm.threads_counter_label.Text = (Int32.Parse(Program.mainForm.threads_counter_label.Text) - 1).ToString();
                }));
            })) { IsBackground = true };
        }

        /// <summary>
        /// Runs on its own thread so the UI stays responsive. It starts the first threadsCount
        /// holders, then polls every 50 ms and starts one more holder each time fewer than
        /// threadsCount workers are alive. The loop ends when no holder is left to start and no
        /// worker is alive.
        /// </summary>
        private void thread_controller()
        {
            Logger.i("thread_controller");
            new Thread(new ThreadStart(() =>
            {
                // Index i addresses both threadHolderList and threadList. This works because each
                // holder adds exactly one thread and threadList is empty before this loop.
                for (int i = 0; i < this.threadHolderList.Count; i++)
                {
                    this.threadList.Add(createThread(threadHolderList[i].skip_knwon_v_f, threadHolderList[i].known_v_list, threadHolderList[i].values, threadHolderList[i].range, threadHolderList[i].t_c, threadHolderList[i].g_big_start_thread, threadHolderList[i].g_small_start_thread));
                    this.threadList[i].Name = threadHolderList[i].threadName;
                    this.threadList[i].Start();
                    current_search_value_change = threadList[i].Name;

                    Program.mainForm.itteration_counter_label.Invoke(new Action(() =>
                    {
                        Program.mainForm.itteration_counter_label.Text = itterationCounter.ToString();
                    }));
                    // Reached once the first threadsCount holders are started. From then on the
                    // polling loop advances i itself. When the polling loop exits, the for loop's
                    // own increment ends the outer loop. With fewer holders than threadsCount this
                    // branch is never entered.
                    if (i == this.threadsCount - 1)
                    {
                        bool do_while_l1 = true;
                        while (do_while_l1)
                        {
                            int isalive_thread_counter = 0;
                            foreach (Thread th in threadList)
                            {
                                if (th.IsAlive) { isalive_thread_counter++; }
                            }

                            // Starts at most one further holder per poll, and only while the alive
                            // count is under threadsCount and holders remain.
                            if (isalive_thread_counter < this.threadsCount && i != (this.threadHolderList.Count - 1))
                            {
                                i++;
                                this.threadList.Add(createThread(threadHolderList[i].skip_knwon_v_f, threadHolderList[i].known_v_list, threadHolderList[i].values, threadHolderList[i].range, threadHolderList[i].t_c, threadHolderList[i].g_big_start_thread, threadHolderList[i].g_small_start_thread));
                                this.threadList[i].Name = threadHolderList[i].threadName;
                                this.threadList[i].Start();
                                current_search_value_change = threadList[i].Name;
                            }
                            else if (isalive_thread_counter == 0) { do_while_l1 = false; }

                            Program.mainForm.itteration_counter_label.Invoke(new Action(() =>
                            {
                                Program.mainForm.itteration_counter_label.Text = itterationCounter.ToString();
                            }));

                            try
                            {
                                // ProgressBar.Value throws outside Minimum..Maximum, so a failed
                                // update is logged and the search continues.
                                Program.mainForm.search_progressbar.Invoke(new Action(() =>
                                {
                                    Program.mainForm.search_progressbar.Value = (int)itterationCounter;
                                }));
                            }
                            catch (Exception e)
                            {
                                Logger.e(e.Message);
                            }
                            Thread.Sleep(FFConsts.THREAD_SLEEP);
                        }
                    }
                    try
                    {
                        Program.mainForm.search_progressbar.Invoke(new Action(() =>
                        {
                            Program.mainForm.search_progressbar.Value = (int)itterationCounter;
                        }));
                    }
                    catch (Exception e)
                    {
                        Logger.e(e.Message);
                    }

                    // Checked after each start in the for loop, so clearing DoWorkMainSetterGetter
                    // stops further holders from starting.
                    if (!DoWorkMainSetterGetter) {break; }
                }


                try
                {
                    Program.mainForm.search_progressbar.Invoke(new Action(() =>
                    {
                        // Filled to Maximum whether the search completed or was stopped.
                        Program.mainForm.search_progressbar.Value = Program.mainForm.search_progressbar.Maximum;
                    }));
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                }

                Program.mainForm.start_button.Invoke(new Action(() => { Program.mainForm.start_button.Image = Resources.start; }));
                // Marks the search as finished. A later read of DoWorkMainSetterGetter returns
                // false.
                DoWorkMainSetterGetter = false;
            })).Start();
        }

        /// <summary>
        /// Turns the (G, g) batch's holders into threads, starts every queued thread 50 ms apart
        /// and then busy-waits without sleeping until none is alive. The count starts at -1, so -1
        /// means zero alive. Both lists are cleared afterwards so the next batch starts fresh.
        /// </summary>
        private void thread_controller_large()
        {
            Logger.i("thread_controller_large");
            // The parameterless RunSearch queues no holders, so there this loop adds nothing and
            // the threads already in threadList are started.
            foreach (ThreadHolder holder in this.threadHolderList)
            {
                Thread holderThread = createThread(holder.skip_knwon_v_f, holder.known_v_list, holder.values, holder.range, holder.t_c, holder.g_big_start_thread, holder.g_small_start_thread);
                holderThread.Name = holder.threadName;
                this.threadList.Add(holderThread);
            }
            this.threadHolderList.Clear();
            // FFConsts.START_THREAD_SLEEP spaces out the starts. This also delays the first poll
            // until every thread has started.
            foreach (Thread thread in this.threadList)
            {
                thread.Start();
                Thread.Sleep(FFConsts.START_THREAD_SLEEP);
            }
            // The label shows only the first thread's name for the whole batch.
            current_search_value_change = threadList[0].Name;

            bool haveLivingThread = true;
            while (haveLivingThread)
            {
                Program.mainForm.itteration_counter_label.Invoke(new Action(() =>
                {
                    Program.mainForm.itteration_counter_label.Text = itterationCounter.ToString();
                }));
                int isalive_thread_counter = -1;
                foreach (Thread th in threadList)
                {
                    if (th.IsAlive) { isalive_thread_counter++; }
                }

                if (isalive_thread_counter == -1) { haveLivingThread = false; }

            }

            // Emptied so that the next batch and suspend/resume see only new threads.
            this.threadList.Clear();
            this.threadList = new List<Thread>();
        }

        /// <summary>
        /// Pauses only threads already in threadList that are alive. Holders not yet started,
        /// controller threads and add_found_firmware threads keep running. Errors from
        /// Thread.Suspend are logged per thread, and the loop goes on.
        /// </summary>
        public void suspend()
        {
            for (int i = 0; i < this.threadList.Count; i++)
            {
                try
                {
                    if (this.threadList[i].IsAlive)
                    {
                        this.threadList[i].Suspend();
                    }
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                }
            }
            IsPausedSetterGetter = true;
        }

        /// <summary>
        /// Resume on a thread that is not suspended throws. That error is logged, and the remaining
        /// threads are still resumed.
        /// </summary>
        public void resume()
        {
            for (int i = 0; i < threadList.Count; i++)
            {
                try
                {
                    if (threadList[i].IsAlive)
                    {
                        threadList[i].Resume();
                    }
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                }
            }
            IsPausedSetterGetter = false;
        }

        private FinderParallel getThis() { return this; }
        /// <summary>
        /// Handles a URL that returned 200 on a separate background thread, so the worker is not
        /// held by the metadata requests.
        /// </summary>
        private void add_found_firmware(string url, int g_big, int g_small, int v, int f)
        {

            new Thread(new ThreadStart(() =>
            {
                // Both changelog.xml and its sibling filelist.xml must pass FFXml's check.
                // Otherwise the hit is dropped without a row or a count.
                if (ffXml.XmlCheckCorrect(url) && ffXml.XmlCheckCorrect(url.Replace("changelog.xml", "filelist.xml")))
                {
                    // The name read from a package header wins. The changelog's model is used only
                    // when CheckModelFromZip returns null.
                    string defaultFirmware = CheckModelFromZip(ffXml.XmlGetPacakgesList(url.Replace("changelog.xml", "filelist.xml")));
                    List<string> returnList = new List<string>();
                    if (defaultFirmware == null)
                    {
                        defaultFirmware = ffXml.XmlGetModel(url);
                    }
                    long full_size = ffXml.XmlGetFullSizeAll(url);
                    string type = ffXml.XmlGetType(url, full_size);
                    string date = ffXml.GetLastModified(url);
                    // The directory URL with a trailing slash. filelist.xml and update.zip are
                    // built from it.
                    string url_for_mod = url.Replace("changelog.xml", "");
                    // Each variant is split on '-' below and its second part is used, so every
                    // entry needs at least one '-'.
                    List<string> vFList = ffXml.XmlGetFirmareVariants(url_for_mod + "filelist.xml");

                    string v_c = String.Empty;
                    // With no firmware name there is nothing to expand, and the check below
                    // drops the package.
                    for (int i = 0; defaultFirmware != null && i < vFList.Count; i++)
                    {
                        // An LX-plus-digit token means a generic name. The current name is
                        // recorded, and then every such token is replaced with the variant's part
                        // after the first '-', less a trailing capital letter. For example,
                        // variant "AB-L21C" drops the C and yields "L21", so "AB-LX1" becomes
                        // "AB-L21".
                        if (Match(defaultFirmware, "[L][X][0-9]").Success)
                        {
                            returnList.Add(Utils.FixAndroid8Model(defaultFirmware));

                            if (Match(vFList[i].Substring(vFList[i].Length - 1, 1), "[A-Z]").Success)
                            {
                                string temp = vFList[i].Remove(vFList[i].Length-1);
                                defaultFirmware = new Regex("[L][X][0-9]").Replace(defaultFirmware, temp.Split('-')[1]);
                            }
                            else
                            {
                                defaultFirmware = new Regex("[L][X][0-9]").Replace(defaultFirmware, vFList[i].Split('-')[1]);
                            }

                        }

                        // Runs after the LX step, with the same substitution for an LA-plus-digit
                        // token.
                        if (Match(defaultFirmware, "[L][A][0-9]").Success)
                        {
                            returnList.Add(Utils.FixAndroid8Model(defaultFirmware));

                            if (Match(vFList[i].Substring(vFList[i].Length - 1, 1), "[A-Z]").Success)
                            {
                                string temp = vFList[i].Remove(vFList[i].Length - 1);
                                defaultFirmware = new Regex("[L][A][0-9]").Replace(defaultFirmware, temp.Split('-')[1]);
                            }
                            else
                            {
                                defaultFirmware = new Regex("[L][A][0-9]").Replace(defaultFirmware, vFList[i].Split('-')[1]);
                            }
                        }
                        // Stops at the first variant contained whole in the name and remembers it
                        // as the one to substitute.
                        if (defaultFirmware.Contains(vFList[i]))
                        {
                            v_c = vFList[i];
                            break;
                        }
                    }

                    // Builds one name per variant by swapping the matched variant for each of them
                    // in turn.
                    if (v_c != String.Empty)
                    {
                        for (int i = 0; i < vFList.Count; i++)
                        {
                            returnList.Add(Utils.FixAndroid8Model(defaultFirmware.Replace(v_c, vFList[i])));
                        }
                        
                    }

                    // A null name, type or date drops the hit after all the requests above.
                    if (defaultFirmware != null && type != null && date != null && url_for_mod != null)
                    {
                        string model = "";
                        // The model column stays empty when no model-list entry matches.
                        foreach (string model_temp in modelsList)
                        {
                            if (defaultFirmware.ToUpper().Contains(model_temp.ToUpper()))
                            {
                                model = model_temp;
                                break;
                            }
                        }

                        // Several names are stored as one comma-joined string. Each element was
                        // already passed through FixAndroid8Model when it was added.
                        if (returnList.Count > 1)
                        {
                            defaultFirmware = String.Join(",", returnList);
                        }

                        Program.mainForm.found_firmware_counter_label.Invoke(new Action(() =>
                        {
                            Program.mainForm.found_firmware_counter_label.Text = (Int32.Parse(Program.mainForm.found_firmware_counter_label.Text) + 1).ToString();
                        }));

                        // A single name has not been through FixAndroid8Model yet, so it is fixed
                        // here.
                        if (!defaultFirmware.Contains(","))
                        {
                            defaultFirmware = Utils.FixAndroid8Model(defaultFirmware);
                        }

                        Program.mainForm.search_firmware_datagridview.Invoke(new Action(() =>
                        {
                            // Column order of the grid: model, date, firmware, type, size,
                            // changelog URL, filelist URL, update.zip URL, then G, g, v and f.
                            Program.mainForm.search_firmware_datagridview.Rows.Add(model, date, defaultFirmware, type, full_size, url, url_for_mod + "filelist.xml", url_for_mod + "update.zip", g_big, g_small, v, f);

                            if (Program.mainForm.search_firmware_autoscroll_checkbox.Checked)
                            {
                                try
                                {
                                    // Setting FirstDisplayedScrollingRowIndex can throw, for
                                    // example while the grid has no displayed rows, so the error
                                    // is logged.
                                    Program.mainForm.search_firmware_datagridview.FirstDisplayedScrollingRowIndex = Program.mainForm.search_firmware_datagridview.Rows.Count - 1;
                                }
                                catch (Exception e)
                                {
                                    Logger.e(e.Message);
                                }

                            }
                        }));
                        
                        // The changelog URL is the key, so a hit already in the database is not
                        // stored twice. The grid row and the send still happen.
                        if (!Program.mainForm.sqLite.SQLiteCheckDataExist(url))
                        {
                            Program.mainForm.sqLite.SQLiteInsertData(model, date, defaultFirmware, type, full_size, url,
                            url_for_mod + "filelist.xml", url_for_mod + "update.zip", g_big, g_small, v, f);
                        }



                        // Twelve semicolon-separated fields. Type and size come after the three
                        // URLs here, not before them as in the grid.
                        Utils.SendFirmware(
                                    String.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11}", model, date,
                                    defaultFirmware, url, url_for_mod + "filelist.xml", url_for_mod + "update.zip",
                                    type, full_size, g_big, g_small, v, f));


                        
                    }
                }
            }))
            { IsBackground = true }.Start();

        }

        /// <summary>
        /// Sends a HEAD request. 200 returns true and 404 returns false. Any other status or a
        /// failed request repeats the request only while repeatedRequests is true, up to 10
        /// attempts, and otherwise ends with false.
        /// </summary>
        private async Task<bool> check_url_allow(string url)
        {
            bool doWork = repeatedRequests;
            int attemptsCount = 10;

            do
            {
                try
                {

                    // A new client per attempt, with the timeout converted from seconds.
                    using (HttpClient client = new HttpClient())
                    {

                        client.Timeout = TimeSpan.FromMilliseconds(timeout * 1000);

                        using (var request = new HttpRequestMessage(HttpMethod.Head, url))
                        {
                            using (HttpResponseMessage response = await client.SendAsync(request))
                            {
                                if (response.StatusCode == HttpStatusCode.NotFound)
                                {
                                    doWork = false;
                                    return false;
                                }

                                if (response.StatusCode == HttpStatusCode.OK)
                                {
                                    doWork = false;
                                    return true;
                                }

                                Logger.i("Repeate request");
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                }
                // Every pass that ends with neither 200 nor 404 uses one attempt, whether it got
                // another status or an exception.
                attemptsCount--;
                if (attemptsCount <= 0)
                {
                    doWork = false;
                }
            }
            while (doWork);

            return false;
        }

        /// <summary>
        /// Reads the remote model list one line per entry until the end of the stream.
        /// </summary>
        private List<string> GetModelsList()
        {
            List<string> returnList = new List<string>();

            // Closing hands the connection back; left open, it blocks later requests to the host.
            // Without the community server the list is empty, and the model column stays empty.
            try
            {
                using (WebClient wc = Utils.GetWebClient())
                using (StreamReader fastStreamReader = new StreamReader(wc.OpenRead(new Uri("http://firmware-data.example/projects/hwff/models.list"))))
                {
                    while (!fastStreamReader.EndOfStream)
                    {
                        returnList.Add(fastStreamReader.ReadLine());
                    }
                }
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
            }

            return returnList;

        }

        /// <summary>
        /// Reads the first bytes of each package and returns the text between the name VERSION.mbn
        /// and the next "PK" ZIP signature, trimmed. That is the first entry's stored data when the
        /// entry leads the archive. It returns the first match, or null when none matches. Any
        /// failed request also returns null, because the catch sits outside the loop, so the
        /// remaining URLs are skipped.
        /// </summary>
        private string CheckModelFromZip(List<string> urls)
        {
            try
            {
                string defaultFirmware = string.Empty;

                foreach (string url in urls)
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);

                    // The byte range is inclusive, so it asks for 1001 bytes. A server that
                    // ignores Range sends the whole file, and ReadToEnd then reads all of it.
                    req.AddRange(0, 1000);
                    req.Timeout = timeout * 1000;

                    using (WebResponse wr = req.GetResponse())
                    {
                        using (StreamReader resp = new StreamReader(wr.GetResponseStream()))
                        {
                            string temp = resp.ReadToEnd();

                            if (temp.Contains("VERSION.mbn") && temp.Contains("PK"))
                            {
                                string[] words = temp.Split(new string[] { "VERSION.mbn" }, StringSplitOptions.None);

                                if (words.Length >= 1)
                                {
                                    words = words[1].Split(new string[] { "PK" }, StringSplitOptions.None);

                                    return words[0].Trim();
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.e(ex.Message ?? "");
            }

            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private int threads_counter_label_change
        {
            get { return Int32.Parse(Program.mainForm.threads_counter_label.Text); }
            set
            {
                Program.mainForm.threads_counter_label.Invoke(new Action(() =>
                {
                    Program.mainForm.threads_counter_label.Text = value.ToString();
                }));
            }
        }

        /// <summary>
        /// The getter parses the label. The setter adds its value to the shown number on the UI
        /// thread instead of replacing it.
        /// </summary>
        private int itterationCounterLabelGetterSetter
        {
            get { return Int32.Parse(Program.mainForm.itteration_counter_label.Text); }
            set
            {
                Program.mainForm.itteration_counter_label.Invoke(new Action(() =>
                {
                    Program.mainForm.itteration_counter_label.Text = (Int32.Parse(Program.mainForm.itteration_counter_label.Text) + value).ToString();
                }));
            }
        }

        private int search_progressbar_change
        {
            get { return Program.mainForm.search_progressbar.Value; }
            set
            {
                Program.mainForm.search_progressbar.Invoke(new Action(() =>
                {
                    Program.mainForm.search_progressbar.Value = value;
                }));
            }
        }
        /// <summary>
        /// The controller threads call this, so the setter marshals the text to the UI thread.
        /// </summary>
        private string current_search_value_change
        {
            get { return Program.mainForm.current_search_value_label.Text; }
            set
            {
                Program.mainForm.current_search_value_label.Invoke(new Action(() =>
                {
                    Program.mainForm.current_search_value_label.Text = value;
                }));
            }
        }

        public bool ThreadsStateSetterGetter
        {
            get { return this.threadsState; }
            set { this.threadsState = value; }
        }

        /// <summary>
        /// Writing false is how a caller stops the search. Workers end after their current v, and
        /// thread_controller starts no further holders.
        /// </summary>
        public bool DoWorkMainSetterGetter
        {
            get { return this.doWorkMain; }
            set { this.doWorkMain = value; }
        }

        public bool IsPausedSetterGetter
        {
            get { return this.isPaused; }
            set { this.isPaused = value; }
        }


        private bool disposed = false;

        /// <summary>
        /// Only drops references. It neither stops nor joins worker threads, and a second call does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                threadList.Clear();
                threadList = null;
                range = null;
                ffXml = null;
                modelsList.Clear();
                modelsList = null;

            }

            disposed = true;
        }

        /// <summary>
        /// Sum of the per-entry estimates from RunSearch(valuesList), used as the progress bar
        /// maximum after a cast to int.
        /// </summary>
        double maxItterations;
    }

}
