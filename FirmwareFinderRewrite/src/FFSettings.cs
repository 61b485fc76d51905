/*
 * Moves values between the settings window and the application's stored settings. The constructor
 * keeps the form and starts a background thread. That thread fetches the model list, fills the
 * models box through Invoke, then calls LoadSettings, which copies each stored value into its
 * control, also through Invoke. SaveSettings runs on the form's own thread, writes the controls
 * back and persists them; stored numbers are kept when their text fails to parse. The list is
 * filled before loading so the stored default model can be selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FirmwareFinderRewrite
{
    public class FFSettings
    {
        /// <summary>
        /// Held so the background thread and SaveSettings can reach the form's public controls.
        /// </summary>
        SettingsForm settingsForm;
        ChooseModelForm chooseModelForm;
        public FFSettings(SettingsForm settingsForm, ChooseModelForm chooseModelForm)
        {
            this.settingsForm = settingsForm;
            this.chooseModelForm = chooseModelForm;

            // The model list is fetched off the UI thread, so every control access goes through
            // Invoke, and the fetch stays outside it.
            new System.Threading.Thread(() => 
            {
                string[] models = Utils.GetModelsWithoutDuplicate();
                settingsForm.models_combobox.Invoke(new Action(() => 
                {
                    settingsForm.models_combobox.Items.AddRange(models);
                    // With no models, as when the server can't be reached, the box keeps its own
                    // drop-down width; 0 would throw.
                    if (models.Length > 0)
                        settingsForm.models_combobox.DropDownWidth = DropDownWidth(settingsForm.models_combobox);
                }));
                // Invoke waits until the list is filled, so by this call the stored default model
                // can match an item; called before the fill, setting SelectedItem would select
                // nothing.
                LoadSettings();
            })
            { IsBackground = true }.Start();
        }

        /// <summary>
        /// Width in pixels of the widest item text, each item measured with the box's own font:
        /// items measuring 80 and 120 give 120, and an empty list gives 0.
        /// </summary>
        private int DropDownWidth(ComboBox myCombo)
        {
            int maxWidth = 0, temp = 0;
            foreach (var obj in myCombo.Items)
            {
                temp = TextRenderer.MeasureText(obj.ToString(), myCombo.Font).Width;
                if (temp > maxWidth)
                {
                    maxWidth = temp;
                }
            }
            return maxWidth;
        }

        private void LoadSettings()
        {
            settingsForm.Invoke(new Action(() => 
            {
                // threads_count is stored as an index into the thread list, not as the count
                // itself: index 2 selects "32". It must lie in 0 to 7, the positions of the list's
                // eight items.
                settingsForm.threads_combobox.SelectedIndex = Properties.Settings.Default.threads_count;
                settingsForm.models_combobox.SelectedItem = Properties.Settings.Default.default_model;
                settingsForm.global_find_checkbox.Checked = Properties.Settings.Default.global_find;
                settingsForm.search_known_g_checkbox.Checked = Properties.Settings.Default.known_search;
                settingsForm.repeated_requests_checkbox.Checked = Properties.Settings.Default.repeated_request;
                settingsForm.timeout_textbox.Text = Properties.Settings.Default.request_timeout.ToString();
                settingsForm.error_logging_checkbox.Checked = Properties.Settings.Default.error_logging;
                settingsForm.proxy_port_textbox.Text = Properties.Settings.Default.proxy_port.ToString();
                settingsForm.skip_founded_checkbox.Checked = Properties.Settings.Default.skip_founded;
            }));
        }

        public void SaveSettings()
        {
            int parsedValue;
            // Typed text counts as the list item it matches; text that matches none keeps the
            // stored count, since the start reads the list at this index.
            int threadsIndex = settingsForm.threads_combobox.FindStringExact(settingsForm.threads_combobox.Text);
            if (threadsIndex >= 0)
                Properties.Settings.Default.threads_count = threadsIndex;
            // Adding "" turns a null selection into an empty string, so the stored model is never
            // null.
            Properties.Settings.Default.default_model = settingsForm.models_combobox.SelectedItem + "";
            Properties.Settings.Default.global_find = settingsForm.global_find_checkbox.Checked;
            Properties.Settings.Default.known_search = settingsForm.search_known_g_checkbox.Checked;
            Properties.Settings.Default.repeated_request = settingsForm.repeated_requests_checkbox.Checked;
            // Text that fails to parse, such as "abc", leaves the stored value as it was.
            if (int.TryParse(settingsForm.timeout_textbox.Text, out parsedValue))
                Properties.Settings.Default.request_timeout = parsedValue;
            Properties.Settings.Default.error_logging = settingsForm.error_logging_checkbox.Checked;
            if (int.TryParse(settingsForm.proxy_port_textbox.Text, out parsedValue))
                Properties.Settings.Default.proxy_port = parsedValue;
            Properties.Settings.Default.skip_founded = settingsForm.skip_founded_checkbox.Checked;
            // Until Save runs, the assignments above live only in memory.
            Properties.Settings.Default.Save();
        }

        public class SettingsParams
        {
        }
    }
}
