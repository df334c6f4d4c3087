using Newtonsoft.Json;

namespace PelbeFen {
    class JsonHelper
    {
        FileHelper _fileHelper = new FileHelper();
        TortaliaHelper _tortaliaHelper = new TortaliaHelper();
        TortaliaSettings _tortaliaSettings = new TortaliaSettings();

        public string GenerateProjectCreationQuery(string projectName, string src, string trg, string Engine, string Group)
        {
            //Check to see if its a stock engine or private
            bool engineStock;
            int p;
            // A number is taken as a stock engine id and written unquoted; any other value is
            // written as a JSON string.
            engineStock = int.TryParse(Engine, out p);

            // The JSON is built by hand; only the project name is escaped, so a quote or backslash
            // in any other argument makes the text invalid.
            string jsonText = "{";
            //Engine id
            if (engineStock)
                jsonText += "\"engine\":" + Engine + ",";
            else
                jsonText += "\"engine\":\"" + Engine + "\",";

            //Group ID or Stock engines
            jsonText += "\"group\":" + Group + ",";

            //Project Name
            jsonText += "\"name\":" + JsonConvert.ToString(projectName) + ",";
            //Source language
            jsonText += "\"source-language\":\"" + src + "\",";
            //Target language
            jsonText += "\"target-language\":\"" + trg + "\"";

            jsonText += "}";
            return jsonText;
        }

        public string GenerateUploadQuery(string projectId, string fileName, string uploadFileName, string src, string trg)
        {
            //Project ID
            string jsonText = "{";
            // The project id goes in as an unquoted JSON number; fileName is not used.
            jsonText += "\"project\":" + projectId + ",";
            //Upload File name
            jsonText += "\"name\":" + JsonConvert.ToString(uploadFileName) + ",";
            //Source language
            jsonText += "\"source-language\":\"" + src + "\",";
            //Target language
            jsonText += "\"target-language\":\"" + trg + "\"";

            jsonText += "}";

            return jsonText;
        }

        public string GenerateTranslateFileQuery(string userName)
        {
            string jsonText = "{";
            //Username
            jsonText += "\"username\":\"" + userName + "\"";

            jsonText += "}";

            return jsonText;
        }
    }
}
