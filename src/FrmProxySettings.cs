/*
 * Lets the user view, edit, save and test the proxy settings. On load, the auth-method list is
 * filled from the AuthenticationSchemes enum and the stored settings from
 * Globals.GetProxyXMLEntries are shown. The checkbox switches the five proxy inputs on or off
 * through EnableTextBox, and switching them off clears the four text boxes. Saving checks the
 * required fields and then writes a ProxySettings through Globals.SetProxyXMLEntries. The test
 * sends a health request through a WebProxy built from the current text-box values.
 */
using Dako.Api.FileExchange.Client.Api;
using Dako.Api.FileExchange.Client.Client;
using System;
using System.Configuration;
using System.Net;
using System.Windows.Forms;

namespace MelreLix
{
    public partial class FrmProxySettings : Form
    {
        public FrmProxySettings()
        {
            InitializeComponent();
            lblProxyTitle.Text = FormMain.GetTranslation("lblProxyTitle");
            lblProxyPwd.Text = FormMain.GetTranslation("lblProxyPwd");
            lblProxyUser.Text = FormMain.GetTranslation("lblProxyUser");
            lblProxyPort.Text = FormMain.GetTranslation("lblProxyPort");
            lblProxyServer.Text = FormMain.GetTranslation("lblProxyServer");
            cbProxyRequired.Text = FormMain.GetTranslation("cbProxyRequired");
            btnSaveProxySettings.Text = FormMain.GetTranslation("btnSaveProxySettings");
            btnClose.Text = FormMain.GetTranslation("btnClose");
            btnTestProxySettings.Text = FormMain.GetTranslation("btnTestProxySettings");
        }

        private void FrmProxySettings_Load(object sender, EventArgs e)
        {
            // The data source must be set before SelectedItem below, so that the stored scheme can
            // match an item in the list.
            cmbxAutMethod.DataSource = Enum.GetValues(typeof(AuthenticationSchemes));

            try
            {
                var pSettings = Globals.GetProxyXMLEntries();
                cmbxAutMethod.SelectedItem = pSettings.AuthenticationScheme;
                // Setting this to true raises CheckedChanged, which enables the inputs before they
                // are filled. Setting false on the still-unchecked box raises nothing, so the
                // controls stay disabled as the designer left them.
                cbProxyRequired.Checked = pSettings.ProxyRequired;
                if (pSettings.ProxyRequired)
                {
                    tbProxyUser.Text = pSettings.ProxyUser;
                    tbProxyPwd.Text = pSettings.ProxyPassword;
                    tbProxyAddress.Text = pSettings.ProxyAddress;
                    tbProxyPort.Text = pSettings.ProxyPort;
                }
                else
                {
                    // With no proxy stored, the user name and password come from the app config
                    // and show in disabled boxes. Saving while unchecked then writes them along
                    // with an empty address and port.
                    string sProxyUsername = ConfigurationManager.AppSettings["ProxyUser"];
                    string sProxyPassword = ConfigurationManager.AppSettings["ProxyPassword"];
                    if (!string.IsNullOrWhiteSpace(sProxyUsername))
                    {
                        tbProxyUser.Text = sProxyUsername;
                    }

                    if (!string.IsNullOrWhiteSpace(sProxyPassword))
                    {
                        tbProxyPwd.Text = sProxyPassword;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading the settings shows its message and closes the form.
                MessageBox.Show(ex.Message);
                Close();
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Returns false for empty or whitespace-only text, after showing the translated message
        /// for sErrorIdent and moving focus to the box.
        /// </summary>
        private bool CheckTextBox(string sErrorIdent, TextBox oTextBox)
        {
            if (string.IsNullOrWhiteSpace(oTextBox.Text))
            {
                MessageBox.Show(this, FormMain.GetTranslation(sErrorIdent), "TachoSync");
                oTextBox.Focus();
                return false;
            }
            return true;
        }
        private void BtnSaveProxySettings_Click(object sender, EventArgs e)
        {
            try
            {
                if (cbProxyRequired.Checked)
                {
                    // The checks short-circuit, so only the first empty field is reported and
                    // focused, in the order address, port, user, password.
                    if (!CheckTextBox("MissingProxyAddress", tbProxyAddress) ||
                        !CheckTextBox("MissingProxyPort", tbProxyPort) ||
                        !CheckTextBox("MissingProxyUser", tbProxyUser) ||
                        !CheckTextBox("MissingProxyPwd", tbProxyPwd))
                    {
                        return;
                    }
                }

                // The TryParse result is ignored. If parsing fails, authType stays
                // default(AuthenticationSchemes), which is None.
                Enum.TryParse(cmbxAutMethod.SelectedValue.ToString(), out AuthenticationSchemes authType);

                // Values are trimmed before storing. When the checkbox is unchecked, the fields
                // are not validated and are stored as they stand.
                Globals.SetProxyXMLEntries(new ProxySettings(tbProxyUser.Text.Trim(),
                       tbProxyPwd.Text.Trim(),
                       tbProxyAddress.Text.Trim(),
                       tbProxyPort.Text.Trim(),
                       cbProxyRequired.Checked,
                       authType));
            }
            catch
            {
                MessageBox.Show(this, FormMain.GetTranslation("ErrorSaveProxySettings"), "TachoSync");
            }
        }

        private void EnableTextBox(bool bEnable)
        {
            tbProxyAddress.Enabled = bEnable;
            tbProxyPort.Enabled = bEnable;
            tbProxyPwd.Enabled = bEnable;
            tbProxyUser.Enabled = bEnable;
            cmbxAutMethod.Enabled = bEnable;

            // Turning the proxy off clears the four text boxes, so turning it back on does not
            // bring back the earlier values. The combo box keeps its selection.
            if (!bEnable)
            {
                tbProxyAddress.Text = "";
                tbProxyPort.Text = "";
                tbProxyPwd.Text = "";
                tbProxyUser.Text = "";
            }
        }

        private void CbProxyRequired_CheckedChanged(object sender, EventArgs e)
        {
            EnableTextBox(cbProxyRequired.Checked);
        }

        private void BtnCloseWindow_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void BtnTestProxySettings_Click(object sender, EventArgs e)
        {
            // Testing does nothing when no proxy is required.
            if (!cbProxyRequired.Checked)
            {
                return;
            }

            try
            {
                // The proxy URI joins the address and port, for example "host" and "8080" give
                // "host:8080". Local addresses are not bypassed, the bypass list is empty, and the
                // credentials come straight from the boxes without trimming.
                var api = new HealthApi(null)
                {
                    Configuration =
                    {
                        BasePath = AppSettings.GetAppConfValue("ApiBasePath"),
                        UserAgent = Globals.AssemblyName + "/" + Globals.Version,
                        ApiClient =
                        {
                            RestClient =
                            {
                                Proxy = new WebProxy(tbProxyAddress.Text + ":" + tbProxyPort.Text, false, new string[] { }, new NetworkCredential(tbProxyUser.Text, tbProxyPwd.Text))
                            }
                        }
                    }
                };
                api.Configuration.AddDefaultHeader("X-ClientId", "YOUR_CLIENT_ID");
                // Health throws on failure, so reaching the next line means the request went
                // through.
                api.Health();
                MessageBox.Show("success");
            }
            catch (Exception ex)
            {
                // A 401 from the service counts as a pass too: the reply got through the proxy, and
                // only this client's own credentials were refused. Any other exception, such as a
                // proxy or connection failure, shows "error".
                if (ex is ApiException apiEx && apiEx.ErrorCode == 401)
                {
                    MessageBox.Show("success");
                    return;
                }
                MessageBox.Show("error");
            }
        }
    }
}
