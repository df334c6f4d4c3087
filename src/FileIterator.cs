/*
 * Reads the language side of the engine mapping and picks files by language.
 */
using System.Collections.Generic;
using System.Linq;

namespace PelbeFen
{
    internal class FileIterator
    {
        /// <summary>
        /// Takes the part before '=' of each ';'-separated entry, lower-cased; for example
        /// FR-FR=a;DE-DE=b gives fr-fr and de-de.
        /// </summary>
        public string[] GetTargetLanguages(string engineLanguages)				   
        {
            List<string> targetLanguages = new List<string>();
            string[] engLangs = engineLanguages.Split(';');
            foreach (string s in engLangs)
            {
                string[] eng = s.Split('=');
                targetLanguages.Add(eng[0].ToLower());
            }
            return targetLanguages.ToArray();
        }

        /// <summary>
        /// Keeps the paths whose language equals lang exactly, case included.
        /// </summary>
        public string[] GetMatchingFiles(Dictionary<string, string> files, string lang)
        {
            IEnumerable<string> query = from pair in files
                where pair.Value == lang
                select pair.Key;

            string[] resultList = query.ToArray();
            return resultList;
        }
    }
}
