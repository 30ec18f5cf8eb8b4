/*
 * Builds a machine fingerprint from WMI processor, baseboard and BIOS properties, hashes it with
 * MD5 and renders the hash as two hyphen-grouped strings. The constructor computes this once and
 * publishes it to AppVar.SRLN and AppVar.SRLH as well as the read-only properties. SLNOH is
 * assigned only when a hash is produced. When nothing can be read or a call throws, SRLN is empty
 * and SRLH stays null.
 */
using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace SecureAppBrowser
{
    public class CLSERIAL
    {
        private string cSLNO;
        private string cSLNOH;

        public CLSERIAL()
        {
            cSLNO = GetPCSerial(ref cSLNOH);
            AppVar.SRLN = cSLNO;
            AppVar.SRLH = cSLNOH;
        }

        public string SLNO
        {
            get { return cSLNO; }
        }

        public string SLNOH
        {
            get { return cSLNOH; }
        }

        /// <summary>
        /// The pieces are joined in a fixed order: processor, then board, then BIOS. Changing that
        /// order or the property list changes the fingerprint of every machine. A property that
        /// cannot be read adds an empty string.
        /// </summary>
        public string GetPCSerial(ref string SLNOH)
        {
            try
            {
                string sInput = string.Empty;
                string strMotherBoardSerialNumber = string.Empty;
                string strBIOSSerialNumber = string.Empty;

                string CPU_ID = string.Empty;
                CPU_ID += GetIdentifier("Win32_Processor", "ProcessorId");
                CPU_ID += GetIdentifier("Win32_Processor", "Name");
                CPU_ID += GetIdentifier("Win32_Processor", "Manufacturer");
                CPU_ID += GetIdentifier("Win32_Processor", "MaxClockSpeed");
                CPU_ID += GetIdentifier("Win32_Processor", "Caption");

                strMotherBoardSerialNumber += GetIdentifier("Win32_BaseBoard", "SerialNumber");
                strMotherBoardSerialNumber += GetIdentifier("Win32_BaseBoard", "Name");
                strMotherBoardSerialNumber += GetIdentifier("Win32_BaseBoard", "Manufacturer");
                strMotherBoardSerialNumber += GetIdentifier("Win32_BaseBoard", "Product");
                strMotherBoardSerialNumber += GetIdentifier("Win32_BaseBoard", "Caption");

                strBIOSSerialNumber += GetIdentifier("Win32_BIOS", "SerialNumber");
                strBIOSSerialNumber += GetIdentifier("Win32_BIOS", "Name");
                strBIOSSerialNumber += GetIdentifier("Win32_BIOS", "Manufacturer");
                strBIOSSerialNumber += GetIdentifier("Win32_BIOS", "ReleaseDate");
                strBIOSSerialNumber += GetIdentifier("Win32_BIOS", "Caption");

                sInput = CPU_ID + strMotherBoardSerialNumber + strBIOSSerialNumber;
                if (sInput.Length <= 0)
                    return string.Empty;
                return GetHash(sInput, ref SLNOH);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return string.Empty;
            }
        }

        private string GetHash(string s, ref string SLNOH)
        {
            // MD5 always yields 16 bytes. ASCIIEncoding turns every non-ASCII character into '?',
            // so names that differ only in those characters hash alike.
            MD5 sec = new MD5CryptoServiceProvider();
            ASCIIEncoding enc = new ASCIIEncoding();
            byte[] bt = enc.GetBytes(s);
            return GetHexString(sec.ComputeHash(bt), ref SLNOH);
        }

        /// <summary>
        /// Writes the high nibble before the low one. h uses 0-9 and A-F, so byte 0xAF gives "AF"
        /// and 0x3C gives "3C". s follows the same layout and matches h for nibble values 0-9.
        /// </summary>
        private string GetHexString(byte[] bt, ref string SLNOH)
        {
            string s = string.Empty;
            string h = string.Empty;
            for (int i = 0; i <= bt.Length - 1; i++)
            {
                int n = bt[i];
                int n1 = n & 15;
                int n2 = n >> 4 & 15;
                if (n2 > 9)
                {
                    s += ((char)(n2 - 10 + 48)).ToString();
                    h += ((char)(n2 - 10 + 65)).ToString();
                }
                else
                {
                    s += n2.ToString();
                    h += n2.ToString();
                }
                if (n1 > 9)
                {
                    s += ((char)(n1 - 10 + 48)).ToString();
                    h += ((char)(n1 - 10 + 65)).ToString();
                }
                else
                {
                    s += n1.ToString();
                    h += n1.ToString();
                }
                // A hyphen goes after every second byte except the last. For 16 bytes that gives 8
                // groups of 4 characters, or 39 characters in all.
                if (i + 1 != bt.Length && (i + 1) % 2 == 0)
                {
                    s += "-";
                    h += "-";
                }
            }
            SLNOH = h;
            return s;
        }

        /// <summary>
        /// Only instances whose wmiMustBeTrue property prints as "True" are considered. Among them,
        /// the first whose wanted property can be read is used.
        /// </summary>
        private string GetIdentifier(string wmiClass, string wmiProperty, string wmiMustBeTrue)
        {
            string result = string.Empty;
            using (ManagementClass managementClass = new ManagementClass(wmiClass))
            {
                foreach (ManagementObject mo_current in managementClass.GetInstances())
                {
                    if (mo_current[wmiMustBeTrue].ToString() == "True")
                    {
                        if (result == string.Empty)
                        {
                            try
                            {
                                result = mo_current[wmiProperty].ToString();
                                break;
                            }
                            catch { }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first instance's value that can be read. A null property makes ToString
        /// throw; the catch moves the loop on to the next instance. Returns an empty string if no
        /// instance gives a value.
        /// </summary>
        private string GetIdentifier(string wmiClass, string wmiProperty)
        {
            string result = string.Empty;
            using (ManagementClass managementClass = new ManagementClass(wmiClass))
            {
                foreach (ManagementObject mo_current in managementClass.GetInstances())
                {
                    if (result == string.Empty)
                    {
                        try
                        {
                            result = mo_current[wmiProperty].ToString();
                            break;
                        }
                        catch { }
                    }
                }
            }
            return result;
        }
    }
}
