/*
 * Runs as a batch task that sends the project's target files to a remote machine translation
 * service and writes the translated files back over the local copies. OnInitializeTask loads
 * settings and opens the log. The first ConfigureConverter call then does the whole job for all
 * task files and sets a flag so later calls return at once. For each language in the engine
 * mapping it creates a remote project, uploads the valid files, starts translation of each, polls
 * each until done, downloads it and may delete the project. The steps pass the current project id,
 * file id and file path through fields, so they must run in that order; Cancel only sets a flag
 * that the loop checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Sdl.FileTypeSupport.Framework.IntegrationApi;
using Sdl.ProjectAutomation.AutomaticTasks;
using Sdl.ProjectAutomation.Core;

namespace PelbeFen
{
    /// <summary>
    /// The task processes target files and declares target files as its output; its settings come
    /// from the settings class and page named in RequiresSettings.
    /// </summary>
    [AutomaticTask("PelbeFen_ID",
        "PelbeFen_Name",
        "PelbeFen_Description",
        GeneratedFileType = AutomaticTaskFileType.Target)]
    [AutomaticTaskSupportedFileType(AutomaticTaskFileType.Target)]
    [RequiresSettings(typeof (TortaliaTaskSettings), typeof (TortaliaTaskSettingsPage))]
    public class PelbeFen : AbstractFileContentProcessingAutomaticTask
    {
        /// <summary>
        /// Appended to the configured server address by GetServerUrl to form the base of every
        /// request URL.
        /// </summary>
        private string apiVersion = "api/v2.1";
        /// <summary>
        /// Set from the id in the CreateProject response; UploadFile and DeleteProject send it, so
        /// it must be set for the current language first.
        /// </summary>
        public string projectId;
        /// <summary>
        /// Id of the remote file being worked on: UploadFile sets it, and the translate loops
        /// overwrite it before each TranslateFile, WaitForTranslation and DownloadFile call.
        /// </summary>
        private string fileId;
        public string[] files;
        /// <summary>
        /// Local path that DownloadFile overwrites with the translated content.
        /// </summary>
        private string fileName;
        private string baseUrl;
        public BackgroundWorker task;
        private string MyProxyHostString;
        /// <summary>
        /// Raised by WaitForTranslation when the service reports the file as new; the caller clears
        /// it after skipping that file's download.
        /// </summary>
        private bool bTranslationFailed;

        /// <summary>
        /// Parallel lists: the same index holds a remote file id and its local path, filled in
        /// upload order and cleared for each language.
        /// </summary>
        private List<string> uploadedId = new List<string>();
        private List<string> uploadedFileName = new List<string>();
        private JsonHelper _jsonHelper = new JsonHelper();
        private readonly TortaliaHelper _tortaliaHelper = new TortaliaHelper();
        /// <summary>
        /// One proxy object shared by all requests; each request method sets its address and
        /// credentials again before use.
        /// </summary>
        private WebProxy myProxy = new WebProxy();
        private FileIterator _fileIt = new FileIterator();
        private FileHelper _fileHelper = new FileHelper();
        private string groupId;
        private TortaliaSettings _tortaliaSettings = new TortaliaSettings();
        private Settings _settingsFile = new Settings();

        /// <summary>
        /// Becomes true after the first full run so later ConfigureConverter calls do nothing.
        /// </summary>
        private bool processed = false;
        /// <summary>
        /// Set by Cancel and read at the start of each language, after each wait and before the
        /// project is deleted.
        /// </summary>
        private bool interrupt = false;
        /// <summary>
        /// Log path in the directory named by the temp environment variable.
        /// </summary>
        private string logFileName =
            Environment.GetEnvironmentVariable("temp") + "\\Tortalia_Studio_2019_LogFile.log";
        private TortaliaTaskSettings _settings;
        /// <summary>
        /// Report text built up as the run proceeds and closed in TaskComplete.
        /// </summary>
        private string _reportContent;
        private StreamWriter _logFile;

        /// <summary>
        /// Initializes the automatic task.
        /// </summary>
        protected override void OnInitializeTask()
        {
            // The saved connection settings must be loaded before any validation or request reads
            // them.
            _settingsFile.GetSettings();
            _reportContent += "<task name='Tortalia Translation'>";

            _settings = GetSetting<TortaliaTaskSettings>();
            base.OnInitializeTask();
            long iSize = 0;
            if (File.Exists(logFileName))
            {
                System.IO.FileInfo fInfo = new System.IO.FileInfo(logFileName);

                iSize = fInfo.Length;
                // Past about 2 MB the log is copied to an archive file whose name carries the
                // current time with ':' and '.' replaced, then restarted empty because this writer
                // doesn't append.
                if (iSize > 2000000)
                {
                    File.Copy(logFileName, "Tortalia_Studio_2019_log_archived_" +
                        DateTime.Now.ToString()
                        .Replace(':', '-').Replace('.', '-') + ".log");
                    _logFile = new StreamWriter(logFileName);
                }
                else
                {
                    // Smaller logs are appended to.
                    _logFile = new StreamWriter(logFileName, true);
                }
                
            }
            // A missing log is created here, so every path leaves a writer open for
            // ConfigureConverter.
            if (!File.Exists(logFileName)) _logFile = new StreamWriter(logFileName);

        }


        /// <summary>
        /// Fetches the groups list from the service and picks the id that matches the group name
        /// chosen in the task settings.
        /// </summary>
        private string GetGroupId()
        {
            string str = _tortaliaSettings.GetJson(_settingsFile.settingBaseUrl, _settingsFile.settingApiKey,
                _settingsFile.settingUserName, "groups", Convert.ToBoolean(_settingsFile.settingUseProxy),
                _settingsFile.settingProxyServer, _settingsFile.settingProxyUserName, _settingsFile.settingProxyPassword);

            return _tortaliaSettings.GetGroupId(str, _settings.Group);
        }

        /// <summary>
        /// Completes the automatic task.
        /// </summary>
        public override void TaskComplete()
        {
            // The report is closed before it is handed over, since file entries were appended
            // between the opening and closing tags.
            _reportContent += "</task>"; 
            CreateReport(_reportContent);
        }
        
        /// <summary>
        /// entry point for the task
        /// </summary>
        /// <param name="projectFile"></param>
        /// <param name="multiFileConverter"></param>
        protected override void ConfigureConverter(ProjectFile projectFile, IMultiFileConverter multiFileConverter)
        {
            // The framework calls this per file, but the first call handles every task file, so
            // later calls return here.
            if (processed) return;
            // With missing settings, processed stays false, so each later call validates and warns
            // again.
            if (!ValidateSettings()) return;
            _logFile.WriteLine();
            _logFile.WriteLine(GetDate()+";" + Project.GetProjectInfo().Name);
            // Adds a slash if missing, then the API version and a final slash, so the request
            // methods can append paths directly.
            baseUrl = _tortaliaHelper.GetServerUrl(_settingsFile.settingBaseUrl, apiVersion);

            // Maps each local file path to its lower-cased language code; GetMatchingFiles later
            // selects paths by exact code.
            Dictionary<string, string> files = new Dictionary<string, string>(); //store path to files and their languages

            List<string> langs = new List<string>();
            foreach (ProjectFile taskFile in TaskFiles)
            {
                langs.Add(taskFile.Language.IsoAbbreviation.ToLower());
                // Dictionary.Add throws if the same local path appears twice among the task files.
                // Files are keyed by the service's code, es-mx for es-419, as the engine mapping is.
                files.Add(taskFile.LocalFilePath, taskFile.Language.IsoAbbreviation.ToLower().Replace("es-419", "es-mx"));
            }

           // Looked up once and reused for every language's project.
           groupId = GetGroupId();

            // Languages come from the engine mapping, not from the task files, so a mapped
            // language with no task files still gets a project created.
            string[] engLang=_fileIt.GetTargetLanguages(_settings.LanguagesEngines);
            foreach (string s in engLang)
            {
                string targetLanguage = s;
                // Latin American Spanish is sent to the service as "es-mx"; the settings page
                // already writes that code into the engine mapping.
                if (targetLanguage == "es-419") targetLanguage = "es-mx";
                _logFile.WriteLine(GetDate()+";Processing target language: " + targetLanguage);
                // A cancel takes effect here only at the start of a language, after the previous
                // language's work has finished.
                if (interrupt == true)
                {
                    break;
                }
                // Ids and paths are kept per language, since each language has its own remote
                // project.
                uploadedId.Clear();
                uploadedFileName.Clear();
                // GetEngineName throws when the code is not in the mapping; an empty engine entry
                // skips the language below.
                string engine = _tortaliaHelper.GetEngineName(_settings.LanguagesEngines, targetLanguage);
                _logFile.WriteLine(GetDate()+";Getting engine: " + engine);

                if (engine.Trim() == "")
                {
                    continue;
                }

                string sourceLang = Project.GetProjectInfo().SourceLanguage.IsoAbbreviation.ToLower();

                string engString = _tortaliaSettings.GetJson(_settingsFile.settingBaseUrl, _settingsFile.settingApiKey,
                    _settingsFile.settingUserName, "engines?source="+sourceLang.Substring(0,2)+"&target="+s.Substring(0,2),
                    Convert.ToBoolean(_settingsFile.settingUseProxy), _settingsFile.settingProxyServer,
                    _settingsFile.settingProxyUserName, _settingsFile.settingProxyPassword);
                // The engine id is the text after the last ' id:' marker; for example 'general
                // id:42' gives pos 7, the substring ' id:42' and the id '42'. Without the marker
                // pos is -1 and Substring throws.
                int pos = engine.LastIndexOf(" id:");
                string id = engine.Substring(pos, engine.Length - pos).Replace(@" id:", "");


                _logFile.WriteLine(GetDate() + ";Creating project: " + Project.GetProjectInfo().Name +
                                   "_" + sourceLang + "_" + targetLanguage);
                // The project name joins the project name, source and target codes with
                // underscores; a false return, meaning an empty engine id, skips the language.
                if (!CreateProject(Project.GetProjectInfo().Name + "_" + sourceLang + "_" + targetLanguage, sourceLang, s, id,groupId))
                {
                    continue;
                }


                // fisierele existente in proiect
                string[] matchFiles = _fileIt.GetMatchingFiles(files, s);
                // Files that fail the validity check are skipped without upload; for each uploaded
                // one, UploadFile leaves the new remote id in fileId, which is recorded with the
                // path.
                foreach (string file in matchFiles)
                {
                    _logFile.WriteLine(GetDate()+";Uploading file: " + file);
                    if (_fileHelper.IsValidSdlXliffFile(file) == false) continue;
                    fileName = file;
                    UploadFile(file, sourceLang, s.ToLower());
                    uploadedId.Add(fileId); //store list of ids generated from api
                    uploadedFileName.Add(fileName);
                    _reportContent += "<file language='" + s + "'>" + fileName + "</file>";
                }

                // Translation is started for every uploaded file before any is polled.
                for(int i=0; i<uploadedId.Count; i++)
                {
                    fileId = uploadedId[i];
                    _logFile.WriteLine(GetDate()+";Translating file ID: " + fileId);
                    TranslateFile();
                }



                // A failed file is skipped with the flag reset so it can't affect the next file;
                // after a cancel the remaining files are still polled but none are downloaded.
                for (int i = 0; i < uploadedId.Count; i++)
                {
                    fileName = uploadedFileName[i];
                    fileId = uploadedId[i];
                    _logFile.WriteLine(GetDate()+";Waiting for translation of file ID: " + fileId);
                    WaitForTranslation();
                    if (bTranslationFailed)
                    {
                        bTranslationFailed = false;
                        continue;
                    }
                    if (interrupt==true)
                    {
                        continue;
                    }
                    _logFile.WriteLine(GetDate()+";Downloading file ID: " + fileId);
                    DownloadFile();
                }

                // The project is removed when the settings ask for it or after a cancel, using
                // this language's projectId.
                if (_settings.DeleteProject == true ||
                    interrupt == true) DeleteProject();
            }
            // Later calls return at the processed check before writing, so the log can be closed
            // here.
            processed = true;
            _logFile.Close();
        }


        public override void Cancel(bool doRollback)
        {
            // Only sets the flag; requests and waits already running are not stopped.
            interrupt = true;
        }

        #region activity functions

        /// <summary>
        /// Shows a warning and returns false if the user name, API key, group, engine mapping or
        /// base URL is an empty string.
        /// </summary>
        private bool ValidateSettings()
        {
            _fileHelper = new FileHelper();

            if (_settingsFile.settingUserName == "" || _settingsFile.settingApiKey == "" ||
                _settings.Group == "" || _settings.LanguagesEngines == "" ||
                _settingsFile.settingBaseUrl == "")
            {
                MessageBox.Show(PluginResources.MsgParameterMissing, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
        
        private bool CreateProject(string projectName, string sourceLanguage, string targetLanguage, string engine,
            string group)
        {
            // The engine argument is the engine id; an empty id ends the call before any request.
            if (engine == "") return false;
            // Codes longer than five characters are cut to their first two letters, so sr-latn-rs
            // becomes sr, while a five-character code such as fr-fr is sent whole.
            if (sourceLanguage.Length>5) sourceLanguage = sourceLanguage.Substring(0, 2);
            if (targetLanguage.Length > 5) targetLanguage = targetLanguage.Substring(0, 2);
            string JSON = _jsonHelper.GenerateProjectCreationQuery(projectName, sourceLanguage, targetLanguage, engine,
                group);
            _logFile.WriteLine(GetDate()+";Project creation parameters: " + JSON);
            string url = baseUrl + "projects";            
            _logFile.WriteLine(GetDate()+";Project creation Url: " + url);
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
            if (Convert.ToBoolean(_settingsFile.settingUseProxy))
            {
                MyProxyHostString = _settingsFile.settingProxyServer;
                myProxy.Address = new Uri(MyProxyHostString);
                myProxy.Credentials = new NetworkCredential(_settingsFile.settingProxyUserName,
                    _settingsFile.settingProxyPassword);
                request.Proxy = myProxy;
            }
            
            // Basic authentication: the user name and API key joined by a colon, taken as ASCII
            // bytes and base64-encoded; each request method builds this header the same way.
            String encoded = System.Convert.ToBase64String(Encoding.ASCII.GetBytes(_settingsFile.settingUserName + ":" + _settingsFile.settingApiKey));
            request.Headers.Add("Authorization", "Basic " + encoded);
            request.Method = "POST";

            using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                streamWriter.Write(JSON);
                streamWriter.Flush();
                streamWriter.Close();
            }
            //receive response
            HttpWebResponse response=null;
            try
            {
                response = (HttpWebResponse) request.GetResponse();                
            }
            catch
            {
                // Any failure of the request, not only a bad engine id, surfaces as this
                // exception, and the original exception is not passed on.
                throw new Exception("Probable cause: invalid engine id");
            }
            Stream receiveStream = response.GetResponseStream();
            StreamReader readStream = new StreamReader(receiveStream, Encoding.UTF8);
            string strResponse = readStream.ReadToEnd();
            _logFile.WriteLine(GetDate()+";Project creation response: " + strResponse);
            receiveStream.Close();
            JObject jsonObject = JObject.Parse(strResponse);
            // Only a top-level id property is read; if the response has none, projectId keeps its
            // earlier value.
            foreach (KeyValuePair<string, JToken> keyValuePair in jsonObject)
            {
                if (keyValuePair.Key == "id") projectId = keyValuePair.Value.ToString();
            }
            return true;
        }

        /// <summary>
        /// upload file to server
        /// </summary>
        /// <param name="fileName">path to file</param>
        /// <param name="src"></param>
        /// <param name="trg"></param>
        public void UploadFile(string fileName, string src, string trg)
        {
            // Same cut to two letters as in CreateProject for codes longer than five characters.
            if (src.Length > 5) src = src.Substring(0, 2);
            if (trg.Length > 5) trg = trg.Substring(0, 2);
            HttpWebRequest request=
                (HttpWebRequest) WebRequest.Create(baseUrl + "translation-files");

            String encoded = System.Convert.ToBase64String(Encoding.ASCII.GetBytes(_settingsFile.settingUserName + ":" + _settingsFile.settingApiKey));
            request.Headers.Add("Authorization", "Basic " + encoded);
            request.Method = "POST";
            if (Convert.ToBoolean(_settingsFile.settingUseProxy))
            {
                MyProxyHostString = _settingsFile.settingProxyServer;
                myProxy.Address = new Uri(MyProxyHostString);
                myProxy.Credentials = new NetworkCredential(_settingsFile.settingProxyUserName,
                    _settingsFile.settingProxyPassword);
                request.Proxy = myProxy;
            }
            string baseFile = fileName;

            //substract file name
            int pos = fileName.LastIndexOf(@"\") + 1;
            // The name after the last backslash, so C:\p\a.sdlxliff gives a.sdlxliff; with no
            // backslash pos is 0 and the whole path is kept.
            baseFile = fileName.Substring(pos, fileName.Length - pos);

            // The first request registers the file in the current project and returns its id; the
            // content is sent separately below.
            string JSON = _jsonHelper.GenerateUploadQuery(projectId, fileName, baseFile, src, trg);
            _logFile.WriteLine(GetDate()+";Upload JSON parameters: "+JSON);
            using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                streamWriter.Write(JSON);
                streamWriter.Flush();
                streamWriter.Close();
            }

            //receive response
            var response = (HttpWebResponse) request.GetResponse();
            Stream receiveStream = response.GetResponseStream();
            StreamReader readStream = new StreamReader(receiveStream);
            string strResponse = readStream.ReadToEnd();
            _logFile.WriteLine(GetDate()+";File upload response: " + strResponse);

            receiveStream.Close();

            string id = string.Empty;
            JObject jsonObject = JObject.Parse(strResponse);
            //keep id
            foreach (KeyValuePair<string, JToken> keyValuePair in jsonObject)
            {
                if (keyValuePair.Key == "id") id = keyValuePair.Value.ToString();
            }
            // Stored for the caller to record; empty if the response had no id.
            fileId = id;
            #region apeleaz api

            //call upload api
            XmlDocument doc = null;
            HttpWebResponse httpResponse = null;
            Stream httpRequestStream = null;
            Stream httpResponseStream = null;
            XmlTextReader xmlReader = null;
            // The second request posts the whole document to the new file id.
            String url = baseUrl + "translation-files/" + id;
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
            _logFile.WriteLine(GetDate() + ";File upload request Url: " + url);
            httpRequest.Headers.Add("Authorization", "Basic " + encoded);
            try
            {
                XmlDocument getXliff = new XmlDocument();
                getXliff.PreserveWhitespace = true; //to preserve \r\n tags
                getXliff.Load(fileName);
                // The body is the re-serialized document as UTF-8, and ContentLength is its byte
                // count.
                byte[] postData = Encoding.UTF8.GetBytes(getXliff.OuterXml);
                httpRequest.Method = "POST";
                httpRequest.ContentLength = postData.Length;
                httpRequest.ContentType = "text/xml;encoding=utf-8";
                httpRequestStream = httpRequest.GetRequestStream();
                httpRequestStream.Write(postData, 0, postData.Length);
                httpRequestStream.Close();
                httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    // Load response into XmlDocument
                    httpResponseStream = httpResponse.GetResponseStream();
                    xmlReader = new XmlTextReader(httpResponseStream);
                    // With no resolver, the response parser doesn't fetch external DTDs or
                    // entities.
                    xmlReader.XmlResolver = null;
                    XmlDocument resultDoc = new XmlDocument();
                    resultDoc.Load(xmlReader);
                    doc = resultDoc;
                    xmlReader.Close();
                }
                httpResponse.Close();
            }
            catch (System.Net.WebException exc)
            {
                // Both handlers rethrow only the message as a plain Exception, so the original
                // type and inner details don't reach the caller.
                throw new System.Exception(exc.Message);
            }
            catch (System.Exception exc)
            {
                throw new System.Exception(exc.Message);
            }
            finally
            {
                // The request stream and the response are closed on every path, including after an
                // exception.
                if (httpRequestStream != null) httpRequestStream.Close();
                if (httpResponse != null) httpResponse.Close();
            }
            
            #endregion
           
        }
      

        /// <summary>
        /// Starts translation of the file in fileId with an empty POST; ContentLength 0 states that
        /// no body follows.
        /// </summary>
        private void TranslateFile()
        {
            string url = baseUrl + "translation-files/" + fileId + "/translate";
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
            _logFile.WriteLine(GetDate()+";Translate file Url: " + url);
            String encoded = System.Convert.ToBase64String(Encoding.ASCII.GetBytes(_settingsFile.settingUserName + ":" + _settingsFile.settingApiKey));

            request.Headers.Add("Authorization", "Basic " + encoded);
            request.Method = "POST";
            request.ContentLength = 0;
            if (Convert.ToBoolean(_settingsFile.settingUseProxy))
            {
                MyProxyHostString = _settingsFile.settingProxyServer;
                myProxy.Address = new Uri(MyProxyHostString);
                myProxy.Credentials = new NetworkCredential(_settingsFile.settingProxyUserName,
                    _settingsFile.settingProxyPassword);
                request.Proxy = myProxy;
            }
            var response = (HttpWebResponse) request.GetResponse();
            response.Close();
        }

        /// <summary>
        /// Polls the file in fileId until the service reports it translated or new, and records new
        /// as a failure in bTranslationFailed.
        /// </summary>
        private void WaitForTranslation()
        {
            bool translated = false;
            bool error = false;
            while (!translated && !error)
            {
                string url = baseUrl + "translation-files/" + fileId;
                HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
                _logFile.WriteLine(GetDate()+";Wait for file Url: " + url);
                String encoded = System.Convert.ToBase64String(Encoding.ASCII.GetBytes(_settingsFile.settingUserName + ":" + _settingsFile.settingApiKey));
                request.Headers.Add("Authorization", "Basic " + encoded);
                if (Convert.ToBoolean(_settingsFile.settingUseProxy))
                {
                    MyProxyHostString = _settingsFile.settingProxyServer;
                    myProxy.Address = new Uri(MyProxyHostString);
                    myProxy.Credentials = new NetworkCredential(_settingsFile.settingProxyUserName,
                        _settingsFile.settingProxyPassword);
                    request.Proxy = myProxy;
                }
                var response = (HttpWebResponse) request.GetResponse();
                string str = "";
                using (Stream responseStream = response.GetResponseStream())
                {
                    if (responseStream != null)
                        using (StreamReader reader = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            str = reader.ReadToEnd();
                            _logFile.WriteLine(GetDate()+";Wait for file response: " + str);
                            // Statuses are matched as raw text in the JSON, so they are found only
                            // in this exact form without spaces; any other status keeps the loop
                            // going.
                            if (str.Contains("\"status\":\"translated\"")) translated = true;
                            if (str.Contains("\"status\":\"new\"")) error = true;
                        }
                }
                //wait the configured interval to not exceed the request rate limit
                int iWaitTime = Convert.ToInt32(_settingsFile.settingWaitInterval);
                // The setting is in seconds, so 5 gives a 5000 ms sleep; the sleep also follows
                // the final poll.
                iWaitTime = iWaitTime*1000;
                System.Threading.Thread.Sleep(iWaitTime);
            }

            if(error)
            {
                bTranslationFailed = true;
            }
        }

        private void DownloadFile()
        {
            // Fetches the content of fileId with state=translated.
            string url = baseUrl + "translation-files/" + fileId + "/download?state=translated";
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
            _logFile.WriteLine(GetDate()+";Download file Url: " + url);
            String encoded = System.Convert.ToBase64String(Encoding.ASCII.GetBytes(_settingsFile.settingUserName + ":" + _settingsFile.settingApiKey));
            request.Headers.Add("Authorization", "Basic " + encoded);
            request.Method = "GET";
            if (Convert.ToBoolean(_settingsFile.settingUseProxy))
            {
                MyProxyHostString = _settingsFile.settingProxyServer;
                myProxy.Address = new Uri(MyProxyHostString);
                myProxy.Credentials = new NetworkCredential(_settingsFile.settingProxyUserName,
                    _settingsFile.settingProxyPassword);
                request.Proxy = myProxy;
            }
            using (var response = (HttpWebResponse) request.GetResponse())
            {
                // Any status other than 200 becomes an ApplicationException with the status in its
                // message.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    string statement = string.Format(PluginResources.MsgRequestDownloadFailed, response.StatusCode);
                    throw new ApplicationException(statement);
                }
                using (Stream responseStream = response.GetResponseStream())
                {
                    // The body goes to a uniquely named temp file first and is then copied over
                    // the local file with overwrite on; StreamWriter writes it as UTF-8.
                    string tempFileName = Path.GetTempPath() + Guid.NewGuid();
                    if (responseStream != null)
                    {
                        StreamWriter streamWriter = new StreamWriter(tempFileName);
                        using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            streamWriter.Write(streamReader.ReadToEnd());
                        }
                        streamWriter.Close();
                    }
                    // If there was no response stream, no temp file exists and File.Copy throws.
                    File.Copy(tempFileName, fileName, true);
                    File.Delete(tempFileName);
                }
            }
        }

        public void DeleteProject()
        {
            // Removes the remote project named by projectId, which CreateProject set for the
            // current language.
            string url = baseUrl + "projects/" + projectId;
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
            _logFile.WriteLine(GetDate()+";Delete project Url: " + url);
            if (Convert.ToBoolean(_settingsFile.settingUseProxy))
            {
                MyProxyHostString = _settingsFile.settingProxyServer;
                myProxy.Address = new Uri(MyProxyHostString);
                myProxy.Credentials = new NetworkCredential(_settingsFile.settingProxyUserName,
                    _settingsFile.settingProxyPassword);
                request.Proxy = myProxy;
            }
            String encoded = System.Convert.ToBase64String(Encoding.ASCII.GetBytes(_settingsFile.settingUserName + ":" + _settingsFile.settingApiKey));
            request.Headers.Add("Authorization", "Basic " + encoded);
            request.Method = "DELETE";
            var response = (HttpWebResponse) request.GetResponse();
            response.Close();
        }

        /// <summary>
        /// timestamp for log lines
        /// </summary>
        private string GetDate()
        {
            // 24-hour local time, sortable as text.
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        #endregion
    }
}
