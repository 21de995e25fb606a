/*
 * Checks support code outside the pages, with no running portal. The Globals encode/decode pair is
 * tried against both forms of the site path. TimeTrack is started on the AppDatabase.txt that
 * Globals writes, in a fresh temporary folder. Resource lookups go through Shared.Rm_GetString,
 * and a Licence is built with no licence file.
 */
using System;
using System.IO;
using time.track.framework;
using time.track.logic;
using Xunit;

namespace TimeTrack.Tests
{
    public class LogicSupportTests
    {
        /// <summary>
        /// Pipe-separated settings line; the start-up test builds one of the same shape, with the
        /// connection string second and the site path fourth.
        /// </summary>
        const string Line = "False|Data Source=127.0.0.1;Initial Catalog=timetrack;User ID=sa;Password=p|False|C:\\site|PT";

        [Fact]
        public void GlobalsRoundTripsWithThePathFormsOfBothCallers()
        {
            // FormDatabase encodes with Server.MapPath("~") (no trailing backslash); TimeTrack
            // decodes with the same path ending in a backslash.
            string encoded = Globals.Encode(Line, @"C:\inetpub\site");
            // Encoding must change the text; the two round trips then show that a trailing
            // backslash on either side does not change the result.
            Assert.NotEqual(Line, encoded);
            Assert.Equal(Line, Globals.Decode(encoded, @"C:\inetpub\site\"));
            Assert.Equal(Line, Globals.Decode(Globals.Encode(Line, @"C:\inetpub\site\"), @"C:\inetpub\site"));
        }

        [Fact]
        public void TimeTrackReadsTheAppDatabaseTxtWrittenByGlobals()
        {
            string site = Path.Combine(Path.GetTempPath(), "tt-support-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(site);
            string conn = "Data Source=127.0.0.1;Initial Catalog=tt_support;User ID=u;Password=p";
            // The same path string TimeTrack forms: site + "\" + "AppDatabase.txt".
            File.WriteAllText(site + "\\AppDatabase.txt", Globals.Encode("False|" + conn + "|False|" + site + "|PT", site));

            // Given only the site folder, TimeTrack must find and decode the file, so the
            // connection string it exposes equals the one written.
            var timeTrack = new TimeLogic.TimeTrack(site, "1.0.0.0", "", false);

            Assert.NotNull(timeTrack.Logic);
            Assert.Equal(conn, timeTrack.Logic.DbMethods.ConnectionString);
            Assert.False(timeTrack.UseCloud);
        }

        [Fact]
        public void ResxKeyResolvesThroughRmGetStringInTwoLanguages()
        {
            string pt = Shared.Rm_GetString("ViewPage", "PT");
            string en = Shared.Rm_GetString("ViewPage", "EN");
            Assert.False(string.IsNullOrEmpty(pt));
            // Both languages give the same text for this key, and it equals the default Resx
            // lookup, tying Rm_GetString to that resource manager.
            Assert.Equal(pt, en);
            Assert.Equal(time.track.logic.Resources.Localization.Resx.ResourceManager.GetString("ViewPage"), en);
        }

        [Fact]
        public void LicenceWithNoLicenceFileGrantsNoModule()
        {
            var licence = new Licence();
            // With no licence file, registration is needed, every module in the dictionary is off
            // and the user limit is 0.
            Assert.True(Licence.NeedToRegister());
            Assert.All(licence.GetModuleDictionary().Values, granted => Assert.False(granted));
            Assert.False(licence.ModulePortal);
            Assert.Equal(0, licence.UsersLimit);
            Assert.NotEqual(time.track.logic.Version.VersionType.Licensed, licence.GetLicenceInfo("Portal").AppVersionType);
        }
    }
}
