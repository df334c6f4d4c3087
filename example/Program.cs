// Example host: does the desktop program's part for the PelbeFen batch task. It opens the project
// named on the command line, shows the task's settings page, and when Run is pressed runs the task
// over the project's target files and prints its report.
using System;
using System.Windows.Forms;
using Sdl.Core.Settings;
using Sdl.Desktop.IntegrationApi;
using Sdl.ProjectAutomation.AutomaticTasks;
using Sdl.ProjectAutomation.FileBased;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        FileBasedProject project = new FileBasedProject(args[0]);
        RequiresSettingsAttribute requires = (RequiresSettingsAttribute)Attribute.GetCustomAttribute(
            typeof(PelbeFen.PelbeFen), typeof(RequiresSettingsAttribute));
        SettingsGroup settings = (SettingsGroup)Activator.CreateInstance(requires.SettingsType);
        AbstractSettingsPage page = (AbstractSettingsPage)Activator.CreateInstance(requires.SettingsPageType);
        page.DataSource = settings;

        Form form = new Form { Text = "PelbeFen: " + project.GetProjectInfo().Name };
        Button run = new Button { Text = "Run", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
        Control control = (Control)page.GetControl();
        form.Controls.Add(control);
        form.Controls.Add(run);
        form.ClientSize = new System.Drawing.Size(control.Width, control.Height + run.Height);
        if (form.ShowDialog() != DialogResult.OK) return;

        PelbeFen.PelbeFen task = new PelbeFen.PelbeFen();
        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            task.Cancel(false);
        };
        Console.WriteLine(task.Run(project, project.GetTargetLanguageFiles(), settings));
    }
}
