/*
 * Lists phone models in a dialog and queues search entries into the main form's checked list box.
 * When the form loads, a worker thread fetches a server maximum for v into maxV and then the known
 * folder paths into modelsList, and fills the list with the distinct first path segments. Typing
 * in the box selects the first model that starts with the text, and clicking a list item copies it
 * into the box. Both add buttons take a v and f window from ReadOverrideValues and post each entry
 * to the main form through Invoke. The loader writes maxV before modelsList, so the handlers' null
 * check on modelsList also means maxV is ready.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace FirmwareFinderRewrite
{
    // ReSharper disable once InconsistentNaming
    public class ChooseModelForm : Form
    {
        #region Exclude
        /// <summary>
        /// Holds the full folder paths from Utils.GetKnownFolders. It is written on a loader thread
        /// and read by the click handlers on the UI thread.
        /// </summary>
        private string[] modelsList;
        /// <summary>
        /// Holds the server maximum parsed by the loader. It is the centre of the default v window
        /// in ReadOverrideValues, where an out parameter of the same name shadows it.
        /// </summary>
        private int maxV;

        private IContainer components;
        private Panel top_panel;
        private PictureBox phone_image_picturebox;
        private ListBox models_listbox;
        private Button choose_model_ok_button;
        private TextBox find_model_textbox;
        private Button choose_model_add_all_button;
        public Button add_by_type_button;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private TextBox minimal_v_textbox;
        private Label label2;
        private Label label1;
        private TextBox maximal_v_textbox;
        private TextBox maximal_f_textbox;
        private TextBox minimal_f_textbox;
        private Label label3;
        private Label label4;

        /// <summary>
        /// Only builds the controls; the server is not contacted until the Load event fires.
        /// </summary>
        public ChooseModelForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, nests them in the top panel and the two group boxes, and wires the
        /// Load, Click and TextChanged handlers. Layout is suspended while properties are set and
        /// resumed at the end, so positions are computed once.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ChooseModelForm));
            top_panel = new Panel();
            phone_image_picturebox = new PictureBox();
            choose_model_add_all_button = new Button();
            models_listbox = new ListBox();
            choose_model_ok_button = new Button();
            find_model_textbox = new TextBox();
            add_by_type_button = new Button();
            groupBox1 = new GroupBox();
            groupBox2 = new GroupBox();
            maximal_f_textbox = new TextBox();
            minimal_f_textbox = new TextBox();
            label3 = new Label();
            label4 = new Label();
            maximal_v_textbox = new TextBox();
            minimal_v_textbox = new TextBox();
            label2 = new Label();
            label1 = new Label();
            top_panel.SuspendLayout();
            ((ISupportInitialize)phone_image_picturebox).BeginInit();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // top_panel
            top_panel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            top_panel.BackColor = Color.FromArgb(0, 192, 192);
            top_panel.Controls.Add(phone_image_picturebox);
            top_panel.Location = new Point(0, 0);
            top_panel.Name = "top_panel";
            top_panel.Size = new Size(372, 135);
            top_panel.TabIndex = 2;
            // phone_image_picturebox
            phone_image_picturebox.Image = (Image)resources.GetObject("phone_image_picturebox.Image");
            phone_image_picturebox.Location = new Point(3, 12);
            phone_image_picturebox.Name = "phone_image_picturebox";
            phone_image_picturebox.Size = new Size(123, 106);
            phone_image_picturebox.SizeMode = PictureBoxSizeMode.Zoom;
            phone_image_picturebox.TabIndex = 0;
            phone_image_picturebox.TabStop = false;
            // choose_model_add_all_button
            choose_model_add_all_button.Anchor = AnchorStyles.Bottom;
            choose_model_add_all_button.BackColor = Color.White;
            choose_model_add_all_button.Location = new Point(3, 550);
            choose_model_add_all_button.Name = "choose_model_add_all_button";
            choose_model_add_all_button.Size = new Size(363, 23);
            choose_model_add_all_button.TabIndex = 1;
            choose_model_add_all_button.Text = "Add all";
            choose_model_add_all_button.UseVisualStyleBackColor = false;
            choose_model_add_all_button.Click += choose_model_add_all_button_Click;
            // models_listbox
            models_listbox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            models_listbox.BorderStyle = BorderStyle.None;
            models_listbox.FormattingEnabled = true;
            models_listbox.Location = new Point(9, 45);
            models_listbox.Name = "models_listbox";
            models_listbox.Size = new Size(348, 195);
            models_listbox.TabIndex = 3;
            models_listbox.Click += models_listbox_Click;
            // choose_model_ok_button
            choose_model_ok_button.Anchor = AnchorStyles.Bottom;
            choose_model_ok_button.BackColor = Color.White;
            choose_model_ok_button.ImageKey = "(none)";
            choose_model_ok_button.Location = new Point(3, 578);
            choose_model_ok_button.Name = "choose_model_ok_button";
            choose_model_ok_button.Size = new Size(363, 23);
            choose_model_ok_button.TabIndex = 15;
            choose_model_ok_button.Text = "Ok";
            choose_model_ok_button.UseVisualStyleBackColor = false;
            choose_model_ok_button.Click += choose_model_ok_button_Click;
            // find_model_textbox
            find_model_textbox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            find_model_textbox.Location = new Point(9, 19);
            find_model_textbox.Name = "find_model_textbox";
            find_model_textbox.Size = new Size(348, 20);
            find_model_textbox.TabIndex = 17;
            find_model_textbox.TextChanged += find_model_textbox_TextChanged;
            // add_by_type_button
            add_by_type_button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            add_by_type_button.Location = new Point(6, 252);
            add_by_type_button.Name = "add_by_type_button";
            add_by_type_button.Size = new Size(350, 28);
            add_by_type_button.TabIndex = 18;
            add_by_type_button.Text = "Add suitable models";
            add_by_type_button.UseVisualStyleBackColor = true;
            add_by_type_button.Click += add_by_type_button_Click;
            // groupBox1
            groupBox1.Controls.Add(find_model_textbox);
            groupBox1.Controls.Add(add_by_type_button);
            groupBox1.Controls.Add(models_listbox);
            groupBox1.Location = new Point(3, 141);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(363, 286);
            groupBox1.TabIndex = 19;
            groupBox1.TabStop = false;
            groupBox1.Text = "Choose model";
            // groupBox2
            groupBox2.Controls.Add(maximal_f_textbox);
            groupBox2.Controls.Add(minimal_f_textbox);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(maximal_v_textbox);
            groupBox2.Controls.Add(minimal_v_textbox);
            groupBox2.Controls.Add(label2);
            groupBox2.Controls.Add(label1);
            groupBox2.Location = new Point(3, 433);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(363, 111);
            groupBox2.TabIndex = 20;
            groupBox2.TabStop = false;
            groupBox2.Text = "Override values";
            // maximal_f_textbox
            maximal_f_textbox.Location = new Point(186, 85);
            maximal_f_textbox.Name = "maximal_f_textbox";
            maximal_f_textbox.Size = new Size(170, 20);
            maximal_f_textbox.TabIndex = 9;
            // minimal_f_textbox
            minimal_f_textbox.Location = new Point(10, 85);
            minimal_f_textbox.Name = "minimal_f_textbox";
            minimal_f_textbox.Size = new Size(170, 20);
            minimal_f_textbox.TabIndex = 8;
            minimal_f_textbox.TextChanged += minimal_f_textbox_TextChanged;
            // label3
            label3.AutoSize = true;
            label3.Location = new Point(183, 69);
            label3.Name = "label3";
            label3.Size = new Size(51, 13);
            label3.TabIndex = 7;
            label3.Text = "Maximal f";
            // label4
            label4.AutoSize = true;
            label4.Location = new Point(7, 69);
            label4.Name = "label4";
            label4.Size = new Size(48, 13);
            label4.TabIndex = 6;
            label4.Text = "Minimal f";
            // maximal_v_textbox
            maximal_v_textbox.Location = new Point(185, 32);
            maximal_v_textbox.Name = "maximal_v_textbox";
            maximal_v_textbox.Size = new Size(170, 20);
            maximal_v_textbox.TabIndex = 5;
            // minimal_v_textbox
            minimal_v_textbox.Location = new Point(9, 32);
            minimal_v_textbox.Name = "minimal_v_textbox";
            minimal_v_textbox.Size = new Size(170, 20);
            minimal_v_textbox.TabIndex = 4;
            // label2
            label2.AutoSize = true;
            label2.Location = new Point(182, 16);
            label2.Name = "label2";
            label2.Size = new Size(54, 13);
            label2.TabIndex = 3;
            label2.Text = "Maximal v";
            // label1
            label1.AutoSize = true;
            label1.Location = new Point(6, 16);
            label1.Name = "label1";
            label1.Size = new Size(51, 13);
            label1.TabIndex = 2;
            label1.Text = "Minimal v";
            // ChooseModelForm
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            ClientSize = new Size(371, 604);
            Controls.Add(groupBox2);
            Controls.Add(choose_model_add_all_button);
            Controls.Add(groupBox1);
            Controls.Add(choose_model_ok_button);
            Controls.Add(top_panel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "ChooseModelForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Choose Model";
            Load += ChooseModelForm_Load;
            top_panel.ResumeLayout(false);
            ((ISupportInitialize)phone_image_picturebox).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }

        #endregion Exclude

        #region Form Events

        /// <summary>
        /// Starts the list-filling loader, which returns at once, so the form appears before any
        /// model names arrive.
        /// </summary>
        private void ChooseModelForm_Load(object sender, EventArgs e)
        {
            LoadModels();
        }

        #endregion

        #region Main

        /// <summary>
        /// Appends to the existing items without clearing them, so each further call adds the names
        /// again.
        /// </summary>
        public void LoadModels()
        {
            // IsBackground lets the process exit while a request is still pending.
            var loadModelsThread = new Thread(() =>
            {
                // Runs on a worker thread, so a reply that is not an int, or a null from GetVMax or
                // GetKnownFolders, ends the thread here and leaves the list empty.
                if (!int.TryParse(GetVMax(), out maxV))
                    return;
                modelsList = Utils.GetKnownFolders();
                if (modelsList == null)
                    return;
                var models = new System.Collections.Generic.List<string>();
                foreach (var folder in modelsList)
                {
                    // Skips empty folder strings before splitting them.
                    if (folder != "")
                    {
                        // Each known folder is expected as "model/…" segments; only the first
                        // segment names the model shown in the list.
                        models.Add(folder.Split('/')[0]);
                    }
                }

                // Several folders share one model name, so duplicates are dropped before adding,
                // keeping one list entry per model.
                foreach (var model in models.Distinct())
                {
                    // Items are added one Invoke per model because list boxes may only be touched
                    // on the UI thread.
                    models_listbox.Invoke(new Action(() =>
                    {
                        // A name can still be empty here: a folder such as "/x/y" splits into "",
                        // "x" and "y", and so gives an empty first segment.
                        if (model != "")
                            models_listbox.Items.Add(model);
                    }));
                }
            })
            { IsBackground = true };
            loadModelsThread.Start();
        }

        /// <summary>
        /// Queues entries for one model without touching the model list. It needs the same server
        /// maximum as the list loader, because ReadOverrideValues builds its default window from
        /// maxV.
        /// </summary>
        public void LoadModels(string modelForLoad)
        {
            var loadModelsThread = new Thread(() =>
            {
                if (!int.TryParse(GetVMax(), out maxV))
                    return;
                modelsList = Utils.GetKnownFolders();
                if (modelsList == null)
                    return;
                // Passes the full folder paths, not model names, because each queued entry needs
                // the second and third path segments.
                SendModelToManager(modelForLoad, modelsList);
            })
            { IsBackground = true };
            loadModelsThread.Start();
        }

        /// <summary>
        /// Queues one entry per folder path that contains the model text in all upper or all lower
        /// case. For "abc" with defaults, the folder "ABC-L29/C432/x" gives
        /// "ABC-L29|C432-C432|x-x|15000-21500|1-4" when maxV is 20000. Mixed-case folder text
        /// matches neither form.
        /// </summary>
        private void SendModelToManager(string modelForLoad, string[] modelsArray)
        {
            // The boxes are read here, on the caller's thread, before the worker starts.
            int minV, maxV, minF, maxF;
            if (!ReadOverrideValues(out minV, out maxV, out minF, out maxF))
                return;
            var thread = new Thread(() =>
            {
                // With a null or empty model nothing is queued and the button text is left
                // unchanged.
                if (modelForLoad != null && modelForLoad != "")
                {
                    // Contains matches the text anywhere in the path, not only in the first
                    // segment.
                    foreach (var m in modelsArray)
                        if (m.Contains(modelForLoad.ToUpper()) || m.Contains(modelForLoad.ToLower()))
                        {
                            // Folder entries here need at least three '/' segments, since words[1]
                            // and words[2] are both used below.
                            var words = m.Split('/');
                            // Each matching folder gets its own Invoke. The duplicate check runs
                            // on the UI thread, so it also sees entries that earlier Invokes have
                            // just added.
                            Program.mainForm.manage_search_checkedlistbox.Invoke(new Action(() =>
                            {
                                var queued = false;
                                foreach (var item in Program.mainForm.manage_search_checkedlistbox.Items)
                                {
                                    // Skips a folder whose second segment already appears in a
                                    // queued entry, so pressing the button twice adds no
                                    // duplicates.
                                    if (item.ToString().Contains(words[1] + "-" + words[1]))
                                        queued = true;
                                }
                                // The first field here is the model segment, while AddFindQuery
                                // puts a running number in that place.
                                if (!queued)
                                    Program.mainForm.manage_search_checkedlistbox.Items.Add(
                                        $"{words[0]}|{words[1]}-{words[1]}|{words[2]}-{words[2]}|{minV}-{maxV}|{minF}-{maxF}");
                            }));
                        }
                    // The main form's button shows the requested model even when no folder
                    // matched.
                    Program.mainForm.choose_model_button.Invoke(new Action(() =>
                    {
                        Program.mainForm.choose_model_button.Text = modelForLoad;
                    }));
                }
            })
            { IsBackground = true };
            thread.Start();
        }

        /// <summary>
        /// Default v window is 5000 below to 1500 above the server maximum; with a maximum of
        /// 20000 that gives 15000-21500, and f runs from 1 to 4. Non-empty boxes override either
        /// end. A non-numeric value makes int.Parse throw, which is logged, and false means
        /// nothing is queued.
        /// </summary>
        private bool ReadOverrideValues(out int minV, out int maxV, out int minF, out int maxF)
        {
            // Both defaults are offsets from the field this.maxV, not from the out parameter.
            minV = this.maxV - FFConsts.FF_MIN_V_VALUE_PERIOD;
            maxV = this.maxV + FFConsts.FF_MAX_V_VALUE_PERIOD;
            minF = 1;
            maxF = 4;
            try
            {
                // An empty box keeps its default. No check is made that a minimum is below its
                // maximum.
                if (!minimal_v_textbox.Text.Equals(""))
                    minV = int.Parse(minimal_v_textbox.Text);
                if (!maximal_v_textbox.Text.Equals(""))
                    maxV = int.Parse(maximal_v_textbox.Text);
                if (!minimal_f_textbox.Text.Equals(""))
                    minF = int.Parse(minimal_f_textbox.Text);
                if (!maximal_f_textbox.Text.Equals(""))
                    maxF = int.Parse(maximal_f_textbox.Text);
                // Reached only when every non-empty box has parsed.
                return true;
            }
            catch (Exception e)
            {
                // Some out values may already hold overrides at this point, but returning false
                // tells callers to use none of them.
                Logger.e(e.Message);
                return false;
            }
        }

        /// <summary>
        /// ListBox.FindString ignores case, so "abc" selects an item "ABC…". Empty text leaves the
        /// current selection as it is.
        /// </summary>
        private void FindModelFromListBox(string model)
        {
            if (model != string.Empty)
            {
                // FindString matches by prefix and returns -1 when nothing matches, so selection
                // only moves on a hit.
                var index = models_listbox.FindString(model);
                if (index != -1)
                    models_listbox.SetSelected(index, true);
            }
        }

        /// <summary>
        /// Returns the raw reply body, not a number; callers parse it with int.TryParse.
        /// </summary>
        private string GetVMax()
        {
            WebClient wc = null;
            try
            {
                wc = Utils.GetWebClient();
                // This first address is tried before the fallback in the catch block.
                return wc.DownloadString("http://firmware-data.example:8080?get_max_v_value");
            }
            catch
            {
                // On any failure of the first address the second address is tried with the same
                // client; if creating the client failed, wc is null and the retry throws into the
                // inner catch.
                try
                {
                    return wc.DownloadString("http://firmware-data.example/info/ff_get_data.php?get_max_v_value=1");
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                    // Callers pass this to int.TryParse, so null here ends their loading.
                    return null;
                }
            }
        }

        #endregion Main
        #region UI EVENTS

        private void choose_model_cancel_button_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Only closes the form. Entries are queued as soon as an add button is pressed, so Ok
        /// commits nothing further.
        /// </summary>
        private void choose_model_ok_button_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs on every keystroke, moving the selection as the text grows.
        /// </summary>
        private void find_model_textbox_TextChanged(object sender, EventArgs e)
        {
            FindModelFromListBox(find_model_textbox.Text);
        }

        private void choose_model_add_all_button_Click(object sender, EventArgs e)
        {
            // The default window needs the server maximum, which the loader stores before the
            // folders.
            if (modelsList == null)
                return;
            // The window is read once, before the thread starts, so later edits to the boxes do
            // not affect that run.
            int minV, maxV, minF, maxF;
            if (!ReadOverrideValues(out minV, out maxV, out minF, out maxF))
                return;
            // The server is asked on a worker thread, so the form does not block; the reply is a
            // ';'-separated list of "a/b" pairs. A failed request is logged and adds nothing.
            new Thread(() =>
            {
                try
                {
                    // For a reply "A/B;C/D;" the split gives "A/B", "C/D" and a trailing "". The
                    // "" is skipped by the first test before arr[1] is read. From "A/B/C", only A
                    // and B are used.
                    var products = Utils.GetWebClient().DownloadString(
                        "http://firmware-data.example/info/ff_get_data.php?get_global_search=1").Split(';').ToList();
                    foreach (var product in products)
                    {
                        var arr = product.Split('/');
                        // arr[1] is read before the inner try, so a non-empty entry without '/'
                        // ends the loop in the outer catch instead of being logged alone.
                        if (!product.Equals("") && !arr[0].Equals("") && !arr[1].Equals(""))
                            try
                        {
                            // The current item count is used as the entry's leading index, so each
                            // added entry gets the next position number.
                            AddFindQuery(Program.mainForm.manage_search_checkedlistbox.Items.Count,arr[0], arr[1], minV, maxV, minF,
                                maxF);
                        }
                        catch (Exception ex)
                        {
                            Logger.e(ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.e(ex.Message);
                }
            })
            { IsBackground = true }.Start();
        }

        /// <summary>
        /// Uses the text in the box rather than the list selection; clicking an item copies it
        /// there first.
        /// </summary>
        private void add_by_type_button_Click(object sender, EventArgs e)
        {
            var currentModel = find_model_textbox.Text;
            // modelsList is null until the loader has finished, and stays so if it failed.
            if (currentModel != null && currentModel != "" && modelsList != null)
                SendModelToManager(currentModel, modelsList);
        }

        #endregion UI EVENTS
        #region DB WORK


        /// <summary>
        /// Invoke blocks until the item is added, so the next Items.Count read sees it. With three
        /// existing items, a run numbers its entries 3, 4 and 5. Each of gBig and gSmall is written
        /// as a range from itself to itself, for example "A-A".
        /// </summary>
        private void AddFindQuery(int index, string gBig, string gSmall, int vStart, int vEnd, int fStart, int fEnd)
        {
            Program.mainForm.manage_search_checkedlistbox.Invoke(new Action(() =>
            {
                Program.mainForm.manage_search_checkedlistbox.Items.Add(
                    $"{index}|{gBig}-{gBig}|{gSmall}-{gSmall}|{vStart}-{vEnd}|{fStart}-{fEnd}");
            }));
        }

        #endregion DB WORK

        private void minimal_f_textbox_TextChanged(object sender, EventArgs e)
        {
        }

        private void models_listbox_Click(object sender, EventArgs e)
        {
            // SelectedItem is null when the click lands off any item, and then nothing changes.
            if (((ListBox)sender).SelectedItem != null)
                find_model_textbox.Text = ((ListBox)sender).SelectedItem.ToString();
        }
    }
}
