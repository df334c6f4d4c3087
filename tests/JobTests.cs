/*
 * Each test gets its own TestEnvironment, which supplies the sample project, its target files, the
 * URL of the running service replacement and the settings page. The page tests write the settings
 * file on disk first, open the page, set its controls by name, click its buttons, and then read
 * the control values, the settings object or the file back. The task tests build
 * TortaliaTaskSettings and call Run on the environment's project. They then inspect the returned
 * report, the rewritten target files and whether the service still has the project. The settings
 * file is the one state that a test sets up before the page or the task reads it.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using static PelbeFen.Tests.TestEnvironment;

namespace PelbeFen.Tests
{
    /// <summary>
    /// One test a job: the settings page opened as the host opens it, and the batch task run over
    /// the sample project against the service replacement.
    /// </summary>
    public class JobTests : System.IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test and calls Dispose after it, so
        /// every test starts from a fresh environment.
        /// </summary>
        private readonly TestEnvironment _env = new TestEnvironment();

        public void Dispose()
        {
            _env.Dispose();
        }

        [Fact]
        public void PageOpensWithTheSettingsFileValues()
        {
            // With no settings file, opening the page must create one: a polling interval of 5 and
            // an empty server URL are the expected defaults.
            File.Delete(SettingsFile);
            Control page = _env.OpenPage(new TortaliaTaskSettings());
            Assert.Contains("<pollingInterval>5</pollingInterval>", File.ReadAllText(SettingsFile));
            Assert.Equal("", Find<TextBox>(page, "txt_ServerUrl").Text);

            // The arguments are the server URL, user name, API key and polling interval, in that
            // order, as WritingTheConnectionKeepsThePollingInterval confirms for the fourth.
            WriteSettingsFile(_env.Url, "jane.doe", "demo-key", "0");
            page = _env.OpenPage(new TortaliaTaskSettings());
            Assert.Equal(_env.Url, Find<TextBox>(page, "txt_ServerUrl").Text);
            Assert.Equal("jane.doe", Find<TextBox>(page, "txt_UserName").Text);
            Assert.Equal("demo-key", Find<TextBox>(page, "txt_ApiKey").Text);
            Assert.Equal(_env.ProjectPath, Find<TextBox>(page, "txt_ProjFile").Text);
            // With a complete connection in the file, the settings box is expected to be usable
            // straight away, before Connect is clicked.
            Assert.True(Find<GroupBox>(page, "groupBox_Settings").Enabled);
        }

        [Fact]
        public void ConnectSavesTheConnectionAndListsTheGroups()
        {
            // The connection fields start empty, so anything Connect saves can only come from the
            // text boxes filled below.
            WriteSettingsFile("", "", "", "0");
            Control page = _env.OpenPage(new TortaliaTaskSettings());
            Find<TextBox>(page, "txt_ServerUrl").Text = _env.Url;
            Find<TextBox>(page, "txt_UserName").Text = "jane.doe";
            Find<TextBox>(page, "txt_ApiKey").Text = "demo-key";
            Find<Button>(page, "btnConnect").PerformClick();

            // A separate Settings instance reads the file from disk, which proves that Connect
            // wrote the typed values and did not just hold them in memory.
            Settings file = new Settings();
            file.GetSettings();
            Assert.Equal(new[] { _env.Url, "jane.doe", "demo-key" }, new[] { file.settingBaseUrl, file.settingUserName, file.settingApiKey });
            // The service replacement answers GET groups with the data file's groups unchanged, so
            // this list is those names in the order the page adds them.
            Assert.Equal(new[] { "Legal", "Marketing" }, Find<ComboBox>(page, "combo_Group").Items.Cast<string>());
        }

        [Fact]
        public void ConnectAsksAServerWhoseNameBeginsWithApi()
        {
            // Port 0 lets the operating system pick a free port. This listener plays the proxy,
            // accepts a single connection and keeps only the request line.
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            string requestLine = null;
            Thread answer = new Thread(() =>
            {
                using (TcpClient client = proxy.AcceptTcpClient())
                {
                    StreamReader request = new StreamReader(client.GetStream());
                    requestLine = request.ReadLine();
                    // The remaining header lines are read up to the blank line before answering.
                    // The reply is an empty JSON array whose Content-Length is 2, so the page sees
                    // an empty group list and no error.
                    while (request.ReadLine() != "") { }
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\n\r\n[]");
                    client.GetStream().Write(reply, 0, reply.Length);
                }
            }) { IsBackground = true };
            answer.Start();
            // The host api.example is never looked up: the request goes to the proxy, and an HTTP
            // proxy request carries the full URL in its request line.
            WriteSettingsFile("http://api.example/", "jane.doe", "demo-key", "0");
            Control page = _env.OpenPage(new TortaliaTaskSettings());
            Find<CheckBox>(page, "check_UseProxy").Checked = true;
            Find<TextBox>(page, "txt_ProxyServer").Text = "http://" + proxy.LocalEndpoint + "/";
            Find<Button>(page, "btnConnect").PerformClick();
            // Join waits until the single request has been answered, so requestLine has been set
            // before it is compared.
            answer.Join();
            proxy.Stop();

            // The absolute URL shows two things: the request went through the proxy, and the
            // groups path is the base URL plus api/v2.1/.
            Assert.Equal("GET http://api.example/api/v2.1/groups HTTP/1.1", requestLine);
        }

        /// <summary>
        /// This helper saves a valid connection, connects so that the group list is filled from the
        /// service, and picks Legal. Picking the group is what fills the project grid for the two
        /// tests below.
        /// </summary>
        private Control ConnectedPage(TortaliaTaskSettings settings)
        {
            WriteSettingsFile(_env.Url, "jane.doe", "demo-key", "0");
            Control page = _env.OpenPage(settings);
            Find<Button>(page, "btnConnect").PerformClick();
            Find<ComboBox>(page, "combo_Group").SelectedItem = "Legal";
            return page;
        }

        [Fact]
        public void PickingAGroupOffersItsEnginesForEachTargetLanguage()
        {
            DataGridView grid = Find<DataGridView>(ConnectedPage(new TortaliaTaskSettings()), "projectGrid");

            // Only the first two rows are compared. Column 1 holds the target language code in
            // lower case, and column 2 holds the engine choices.
            Assert.Equal(new[] { "de-de", "fr-fr" }, grid.Rows.Cast<DataGridViewRow>().Take(2).Select(row => row.Cells[1].Value));
            // The leading empty string is the "no engine" choice. As
            // OfferedEnginesAreReadyAndOfTheGroupOrStock shows, the list holds ready engines of
            // the chosen group plus engines with no group, each shown as "name ID:id".
            Assert.Equal(new[] { "", "Legal EN-DE ID:21", "Generic EN-DE ID:31" }, ((DataGridViewComboBoxCell)grid.Rows[0].Cells[2]).DataSource);
            Assert.Equal(new[] { "", "Generic EN-FR ID:32" }, ((DataGridViewComboBoxCell)grid.Rows[1].Cells[2]).DataSource);
        }

        [Fact]
        public void ChosenEnginesBecomeTheEngineMapping()
        {
            TortaliaTaskSettings settings = new TortaliaTaskSettings();
            Control page = ConnectedPage(settings);
            DataGridView grid = Find<DataGridView>(page, "projectGrid");
            grid.Rows[0].Cells[2].Value = "Legal EN-DE ID:21";
            grid.Rows[1].Cells[2].Value = "Generic EN-FR ID:32";
            Find<Button>(page, "btn_SetEngines").PerformClick();

            // The mapping is "language=engine choice" pairs joined by semicolons, in grid row
            // order, and it is written to the settings object itself.
            Assert.Equal("de-de=Legal EN-DE ID:21;fr-fr=Generic EN-FR ID:32", settings.LanguagesEngines);
            // The group is stored by its name, not by its numeric id.
            Assert.Equal("Legal", settings.Group);
        }

        [Fact]
        public void ProxySettingsShowAndEnable()
        {
            Control page = _env.OpenPage(new TortaliaTaskSettings());
            Button expander = Find<Button>(page, "btnExpander");
            GroupBox proxy = Find<GroupBox>(page, "groupBox_Proxy");
            GroupBox settingsGroup = Find<GroupBox>(page, "groupBox_Settings");
            // Expanding moves the settings box down from 150 to 280. That is 130 pixels of room
            // for the proxy box, and collapsing gives the same 130 back.
            Assert.Equal(150, settingsGroup.Top);
            Assert.False(proxy.Visible);

            expander.PerformClick();
            Assert.Equal(280, settingsGroup.Top);
            Assert.True(proxy.Visible);
            // The proxy server box stays disabled until the Use proxy box is ticked, even while it
            // is shown.
            Assert.False(Find<TextBox>(page, "txt_ProxyServer").Enabled);
            Find<CheckBox>(page, "check_UseProxy").Checked = true;
            Assert.True(Find<TextBox>(page, "txt_ProxyServer").Enabled);

            expander.PerformClick();
            Assert.Equal(150, settingsGroup.Top);
            Assert.False(proxy.Visible);
        }

        [Fact]
        public void ResetPutsTheDefaultsBack()
        {
            TortaliaTaskSettings settings = new TortaliaTaskSettings();
            Control page = _env.OpenPage(settings);
            CheckBox deleteProject = Find<CheckBox>(page, "check_DeleteProject");
            deleteProject.Checked = false;
            // Unticking the box changes the settings object at once, with no save step.
            Assert.False(settings.DeleteProject);

            Find<Button>(page, "btn_Reset").PerformClick();
            // Reset sets DeleteProject back to its default of true, and the bound check box
            // follows the setting as well.
            Assert.True(settings.DeleteProject);
            Assert.True(deleteProject.Checked);
        }

        /// <summary>
        /// This helper saves a connection with a polling interval of 0 and returns settings for the
        /// Marketing group with engines 11 and 32. The engine ids have to exist in the service's
        /// data, because POST projects rejects any other id with 400.
        /// </summary>
        private TortaliaTaskSettings TaskSettings(bool deleteProject)
        {
            WriteSettingsFile(_env.Url, "jane.doe", "demo-key", "0");
            return new TortaliaTaskSettings
            {
                Group = "Marketing",
                LanguagesEngines = "de-de=Marketing EN-DE ID:11;fr-fr=Generic EN-FR ID:32",
                DeleteProject = deleteProject
            };
        }

        /// <summary>
        /// This returns null when no trans-unit has that id, so the indexers that the tests apply
        /// to its result would then throw NullReferenceException.
        /// </summary>
        private static XmlElement Segment(string file, string id)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("x", "urn:oasis:names:tc:xliff:document:1.2");
            return (XmlElement)doc.SelectSingleNode("//x:trans-unit[@id='" + id + "']", ns);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TaskTranslatesTheOpenSegmentsOfEachLanguage(bool deleteProject)
        {
            PelbeFen task = new PelbeFen();
            // Run is given every *.sdlxliff file in the project's target-language folders.
            string report = task.Run(_env.Project, _env.Project.GetTargetLanguageFiles(), TaskSettings(deleteProject));

            foreach (string language in new[] { "de-DE", "fr-FR" })
            {
                string file = _env.TargetFile(language);
                // The report names each file under its target language code in lower case.
                Assert.Contains("<file language='" + language.ToLower() + "'>" + file + "</file>", report);
                // The service replacement copies the source of each open segment into its target
                // and marks the segment conf Draft. Segment 1 therefore comes back with its source
                // text.
                Assert.Equal("Welcome to our shop.", Segment(file, "1")["target"].InnerText);
                Assert.Equal("Draft", Segment(file, "1")["sdl:seg-defs"].FirstChild.Attributes["conf"].Value);
                Assert.Equal("Open every day.", Segment(file, "4")["target"].InnerText);
                // Segment 2 still has no conf, so it was not translated. Segment 3 keeps
                // Translated because the replacement skips any segment that already has a conf.
                Assert.Null(Segment(file, "2")["sdl:seg-defs"].FirstChild.Attributes["conf"]);
                Assert.Equal("Translated", Segment(file, "3")["sdl:seg-defs"].FirstChild.Attributes["conf"].Value);
            }
            // The existing French translation of segment 3 must survive the round trip to the
            // service unchanged.
            Assert.Equal("Merci.", Segment(_env.TargetFile("fr-FR"), "3")["target"].InnerText);
            // DeleteProject true is expected to remove the project from the service after the run,
            // and false to leave it there under task.projectId.
            Assert.Equal(!deleteProject, _env.ProjectExists(task.projectId));
        }

        [Fact]
        public void LatinAmericanSpanishFilesGoWithTheEsMxEngine()
        {
            // The stub project looks for target files in a folder named after each target language
            // code, so the project file and the folder are both renamed from de-DE to es-419.
            File.WriteAllText(_env.ProjectPath, File.ReadAllText(_env.ProjectPath).Replace("de-DE", "es-419"));
            Directory.Move(Path.GetDirectoryName(_env.TargetFile("de-DE")), Path.GetDirectoryName(_env.TargetFile("es-419")));
            TortaliaTaskSettings settings = TaskSettings(true);
            // The mapping names es-mx, while the files are es-419, and the report is expected to
            // list them under es-mx. Engine 31 is accepted even though it is named EN-DE, because
            // the replacement checks only that the engine id exists.
            settings.LanguagesEngines = "es-mx=Generic EN-DE ID:31";
            string report = new PelbeFen().Run(_env.Project, _env.Project.GetTargetLanguageFiles(), settings);

            Assert.Contains("<file language='es-mx'>" + _env.TargetFile("es-419") + "</file>", report);
            Assert.Equal("Welcome to our shop.", Segment(_env.TargetFile("es-419"), "1")["target"].InnerText);
        }

        [Fact]
        public void CancelStopsBeforeTheNextLanguageAndDeletesTheProject()
        {
            // The polling interval is 2 here, not the 0 used elsewhere. The test expects the
            // segments still untranslated after Cancel, even though the replacement has translated
            // the file by then, so the cancel must land before the result is fetched.
            WriteSettingsFile(_env.Url, "jane.doe", "demo-key", "2");
            PelbeFen task = new PelbeFen();
            string report = null;
            Thread run = new Thread(() => report = task.Run(_env.Project, _env.Project.GetTargetLanguageFiles(),
                new TortaliaTaskSettings { Group = "Marketing", LanguagesEngines = "de-de=x id:11;fr-fr=y id:32", DeleteProject = false }));
            run.Start();
            // This waits until the first translate call has reached the service, so Cancel arrives
            // while Run is still busy on its own thread.
            _env.WaitForRequest("/translate");
            task.Cancel(false);
            run.Join();

            // The fr-fr language is never started, and its file stays as it was, with no conf on
            // segment 1.
            Assert.DoesNotContain("fr-fr", report);
            Assert.False(_env.ProjectExists(task.projectId));
            // The de-DE target of segment 1 is expected to stay empty, because the translated file
            // was never downloaded into it.
            Assert.Equal("", Segment(_env.TargetFile("de-DE"), "1")["target"].InnerText);
            Assert.Null(Segment(_env.TargetFile("fr-FR"), "1")["sdl:seg-defs"].FirstChild.Attributes["conf"]);
        }
    }
}
