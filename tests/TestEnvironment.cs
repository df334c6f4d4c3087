/*
 * Gives each test its own copy of the stub translation service, the sample project and the
 * settings page. The constructor reserves a loopback port, starts the service under mono with that
 * port and a data file, and gathers every line the service prints into a shared list. It then
 * blocks until a line containing "Listening" arrives, and copies the sample project tree into a
 * new folder under HOME. Tests open the settings page, look up controls by name and ask the
 * service about projects. Dispose closes the forms, stops the service and deletes the copied
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Sdl.ProjectAutomation.FileBased;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelbeFen.Tests
{
    /// <summary>
    /// The service replacement on a free port, the settings file and log folder that
    /// test.runsettings points HOME and temp at, a fresh copy of the sample project, and the
    /// settings page as the host opens it.
    /// </summary>
    public sealed class TestEnvironment : IDisposable
    {
        public static readonly string Home = Environment.GetEnvironmentVariable("HOME");
        public static readonly string SettingsFile = Path.Combine(Home, "Tortalia", "TortaliaSettings3.0.xml");
        /// <summary>
        /// Four levels up from the test output folder. The stubs and example paths below are
        /// resolved from here.
        /// </summary>
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));

        private readonly Process _server;
        /// <summary>
        /// The output handler writes this list on another thread and WaitForRequest reads it, so
        /// every access locks the list itself.
        /// </summary>
        private readonly List<string> _requests = new List<string>();
        private readonly List<Form> _forms = new List<Form>();
        public readonly string Url;
        public readonly string ProjectPath;

        public TestEnvironment()
        {
            // Port 0 makes the OS choose a free port. The listener is stopped after the port is
            // read so the service can bind that port itself.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            _server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TortaliaServer.exe"), port,
                Path.Combine(Root, "stubs/TortaliaServer/tortalia-data.json")))
            {
                // Redirecting standard output requires UseShellExecute to be false.
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // e.Data is null when the output stream ends, so WaitForRequest skips null lines.
            _server.OutputDataReceived += (sender, e) =>
            {
                lock (_requests) _requests.Add(e.Data);
            };
            _server.BeginOutputReadLine();
            // The constructor does not return until the service reports that it is ready.
            WaitForRequest("Listening");

            // A fresh GUID folder keeps each environment's project copy apart.
            string folder = Path.Combine(Home, Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(Path.Combine(Root, "example/sample"), "*", SearchOption.AllDirectories))
            {
                // Strips the source root and its separator. For example, a file at
                // sample/de-de/Welcome.sdlxliff is copied to folder/de-de/Welcome.sdlxliff.
                string copy = Path.Combine(folder, file.Substring(Path.Combine(Root, "example/sample").Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            ProjectPath = Path.Combine(folder, "Sample.sdlproj");
        }

        public FileBasedProject Project
        {
            // Builds a new instance on every access, so each read loads the project file as it is
            // on disk at that moment.
            get { return new FileBasedProject(ProjectPath); }
        }

        public string TargetFile(string language)
        {
            return Path.Combine(Path.GetDirectoryName(ProjectPath), language, "Welcome.sdlxliff");
        }

        /// <summary>Waits until the service has printed a line that contains the text.</summary>
        public void WaitForRequest(string text)
        {
            // 200 tries of 50 ms each give up after about 10 seconds. The search covers every line
            // gathered so far, so a line printed before the call also counts.
            for (int i = 0; i < 200; i++)
            {
                lock (_requests)
                    if (_requests.Exists(line => line != null && line.Contains(text))) return;
                Thread.Sleep(50);
            }
            throw new TimeoutException(text);
        }

        public static void WriteSettingsFile(string baseUrl, string userName, string apiKey, string pollingInterval)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllText(SettingsFile, "<?xml version='1.0'?><settings><baseUrl>" + baseUrl + "</baseUrl><apiKey>" +
                apiKey + "</apiKey><username>" + userName + "</username><useProxy>false</useProxy><proxyServer>" +
                "</proxyServer><proxyUserName></proxyUserName><proxyPassword></proxyPassword><pollingInterval>" +
                pollingInterval + "</pollingInterval></settings>");
        }

        /// <summary>Opens the task's settings page for the sample project in a window, as the host does.</summary>
        public Control OpenPage(TortaliaTaskSettings settings)
        {
            // The project path must be set on the settings before they become the page's data
            // source.
            settings.ProjectFile = ProjectPath;
            TortaliaTaskSettingsPage page = new TortaliaTaskSettingsPage { DataSource = settings };
            Control control = (Control)page.GetControl();
            Form form = new Form();
            form.Controls.Add(control);
            form.Show();
            // Handles pending window messages so the control is shown before it is returned.
            Application.DoEvents();
            _forms.Add(form);
            return control;
        }

        public static T Find<T>(Control page, string name) where T : Control
        {
            // The search covers all descendants and returns the first match. It throws
            // IndexOutOfRangeException when no control has the name.
            return (T)page.Controls.Find(name, true)[0];
        }

        /// <summary>True while the service still holds the project: it takes a new file for it.</summary>
        public bool ProjectExists(string projectId)
        {
            WebClient client = new WebClient();
            client.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("jane.doe:demo-key"));
            try
            {
                // UploadString sends a POST. A successful response means the service still accepts
                // files for the project.
                client.UploadString(Url + "api/v2.1/translation-files",
                    "{\"project\":" + projectId + ",\"name\":\"probe\",\"source-language\":\"en-us\",\"target-language\":\"de-de\"}");
                return true;
            }
            catch (WebException e)
            {
                // A 404 means the project is gone. Any other failure is rethrown.
                if (((HttpWebResponse)e.Response).StatusCode == HttpStatusCode.NotFound) return false;
                throw;
            }
        }

        public void Dispose()
        {
            // Runs in this order: the forms are closed first, then the service is killed and
            // awaited, and finally the copied project folder is deleted recursively.
            foreach (Form form in _forms) form.Dispose();
            _server.Kill();
            _server.WaitForExit();
            Directory.Delete(Path.GetDirectoryName(ProjectPath), true);
        }
    }
}
