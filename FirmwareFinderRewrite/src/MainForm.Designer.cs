namespace FirmwareFinderRewrite
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.start_button = new System.Windows.Forms.Button();
            this.pause_button = new System.Windows.Forms.Button();
            this.choose_model_button = new System.Windows.Forms.Button();
            this.settings_button = new System.Windows.Forms.Button();
            this.download_manager_button = new System.Windows.Forms.Button();
            this.manage_search_checkedlistbox = new System.Windows.Forms.CheckedListBox();
            this.threads_description_label = new System.Windows.Forms.Label();
            this.threads_counter_label = new System.Windows.Forms.Label();
            this.itteration_description_label = new System.Windows.Forms.Label();
            this.itteration_counter_label = new System.Windows.Forms.Label();
            this.found_firmware_description_label = new System.Windows.Forms.Label();
            this.found_firmware_counter_label = new System.Windows.Forms.Label();
            this.current_search_value_label = new System.Windows.Forms.Label();
            this.search_progressbar = new System.Windows.Forms.ProgressBar();
            this.search_firmware_autoscroll_checkbox = new System.Windows.Forms.CheckBox();
            this.main_tabcontrol = new System.Windows.Forms.TabControl();
            this.search_tabpage = new System.Windows.Forms.TabPage();
            this.found_tabpage = new System.Windows.Forms.TabPage();
            this.search_firmware_datagridview = new System.Windows.Forms.DataGridView();
            this.found_firmware_datagridview = new System.Windows.Forms.DataGridView();
            this.main_tabcontrol.SuspendLayout();
            this.search_tabpage.SuspendLayout();
            this.found_tabpage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.search_firmware_datagridview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.found_firmware_datagridview)).BeginInit();
            this.SuspendLayout();
            // 
            // start_button
            // 
            this.start_button.Image = global::FirmwareFinderRewrite.Properties.Resources.start;
            this.start_button.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.start_button.Location = new System.Drawing.Point(12, 12);
            this.start_button.Size = new System.Drawing.Size(100, 40);
            this.start_button.Text = "Start / Stop";
            this.start_button.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.start_button.UseVisualStyleBackColor = true;
            this.start_button.Name = "start_button";
            this.start_button.TabIndex = 0;
            this.start_button.Click += new System.EventHandler(this.start_button_Click);
            // 
            // pause_button
            // 
            this.pause_button.Location = new System.Drawing.Point(118, 12);
            this.pause_button.Size = new System.Drawing.Size(100, 40);
            this.pause_button.Text = "Pause / Resume";
            this.pause_button.UseVisualStyleBackColor = true;
            this.pause_button.Name = "pause_button";
            this.pause_button.TabIndex = 1;
            this.pause_button.Click += new System.EventHandler(this.pause_button_Click);
            // 
            // choose_model_button
            // 
            this.choose_model_button.Location = new System.Drawing.Point(224, 12);
            this.choose_model_button.Size = new System.Drawing.Size(150, 40);
            this.choose_model_button.Text = "Choose model";
            this.choose_model_button.UseVisualStyleBackColor = true;
            this.choose_model_button.Name = "choose_model_button";
            this.choose_model_button.TabIndex = 2;
            this.choose_model_button.Click += new System.EventHandler(this.choose_model_button_Click);
            // 
            // settings_button
            // 
            this.settings_button.Location = new System.Drawing.Point(380, 12);
            this.settings_button.Size = new System.Drawing.Size(100, 40);
            this.settings_button.Text = "Settings";
            this.settings_button.UseVisualStyleBackColor = true;
            this.settings_button.Name = "settings_button";
            this.settings_button.TabIndex = 3;
            this.settings_button.Click += new System.EventHandler(this.settings_button_Click);
            // 
            // download_manager_button
            // 
            this.download_manager_button.Location = new System.Drawing.Point(486, 12);
            this.download_manager_button.Size = new System.Drawing.Size(130, 40);
            this.download_manager_button.Text = "Download manager";
            this.download_manager_button.UseVisualStyleBackColor = true;
            this.download_manager_button.Name = "download_manager_button";
            this.download_manager_button.TabIndex = 4;
            this.download_manager_button.Click += new System.EventHandler(this.download_manager_button_Click);
            // 
            // manage_search_checkedlistbox
            // 
            this.manage_search_checkedlistbox.CheckOnClick = true;
            this.manage_search_checkedlistbox.FormattingEnabled = true;
            this.manage_search_checkedlistbox.Location = new System.Drawing.Point(12, 60);
            this.manage_search_checkedlistbox.Size = new System.Drawing.Size(400, 184);
            this.manage_search_checkedlistbox.Name = "manage_search_checkedlistbox";
            this.manage_search_checkedlistbox.TabIndex = 5;
            // 
            // threads_description_label
            // 
            this.threads_description_label.AutoSize = true;
            this.threads_description_label.Location = new System.Drawing.Point(430, 64);
            this.threads_description_label.Text = "Threads:";
            this.threads_description_label.Name = "threads_description_label";
            this.threads_description_label.TabIndex = 6;
            // 
            // threads_counter_label
            // 
            this.threads_counter_label.AutoSize = true;
            this.threads_counter_label.Location = new System.Drawing.Point(530, 64);
            this.threads_counter_label.Text = "0";
            this.threads_counter_label.Name = "threads_counter_label";
            this.threads_counter_label.TabIndex = 7;
            // 
            // itteration_description_label
            // 
            this.itteration_description_label.AutoSize = true;
            this.itteration_description_label.Location = new System.Drawing.Point(430, 88);
            this.itteration_description_label.Text = "Itterations:";
            this.itteration_description_label.Name = "itteration_description_label";
            this.itteration_description_label.TabIndex = 8;
            // 
            // itteration_counter_label
            // 
            this.itteration_counter_label.AutoSize = true;
            this.itteration_counter_label.Location = new System.Drawing.Point(530, 88);
            this.itteration_counter_label.Text = "0";
            this.itteration_counter_label.Name = "itteration_counter_label";
            this.itteration_counter_label.TabIndex = 9;
            // 
            // found_firmware_description_label
            // 
            this.found_firmware_description_label.AutoSize = true;
            this.found_firmware_description_label.Location = new System.Drawing.Point(430, 112);
            this.found_firmware_description_label.Text = "Found firmware:";
            this.found_firmware_description_label.Name = "found_firmware_description_label";
            this.found_firmware_description_label.TabIndex = 10;
            // 
            // found_firmware_counter_label
            // 
            this.found_firmware_counter_label.AutoSize = true;
            this.found_firmware_counter_label.Location = new System.Drawing.Point(530, 112);
            this.found_firmware_counter_label.Text = "0";
            this.found_firmware_counter_label.Name = "found_firmware_counter_label";
            this.found_firmware_counter_label.TabIndex = 11;
            // 
            // current_search_value_label
            // 
            this.current_search_value_label.AutoSize = true;
            this.current_search_value_label.Location = new System.Drawing.Point(430, 136);
            this.current_search_value_label.Text = "";
            this.current_search_value_label.Name = "current_search_value_label";
            this.current_search_value_label.TabIndex = 12;
            // 
            // search_progressbar
            // 
            this.search_progressbar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.search_progressbar.Location = new System.Drawing.Point(430, 160);
            this.search_progressbar.Size = new System.Drawing.Size(542, 23);
            this.search_progressbar.Name = "search_progressbar";
            this.search_progressbar.TabIndex = 13;
            // 
            // search_firmware_autoscroll_checkbox
            // 
            this.search_firmware_autoscroll_checkbox.AutoSize = true;
            this.search_firmware_autoscroll_checkbox.Checked = true;
            this.search_firmware_autoscroll_checkbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.search_firmware_autoscroll_checkbox.Location = new System.Drawing.Point(430, 192);
            this.search_firmware_autoscroll_checkbox.Text = "Autoscroll";
            this.search_firmware_autoscroll_checkbox.UseVisualStyleBackColor = true;
            this.search_firmware_autoscroll_checkbox.Name = "search_firmware_autoscroll_checkbox";
            this.search_firmware_autoscroll_checkbox.TabIndex = 14;
            // 
            // main_tabcontrol
            // 
            this.main_tabcontrol.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.main_tabcontrol.Controls.Add(this.search_tabpage);
            this.main_tabcontrol.Controls.Add(this.found_tabpage);
            this.main_tabcontrol.Location = new System.Drawing.Point(12, 252);
            this.main_tabcontrol.SelectedIndex = 0;
            this.main_tabcontrol.Size = new System.Drawing.Size(960, 386);
            this.main_tabcontrol.Name = "main_tabcontrol";
            this.main_tabcontrol.TabIndex = 15;
            this.main_tabcontrol.SelectedIndexChanged += new System.EventHandler(this.main_tabcontrol_SelectedIndexChanged);
            // 
            // search_tabpage
            // 
            this.search_tabpage.Controls.Add(this.search_firmware_datagridview);
            this.search_tabpage.Text = "Search";
            this.search_tabpage.UseVisualStyleBackColor = true;
            this.search_tabpage.Name = "search_tabpage";
            this.search_tabpage.TabIndex = 16;
            // 
            // found_tabpage
            // 
            this.found_tabpage.Controls.Add(this.found_firmware_datagridview);
            this.found_tabpage.Text = "Found";
            this.found_tabpage.UseVisualStyleBackColor = true;
            this.found_tabpage.Name = "found_tabpage";
            this.found_tabpage.TabIndex = 17;
            // 
            // search_firmware_datagridview
            // 
            this.search_firmware_datagridview.AllowUserToAddRows = false;
            this.search_firmware_datagridview.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.search_firmware_datagridview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.search_firmware_datagridview.ReadOnly = true;
            this.search_firmware_datagridview.Name = "search_firmware_datagridview";
            this.search_firmware_datagridview.TabIndex = 18;
            // 
            // found_firmware_datagridview
            // 
            this.found_firmware_datagridview.AllowUserToAddRows = false;
            this.found_firmware_datagridview.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.found_firmware_datagridview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.found_firmware_datagridview.ReadOnly = true;
            this.found_firmware_datagridview.Name = "found_firmware_datagridview";
            this.found_firmware_datagridview.TabIndex = 19;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 650);
            this.Controls.Add(this.start_button);
            this.Controls.Add(this.pause_button);
            this.Controls.Add(this.choose_model_button);
            this.Controls.Add(this.settings_button);
            this.Controls.Add(this.download_manager_button);
            this.Controls.Add(this.manage_search_checkedlistbox);
            this.Controls.Add(this.threads_description_label);
            this.Controls.Add(this.threads_counter_label);
            this.Controls.Add(this.itteration_description_label);
            this.Controls.Add(this.itteration_counter_label);
            this.Controls.Add(this.found_firmware_description_label);
            this.Controls.Add(this.found_firmware_counter_label);
            this.Controls.Add(this.current_search_value_label);
            this.Controls.Add(this.search_progressbar);
            this.Controls.Add(this.search_firmware_autoscroll_checkbox);
            this.Controls.Add(this.main_tabcontrol);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Firmware Finder";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.main_tabcontrol.ResumeLayout(false);
            this.search_tabpage.ResumeLayout(false);
            this.found_tabpage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.search_firmware_datagridview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.found_firmware_datagridview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.Button start_button;
        private System.Windows.Forms.Button pause_button;
        public System.Windows.Forms.Button choose_model_button;
        private System.Windows.Forms.Button settings_button;
        private System.Windows.Forms.Button download_manager_button;
        public System.Windows.Forms.CheckedListBox manage_search_checkedlistbox;
        private System.Windows.Forms.Label threads_description_label;
        public System.Windows.Forms.Label threads_counter_label;
        private System.Windows.Forms.Label itteration_description_label;
        public System.Windows.Forms.Label itteration_counter_label;
        private System.Windows.Forms.Label found_firmware_description_label;
        public System.Windows.Forms.Label found_firmware_counter_label;
        public System.Windows.Forms.Label current_search_value_label;
        public System.Windows.Forms.ProgressBar search_progressbar;
        public System.Windows.Forms.CheckBox search_firmware_autoscroll_checkbox;
        private System.Windows.Forms.TabControl main_tabcontrol;
        private System.Windows.Forms.TabPage search_tabpage;
        private System.Windows.Forms.TabPage found_tabpage;
        public System.Windows.Forms.DataGridView search_firmware_datagridview;
        public System.Windows.Forms.DataGridView found_firmware_datagridview;
    }
}
