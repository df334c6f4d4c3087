// Stand-in for the host program's batch task API (Trados Studio cannot be had here): Run is the
// host's part, which initializes the task with its settings, hands it each file, completes it
// and gives back the report that the task created.
using System;
using Sdl.Core.Settings;
using Sdl.FileTypeSupport.Framework.IntegrationApi;
using Sdl.ProjectAutomation.Core;

namespace Sdl.FileTypeSupport.Framework.IntegrationApi
{
    /// <summary>
    /// Empty in this stub, while the Trados Studio interface of this name has members for adding
    /// processors to a file's conversion.
    /// </summary>
    public interface IMultiFileConverter
    {
    }
}

namespace Sdl.ProjectAutomation.AutomaticTasks
{
    public enum AutomaticTaskFileType
    {
        Target
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AutomaticTaskAttribute : Attribute
    {
        public AutomaticTaskAttribute(string id, string name, string description)
        {
        }

        public AutomaticTaskFileType GeneratedFileType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AutomaticTaskSupportedFileTypeAttribute : Attribute
    {
        public AutomaticTaskSupportedFileTypeAttribute(AutomaticTaskFileType fileType)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequiresSettingsAttribute : Attribute
    {
        public RequiresSettingsAttribute(Type settingsType, Type settingsPageType)
        {
            SettingsType = settingsType;
            SettingsPageType = settingsPageType;
        }

        public Type SettingsType { get; private set; }
        public Type SettingsPageType { get; private set; }
    }

    public abstract class AbstractFileContentProcessingAutomaticTask
    {
        private SettingsGroup _settings;
        private string _report;

        public IProject Project { get; private set; }
        public ProjectFile[] TaskFiles { get; private set; }

        public string Run(IProject project, ProjectFile[] taskFiles, SettingsGroup settings)
        {
            Project = project;
            TaskFiles = taskFiles;
            _settings = settings;
            OnInitializeTask();
            foreach (ProjectFile file in taskFiles)
                ConfigureConverter(file, null);
            TaskComplete();
            return _report;
        }

        protected T GetSetting<T>() where T : SettingsGroup
        {
            return (T)_settings;
        }

        protected void CreateReport(string reportXml)
        {
            _report = reportXml;
        }

        protected virtual void OnInitializeTask()
        {
        }

        protected abstract void ConfigureConverter(ProjectFile projectFile, IMultiFileConverter multiFileConverter);

        public virtual void TaskComplete()
        {
        }

        public virtual void Cancel(bool doRollback)
        {
        }
    }
}
