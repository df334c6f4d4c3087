// Replacement for the remote translation service's REST API (version 2.1), which cannot be had
// here. It serves the calls that the plug-in makes, on 127.0.0.1 at the port given first on the
// command line, with the accounts, groups and engines of the data file given second; projects and
// files are kept in memory. The machine translation itself is a plain stand-in: each open segment
// gets its source text as its target.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using Newtonsoft.Json.Linq;

static class Program
{
    private const string XliffNamespace = "urn:oasis:names:tc:xliff:document:1.2";
    private const string SdlNamespace = "http://sdl.com/FileTypes/SdlXliff/1.0";
    private const string NotFound = "{\"success\":false,\"error\":\"not found\"}";

    private static JObject _data;
    private static readonly Dictionary<string, JObject> Projects = new Dictionary<string, JObject>();
    private static readonly Dictionary<string, JObject> Files = new Dictionary<string, JObject>();
    private static readonly Dictionary<string, string> Contents = new Dictionary<string, string>();
    private static int _lastId;

    static void Main(string[] args)
    {
        _data = JObject.Parse(File.ReadAllText(args[1]));
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("Listening on http://127.0.0.1:" + args[0] + "/");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery);
            try
            {
                Handle(context.Request, context.Response);
            }
            catch (Exception e)
            {
                Reply(context.Response, 500, e.Message);
            }
            context.Response.Close();
        }
    }

    private static void Handle(HttpListenerRequest request, HttpListenerResponse response)
    {
        if (!IsAccount(request.Headers["Authorization"]))
        {
            Reply(response, 401, "{\"success\":false,\"error\":\"unauthorized\"}");
            return;
        }
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        string path = request.Url.AbsolutePath;
        string[] parts = path.StartsWith("/api/v2.1/") ? path.Substring(10).Split('/') : new string[0];
        string route = request.HttpMethod + " " + (parts.Length > 0 ? parts[0] : "") +
                       (parts.Length > 1 ? "/{id}" : "") + (parts.Length > 2 ? "/" + parts[2] : "");
        string id = parts.Length > 1 ? parts[1] : null;
        switch (route)
        {
            case "GET groups":
                Reply(response, 200, _data["groups"].ToString());
                return;
            case "GET engines":
                string source = request.QueryString["source"] ?? "", target = request.QueryString["target"] ?? "";
                Reply(response, 200, new JArray(_data["engines"].Where(engine =>
                    ((string)engine["source_language"]).StartsWith(source, StringComparison.OrdinalIgnoreCase) &&
                    ((string)engine["target_language"]).StartsWith(target, StringComparison.OrdinalIgnoreCase))).ToString());
                return;
            case "POST projects":
                JObject project = JObject.Parse(body);
                if (!_data["engines"].Any(engine => engine["id"].ToString() == project["engine"].ToString()))
                {
                    Reply(response, 400, "{\"success\":false,\"error\":\"unknown engine\"}");
                    return;
                }
                Reply(response, 200, Add(Projects, project).ToString());
                return;
            case "POST translation-files":
                JObject file = JObject.Parse(body);
                if (!Projects.ContainsKey(file["project"].ToString())) break;
                file["status"] = "new";
                Reply(response, 200, Add(Files, file).ToString());
                return;
            case "DELETE projects/{id}":
                if (!Projects.Remove(id)) break;
                foreach (string fileId in Files.Where(pair => pair.Value["project"].ToString() == id)
                             .Select(pair => pair.Key).ToList())
                {
                    Files.Remove(fileId);
                    Contents.Remove(fileId);
                }
                Reply(response, 200, "{\"success\":true}");
                return;
        }
        if (id == null || parts[0] != "translation-files" || !Files.ContainsKey(id))
        {
            Reply(response, 404, NotFound);
            return;
        }
        switch (route)
        {
            case "POST translation-files/{id}":
                Contents[id] = body;
                Reply(response, 200, "<file id=\"" + id + "\" status=\"uploaded\"/>", "text/xml");
                return;
            case "POST translation-files/{id}/translate":
                Files[id]["status"] = Translate(id) ? "translated" : "new";
                Reply(response, 200, Files[id].ToString(Newtonsoft.Json.Formatting.None));
                return;
            case "GET translation-files/{id}":
                Reply(response, 200, Files[id].ToString(Newtonsoft.Json.Formatting.None));
                return;
            case "GET translation-files/{id}/download":
                Reply(response, 200, Contents[id], "text/xml");
                return;
        }
        Reply(response, 404, NotFound);
    }

    private static bool IsAccount(string authorization)
    {
        if (authorization == null || !authorization.StartsWith("Basic ")) return false;
        string[] credentials;
        try
        {
            credentials = Encoding.ASCII.GetString(Convert.FromBase64String(authorization.Substring(6))).Split(new[] { ':' }, 2);
        }
        catch (FormatException)
        {
            return false;
        }
        return credentials.Length == 2 && _data["accounts"].Any(account =>
            (string)account["username"] == credentials[0] && (string)account["apikey"] == credentials[1]);
    }

    private static JObject Add(Dictionary<string, JObject> items, JObject item)
    {
        item["id"] = ++_lastId;
        items[_lastId.ToString()] = item;
        return item;
    }

    /// <summary>
    /// Fills the target of each segment that is neither locked nor confirmed from its source and
    /// marks it as a machine-translated draft; false when the content is missing or not XML.
    /// </summary>
    private static bool Translate(string id)
    {
        XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
        string content;
        if (!Contents.TryGetValue(id, out content)) return false;
        try
        {
            doc.LoadXml(content);
        }
        catch (XmlException)
        {
            return false;
        }
        XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
        ns.AddNamespace("x", XliffNamespace);
        ns.AddNamespace("sdl", SdlNamespace);
        foreach (XmlElement seg in doc.SelectNodes("//x:trans-unit/sdl:seg-defs/sdl:seg", ns))
        {
            if (seg.HasAttribute("locked") || seg.HasAttribute("conf")) continue;
            XmlElement unit = (XmlElement)seg.ParentNode.ParentNode;
            string mid = seg.GetAttribute("id");
            XmlNode segSource = unit.SelectSingleNode("x:seg-source", ns);
            XmlElement source = FindSegment(segSource, mid, ns);
            if (source == null) continue;
            XmlNode target = unit.SelectSingleNode("x:target", ns) ??
                             unit.InsertAfter(doc.CreateElement("target", XliffNamespace), segSource);
            XmlElement mrk = FindSegment(target, mid, ns) ?? (XmlElement)target.AppendChild(source.CloneNode(false));
            mrk.InnerXml = source.InnerXml;
            seg.SetAttribute("conf", "Draft");
            seg.SetAttribute("origin", "mt");
        }
        Contents[id] = doc.OuterXml;
        return true;
    }

    private static XmlElement FindSegment(XmlNode parent, string mid, XmlNamespaceManager ns)
    {
        return parent == null ? null : parent.SelectNodes(".//x:mrk", ns).Cast<XmlElement>()
            .FirstOrDefault(mrk => mrk.GetAttribute("mid") == mid);
    }

    private static void Reply(HttpListenerResponse response, int status, string body, string type = "application/json")
    {
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        response.StatusCode = status;
        response.ContentType = type + "; charset=utf-8";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
    }
}
