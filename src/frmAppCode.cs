using System;
using System.Windows.Forms;
using SecureAppBrowser.Properties;

namespace SecureAppBrowser
{
    /// <summary>
    /// First start: asks for a client code, stores it with its client id and opens the browser.
    /// An empty or unknown code is refused and the window stays.
    /// </summary>
    public partial class frmAppCode : Form
    {
        public frmAppCode()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string clid = AppVar.getAPPCLID(txtCode.Text);
            if (!AppVar.FurnishSettings(txtCode.Text, clid))
            {
                MessageBox.Show("Client Code is not valid.");
                return;
            }
            Settings.Default.ClientCode = txtCode.Text;
            Settings.Default.ClientID = clid;
            Settings.Default.Save();

            AppVar.IsTopMost = true;
            Hide();
            new frmMainWV().ShowDialog();
            Close();
        }
    }
}
