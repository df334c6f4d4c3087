using System;
using System.Windows.Forms;
using Sdl.Core.Settings;
using Sdl.Desktop.IntegrationApi;
using Sdl.ProjectAutomation.FileBased;
using System.IO;


namespace PelbeFen
{
    public partial class TortaliaTaskSettingsControl : UserControl, ISettingsAware<TortaliaTaskSettings>
    {
        public TortaliaTaskSettings Settings { get; set; }
        private bool Expanded = true;
        private TortaliaSettings _tortaliaSettings = new TortaliaSettings();
        private global::PelbeFen.Settings _settingsFile = new global::PelbeFen.Settings();

        /// <summary>
        /// Builds the designer controls; the grid columns and the edit hook are added later in the
        /// Load handler, not here.
        /// </summary>
        public TortaliaTaskSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Function called when the window opens
        /// </summary>
        /// <param name="taskSettings"></param>
        public void SetSettings(TortaliaTaskSettings taskSettings)
        {
            // The bindings below read and write this object, so it must be assigned before they
            // are created; a null value here would reach every binding call.
            Settings = taskSettings;
            // Only these four fields travel with the task settings; server, credentials and proxy
            // come from the separate settings file.
            SettingsBinder.DataBindSetting<bool>(check_DeleteProject, "Checked", Settings, "DeleteProject");
            SettingsBinder.DataBindSetting<string>(combo_Group, "Text", Settings, "Group");
            SettingsBinder.DataBindSetting<string>(txt_Engines, "Text", Settings, "LanguagesEngines");
            SettingsBinder.DataBindSetting<string>(txt_ProjFile, "Text", Settings, "ProjectFile");
            // Runs after the bindings so that txt_ProjFile already shows the bound project path
            // when the file check inside UpdateUI reads it.
            UpdateUI(taskSettings);
        }

        /// <summary>
        /// Function that updates the settings from the interface
        /// </summary>
        /// <param name="mySettings"></param>
        public void UpdateSettings(TortaliaTaskSettings mySettings)
        {
            // Nothing is copied out of the controls here; the data bindings keep the settings
            // object current.
            Settings = mySettings;
        }

        /// <summary>
        /// Function which updates the interface with the current settings
        /// </summary>
        /// <param name="mySettings"></param>
        public void UpdateUI(TortaliaTaskSettings mySettings)
        {
            //Update the settings
            Settings = mySettings;
            UpdateSettings(Settings);

            //Update the UI
            txt_ApiKey.Text = _settingsFile.settingApiKey;
            // These fields come from the settings file that the Load handler reads; before that
            // read they show whatever the new settings object holds.
            txt_ProxyPassword.Text = _settingsFile.settingProxyPassword;
            txt_ProxyServer.Text = _settingsFile.settingProxyServer;
            txt_ProxyUserName.Text = _settingsFile.settingProxyUserName;
            txt_ServerUrl.Text = _settingsFile.settingBaseUrl;
            txt_UserName.Text = _settingsFile.settingUserName;
            // Convert.ToBoolean throws FormatException on any text other than "True" or "False"
            // (case ignored) or empty, and returns false for null.
            check_UseProxy.Checked = Convert.ToBoolean(_settingsFile.settingUseProxy);
            // The server, proxy and settings groups stay disabled until the project path names an
            // existing file, because the languages are read from that file.
            if (File.Exists(txt_ProjFile.Text))
            {
                groupBox_Server.Enabled = true;
                groupBox_Proxy.Enabled = true;
                groupBox_Settings.Enabled = true;
            } else
            {
                groupBox_Server.Enabled = false;
                groupBox_Proxy.Enabled = false;
                groupBox_Settings.Enabled = false;
            }
        }

        /// <summary>
        /// Function called when settings page is loaded
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Binding happens here rather than in the constructor because the host assigns
            // Settings after construction.
            SetSettings(Settings);
        }

        /// <summary>
        /// Interface window Load time activities
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TortaliaTaskSettingsControl_Load(object sender, EventArgs e)
        {
            //Read the API Key from settings
            _settingsFile.GetSettings();

            //Prepare datagrids for language mapping to engines
            projectGrid.Columns.Add("", "Target Language");
            // The columns are added at each Load, so loading the control a second time would add a
            // second set.
            projectGrid.Columns.Add("", "Locale");
            projectGrid.Columns.Add("", "Engine");
            // PopulateLanguages and the engine loops depend on this order: 0 display name, 1
            // locale code, 2 engine combo cell.
            projectGrid.Columns[0].Width = 150; projectGrid.Columns[1].Width = 50; projectGrid.Columns[2].Width = 250;
            // The grid stays locked until a connection attempt with all three required fields
            // filled.
            projectGrid.Enabled = false;

            //Make sure the ComboboxCell values are changed when new value is entered
            this.projectGrid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.projectGrid_EditingControlShowing);
        }

        /// <summary>
        /// Function to expand/contract the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExpander_Click_1(object sender, EventArgs e)
        {
            // Expanded starts true, so the first click shows the proxy group; the flag says what
            // the next click will do, not the current state.
            if (Expanded)
            {
                groupBox_Proxy.Visible = true;
                // The settings group moves down by 130 pixels when the proxy group is shown, from
                // 150 to 280.
                groupBox_Settings.Top = 280; btnExpander.Text = "Hide proxy settings";
            }
            else
            {
                groupBox_Proxy.Visible = false;
                groupBox_Settings.Top = 150; btnExpander.Text = "Show proxy settings";
            }
            Expanded = !Expanded;
        }

        /// <summary>
        /// Function to reset the form's controls to their default values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Reset_Click_1(object sender, EventArgs e)
        {
            //Reset default values
            this.Settings.ResetToDefaults();
            // Also reloads the fields from the settings file, so the server and proxy boxes are
            // refilled too.
            UpdateUI(this.Settings);
        }

        /// <summary>
        /// Function to connect to the server using provided credentials
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            //Just making sure the fields are populated already
            if(txt_ServerUrl.Text == "" || txt_UserName.Text == "" || txt_ApiKey.Text == "")
            {
                // The proxy fields are optional and are not checked.
                MessageBox.Show(PluginResources.MsgConnectionInfoMissing, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            //Enable the grid for editing
            projectGrid.Enabled = true;

            //Write settings for Trados to retrieve
            _settingsFile.WriteSettings(txt_ServerUrl.Text, txt_ApiKey.Text, txt_UserName.Text, check_UseProxy.Checked.ToString(), txt_ProxyServer.Text, txt_ProxyUserName.Text, txt_ProxyPassword.Text);

            //Get a list of groups
            string groups_text = _tortaliaSettings.GetJson(txt_ServerUrl.Text, txt_ApiKey.Text, txt_UserName.Text, "groups", check_UseProxy.Checked, txt_ProxyServer.Text, txt_ProxyUserName.Text, txt_ProxyPassword.Text);
            // The settings file is written before the groups request, so the credentials are saved
            // even if that request fails.
            _tortaliaSettings.PopulateGroupsList(groups_text, combo_Group);
        }

        /// <summary>
        /// Function to get the list of source/target languages and populate the project grid
        /// </summary>
        /// <param name="groupId"></param>
        private void PopulateLanguages(string groupId)
        {
            //Only scan if the file exists
            if (!File.Exists(txt_ProjFile.Text)) return;

            //Open the project
            FileBasedProject fileProject = new FileBasedProject(txt_ProjFile.Text);
            // Tracks the index of the row just added; it goes up once for each target language.
            int rs = 0;
            // Old rows are removed first, so changing the group never leaves rows from the
            // previous group.
            projectGrid.Rows.Clear();

            //Get the source language
            string source_lang = fileProject.GetProjectInfo().SourceLanguage.IsoAbbreviation;

            //Get languages list
            var targetLanguages = fileProject.GetProjectInfo().TargetLanguages;
            // One web request is made for each target language while the project is open.
            foreach (var targetLanguage in targetLanguages)
            {
                string target_text;
                // Only the first two letters go into the engine query, so es-419 and es-ES are
                // both queried as es.
                string target_lang = targetLanguage.IsoAbbreviation;
                DataGridViewComboBoxCell dt_cmbCell = new DataGridViewComboBoxCell();

                //Get the engines with this source/target language combination
                target_text = _tortaliaSettings.GetJson(txt_ServerUrl.Text, txt_ApiKey.Text, txt_UserName.Text, $"engines?source={source_lang.Substring(0,2)}&target={target_lang.Substring(0, 2)}", check_UseProxy.Checked, txt_ProxyServer.Text, txt_ProxyUserName.Text, txt_ProxyPassword.Text);

                //Set the engines to combobox
                dt_cmbCell.DataSource = _tortaliaSettings.GetStockEngines(target_text, groupId);

                //Populate column 1 and 2
                projectGrid.Rows.Add();
                // The new row is always at index rs because the grid was cleared above and rs
                // counts every row added.
                projectGrid.Rows[rs].Cells[0].Value = targetLanguage.DisplayName;

                //Tortalia expects es-mx while Trados uses es-419 for es-mx
                if (target_lang == "es-419")
                    target_lang = "es-mx";

                // The stored locale is lower-cased, so es-MX is saved as es-mx.
                projectGrid.Rows[rs].Cells[1].Value = target_lang.ToLower();
                projectGrid.Rows[rs].Cells[0].ReadOnly = true;
                // Only the engine column can be edited by the user.
                projectGrid.Rows[rs].Cells[1].ReadOnly = true;

                //Populate column 3
                projectGrid.Rows[rs].Cells[2] = dt_cmbCell;

                rs += 1;
            }
        }

        /// <summary>
        /// Function to capture proxy checkbox value changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void check_UseProxy_CheckedChanged(object sender, EventArgs e)
        {
            // The proxy boxes are enabled only while the checkbox is ticked; their text is kept
            // when it is unticked.
            if (check_UseProxy.Checked)
            {
                txt_ProxyServer.Enabled = true;
                txt_ProxyUserName.Enabled = true;
                txt_ProxyPassword.Enabled = true;
            } else
            {
                txt_ProxyServer.Enabled = false;
                txt_ProxyUserName.Enabled = false;
                txt_ProxyPassword.Enabled = false;
            }
        }

        /// <summary>
        /// Function to change the engines when user changes the selected Tortalia group
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void combo_Group_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Clear current settings
            projectGrid.Rows.Clear();
            // Clears the saved engine mapping as well, so an old group's engines are never kept
            // with a new group.
            txt_Engines.Text = "";

            //Retrieve all the groups and get the id for the selected group
            string groups_text = _tortaliaSettings.GetJson(txt_ServerUrl.Text, txt_ApiKey.Text, txt_UserName.Text, "groups", check_UseProxy.Checked, txt_ProxyServer.Text, txt_ProxyUserName.Text, txt_ProxyPassword.Text);
            // The group list is fetched again because the combo holds only names; the id is looked
            // up by the shown text.
            string group_id = _tortaliaSettings.GetGroupId(groups_text, combo_Group.Text);
            PopulateLanguages(group_id);
        }

        /// <summary>
        /// Function which populates table holding language and Tortalia engine selections
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_SetEngines_Click(object sender, EventArgs e)
        {
            //Clear the value
            txt_Engines.Text = "";

            //Populate the values from user selection
            string result = string.Empty;
            // Count - 1 skips the grid's last row, which is taken to be the new-row placeholder.
            for (int rs = 0; rs < projectGrid.Rows.Count - 1; rs++)
            {
                string lang = projectGrid.Rows[rs].Cells[1].Value.ToString();
                string engine = string.Empty;
                try
                {
                    // An empty engine cell has a null Value; ToString throws and the row is
                    // skipped.
                    engine = projectGrid.Rows[rs].Cells[2].Value.ToString();
                } catch { }
                if (engine != "")
                    result += lang + "=" + engine + ";";
            }

            try
            {
                // With no engines chosen, result is empty and Substring(0, -1) throws, which shows
                // the warning; otherwise it drops the trailing ';'. Example: "es-mx=12;fr=34;"
                // gives "es-mx=12;fr=34".
                txt_Engines.Text = result.Substring(0, result.Length - 1);
            } catch
            {
                MessageBox.Show(PluginResources.MsgNoEngines, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Function to open a Trados Project file and get it's target languages
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_SelectProject_Click(object sender, EventArgs e)
        {
            //Get a Trados project file
            openFileDialog.Title = "Select SDL Trados Studio project (*.sdlproj) file";
            openFileDialog.FileName = "";
            openFileDialog.Filter = "SDL Trados Studio Project Files (*.sdlproj)|*.sdlproj";
            // A cancelled dialog leaves the chosen project and the groups as they were.
            if (openFileDialog.ShowDialog() != DialogResult.OK) return;
            if (File.Exists(openFileDialog.FileName))
            {
                txt_ProjFile.Text = openFileDialog.FileName;
                groupBox_Server.Enabled = true;
                groupBox_Proxy.Enabled = true;
                groupBox_Settings.Enabled = true;
            } else
            {
                groupBox_Server.Enabled = false;
                groupBox_Proxy.Enabled = false;
                groupBox_Settings.Enabled = false;
            }
        }

        /// <summary>
        /// Function to populate the engines ComboBox datagrid cell
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void projectGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {

            // Only combo editing controls are hooked; other cell editors pass by unchanged.
            ComboBox combo = e.Control as ComboBox;
            if (combo != null)
            {
                // Remove an existing event-handler, if present, to avoid 
                // adding multiple handlers when the editing control is reused.
                combo.SelectionChangeCommitted -= new EventHandler(ComboBox_SelectionChangeCommitted);
                // Add the event handler. 
                combo.SelectionChangeCommitted += new EventHandler(ComboBox_SelectionChangeCommitted);
            }
        }

        /// <summary>
        /// Function to update the engines textbox whenever a language-engine combination is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_SelectionChangeCommitted(Object sender, EventArgs e)
        {
            //Clear the value
            projectGrid.EndEdit();
            txt_Engines.Text = "";

            //Populate the values from user selection
            string result = string.Empty;
            for (int rs = 0; rs < projectGrid.Rows.Count - 1; rs++)
            {
                string lang = projectGrid.Rows[rs].Cells[1].Value.ToString();
                string engine = string.Empty;
                try
                {
                    engine = projectGrid.Rows[rs].Cells[2].Value.ToString();
                }
                catch { }
                if (engine != "")
                    result += lang + "=" + engine + ";";
            }

            try
            {
                // Same format as the set-engines button; when nothing is chosen, the exception is
                // swallowed and the box stays empty.
                txt_Engines.Text = result.Substring(0, result.Length - 1);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Function to ignore editing the combo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void combo_Group_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Blocks typed input so the group can only be one of the listed names.
            e.Handled = true;
        }

        /// <summary>
        /// Function to capture datagrid cell changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void projectGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }
    }

    /// <summary>
    /// The host uses this page class to pair the control with its settings type.
    /// </summary>
    public class TortaliaTaskSettingsPage : DefaultSettingsPage<TortaliaTaskSettingsControl, TortaliaTaskSettings>
    {
    }
}
