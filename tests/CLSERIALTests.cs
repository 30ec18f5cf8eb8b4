/*
 * One fingerprint is built. Its decimal form SLNO and its hex form SLNOH must each have eight
 * dash-joined groups of four, and building it must also publish both forms to AppVar.SRLN and
 * AppVar.SRLH.
 */
using Xunit;

namespace SecureAppBrowser.Tests
{
    public class CLSERIALTests
    {
        [Fact]
        public void FingerprintHasEightGroupsInBothFormsFromOneHash()
        {
            CLSERIAL serial = new CLSERIAL();
            Assert.Matches("^[0-9]{4}(-[0-9]{4}){7}$", serial.SLNO);
            Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){7}$", serial.SLNOH);
            for (int i = 0; i < serial.SLNOH.Length; i++)
            {
                char h = serial.SLNOH[i];
                // Each hex letter maps to the digit at its offset from 'A', so 'C' must read '2'
                // at the same position in SLNO. Digits and dashes must match as they are.
                Assert.Equal(h >= 'A' ? (char)(h - 'A' + '0') : h, serial.SLNO[i]);
            }
            Assert.Equal(serial.SLNO, AppVar.SRLN);
            Assert.Equal(serial.SLNOH, AppVar.SRLH);
        }
    }
}
