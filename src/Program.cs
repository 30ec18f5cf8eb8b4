/*
 * Reads command-line switches into shared AppVar fields, builds an OMR start URL from them, and
 * picks the first form. If a URL was built, frmMainWV runs without topmost; otherwise the saved
 * ClientCode and ClientID settings go to AppVar.FurnishSettings before a topmost frmMainWV runs,
 * or frmAppCode runs if either setting is blank. Unhandled exceptions from the UI thread and other
 * threads share one handler that exits the application.
 */
using System;
using System.Threading;
using System.Windows.Forms;


namespace SecureAppBrowser
{
  internal static class Program
  {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    private static void Main(string[] args)
    {
      // Cleared first so the check before Application.Run sees a URL only when a full set of
      // switches built one.
      AppVar.URL = string.Empty;
      AppVar.SRC = string.Empty;

      if (args.Length > 0)
      {
        // Only the first argument is tested for reset, ignoring case, so "--reset" matches too.
        if (args[0].ToUpper() == "--RESET")
        {
          Properties.Settings.Default.Reset();
          Properties.Settings.Default.Save();

          MessageBox.Show("Settings have been Reset, Re-Open App Browser.");

          Environment.Exit(0);
          return;
        }

        string src = string.Empty;
        string page = string.Empty;
        string cid = string.Empty;
        string ecid = string.Empty;
        string server = string.Empty;
        string lsURL = string.Empty;

        // Switch names match ignoring case, but each value after the first "=" keeps its case; a
        // repeated switch overwrites, so "--page=A --page=B" leaves "B".
        foreach (string s1 in args)
        {
          if (s1.ToUpper().StartsWith("--SRC="))
          {
            src = s1.Substring(s1.IndexOf("=") + 1);
            AppVar.SRC = src;
          }
          else if (s1.ToUpper().StartsWith("--PAGE="))
          {
            page = s1.Substring(s1.IndexOf("=") + 1);
            AppVar.PAGE = page;
          }
          else if (s1.ToUpper().StartsWith("--CID="))
          {
            cid = s1.Substring(s1.IndexOf("=") + 1);
            AppVar.CID = cid;
          }
          else if (s1.ToUpper().StartsWith("--ECID="))
          {
            ecid = s1.Substring(s1.IndexOf("=") + 1);
            AppVar.ECID = ecid;
          }
          else if (s1.ToUpper().StartsWith("--SERVER="))
          {
            server = s1.Substring(s1.IndexOf("=") + 1);
            AppVar.SERVER = server;
          }
        }
        
        // The source, page, server and cid must all be non-empty; ecid is required only for the
        // reports page.
        if (!string.IsNullOrEmpty(src) && !string.IsNullOrEmpty(page) && !string.IsNullOrEmpty(server) && !string.IsNullOrEmpty(cid))
        {
          if (src.ToUpper() == "OMR")
          {
            string Protocol = "http://";
            // Matching is by lowercase substring, so a server string containing one of these hosts
            // gets https and every other server gets http.
            if (server.ToLower().Contains("testanalysis.alleria.com") || server.ToLower().Contains("exam-portal.example") || server.ToLower().Contains("omr-group.example"))
            {
              Protocol = "https://";
            }
            AppVar.PROTOCOL = Protocol;

            // Any other page value leaves lsURL empty, so startup falls through to the
            // saved-settings path.
            if (page.ToUpper() == "UPLOADSHEETS")
            {
              lsURL = Protocol + server + "/Downloads/UploadFile.aspx?cid=" + cid + "&mid=0&act=test&ddl=omrsht&omr=1";
            }
            else if (page.ToUpper() == "OMRREPORTS" && !string.IsNullOrEmpty(ecid))
            {
              lsURL = Protocol + server + "/OMRReports/ReportsPanel.aspx?ecid=" + ecid;
            }
          }

          if (!string.IsNullOrEmpty(lsURL))
          {
            AppVar.URL = lsURL;
          }
        }
      }

      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);

      // Both handlers are attached before any form runs so that exceptions raised by the forms
      // reach them.
      AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
      Application.ThreadException += Application_ThreadException;

      if(!string.IsNullOrEmpty(AppVar.URL))
      {
        AppVar.IsTopMost = false;
        Application.Run(new frmMainWV());
      }
      else
      {
        string cc = Properties.Settings.Default.ClientCode;
        string id = Properties.Settings.Default.ClientID;
        if (string.IsNullOrWhiteSpace(cc) || string.IsNullOrWhiteSpace(id))
        {
          Application.Run(new frmAppCode());
        }
        else
        {
          AppVar.FurnishSettings(cc, id);
          AppVar.IsTopMost = true;
          Application.Run(new frmMainWV());
        }
      }
    }

    private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
      // Wraps the UI-thread exception with IsTerminating false so both events share one exit path.
      CurrentDomain_UnhandledException(sender, new UnhandledExceptionEventArgs(e.Exception, false));
    }
    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      try
      {
        // Any exception thrown by Exit itself is swallowed.
        Application.Exit();
      }
      catch (Exception)
      {
        //Just Unexpected Exception, No Need to do anything
      }
    }
  }
}
