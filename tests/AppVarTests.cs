/*
 * Checks how AppVar turns a client id into settings and addresses. FurnishSettings must accept a
 * numeric id and fill CLID, CID, BRID and URL, and must refuse a blank or non-numeric id.
 * getAPPURL picks a different address for each client.
 */
using Xunit;

namespace SecureAppBrowser.Tests
{
    public class AppVarTests
    {
        [Fact]
        public void FurnishSettingsPadsClientIdAndSplitsBranch()
        {
            Assert.True(AppVar.FurnishSettings("CODE", "54801"));
            // Worked case: 54801 is padded to 054801. CID takes the three digits after the leading
            // zero (548) and BRID takes the last two (01), while the URL keeps the unpadded 54801.
            Assert.Equal("054801", AppVar.CLID);
            Assert.Equal("548", AppVar.CID);
            Assert.Equal("01", AppVar.BRID);
            Assert.Equal("https://client-a.example/CBT548/UserLogin.aspx?ClientID=54801", AppVar.URL);
        }

        [Theory]
        [InlineData("")]
        [InlineData("abc")]
        public void FurnishSettingsRefusesBlankOrNonNumericId(string clid)
        {
            Assert.False(AppVar.FurnishSettings("CODE", clid));
        }

        [Theory]
        [InlineData("2", "01", "https://server2.exam-platform.example/TaskTesting/PwdCnfrm.aspx")]
        [InlineData("9999", "02", "https://server1.exam-platform.example/CBT9999/UserLogin.aspx?ClientID=999902")]
        public void AppUrlFollowsClient(string cid, string brid, string expected)
        {
            Assert.Equal(expected, AppVar.getAPPURL(cid, brid));
        }
    }
}
