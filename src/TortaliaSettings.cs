/*
 * Builds authenticated requests against a versioned REST API, reads the JSON text back, and turns
 * that text into group and engine choices for the user interface. GetJson is the only method that
 * touches the network. Its returned string is the input the parsing methods take, and a null
 * return signals a failed call that was already shown to the user. The parsers each walk a JSON
 * array of objects key by key and pick values by key name, so key order inside an object does not
 * change which values are read. Group lookups yield the id that the engine filters then compare
 * against.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

namespace PelbeFen
{
    class TortaliaSettings
    {
        private TortaliaHelper _tortaliaHelper = new TortaliaHelper();

        private string apiVersion = "/api/v2.1";

        public string GetJson(string baseUrl, string apiKey, string userName, string pathExtension, bool useProxy, string proxyServer, string proxyUserName, string proxyPassword)
        {
            if (baseUrl.EndsWith("/") == false) baseUrl += "/";
            baseUrl = baseUrl + apiVersion + "/" + pathExtension;
            baseUrl = baseUrl.Replace("/" + apiVersion, apiVersion);
            var request = (HttpWebRequest)WebRequest.Create(baseUrl);
            // HTTP Basic authentication: user name and API key joined by a colon, ASCII-encoded,
            // then Base64-encoded.
            string enc = Convert.ToBase64String(Encoding.ASCII.GetBytes(userName + ":" + apiKey));
            request.Headers.Add("Authorization", "Basic " + enc);
            // The proxy fields are read only when useProxy is set, and proxyServer must then be an
            // absolute URI or the Uri constructor throws.
            if (useProxy)
            {
                var webProxy = new WebProxy
                {
                    Address = new Uri(proxyServer),
                    Credentials = new NetworkCredential(proxyUserName, proxyPassword)
                };
                request.Proxy = webProxy;
            }

            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                string responseString = string.Empty;
                // Any status other than 200, including other 2xx codes, ends in an
                // ApplicationException rather than a return value.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    string message = String.Format("Request failed. Received HTTP {0}", response.StatusCode);
                    throw new ApplicationException(message);
                }
                using (Stream dataStream = response.GetResponseStream())
                {
                    // With no stream the body stays empty, and the method returns an empty string,
                    // not null.
                    if (dataStream != null)
                    {
                        // Read the content.
                        using (var reader = new StreamReader(dataStream, Encoding.UTF8))
                        {
                            responseString = reader.ReadToEnd();
                        }
                    }
                }

                // A failure can arrive inside a 200 body, and this plain substring test only
                // recognises the compact form with no whitespace after the colon. The raw body is
                // shown in a message box and null is returned, so callers must check for null
                // before parsing.
                if (responseString.Contains("success\":false,"))
                {
                    MessageBox.Show(responseString);
                    return null;
                }

                return responseString;
            }
        }

        /// <summary>
        /// Replaces the combo box items with every "name" value from the array, in order, and makes
        /// the first name the visible text. An empty array leaves the list empty and the text
        /// blank. Each element must be a JSON object, otherwise JObject.Parse throws.
        /// </summary>
        public void PopulateGroupsList(string jsonString, ComboBox frmList)
        {
            frmList.Items.Clear();
            string firstGroupName = string.Empty;
            JArray jsonArray = JArray.Parse(jsonString);
            int i = 0;
            foreach (JToken child in jsonArray)
            {
                JObject jObject = JObject.Parse(child.ToString());
                foreach (var jToken in jObject)
                {
                    if (jToken.Key == "name")
                    {
                        // i counts the names added so that only the first one seeds
                        // firstGroupName.
                        i++;
                        frmList.Items.Add(jToken.Value.ToString());
                        if (i == 1) firstGroupName = jToken.Value.ToString();
                    }
                }
            }
            frmList.Text = firstGroupName;
        }

        private void PopulateEnginesList(string jsonString, string groupId)
        {
            JArray jsonArray = JArray.Parse(jsonString);

            foreach (JToken child in jsonArray)
            {
                JObject jObject = JObject.Parse(child.ToString());
                string name = "";
                string group = "";
                string ready = "";

                string[] englist = new string[10];

                int i = 0;

                foreach (var jToken in jObject)
                {
                    if (jToken.Key == "ready") ready = jToken.Value.ToString();
                    if (jToken.Key == "name") name = jToken.Value.ToString();
                    if (jToken.Key == "group") group = jToken.Value.ToString();
                    englist[i] = name;
                    i++;
                }
            }
        }

        /// <summary>
        /// Returns the id of the first group whose name matches without regard to case, or an empty
        /// string if none matches.
        /// </summary>
        public string GetGroupId(string jsonString, string groupName)
        {
            string groupId = string.Empty;
            JArray jsonArray = JArray.Parse(jsonString);
            foreach (JToken child in jsonArray)
            {
                // The name test runs after every key, and the return waits until the whole object
                // has been read. When the matching object has an id key, the id returned is that
                // object's, whether name or id comes first. The first matching element wins.
                bool groupFound = false;
                JObject jObject = JObject.Parse(child.ToString());
                string name = string.Empty;
                foreach (var jToken in jObject)
                {
                    if (jToken.Key == "name") name = jToken.Value.ToString();
                    if (jToken.Key == "id") groupId = jToken.Value.ToString();

                    if (name.ToLower() == groupName.ToLower()) groupFound = true;
                }
                if (groupFound) return groupId;
            }
            return string.Empty;
        }

        /// <summary>
        /// Unlike GetGroupId, which gives an empty string, this returns null when no engine name
        /// matches, because engineFoundOk is only set on a real match. The groupId argument is not
        /// used in the search.
        /// </summary>
        public string GetEngineId(string jsonString, string engineName, string groupId)
        {
            string engineId = string.Empty;
            bool engineFoundOk = false;
            JArray jsonArray = JArray.Parse(jsonString);
            foreach (JToken child in jsonArray)
            {
                bool engineFound = false;
                JObject jObject = JObject.Parse(child.ToString());
                string name = string.Empty;
                foreach (var jToken in jObject)
                {
                    if (jToken.Key == "name") name = jToken.Value.ToString();
                    if (jToken.Key == "id") engineId = jToken.Value.ToString();
                    if (name.ToLower() == engineName.ToLower())
                    {
                        engineFoundOk = true;
                        engineFound = true;
                    }
                }
                // Stopping at the first matching engine keeps engineId as that engine's id;
                // without the break, later elements would overwrite it.
                if (engineFound) break;
            }
            if (engineFoundOk)
                return engineId;
            else
                return null;
        }

        /// <summary>
        /// Lists ready engines whose group is empty or exactly equal to groupId, each as name plus
        /// " ID:" plus id; for example, name "General" and id "12" give "General ID:12". The first
        /// entry is always an empty string, so n matches give an array of length n + 1. Language
        /// fields are not checked here.
        /// </summary>
        public string[] GetStockEngines(string jsonString, string groupId)
        {
            List<String> englist = new List<string>();
            englist.Add("");
            JArray jsonArray = JArray.Parse(jsonString);
            foreach (JToken child in jsonArray)
            {
                JObject jObject = JObject.Parse(child.ToString());
                string id = "";
                string name = "";
                string status = "";
                string ready = "";
                string group = "";

                foreach (var jToken in jObject)
                {
                    if (jToken.Key == "ready") ready = jToken.Value.ToString();
                    if (jToken.Key == "id") id = jToken.Value.ToString();
                    if (jToken.Key == "name") name = jToken.Value.ToString();
                    if (jToken.Key == "status") status = jToken.Value.ToString();
                    if (jToken.Key == "group") group = jToken.Value.ToString();
                }
                // A JSON boolean true converts to "True", so lowering the text accepts both that
                // and a string "true". A missing ready key leaves "" and excludes the engine.
                if (ready.ToLower() == "true")
                {
                    if (group == "" || group == groupId)
                        englist.Add(name + " ID:" + id);
                }
            }
            return englist.ToArray();
        }

        /// <summary>
        /// Lists the names of ready engines in exactly groupId whose source and target language
        /// codes share their first two letters with the requested ones. Unlike GetStockEngines, an
        /// engine with an empty group is not accepted, and entries carry no id. The result also
        /// starts with an empty string.
        /// </summary>
        public string[] GetEngines(string jsonString, string groupId, string source, string target)
        {
            List<String> englist = new List<string>();
            englist.Add("");
            JArray jsonArray = JArray.Parse(jsonString);
            foreach (JToken child in jsonArray)
            {
                JObject jObject = JObject.Parse(child.ToString());
                string id = "";
                string name = "";
                string group = "";
                string status = "";
                string ready = "";
                string source_language = "";
                string target_language = "";

                bool sourceOk = false;
                bool targetOk = false;

                foreach (var jToken in jObject)
                {
                    if (jToken.Key == "ready") ready = jToken.Value.ToString();
                    if (jToken.Key == "id") id = jToken.Value.ToString();
                    if (jToken.Key == "name") name = jToken.Value.ToString();
                    if (jToken.Key == "group") group = jToken.Value.ToString();
                    if (jToken.Key == "status") status = jToken.Value.ToString();
                    if (jToken.Key == "source_language") source_language = jToken.Value.ToString();
                    if (jToken.Key == "target_language") target_language = jToken.Value.ToString();
                }

                // Only the first two characters are compared, without regard to case, so "en-US"
                // matches "EN-gb" because both reduce to "en". Every engine object must carry both
                // language keys with at least two characters, and source and target must be at
                // least that long, or Substring throws.
                if (source_language.Substring(0, 2).ToLower() == source.Substring(0, 2).ToLower()) sourceOk = true;
                if (target_language.Substring(0, 2).ToLower() == target.Substring(0, 2).ToLower()) targetOk = true;

                if ((ready.ToLower() == "true" && group == groupId) & sourceOk & targetOk)
                    englist.Add(name);
            }
            return englist.ToArray();
        }
    }
}
