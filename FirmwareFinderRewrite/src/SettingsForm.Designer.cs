namespace FirmwareFinderRewrite
{
    partial class SettingsForm
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Метод поддержки конструктора — не изменяйте
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.settings_image_picturebox = new System.Windows.Forms.PictureBox();
            this.top_panel = new System.Windows.Forms.Panel();
            this.threads_groupbox = new System.Windows.Forms.GroupBox();
            this.threads_combobox = new System.Windows.Forms.ComboBox();
            this.threads_description_label = new System.Windows.Forms.Label();
            this.settings_flowlayoutpanel = new System.Windows.Forms.FlowLayoutPanel();
            this.default_model_groupbox = new System.Windows.Forms.GroupBox();
            this.standart_model_description_label = new System.Windows.Forms.Label();
            this.models_combobox = new System.Windows.Forms.ComboBox();
            this.proxy_server_groupbox = new System.Windows.Forms.GroupBox();
            this.proxy_server_port_description = new System.Windows.Forms.Label();
            this.proxy_port_textbox = new System.Windows.Forms.TextBox();
            this.skip_founded_groupbox = new System.Windows.Forms.GroupBox();
            this.skip_founded_description_label = new System.Windows.Forms.Label();
            this.skip_founded_checkbox = new System.Windows.Forms.CheckBox();
            this.global_find_groupbox = new System.Windows.Forms.GroupBox();
            this.global_find_description_label = new System.Windows.Forms.Label();
            this.global_find_checkbox = new System.Windows.Forms.CheckBox();
            this.search_known_g_groupbox = new System.Windows.Forms.GroupBox();
            this.search_known_description_label = new System.Windows.Forms.Label();
            this.search_known_g_checkbox = new System.Windows.Forms.CheckBox();
            this.repeated_requests_groupbox = new System.Windows.Forms.GroupBox();
            this.repeated_requests_description_label = new System.Windows.Forms.Label();
            this.timeout_textbox = new System.Windows.Forms.TextBox();
            this.repeated_requests_checkbox = new System.Windows.Forms.CheckBox();
            this.error_logging_groupbox = new System.Windows.Forms.GroupBox();
            this.error_logging_description_label = new System.Windows.Forms.Label();
            this.error_logging_checkbox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.settings_image_picturebox)).BeginInit();
            this.top_panel.SuspendLayout();
            this.threads_groupbox.SuspendLayout();
            this.settings_flowlayoutpanel.SuspendLayout();
            this.default_model_groupbox.SuspendLayout();
            this.proxy_server_groupbox.SuspendLayout();
            this.skip_founded_groupbox.SuspendLayout();
            this.global_find_groupbox.SuspendLayout();
            this.search_known_g_groupbox.SuspendLayout();
            this.repeated_requests_groupbox.SuspendLayout();
            this.error_logging_groupbox.SuspendLayout();
            this.SuspendLayout();
            // 
            // settings_image_picturebox
            // 
            this.settings_image_picturebox.Image = ((System.Drawing.Image)(resources.GetObject("settings_image_picturebox.Image")));
            this.settings_image_picturebox.Location = new System.Drawing.Point(3, 3);
            this.settings_image_picturebox.Name = "settings_image_picturebox";
            this.settings_image_picturebox.Size = new System.Drawing.Size(130, 127);
            this.settings_image_picturebox.TabIndex = 0;
            this.settings_image_picturebox.TabStop = false;
            // 
            // top_panel
            // 
            this.top_panel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.top_panel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.top_panel.Controls.Add(this.settings_image_picturebox);
            this.top_panel.Location = new System.Drawing.Point(-2, -3);
            this.top_panel.Name = "top_panel";
            this.top_panel.Size = new System.Drawing.Size(598, 135);
            this.top_panel.TabIndex = 1;
            // 
            // threads_groupbox
            // 
            this.threads_groupbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.threads_groupbox.Controls.Add(this.threads_combobox);
            this.threads_groupbox.Controls.Add(this.threads_description_label);
            this.threads_groupbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.threads_groupbox.Location = new System.Drawing.Point(3, 86);
            this.threads_groupbox.Name = "threads_groupbox";
            this.threads_groupbox.Size = new System.Drawing.Size(550, 74);
            this.threads_groupbox.TabIndex = 2;
            this.threads_groupbox.TabStop = false;
            this.threads_groupbox.Text = "Threads";
            // 
            // threads_combobox
            // 
            this.threads_combobox.FormattingEnabled = true;
            this.threads_combobox.Items.AddRange(new object[] {
            "1",
            "16",
            "32",
            "64",
            "128",
            "256",
            "512",
            "1024"});
            this.threads_combobox.Location = new System.Drawing.Point(8, 25);
            this.threads_combobox.Name = "threads_combobox";
            this.threads_combobox.Size = new System.Drawing.Size(133, 28);
            this.threads_combobox.TabIndex = 1;
            // 
            // threads_description_label
            // 
            this.threads_description_label.AutoSize = true;
            this.threads_description_label.Location = new System.Drawing.Point(165, 33);
            this.threads_description_label.Name = "threads_description_label";
            this.threads_description_label.Size = new System.Drawing.Size(310, 20);
            this.threads_description_label.TabIndex = 0;
            this.threads_description_label.Text = "Select the number of threads used to scan";
            // 
            // settings_flowlayoutpanel
            // 
            this.settings_flowlayoutpanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.settings_flowlayoutpanel.AutoScroll = true;
            this.settings_flowlayoutpanel.Controls.Add(this.default_model_groupbox);
            this.settings_flowlayoutpanel.Controls.Add(this.threads_groupbox);
            this.settings_flowlayoutpanel.Controls.Add(this.proxy_server_groupbox);
            this.settings_flowlayoutpanel.Controls.Add(this.skip_founded_groupbox);
            this.settings_flowlayoutpanel.Controls.Add(this.global_find_groupbox);
            this.settings_flowlayoutpanel.Controls.Add(this.search_known_g_groupbox);
            this.settings_flowlayoutpanel.Controls.Add(this.repeated_requests_groupbox);
            this.settings_flowlayoutpanel.Controls.Add(this.error_logging_groupbox);
            this.settings_flowlayoutpanel.Location = new System.Drawing.Point(12, 138);
            this.settings_flowlayoutpanel.Name = "settings_flowlayoutpanel";
            this.settings_flowlayoutpanel.Size = new System.Drawing.Size(584, 560);
            this.settings_flowlayoutpanel.TabIndex = 3;
            // 
            // default_model_groupbox
            // 
            this.default_model_groupbox.Controls.Add(this.standart_model_description_label);
            this.default_model_groupbox.Controls.Add(this.models_combobox);
            this.default_model_groupbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.default_model_groupbox.Location = new System.Drawing.Point(3, 3);
            this.default_model_groupbox.Name = "default_model_groupbox";
            this.default_model_groupbox.Size = new System.Drawing.Size(550, 77);
            this.default_model_groupbox.TabIndex = 7;
            this.default_model_groupbox.TabStop = false;
            this.default_model_groupbox.Text = "Default model";
            // 
            // standart_model_description_label
            // 
            this.standart_model_description_label.AutoSize = true;
            this.standart_model_description_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.standart_model_description_label.Location = new System.Drawing.Point(168, 33);
            this.standart_model_description_label.Name = "standart_model_description_label";
            this.standart_model_description_label.Size = new System.Drawing.Size(224, 20);
            this.standart_model_description_label.TabIndex = 1;
            this.standart_model_description_label.Text = "Standard model for the search";
            // 
            // models_combobox
            // 
            this.models_combobox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.models_combobox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.models_combobox.FormattingEnabled = true;
            this.models_combobox.Location = new System.Drawing.Point(7, 25);
            this.models_combobox.Name = "models_combobox";
            this.models_combobox.Size = new System.Drawing.Size(134, 28);
            this.models_combobox.TabIndex = 0;
            // 
            // proxy_server_groupbox
            // 
            this.proxy_server_groupbox.Controls.Add(this.proxy_server_port_description);
            this.proxy_server_groupbox.Controls.Add(this.proxy_port_textbox);
            this.proxy_server_groupbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.proxy_server_groupbox.Location = new System.Drawing.Point(3, 166);
            this.proxy_server_groupbox.Name = "proxy_server_groupbox";
            this.proxy_server_groupbox.Size = new System.Drawing.Size(550, 81);
            this.proxy_server_groupbox.TabIndex = 1;
            this.proxy_server_groupbox.TabStop = false;
            this.proxy_server_groupbox.Text = "Proxy Server";
            // 
            // proxy_server_port_description
            // 
            this.proxy_server_port_description.AutoSize = true;
            this.proxy_server_port_description.Location = new System.Drawing.Point(169, 36);
            this.proxy_server_port_description.Name = "proxy_server_port_description";
            this.proxy_server_port_description.Size = new System.Drawing.Size(149, 20);
            this.proxy_server_port_description.TabIndex = 1;
            this.proxy_server_port_description.Text = "Port for proxy server";
            // 
            // proxy_port_textbox
            // 
            this.proxy_port_textbox.Location = new System.Drawing.Point(8, 36);
            this.proxy_port_textbox.Name = "proxy_port_textbox";
            this.proxy_port_textbox.Size = new System.Drawing.Size(133, 26);
            this.proxy_port_textbox.TabIndex = 0;
            // 
            // skip_founded_groupbox
            // 
            this.skip_founded_groupbox.Controls.Add(this.skip_founded_description_label);
            this.skip_founded_groupbox.Controls.Add(this.skip_founded_checkbox);
            this.skip_founded_groupbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.skip_founded_groupbox.Location = new System.Drawing.Point(3, 253);
            this.skip_founded_groupbox.Name = "skip_founded_groupbox";
            this.skip_founded_groupbox.Size = new System.Drawing.Size(550, 90);
            this.skip_founded_groupbox.TabIndex = 8;
            this.skip_founded_groupbox.TabStop = false;
            this.skip_founded_groupbox.Text = "Skip founded firmware";
            // 
            // skip_founded_description_label
            // 
            this.skip_founded_description_label.AutoSize = true;
            this.skip_founded_description_label.Location = new System.Drawing.Point(169, 37);
            this.skip_founded_description_label.Name = "skip_founded_description_label";
            this.skip_founded_description_label.Size = new System.Drawing.Size(222, 20);
            this.skip_founded_description_label.TabIndex = 1;
            this.skip_founded_description_label.Text = "Skip previously found firmware";
            // 
            // skip_founded_checkbox
            // 
            this.skip_founded_checkbox.AutoSize = true;
            this.skip_founded_checkbox.Location = new System.Drawing.Point(6, 37);
            this.skip_founded_checkbox.Name = "skip_founded_checkbox";
            this.skip_founded_checkbox.Size = new System.Drawing.Size(135, 24);
            this.skip_founded_checkbox.TabIndex = 0;
            this.skip_founded_checkbox.Text = "Enable/Disable";
            this.skip_founded_checkbox.UseVisualStyleBackColor = true;
            // 
            // global_find_groupbox
            // 
            this.global_find_groupbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.global_find_groupbox.Controls.Add(this.global_find_description_label);
            this.global_find_groupbox.Controls.Add(this.global_find_checkbox);
            this.global_find_groupbox.Enabled = false;
            this.global_find_groupbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.global_find_groupbox.Location = new System.Drawing.Point(3, 349);
            this.global_find_groupbox.Name = "global_find_groupbox";
            this.global_find_groupbox.Size = new System.Drawing.Size(550, 125);
            this.global_find_groupbox.TabIndex = 3;
            this.global_find_groupbox.TabStop = false;
            this.global_find_groupbox.Text = "Global Find";
            // 
            // global_find_description_label
            // 
            this.global_find_description_label.Location = new System.Drawing.Point(165, 22);
            this.global_find_description_label.Name = "global_find_description_label";
            this.global_find_description_label.Size = new System.Drawing.Size(366, 89);
            this.global_find_description_label.TabIndex = 1;
            this.global_find_description_label.Text = "Search within a predetermined range. After finding one or more search firmware mov" +
    "es on. This method is required for the most rapid positioning of different firm" +
    "ware";
            // 
            // global_find_checkbox
            // 
            this.global_find_checkbox.AutoSize = true;
            this.global_find_checkbox.Location = new System.Drawing.Point(6, 56);
            this.global_find_checkbox.Name = "global_find_checkbox";
            this.global_find_checkbox.Size = new System.Drawing.Size(135, 24);
            this.global_find_checkbox.TabIndex = 0;
            this.global_find_checkbox.Text = "Enable/Disable";
            this.global_find_checkbox.UseVisualStyleBackColor = true;
            // 
            // search_known_g_groupbox
            // 
            this.search_known_g_groupbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.search_known_g_groupbox.Controls.Add(this.search_known_description_label);
            this.search_known_g_groupbox.Controls.Add(this.search_known_g_checkbox);
            this.search_known_g_groupbox.Enabled = false;
            this.search_known_g_groupbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.search_known_g_groupbox.Location = new System.Drawing.Point(3, 480);
            this.search_known_g_groupbox.Name = "search_known_g_groupbox";
            this.search_known_g_groupbox.Size = new System.Drawing.Size(550, 122);
            this.search_known_g_groupbox.TabIndex = 4;
            this.search_known_g_groupbox.TabStop = false;
            this.search_known_g_groupbox.Text = "Search for known g";
            // 
            // search_known_description_label
            // 
            this.search_known_description_label.Location = new System.Drawing.Point(165, 22);
            this.search_known_description_label.Name = "search_known_description_label";
            this.search_known_description_label.Size = new System.Drawing.Size(366, 97);
            this.search_known_description_label.TabIndex = 2;
            this.search_known_description_label.Text = "Search the known values of g. With this method, data for a range of g is taken fro" +
    "m the server, which increases the chances of finding the firmware in the range " +
    "of G";
            // 
            // search_known_g_checkbox
            // 
            this.search_known_g_checkbox.AutoSize = true;
            this.search_known_g_checkbox.Location = new System.Drawing.Point(8, 54);
            this.search_known_g_checkbox.Name = "search_known_g_checkbox";
            this.search_known_g_checkbox.Size = new System.Drawing.Size(135, 24);
            this.search_known_g_checkbox.TabIndex = 1;
            this.search_known_g_checkbox.Text = "Enable/Disable";
            this.search_known_g_checkbox.UseVisualStyleBackColor = true;
            // 
            // repeated_requests_groupbox
            // 
            this.repeated_requests_groupbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.repeated_requests_groupbox.Controls.Add(this.repeated_requests_description_label);
            this.repeated_requests_groupbox.Controls.Add(this.timeout_textbox);
            this.repeated_requests_groupbox.Controls.Add(this.repeated_requests_checkbox);
            this.repeated_requests_groupbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.repeated_requests_groupbox.Location = new System.Drawing.Point(3, 608);
            this.repeated_requests_groupbox.Name = "repeated_requests_groupbox";
            this.repeated_requests_groupbox.Size = new System.Drawing.Size(550, 100);
            this.repeated_requests_groupbox.TabIndex = 5;
            this.repeated_requests_groupbox.TabStop = false;
            this.repeated_requests_groupbox.Text = "Repeated requests";
            // 
            // repeated_requests_description_label
            // 
            this.repeated_requests_description_label.Location = new System.Drawing.Point(169, 25);
            this.repeated_requests_description_label.Name = "repeated_requests_description_label";
            this.repeated_requests_description_label.Size = new System.Drawing.Size(362, 72);
            this.repeated_requests_description_label.TabIndex = 4;
            this.repeated_requests_description_label.Text = "Repeatedly requests data from a server error. Timeut request, in seconds, the low" +
    "er the value, the greater the load";
            // 
            // timeout_textbox
            // 
            this.timeout_textbox.Location = new System.Drawing.Point(8, 55);
            this.timeout_textbox.Name = "timeout_textbox";
            this.timeout_textbox.Size = new System.Drawing.Size(134, 26);
            this.timeout_textbox.TabIndex = 3;
            this.timeout_textbox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TimeoutTextbox_KeyPress);
            this.timeout_textbox.Leave += new System.EventHandler(this.timeout_textbox_Leave);
            // 
            // repeated_requests_checkbox
            // 
            this.repeated_requests_checkbox.AutoSize = true;
            this.repeated_requests_checkbox.Location = new System.Drawing.Point(7, 25);
            this.repeated_requests_checkbox.Name = "repeated_requests_checkbox";
            this.repeated_requests_checkbox.Size = new System.Drawing.Size(135, 24);
            this.repeated_requests_checkbox.TabIndex = 2;
            this.repeated_requests_checkbox.Text = "Enable/Disable";
            this.repeated_requests_checkbox.UseVisualStyleBackColor = true;
            // 
            // error_logging_groupbox
            // 
            this.error_logging_groupbox.Controls.Add(this.error_logging_description_label);
            this.error_logging_groupbox.Controls.Add(this.error_logging_checkbox);
            this.error_logging_groupbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.error_logging_groupbox.Location = new System.Drawing.Point(3, 714);
            this.error_logging_groupbox.Name = "error_logging_groupbox";
            this.error_logging_groupbox.Size = new System.Drawing.Size(550, 100);
            this.error_logging_groupbox.TabIndex = 6;
            this.error_logging_groupbox.TabStop = false;
            this.error_logging_groupbox.Text = "Error Logging";
            // 
            // error_logging_description_label
            // 
            this.error_logging_description_label.Location = new System.Drawing.Point(169, 51);
            this.error_logging_description_label.Name = "error_logging_description_label";
            this.error_logging_description_label.Size = new System.Drawing.Size(358, 36);
            this.error_logging_description_label.TabIndex = 4;
            this.error_logging_description_label.Text = "It enables recording of possible errors in the file";
            // 
            // error_logging_checkbox
            // 
            this.error_logging_checkbox.AutoSize = true;
            this.error_logging_checkbox.Location = new System.Drawing.Point(7, 51);
            this.error_logging_checkbox.Name = "error_logging_checkbox";
            this.error_logging_checkbox.Size = new System.Drawing.Size(135, 24);
            this.error_logging_checkbox.TabIndex = 3;
            this.error_logging_checkbox.Text = "Enable/Disable";
            this.error_logging_checkbox.UseVisualStyleBackColor = true;
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(595, 701);
            this.Controls.Add(this.settings_flowlayoutpanel);
            this.Controls.Add(this.top_panel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SettingsForm_FormClosing);
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.settings_image_picturebox)).EndInit();
            this.top_panel.ResumeLayout(false);
            this.threads_groupbox.ResumeLayout(false);
            this.threads_groupbox.PerformLayout();
            this.settings_flowlayoutpanel.ResumeLayout(false);
            this.default_model_groupbox.ResumeLayout(false);
            this.default_model_groupbox.PerformLayout();
            this.proxy_server_groupbox.ResumeLayout(false);
            this.proxy_server_groupbox.PerformLayout();
            this.skip_founded_groupbox.ResumeLayout(false);
            this.skip_founded_groupbox.PerformLayout();
            this.global_find_groupbox.ResumeLayout(false);
            this.global_find_groupbox.PerformLayout();
            this.search_known_g_groupbox.ResumeLayout(false);
            this.search_known_g_groupbox.PerformLayout();
            this.repeated_requests_groupbox.ResumeLayout(false);
            this.repeated_requests_groupbox.PerformLayout();
            this.error_logging_groupbox.ResumeLayout(false);
            this.error_logging_groupbox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox settings_image_picturebox;
        private System.Windows.Forms.Panel top_panel;
        private System.Windows.Forms.GroupBox threads_groupbox;
        private System.Windows.Forms.Label threads_description_label;
        private System.Windows.Forms.FlowLayoutPanel settings_flowlayoutpanel;
        private System.Windows.Forms.GroupBox global_find_groupbox;
        private System.Windows.Forms.GroupBox search_known_g_groupbox;
        private System.Windows.Forms.GroupBox repeated_requests_groupbox;
        private System.Windows.Forms.GroupBox error_logging_groupbox;
        private System.Windows.Forms.Label global_find_description_label;
        private System.Windows.Forms.Label search_known_description_label;
        private System.Windows.Forms.Label repeated_requests_description_label;
        private System.Windows.Forms.Label error_logging_description_label;
        public System.Windows.Forms.ComboBox threads_combobox;
        public System.Windows.Forms.CheckBox global_find_checkbox;
        public System.Windows.Forms.CheckBox search_known_g_checkbox;
        public System.Windows.Forms.CheckBox repeated_requests_checkbox;
        public System.Windows.Forms.CheckBox error_logging_checkbox;
        public System.Windows.Forms.TextBox timeout_textbox;
        private System.Windows.Forms.GroupBox default_model_groupbox;
        private System.Windows.Forms.Label standart_model_description_label;
        public System.Windows.Forms.ComboBox models_combobox;
        private System.Windows.Forms.GroupBox proxy_server_groupbox;
        private System.Windows.Forms.Label proxy_server_port_description;
        public System.Windows.Forms.TextBox proxy_port_textbox;
        private System.Windows.Forms.GroupBox skip_founded_groupbox;
        private System.Windows.Forms.Label skip_founded_description_label;
        public System.Windows.Forms.CheckBox skip_founded_checkbox;
    }
}
