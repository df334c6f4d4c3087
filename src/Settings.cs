/*
 * Keeps the program's connection settings in an XML file in the user's Personal folder.
 * GetSettings makes sure the folder and file exist, writing a default template when the file is
 * missing, then copies each element's text into the public string fields. WriteSettings loads that
 * same file, replaces seven elements' text and saves it, so GetSettings should have run first to
 * create the file.
 */
using System;
using System.IO;
using System.Xml;

namespace PelbeFen
{
	class Settings
	{
		/// <summary>
		/// Ends with a backslash so it can serve as the folder that holds the file named on the
		/// next line.
		/// </summary>
		private string settingsFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Tortalia\";
		private string settingsFileName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Tortalia\TortaliaSettings3.0.xml";

		public string settingBaseUrl;
		public string settingApiKey;
		public string settingUserName;
		/// <summary>
		/// All values stay as raw text; this one holds the file's text, "false" in the default
		/// template.
		/// </summary>
		public string settingUseProxy;
		public string settingProxyServer;
		public string settingProxyUserName;
		public string settingProxyPassword;
		/// <summary>
		/// Filled from the pollingInterval element, which the template describes as seconds.
		/// </summary>
		public string settingWaitInterval;

		//*************************************************************************************************
		public void GetSettings()
		{
			// Is the settings file present? If not create a dummy one.
			if (!Directory.Exists(settingsFilePath)) Directory.CreateDirectory(settingsFilePath);
			if (!File.Exists(settingsFileName))
			{
				CreateSettingsFile();
			}

			// Read the settings
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(settingsFileName);
				// The "//" XPath takes the first element of that name anywhere in the file. A
				// missing element makes SelectSingleNode return null, so reading InnerText throws
				// and control goes to the catch below.
				settingBaseUrl = doc.SelectSingleNode("//baseUrl").InnerText;
				settingApiKey = doc.SelectSingleNode("//apiKey").InnerText;
				settingUserName = doc.SelectSingleNode("//username").InnerText;
				settingUseProxy = doc.SelectSingleNode("//useProxy").InnerText;
				settingProxyServer = doc.SelectSingleNode("//proxyServer").InnerText;
				settingProxyUserName = doc.SelectSingleNode("//proxyUserName").InnerText;
				settingProxyPassword = doc.SelectSingleNode("//proxyPassword").InnerText;
				settingWaitInterval = doc.SelectSingleNode("//pollingInterval").InnerText;
			}
			catch
			{
				// On any failure the file is overwritten with defaults. Fields assigned before the
				// failure keep their new values, and the rest keep whatever they held before.
				CreateSettingsFile();
			}
		}

		//*************************************************************************************************
		private void CreateSettingsFile()
		{
			// This StreamWriter constructor replaces any existing file rather than appending.
			StreamWriter outputFile = new StreamWriter(settingsFileName);
			outputFile.WriteLine("<?xml version='1.0'?>");
			outputFile.WriteLine("<settings>");
			outputFile.WriteLine("<baseUrl></baseUrl>");
			outputFile.WriteLine("<apiKey></apiKey>");
			outputFile.WriteLine("<username></username>");
			outputFile.WriteLine("<useProxy>false</useProxy>");
			outputFile.WriteLine("<proxyServer></proxyServer>");
			outputFile.WriteLine("<proxyUserName></proxyUserName>");
			outputFile.WriteLine("<proxyPassword></proxyPassword>");
			outputFile.WriteLine("<!-- polling interval in seconds -->");
			outputFile.WriteLine("<pollingInterval>5</pollingInterval>");
			outputFile.WriteLine("</settings>");
			outputFile.Close();
		}

		//*************************************************************************************************
		public void WriteSettings(string baseUrl, string apiKey, string userName, string useProxy,
			string proxyServer, string proxyUserName, string proxyPassword)
		{
			// example result of this operation
			/*
			<?xml version='1.0'?>
			<settings>
				<baseUrl>http://localhost/0413/tortalia/api/</baseUrl>
				<apiKey>YOUR_API_KEY</apiKey>
				<username>jane.doe</username>
				<useProxy>false</useProxy>
				<proxyServer></proxyServer>
				<proxyUserName></proxyUserName>
				<proxyPassword></proxyPassword>
				<!-- polling interval in seconds -->
				<pollingInterval>5</pollingInterval>
			</settings>
			*/
			XmlDocument doc = new XmlDocument();
			// Throws if the file or any of the seven elements is missing; nothing here catches it.
			doc.Load(settingsFileName);
			doc.SelectSingleNode("//baseUrl").InnerText = baseUrl;
			doc.SelectSingleNode("//apiKey").InnerText = apiKey;
			doc.SelectSingleNode("//username").InnerText = userName;
			doc.SelectSingleNode("//useProxy").InnerText = useProxy;
			doc.SelectSingleNode("//proxyServer").InnerText = proxyServer;
			doc.SelectSingleNode("//proxyUserName").InnerText = proxyUserName;
			doc.SelectSingleNode("//proxyPassword").InnerText = proxyPassword;
			// Saving leaves pollingInterval and the comment unchanged, since only the seven
			// elements above were rewritten.
			doc.Save(settingsFileName);
		}
	}

}
