// Stand-in for the host program's project API (Trados Studio cannot be had here): a project file
// (.sdlproj, XML) gives its languages, and its target files are the *.sdlxliff files in the folder
// named after each target language code beside it.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Sdl.ProjectAutomation.Core;

namespace Sdl.ProjectAutomation.Core
{
    public class Language
    {
        public Language(string isoAbbreviation)
        {
            IsoAbbreviation = isoAbbreviation;
        }

        public string IsoAbbreviation { get; private set; }

        public string DisplayName
        {
            get { return new CultureInfo(IsoAbbreviation).DisplayName; }
        }
    }

    public class ProjectInfo
    {
        public string Name { get; set; }
        public Language SourceLanguage { get; set; }
        public Language[] TargetLanguages { get; set; }
    }

    public class ProjectFile
    {
        public string LocalFilePath { get; set; }
        public Language Language { get; set; }
    }

    public interface IProject
    {
        ProjectInfo GetProjectInfo();
    }
}

namespace Sdl.ProjectAutomation.FileBased
{
    public class FileBasedProject : IProject
    {
        private readonly string _path;
        private readonly ProjectInfo _info = new ProjectInfo();

        public FileBasedProject(string path)
        {
            _path = path;
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlNodeList directions = doc.SelectNodes("//LanguageDirection");
            _info.Name = Path.GetFileNameWithoutExtension(path);
            _info.SourceLanguage = new Language(((XmlElement)directions[0]).GetAttribute("SourceLanguageCode"));
            _info.TargetLanguages = directions.Cast<XmlElement>()
                .Select(direction => new Language(direction.GetAttribute("TargetLanguageCode"))).ToArray();
        }

        public ProjectInfo GetProjectInfo()
        {
            return _info;
        }

        public ProjectFile[] GetTargetLanguageFiles()
        {
            List<ProjectFile> files = new List<ProjectFile>();
            foreach (Language language in _info.TargetLanguages)
            {
                string folder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(_path)), language.IsoAbbreviation);
                if (!Directory.Exists(folder)) continue;
                foreach (string file in Directory.GetFiles(folder, "*.sdlxliff"))
                    files.Add(new ProjectFile { LocalFilePath = file, Language = language });
            }
            return files.ToArray();
        }
    }
}
