/*
 * Keeps process-wide static session values and turns a client code into a client id, a numeric
 * customer id, a branch id and a login URL. getAPPCLID finds the client id for a code in the
 * ClientCodeList setting. FurnishSettings then splits that id, fills the static fields and builds
 * URL through getAPPURL, which picks its base address from getDomain. CLSERIAL sets SRLN and SRLH.
 */
using System;
using SecureAppBrowser.Properties;

namespace SecureAppBrowser
{
    internal class AppVar
    {
        public static string SRLN;
        public static string SRLH;
        public static string CLID;
        public static string CID;
        public static string ECID;
        public static string BRID;
        public static string CODE;
        public static string URL;
        public static string SRC;
        public static string PAGE;
        public static string SERVER;
        public static string PROTOCOL;
        public static bool IsTopMost;

        /// <summary>
        /// Each list entry is read as "clid|code", and the code is compared without regard to case.
        /// Entries without '|' are skipped. There is no break, so the last matching entry wins.
        /// Returns an empty string when nothing matches.
        /// </summary>
        public static string getAPPCLID(string code)
        {
            string appCLID = string.Empty;
            foreach (string s in Settings.Default.ClientCodeList)
            {
                if (s.Contains("|"))
                {
                    string clid = s.Split(new char[] { '|' })[0];
                    if (s.Split(new char[] { '|' })[1].ToUpper() == code.ToUpper())
                    {
                        appCLID = clid;
                    }
                }
            }
            return appCLID;
        }

        public static bool FurnishSettings(string code, string clid)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(clid)) return false;
                // An id that is not six characters is parsed and zero-padded, so "12345" becomes
                // "012345". An id longer than six digits keeps its length, so "1234567" gives CID
                // "1234" and BRID "56".
                if (clid.Length != 6)
                {
                    clid = long.Parse(clid).ToString("000000");
                }
                // If a later parse throws, CODE and CLID keep the values already assigned here,
                // and the method returns false.
                CODE = code;
                CLID = clid;
                // Parsing the first four digits drops leading zeros, so "0123" becomes "123". That
                // form is what the string cases in getAPPURL and getDomain compare against.
                CID = long.Parse(clid.Substring(0, 4)).ToString();
                BRID = clid.Substring(4, 2);
                URL = getAPPURL(CID, BRID);
                return true;
            }
            catch (Exception ex)
            {
                Console.Write(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// By default the result is domain/CBT{cid}/UserLogin.aspx?ClientID={cid}{brid}; cid "123"
        /// with brid "45" gives ".../CBT123/UserLogin.aspx?ClientID=12345". Ids "1", "3" and "2"
        /// swap this for a fixed PwdCnfrm page and ignore brid.
        /// </summary>
        public static string getAPPURL(string cid, string brid)
        {
            string domain = getDomain(cid);
            string returnValue = string.Format("{0}/CBT{1}/UserLogin.aspx?ClientID={1}{2}", domain, cid, brid);
            if (cid == "1" || cid == "3")
            {
                returnValue = string.Format("{0}/Task/PwdCnfrm.aspx", domain);
            }
            else if (cid == "2")
            {
                returnValue = string.Format("{0}/TaskTesting/PwdCnfrm.aspx", domain);
            }
            return returnValue;
        }


        /// <summary>
        /// Maps a customer id string to a base address with no trailing slash. Any id not listed
        /// falls through to the default address.
        /// </summary>
        public static string getDomain(string cid)
        {
            switch (cid)
            {
                case "1":
                    return "http://localhost";
                case "2":
                    return "https://server2.exam-platform.example";
                case "3":
                    return "https://server2.exam-platform.example";
                case "548":
                    return "https://client-a.example";
                case "2503":
                    return "https://client-a.example";
                case "761":
                    return "https://server2.exam-platform.example";
                case "791":
                    return "http://203.0.113.10";
                case "808":
                    return "https://server2.exam-platform.example";
                case "1367":
                    return "https://server2.exam-platform.example";
                case "1779":
                    return "https://server2.exam-platform.example";
                case "1860":
                    return "https://server1.exam-platform.example";
                case "1982":
                    return "https://client-b.example";
                case "2037":
                    return "https://server1.exam-platform.example";
                case "2674":
                    return "https://online.client-c.example";
                default:
                    return "https://server1.exam-platform.example";
            }
        }
    }
}
