// Stand-in for the WebView2 browser control, a renderer this machine lacks. It is a plain text
// box: setting Source downloads the page with WebClient and shows its text, or the error's message.
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : TextBox
    {
        private Uri source;

        public WebView2()
        {
            Multiline = true;
            ReadOnly = true;
        }

        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                Task.Run(() => new WebClient().DownloadString(value)).ContinueWith(download => BeginInvoke((Action)(() =>
                    Text = download.IsFaulted ? download.Exception.InnerException.Message : download.Result)));
            }
        }
    }
}
