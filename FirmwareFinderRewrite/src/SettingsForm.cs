/*
 * Window for editing settings. On Load it creates FFSettings, which fills the controls, and on
 * closing it has FFSettings save them. The timeout box accepts only digits and backspace from the
 * keyboard, and it gets "60" when left empty.
 */
using System;
using System.Windows.Forms;

namespace FirmwareFinderRewrite
{
    public partial class SettingsForm : Form
    {
        FFSettings ffSettings;
        public SettingsForm()
        {
            InitializeComponent();
            ldr.Localizer.load_resources(this);
        }
        private void SettingsForm_Load(object sender, EventArgs e)
        {
            ffSettings = new FFSettings(this, new ChooseModelForm());
        }

        private void SettingsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ffSettings.SaveSettings();
        }

        private void TimeoutTextbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != '\b')
            {
                e.Handled = true;
            }
        }

        private void timeout_textbox_Leave(object sender, EventArgs e)
        {
            // An empty box is refilled so that SaveSettings can parse the timeout and store it.
            if(timeout_textbox.Text == "")
            {
                timeout_textbox.Text = "60";
            }
        }
    }
}
