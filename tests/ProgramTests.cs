/*
 * Drives each start-up path of Program.Main from the test thread. A test sets the stored code
 * through the shared static Settings.Default and AppVar, polls Application.OpenForms for the
 * window it expects, and acts on that window only through Invoke or BeginInvoke on the window's
 * own thread. Closing the window must then let Main return within ten seconds. Because the static
 * state is shared, the assembly attribute turns off parallel test runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SecureAppBrowser.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SecureAppBrowser.Tests
{
    /// <summary>
    /// Each start of Program.Main, driven on its own thread as the program runs it; the reset
    /// start ends its process, so it runs the built program as a child.
    /// </summary>
    public class ProgramTests
    {
        [Theory]
        [InlineData("--page=UPLOADSHEETS", "/Downloads/UploadFile.aspx?cid=548&mid=0&act=test&ddl=omrsht&omr=1")]
        [InlineData("--page=omrreports", "/OMRReports/ReportsPanel.aspx?ecid=77")]
        public void DirectAddressOpensBrowserNotTopMostAtServer(string page, string expected)
        {
            // Port 0 makes the OS choose a free port. The listener is stopped at once so that
            // HttpListener can bind the same number.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();

            // The server option has no scheme, yet the request must reach this plain-http
            // listener, together with the page path and the cid or ecid values.
            Thread main = StartMain("--src=omr", page, "--server=127.0.0.1:" + port, "--cid=548", "--ecid=77");
            // Waits up to ten seconds for the browser's single request. A timeout fails the test
            // instead of leaving it hanging.
            IAsyncResult waiting = server.BeginGetContext(null, null);
            Assert.True(waiting.AsyncWaitHandle.WaitOne(10000));
            HttpListenerContext request = server.EndGetContext(waiting);
            byte[] body = Encoding.UTF8.GetBytes("OMR page");
            request.Response.ContentLength64 = body.Length;
            // A set length and a closed connection end the response, so the download that fills
            // the browser control can finish.
            request.Response.KeepAlive = false;
            request.Response.OutputStream.Write(body, 0, body.Length);
            request.Response.Close();
            server.Stop();

            frmMainWV browser = WaitForBrowser();
            Assert.Equal(expected, request.Request.RawUrl);
            // A direct address leaves the browser not topmost, unlike both client-code starts.
            Assert.False(browser.TopMost);
            // The body arrives in the control asynchronously after the download, so the test polls
            // for it.
            Assert.True(SpinWait.SpinUntil(() => browser.Controls[0].Text == "OMR page", 10000));
            CloseAndEnd(browser, main);
        }

        /// <summary>
        /// Each row varies one option from a working direct address, and Main must then fall back
        /// to the client-code window.
        /// </summary>
        [Theory]
        [InlineData("--page=OMRREPORTS", "--server=127.0.0.1")]
        [InlineData("--page=OTHER", "--server=127.0.0.1")]
        [InlineData("--page=UPLOADSHEETS", "--server=")]
        public void IncompleteOptionsFallBackToClientCode(string page, string server)
        {
            StoreCode("", "");
            Thread main = StartMain("--src=OMR", page, server, "--cid=548");
            CloseAndEnd(WaitFor<frmAppCode>(), main);
            // No address built from the options is left behind in AppVar.URL.
            Assert.Equal(string.Empty, AppVar.URL);
        }

        [Fact]
        public void StoredCodeOpensBrowserTopMostWithFingerprintInTitle()
        {
            // The code LOCAL with id 000101 matches the default list entry "000101|LOCAL".
            StoreCode("LOCAL", "000101");
            // Clearing SRLN proves that this start computes the fingerprint again when the browser
            // loads.
            AppVar.SRLN = null;
            Thread main = StartMain();
            frmMainWV browser = WaitForBrowser();
            Assert.True(browser.TopMost);
            Assert.Equal(Screen.PrimaryScreen.Bounds, browser.Bounds);
            Assert.Equal("http://localhost/Task/PwdCnfrm.aspx", ((dynamic)browser.Controls[0]).Source.ToString());
            Assert.NotEmpty(AppVar.SRLN);
            Assert.Contains(AppVar.SRLN, browser.Text);
            CloseAndEnd(browser, main);
        }

        [Fact]
        public void ClientCodeIsStoredAndOpensBrowserTopMost()
        {
            StoreCode("", "");
            Thread main = StartMain();
            // Lowercase "local" is accepted and stored as typed, and the id 000101 comes from the
            // list.
            Enter(WaitFor<frmAppCode>(), "local");
            frmMainWV browser = WaitForBrowser();
            Assert.True(browser.TopMost);
            Assert.Equal("http://localhost/Task/PwdCnfrm.aspx", AppVar.URL);
            Assert.Equal("local", Settings.Default.ClientCode);
            Assert.Equal("000101", Settings.Default.ClientID);
            CloseAndEnd(browser, main);
        }

        [Fact]
        public void EmptyOrUnknownClientCodeIsRefused()
        {
            StoreCode("", "");
            Thread main = StartMain();
            frmAppCode window = WaitFor<frmAppCode>();
            foreach (string code in new[] { "", "nope" })
            {
                Enter(window, code);
                // Each refusal opens a message box as a second form. Closing it hands control back
                // to the code window, so the next code can be entered.
                Form message = WaitFor<Form>(f => !(f is frmAppCode));
                message.BeginInvoke((Action)message.Close);
                Assert.True(SpinWait.SpinUntil(() => !message.Visible, 10000));
            }
            Assert.True(window.Visible);
            Assert.Equal("", Settings.Default.ClientID);
            CloseAndEnd(window, main);
        }

        [Fact]
        public void ResetClearsStoredCodeAndExits()
        {
            string home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // Runs the built program as a separate Mono process with HOME set to a fresh temporary
            // folder, so its user.config lands there.
            Process app = Run(home);
            // Waits for the window titled exactly "App Browser". Only the code window has that
            // title, because the browser's title adds the fingerprint.
            Process.Start("xdotool", "search --sync --onlyvisible --name \"^App Browser$\" windowfocus").WaitForExit();
            Process.Start("xdotool", "type local").WaitForExit();
            Process.Start("xdotool", "key Return").WaitForExit();
            string config = null;
            // Polls for up to twenty seconds until the saved user.config holds the id 000101.
            Assert.True(SpinWait.SpinUntil(() => (config = Directory.GetFiles(home, "user.config", SearchOption.AllDirectories).FirstOrDefault()) != null && File.ReadAllText(config).Contains("000101"), 20000));
            app.Kill();

            app = Run(home, "--reset");
            // Presses Return once a second to answer any prompts until the reset start exits.
            while (!app.WaitForExit(1000))
                Process.Start("xdotool", "key Return").WaitForExit();
            Assert.Equal(0, app.ExitCode);
            Assert.DoesNotContain("000101", File.ReadAllText(config));
        }

        private static Process Run(string home, string args = "")
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(AppVar).Assembly.Location + "\" " + args);
            start.UseShellExecute = false;
            // Under Mono the per-user settings file follows HOME, which keeps each run apart from
            // the others.
            start.EnvironmentVariables["HOME"] = home;
            return Process.Start(start);
        }

        private static void StoreCode(string code, string clid)
        {
            // Sets the values in memory only, without Save. Main reads them from the same
            // Settings.Default instance.
            Settings.Default.ClientCode = code;
            Settings.Default.ClientID = clid;
        }

        private static Thread StartMain(params string[] args)
        {
            // Calls Main through the entry point as the program runs it. Windows Forms needs the
            // single-threaded apartment.
            Thread main = new Thread(() => typeof(AppVar).Assembly.EntryPoint.Invoke(null, new object[] { args }));
            main.SetApartmentState(ApartmentState.STA);
            main.Start();
            return main;
        }

        private static T WaitFor<T>(Func<T, bool> match = null) where T : Form
        {
            T form = null;
            // Only a visible form with a created handle counts, so Invoke on it cannot fail.
            Assert.True(SpinWait.SpinUntil(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.IsHandleCreated && (match == null || match(f)))) != null, 10000), typeof(T).Name);
            // The empty Invoke returns once the form's thread is pumping messages, so later
            // BeginInvoke calls are handled.
            form.Invoke((Action)(() => { }));
            return form;
        }

        private static frmMainWV WaitForBrowser()
        {
            // Load sets Source as its last step, so a non-null Source marks a browser that has
            // finished loading.
            return WaitFor<frmMainWV>(f => ((dynamic)f.Controls[0]).Source != null);
        }

        private static void Enter(frmAppCode window, string code)
        {
            window.BeginInvoke((Action)(() =>
            {
                // The Controls indexer finds each control by its designer Name.
                window.Controls["txtCode"].Text = code;
                ((Button)window.Controls["btnOK"]).PerformClick();
            }));
        }

        private static void CloseAndEnd(Form form, Thread main)
        {
            // Closing ends that form's modal loop. Main must then return within ten seconds.
            form.BeginInvoke((Action)form.Close);
            Assert.True(main.Join(10000));
        }
    }
}
