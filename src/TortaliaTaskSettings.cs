/*
 * Holds per-task options in a SettingsGroup store: each property reads and writes the stored
 * setting under its own id string, and GetDefaultValue supplies the value a setting has before
 * anything is written. The id strings in the properties and in the switch must match exactly for a
 * default to apply.
 */
using Sdl.Core.Settings;

namespace PelbeFen
{
    public class TortaliaTaskSettings : SettingsGroup
    {
        /// <summary>
        /// Default for DeleteProject, reused by ResetToDefaults.
        /// </summary>
        private bool _deleteProject = true;

        private string _projectFile = "";

        public string ProjectFile
        {
            get 
            {
                return GetSetting<string>("ProjectFile"); 
            }
            set 
            {
                GetSetting<string>("ProjectFile").Value = value; 
            }
        }
        
        public bool DeleteProject
        {
            get
            {
                return GetSetting<bool>("DeleteProject");
            }
            set
            {
                GetSetting<bool>("DeleteProject").Value = value;
            }
        }

        public string Group
        {
            get
            {
                return GetSetting<string>("Group");
            }
            set
            {
                GetSetting<string>("Group").Value = value;
            }
        }

        private string _languageEngines = "";

        public string LanguagesEngines
        {
            get
            {
                return GetSetting<string>("LanguagesEngines");
            }
            set
            {
                GetSetting<string>("LanguagesEngines").Value = value;
            }
        }    
        
        /// <summary>
        /// Resets only DeleteProject back to true. The project file, group and engine settings keep
        /// their stored values.
        /// </summary>
        public void ResetToDefaults()
        {
            DeleteProject = _deleteProject;
        }

        protected override object GetDefaultValue(string settingId)
        {
            switch (settingId)
            {
                case "DeleteProject":
                    return _deleteProject;

                case "ProjectFile":
                    return _projectFile;

                case "LanguagesEngines":
                    return _languageEngines;

                // Group has no case here, so its default comes from the base class.
                default:
                    return base.GetDefaultValue(settingId);
        }
    }
}
}
