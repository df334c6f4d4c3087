/*
 * These tests check single rules of the helper classes without a server. They write temporary
 * XLIFF files to test which files are sent, pass strings and JSON text straight to the parsing
 * methods, and read back the project-creation JSON. The two settings tests use the same
 * SettingsFile path that JobTests writes, and they check what survives a write and what a broken
 * file is replaced with.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;
using static PelbeFen.Tests.TestEnvironment;

namespace PelbeFen.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: which files are sent, how the engine mapping is read, what
    /// the service is sent, what is taken from its answers, and how the settings file is kept.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// An open segment has neither a locked nor a conf attribute. Any conf value, even Draft,
        /// makes a segment count as not open.
        /// </summary>
        private const string Open = "<trans-unit id='1'><sdl:seg-defs><sdl:seg id='1'/></sdl:seg-defs></trans-unit>";
        private const string Locked = "<trans-unit id='2'><sdl:seg-defs><sdl:seg id='2' locked='true'/></sdl:seg-defs></trans-unit>";
        private const string Confirmed = "<trans-unit id='3'><sdl:seg-defs><sdl:seg id='3' conf='Draft'/></sdl:seg-defs></trans-unit>";

        /// <summary>
        /// Cases in order: an open segment counts; locked plus confirmed does not; a trans-unit
        /// without seg-defs does not; an open segment outside any group counts; it also counts
        /// beside an empty unit in the same group; and an unclosed group, which is not well-formed
        /// XML, is expected to give false rather than throw.
        /// </summary>
        [Theory]
        [InlineData("<group>" + Open + "</group>", true)]
        [InlineData("<group>" + Locked + "</group><group>" + Confirmed + "</group>", false)]
        [InlineData("<group><trans-unit id='1'/></group>", false)]
        [InlineData("<group><trans-unit id='1'/></group>" + Locked + Open, true)]
        [InlineData("<group><trans-unit id='1'/>" + Locked + Open + "</group>", true)]
        [InlineData("<group>" + Open, false)]
        public void OnlyFilesWithAnOpenSegmentAreSent(string body, bool sent)
        {
            // GetTempFileName creates an empty file, which is then overwritten with a full XLIFF
            // wrapper declaring both namespaces, so that only the body differs between cases.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<xliff xmlns='urn:oasis:names:tc:xliff:document:1.2' xmlns:sdl='http://sdl.com/FileTypes/SdlXliff/1.0'>" +
                                    "<file><header/><body>" + body + "</body></file></xliff>");
            Assert.Equal(sent, new FileHelper().IsValidSdlXliffFile(file));
            File.Delete(file);
        }

        [Fact]
        public void EngineMappingGivesLanguagesFilesAndEngines()
        {
            const string mapping = "de-DE=Marketing EN-DE ID:11;FR-fr=Generic EN-FR ID:32";
            // Codes come back in lower case whatever case the mapping uses, so FR-fr becomes
            // fr-fr.
            Assert.Equal(new[] { "de-de", "fr-fr" }, new FileIterator().GetTargetLanguages(mapping));
            // Only files whose language value equals the requested code are returned.
            Assert.Equal(new[] { "b.sdlxliff" }, new FileIterator().GetMatchingFiles(
                new Dictionary<string, string> { { "a.sdlxliff", "de-de" }, { "b.sdlxliff", "fr-fr" } }, "fr-fr"));
            // The language lookup ignores case, and the engine name comes back in lower case.
            Assert.Equal("generic en-fr id:32", new TortaliaHelper().GetEngineName(mapping, "FR-FR"));
        }

        [Theory]
        [InlineData("http://127.0.0.1:8080")]
        [InlineData("http://127.0.0.1:8080/")]
        public void ServerUrlEndsInTheApiVersion(string baseUrl)
        {
            // With or without a trailing slash on the base URL, exactly one slash joins it to the
            // version, and the result ends in a slash.
            Assert.Equal("http://127.0.0.1:8080/api/v2.1/", new TortaliaHelper().GetServerUrl(baseUrl, "api/v2.1"));
        }

        [Theory]
        [InlineData("11", JTokenType.Integer)]
        [InlineData("en-de-legal", JTokenType.String)]
        public void ProjectQueryQuotesOnlyNonNumericEngines(string engine, JTokenType type)
        {
            // The arguments are the project name, source language, target language, engine and
            // group id.
            JObject query = JObject.Parse(new JsonHelper().GenerateProjectCreationQuery("Sample_en-us_de-de", "en-us", "de-de", engine, "2"));
            // A numeric engine such as 11 is written as a JSON number, and any other engine as a
            // string. The group id "2" also becomes the number 2.
            Assert.Equal(type, query["engine"].Type);
            Assert.Equal(engine, query["engine"].ToString());
            Assert.Equal(2, (int)query["group"]);
            Assert.Equal("de-de", (string)query["target-language"]);
        }

        [Fact]
        public void GroupIdIsFoundByNameWhateverItsCase()
        {
            // The id key comes before or after the name, depending on the group, and LEGAL still
            // matches Legal, giving its id 2 as a string.
            Assert.Equal("2", new TortaliaSettings().GetGroupId("[{\"id\":1,\"name\":\"Marketing\"},{\"name\":\"Legal\",\"id\":2},{\"id\":3,\"name\":\"Other\"}]", "LEGAL"));
        }

        [Fact]
        public void OfferedEnginesAreReadyAndOfTheGroupOrStock()
        {
            string engines = "[{\"id\":11,\"name\":\"Group\",\"group\":1,\"ready\":true}," +
                             "{\"id\":13,\"name\":\"Training\",\"group\":1,\"ready\":false}," +
                             "{\"id\":21,\"name\":\"Other group\",\"group\":2,\"ready\":true}," +
                             "{\"id\":31,\"name\":\"Stock\",\"group\":null,\"ready\":true}]";
            // For group 1: 11 is kept (ready, in the group), 13 is dropped (not ready), 21 is
            // dropped (another group), and 31 is kept (no group, so stock). The list opens with an
            // empty choice.
            Assert.Equal(new[] { "", "Group ID:11", "Stock ID:31" }, new TortaliaSettings().GetStockEngines(engines, "1"));
        }

        [Fact]
        public void WritingTheConnectionKeepsThePollingInterval()
        {
            // The polling interval starts at 7. WriteSettings takes no polling argument, so the 7
            // must be carried over from the file.
            WriteSettingsFile("http://old/", "old", "old-key", "7");
            Settings settings = new Settings();
            // The order here is URL, API key, user name, use proxy, proxy server, proxy user,
            // proxy password. The key comes before the user name, unlike in WriteSettingsFile.
            settings.WriteSettings("http://127.0.0.1:8080/", "key", "jane.doe", "True", "http://proxy/", "proxy-user", "secret");
            settings.GetSettings();
            Assert.Equal(new[] { "http://127.0.0.1:8080/", "key", "jane.doe", "True", "http://proxy/", "proxy-user", "secret", "7" },
                new[] { settings.settingBaseUrl, settings.settingApiKey, settings.settingUserName, settings.settingUseProxy,
                    settings.settingProxyServer, settings.settingProxyUserName, settings.settingProxyPassword, settings.settingWaitInterval });
        }

        [Fact]
        public void BrokenSettingsFileIsRewrittenWithDefaults()
        {
            // The folder may not exist yet. The file written here has a base URL but none of the
            // other elements.
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllText(SettingsFile, "<settings><baseUrl>http://127.0.0.1:8080/</baseUrl></settings>");
            // The first read meets the incomplete file and is expected to rewrite it with
            // defaults. The second instance then reads the new file: the written base URL is gone,
            // replaced by an empty one, with use proxy false and a polling interval of 5.
            new Settings().GetSettings();
            Settings settings = new Settings();
            settings.GetSettings();
            Assert.Equal(new[] { "", "false", "5" }, new[] { settings.settingBaseUrl, settings.settingUseProxy, settings.settingWaitInterval });
        }
    }
}
