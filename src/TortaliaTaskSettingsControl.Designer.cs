namespace PelbeFen
{
    partial class TortaliaTaskSettingsControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TortaliaTaskSettingsControl));
            this.group_Rename = new System.Windows.Forms.GroupBox();
            this.txt_Delimiter = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.check_ShortenLocale = new System.Windows.Forms.CheckBox();
            this.check_Overwrite = new System.Windows.Forms.CheckBox();
            this.groupBox_Server = new System.Windows.Forms.GroupBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.txt_UserName = new System.Windows.Forms.TextBox();
            this.lbl_UserName = new System.Windows.Forms.Label();
            this.txt_ApiKey = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_ServerUrl = new System.Windows.Forms.TextBox();
            this.lbl_Server = new System.Windows.Forms.Label();
            this.btnExpander = new System.Windows.Forms.Button();
            this.txt_ProjFile = new System.Windows.Forms.TextBox();
            this.groupBox_Proxy = new System.Windows.Forms.GroupBox();
            this.check_UseProxy = new System.Windows.Forms.CheckBox();
            this.txt_ProxyPassword = new System.Windows.Forms.TextBox();
            this.txt_ProxyUserName = new System.Windows.Forms.TextBox();
            this.txt_ProxyServer = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lbl_Group = new System.Windows.Forms.Label();
            this.combo_Group = new System.Windows.Forms.ComboBox();
            this.check_DeleteProject = new System.Windows.Forms.CheckBox();
            this.projectGrid = new System.Windows.Forms.DataGridView();
            this.groupBox_Settings = new System.Windows.Forms.GroupBox();
            this.txt_Engines = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btn_SelectProject = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.btn_SetEngines = new System.Windows.Forms.Button();
            this.btn_Reset = new System.Windows.Forms.Button();
            this.group_Rename.SuspendLayout();
            this.groupBox_Server.SuspendLayout();
            this.groupBox_Proxy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.projectGrid)).BeginInit();
            this.groupBox_Settings.SuspendLayout();
            this.SuspendLayout();
            // 
            // group_Rename
            // 
            this.group_Rename.Controls.Add(this.txt_Delimiter);
            this.group_Rename.Controls.Add(this.label1);
            this.group_Rename.Controls.Add(this.check_ShortenLocale);
            this.group_Rename.Controls.Add(this.check_Overwrite);
            resources.ApplyResources(this.group_Rename, "group_Rename");
            this.group_Rename.Name = "group_Rename";
            this.group_Rename.TabStop = false;
            // 
            // txt_Delimiter
            // 
            resources.ApplyResources(this.txt_Delimiter, "txt_Delimiter");
            this.txt_Delimiter.Name = "txt_Delimiter";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // check_ShortenLocale
            // 
            resources.ApplyResources(this.check_ShortenLocale, "check_ShortenLocale");
            this.check_ShortenLocale.Name = "check_ShortenLocale";
            this.check_ShortenLocale.UseVisualStyleBackColor = true;
            // 
            // check_Overwrite
            // 
            resources.ApplyResources(this.check_Overwrite, "check_Overwrite");
            this.check_Overwrite.Checked = true;
            this.check_Overwrite.CheckState = System.Windows.Forms.CheckState.Checked;
            this.check_Overwrite.Name = "check_Overwrite";
            this.check_Overwrite.UseVisualStyleBackColor = true;
            // 
            // groupBox_Server
            // 
            this.groupBox_Server.Controls.Add(this.btnConnect);
            this.groupBox_Server.Controls.Add(this.txt_UserName);
            this.groupBox_Server.Controls.Add(this.lbl_UserName);
            this.groupBox_Server.Controls.Add(this.txt_ApiKey);
            this.groupBox_Server.Controls.Add(this.label2);
            this.groupBox_Server.Controls.Add(this.txt_ServerUrl);
            this.groupBox_Server.Controls.Add(this.lbl_Server);
            resources.ApplyResources(this.groupBox_Server, "groupBox_Server");
            this.groupBox_Server.Name = "groupBox_Server";
            this.groupBox_Server.TabStop = false;
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // txt_UserName
            // 
            resources.ApplyResources(this.txt_UserName, "txt_UserName");
            this.txt_UserName.Name = "txt_UserName";
            // 
            // lbl_UserName
            // 
            resources.ApplyResources(this.lbl_UserName, "lbl_UserName");
            this.lbl_UserName.Name = "lbl_UserName";
            // 
            // txt_ApiKey
            // 
            resources.ApplyResources(this.txt_ApiKey, "txt_ApiKey");
            this.txt_ApiKey.Name = "txt_ApiKey";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txt_ServerUrl
            // 
            resources.ApplyResources(this.txt_ServerUrl, "txt_ServerUrl");
            this.txt_ServerUrl.Name = "txt_ServerUrl";
            // 
            // lbl_Server
            // 
            resources.ApplyResources(this.lbl_Server, "lbl_Server");
            this.lbl_Server.Name = "lbl_Server";
            // 
            // btnExpander
            // 
            resources.ApplyResources(this.btnExpander, "btnExpander");
            this.btnExpander.Name = "btnExpander";
            this.btnExpander.UseVisualStyleBackColor = true;
            this.btnExpander.Click += new System.EventHandler(this.btnExpander_Click_1);
            // 
            // txt_ProjFile
            // 
            resources.ApplyResources(this.txt_ProjFile, "txt_ProjFile");
            this.txt_ProjFile.Name = "txt_ProjFile";
            // 
            // groupBox_Proxy
            // 
            this.groupBox_Proxy.Controls.Add(this.check_UseProxy);
            this.groupBox_Proxy.Controls.Add(this.txt_ProxyPassword);
            this.groupBox_Proxy.Controls.Add(this.txt_ProxyUserName);
            this.groupBox_Proxy.Controls.Add(this.txt_ProxyServer);
            this.groupBox_Proxy.Controls.Add(this.label4);
            this.groupBox_Proxy.Controls.Add(this.label3);
            resources.ApplyResources(this.groupBox_Proxy, "groupBox_Proxy");
            this.groupBox_Proxy.Name = "groupBox_Proxy";
            this.groupBox_Proxy.TabStop = false;
            // 
            // check_UseProxy
            // 
            resources.ApplyResources(this.check_UseProxy, "check_UseProxy");
            this.check_UseProxy.Name = "check_UseProxy";
            this.check_UseProxy.UseVisualStyleBackColor = true;
            this.check_UseProxy.CheckedChanged += new System.EventHandler(this.check_UseProxy_CheckedChanged);
            // 
            // txt_ProxyPassword
            // 
            resources.ApplyResources(this.txt_ProxyPassword, "txt_ProxyPassword");
            this.txt_ProxyPassword.Name = "txt_ProxyPassword";
            // 
            // txt_ProxyUserName
            // 
            resources.ApplyResources(this.txt_ProxyUserName, "txt_ProxyUserName");
            this.txt_ProxyUserName.Name = "txt_ProxyUserName";
            // 
            // txt_ProxyServer
            // 
            resources.ApplyResources(this.txt_ProxyServer, "txt_ProxyServer");
            this.txt_ProxyServer.Name = "txt_ProxyServer";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lbl_Group
            // 
            resources.ApplyResources(this.lbl_Group, "lbl_Group");
            this.lbl_Group.Name = "lbl_Group";
            // 
            // combo_Group
            // 
            this.combo_Group.FormattingEnabled = true;
            resources.ApplyResources(this.combo_Group, "combo_Group");
            this.combo_Group.Name = "combo_Group";
            this.combo_Group.Sorted = true;
            this.combo_Group.SelectedIndexChanged += new System.EventHandler(this.combo_Group_SelectedIndexChanged);
            this.combo_Group.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.combo_Group_KeyPress);
            // 
            // check_DeleteProject
            // 
            resources.ApplyResources(this.check_DeleteProject, "check_DeleteProject");
            this.check_DeleteProject.Checked = true;
            this.check_DeleteProject.CheckState = System.Windows.Forms.CheckState.Checked;
            this.check_DeleteProject.Name = "check_DeleteProject";
            this.check_DeleteProject.UseVisualStyleBackColor = true;
            // 
            // projectGrid
            // 
            this.projectGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.projectGrid, "projectGrid");
            this.projectGrid.Name = "projectGrid";
            this.projectGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.projectGrid_CellContentClick);
            // 
            // groupBox_Settings
            // 
            this.groupBox_Settings.Controls.Add(this.btn_SetEngines);
            this.groupBox_Settings.Controls.Add(this.txt_Engines);
            this.groupBox_Settings.Controls.Add(this.projectGrid);
            this.groupBox_Settings.Controls.Add(this.check_DeleteProject);
            this.groupBox_Settings.Controls.Add(this.combo_Group);
            this.groupBox_Settings.Controls.Add(this.lbl_Group);
            resources.ApplyResources(this.groupBox_Settings, "groupBox_Settings");
            this.groupBox_Settings.Name = "groupBox_Settings";
            this.groupBox_Settings.TabStop = false;
            // 
            // txt_Engines
            // 
            resources.ApplyResources(this.txt_Engines, "txt_Engines");
            this.txt_Engines.Name = "txt_Engines";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btn_SelectProject
            // 
            resources.ApplyResources(this.btn_SelectProject, "btn_SelectProject");
            this.btn_SelectProject.Name = "btn_SelectProject";
            this.btn_SelectProject.UseVisualStyleBackColor = true;
            this.btn_SelectProject.Click += new System.EventHandler(this.btn_SelectProject_Click);
            // 
            // btn_SetEngines
            // 
            resources.ApplyResources(this.btn_SetEngines, "btn_SetEngines");
            this.btn_SetEngines.Name = "btn_SetEngines";
            this.btn_SetEngines.UseVisualStyleBackColor = true;
            this.btn_SetEngines.Click += new System.EventHandler(this.btn_SetEngines_Click);
            // 
            // btn_Reset
            // 
            resources.ApplyResources(this.btn_Reset, "btn_Reset");
            this.btn_Reset.Name = "btn_Reset";
            this.btn_Reset.UseVisualStyleBackColor = true;
            this.btn_Reset.Click += new System.EventHandler(this.btn_Reset_Click_1);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog1";
            // 
            // TortaliaTaskSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label6);
            this.Controls.Add(this.groupBox_Proxy);
            this.Controls.Add(this.btn_SelectProject);
            this.Controls.Add(this.btnExpander);
            this.Controls.Add(this.btn_Reset);
            this.Controls.Add(this.txt_ProjFile);
            this.Controls.Add(this.groupBox_Settings);
            this.Controls.Add(this.groupBox_Server);
            this.Controls.Add(this.group_Rename);
            this.Name = "TortaliaTaskSettingsControl";
            this.Load += new System.EventHandler(this.TortaliaTaskSettingsControl_Load);
            this.group_Rename.ResumeLayout(false);
            this.group_Rename.PerformLayout();
            this.groupBox_Server.ResumeLayout(false);
            this.groupBox_Server.PerformLayout();
            this.groupBox_Proxy.ResumeLayout(false);
            this.groupBox_Proxy.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.projectGrid)).EndInit();
            this.groupBox_Settings.ResumeLayout(false);
            this.groupBox_Settings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox group_Rename;
        private System.Windows.Forms.CheckBox check_ShortenLocale;
        private System.Windows.Forms.CheckBox check_Overwrite;
        private System.Windows.Forms.TextBox txt_Delimiter;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox_Server;
        private System.Windows.Forms.GroupBox groupBox_Proxy;
        public System.Windows.Forms.CheckBox check_UseProxy;
        private System.Windows.Forms.TextBox txt_ProxyPassword;
        private System.Windows.Forms.TextBox txt_ProxyUserName;
        public System.Windows.Forms.TextBox txt_ProxyServer;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TextBox txt_UserName;
        private System.Windows.Forms.Label lbl_UserName;
        private System.Windows.Forms.TextBox txt_ApiKey;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox txt_ServerUrl;
        private System.Windows.Forms.Label lbl_Server;
        private System.Windows.Forms.Button btnExpander;
        private System.Windows.Forms.Label lbl_Group;
        public System.Windows.Forms.ComboBox combo_Group;
        private System.Windows.Forms.CheckBox check_DeleteProject;
        private System.Windows.Forms.DataGridView projectGrid;
        private System.Windows.Forms.GroupBox groupBox_Settings;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.TextBox txt_ProjFile;
        private System.Windows.Forms.TextBox txt_Engines;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btn_SelectProject;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Button btn_SetEngines;
        private System.Windows.Forms.Button btn_Reset;
    }
}
