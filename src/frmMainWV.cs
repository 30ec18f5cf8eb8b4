using System;
using System.Windows.Forms;

namespace SecureAppBrowser
{
    /// <summary>
    /// The browser: fills the screen and shows AppVar.URL. Opening it takes the machine's
    /// fingerprint, which the title shows.
    /// </summary>
    public partial class frmMainWV : Form
    {
        public frmMainWV()
        {
            InitializeComponent();
        }

        private void frmMainWV_Load(object sender, EventArgs e)
        {
            Bounds = Screen.PrimaryScreen.Bounds;
            new CLSERIAL();
            Text = "App Browser " + AppVar.SRLN;
            TopMost = AppVar.IsTopMost;
            webView21.Source = new Uri(AppVar.URL);
        }
    }
}
