namespace SecureAppBrowser
{
    partial class frmMainWV
    {
        private Microsoft.Web.WebView2.WinForms.WebView2 webView21;

        private void InitializeComponent()
        {
            this.webView21 = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.SuspendLayout();
            // 
            // webView21
            // 
            this.webView21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webView21.Name = "webView21";
            // 
            // frmMainWV
            // 
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.webView21);
            this.Name = "frmMainWV";
            this.Text = "App Browser";
            this.Load += new System.EventHandler(this.frmMainWV_Load);
            this.ResumeLayout(false);
        }
    }
}
