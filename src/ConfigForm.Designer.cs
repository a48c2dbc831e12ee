namespace IAConfigTool
{
    partial class ConfigForm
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

        #region Windows Form Designer generated code

        /// <summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.MsiPathGroupBox = new System.Windows.Forms.GroupBox();
            this.MSIBrowse_Button = new System.Windows.Forms.Button();
            this.MSIBrowseTextBox = new System.Windows.Forms.TextBox();
            this.Exit_Button = new System.Windows.Forms.Button();
            this.Save_Button = new System.Windows.Forms.Button();
            this.SavedTimeLabel = new System.Windows.Forms.Label();
            this.SavingPictureBox = new System.Windows.Forms.PictureBox();
            this.Context_groupbox = new System.Windows.Forms.GroupBox();
            this.per_machine = new System.Windows.Forms.RadioButton();
            this.per_user = new System.Windows.Forms.RadioButton();
            this.Type_groupbox = new System.Windows.Forms.GroupBox();
            this.MUH = new System.Windows.Forms.RadioButton();
            this.MUH2 = new System.Windows.Forms.RadioButton();
            this.FullAgent = new System.Windows.Forms.RadioButton();
            this.LightAgent = new System.Windows.Forms.RadioButton();
            this.Registry_checkbox = new System.Windows.Forms.CheckBox();
            this.UI_groupbox = new System.Windows.Forms.GroupBox();
            this.Basic_UI = new System.Windows.Forms.RadioButton();
            this.Full_UI = new System.Windows.Forms.RadioButton();
            this.FullFeatures_groupbox = new System.Windows.Forms.GroupBox();
            this.PacketTagging_checkbox = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.MsiPathGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SavingPictureBox)).BeginInit();
            this.Context_groupbox.SuspendLayout();
            this.Type_groupbox.SuspendLayout();
            this.UI_groupbox.SuspendLayout();
            this.FullFeatures_groupbox.SuspendLayout();
            this.SuspendLayout();
            // 
            // MsiPathGroupBox
            // 
            this.MsiPathGroupBox.Controls.Add(this.MSIBrowse_Button);
            this.MsiPathGroupBox.Controls.Add(this.MSIBrowseTextBox);
            this.MsiPathGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MsiPathGroupBox.Location = new System.Drawing.Point(9, 12);
            this.MsiPathGroupBox.Name = "MsiPathGroupBox";
            this.MsiPathGroupBox.Size = new System.Drawing.Size(370, 58);
            this.MsiPathGroupBox.TabIndex = 12;
            this.MsiPathGroupBox.TabStop = false;
            this.MsiPathGroupBox.Text = "MSI Package Path";
            // 
            // MSIBrowse_Button
            // 
            this.MSIBrowse_Button.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MSIBrowse_Button.Location = new System.Drawing.Point(294, 17);
            this.MSIBrowse_Button.Name = "MSIBrowse_Button";
            this.MSIBrowse_Button.Size = new System.Drawing.Size(66, 22);
            this.MSIBrowse_Button.TabIndex = 1;
            this.MSIBrowse_Button.Text = "Browse";
            this.MSIBrowse_Button.UseVisualStyleBackColor = true;
            this.MSIBrowse_Button.Click += new System.EventHandler(this.MSIBrowse_Button_Click);
            // 
            // MSIBrowseTextBox
            // 
            this.MSIBrowseTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MSIBrowseTextBox.Location = new System.Drawing.Point(20, 19);
            this.MSIBrowseTextBox.Name = "MSIBrowseTextBox";
            this.MSIBrowseTextBox.Size = new System.Drawing.Size(268, 20);
            this.MSIBrowseTextBox.TabIndex = 0;
            this.MSIBrowseTextBox.TextChanged += new System.EventHandler(this.MSIBrowseTextBox_TextChanged);
            // 
            // Exit_Button
            // 
            this.Exit_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Exit_Button.Location = new System.Drawing.Point(320, 306);
            this.Exit_Button.Name = "Exit_Button";
            this.Exit_Button.Size = new System.Drawing.Size(59, 33);
            this.Exit_Button.TabIndex = 16;
            this.Exit_Button.Text = "Exit";
            this.Exit_Button.UseVisualStyleBackColor = true;
            this.Exit_Button.Click += new System.EventHandler(this.Exit_Button_Click);
            // 
            // Save_Button
            // 
            this.Save_Button.Location = new System.Drawing.Point(255, 306);
            this.Save_Button.Name = "Save_Button";
            this.Save_Button.Size = new System.Drawing.Size(59, 33);
            this.Save_Button.TabIndex = 15;
            this.Save_Button.Text = "Save";
            this.Save_Button.UseVisualStyleBackColor = true;
            this.Save_Button.Click += new System.EventHandler(this.Save_Button_Click);
            // 
            // SavedTimeLabel
            // 
            this.SavedTimeLabel.AutoSize = true;
            this.SavedTimeLabel.Location = new System.Drawing.Point(7, 335);
            this.SavedTimeLabel.Name = "SavedTimeLabel";
            this.SavedTimeLabel.Size = new System.Drawing.Size(16, 13);
            this.SavedTimeLabel.TabIndex = 15;
            this.SavedTimeLabel.Text = "   ";
            // 
            // SavingPictureBox
            // 
            this.SavingPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.SavingPictureBox.Image = global::IAConfigTool.Properties.Resources.ajax_loader;
            this.SavingPictureBox.InitialImage = global::IAConfigTool.Properties.Resources.ajax_loader;
            this.SavingPictureBox.Location = new System.Drawing.Point(7, 335);
            this.SavingPictureBox.Name = "SavingPictureBox";
            this.SavingPictureBox.Size = new System.Drawing.Size(20, 20);
            this.SavingPictureBox.TabIndex = 12;
            this.SavingPictureBox.TabStop = false;
            this.SavingPictureBox.Visible = false;
            // 
            // Context_groupbox
            // 
            this.Context_groupbox.Controls.Add(this.per_machine);
            this.Context_groupbox.Controls.Add(this.per_user);
            this.Context_groupbox.Location = new System.Drawing.Point(10, 88);
            this.Context_groupbox.Name = "Context_groupbox";
            this.Context_groupbox.Size = new System.Drawing.Size(166, 70);
            this.Context_groupbox.TabIndex = 17;
            this.Context_groupbox.TabStop = false;
            this.Context_groupbox.Text = "Installation Type";
            // 
            // per_machine
            // 
            this.per_machine.AutoSize = true;
            this.per_machine.Location = new System.Drawing.Point(19, 43);
            this.per_machine.Name = "per_machine";
            this.per_machine.Size = new System.Drawing.Size(88, 17);
            this.per_machine.TabIndex = 1;
            this.per_machine.TabStop = true;
            this.per_machine.Text = "Per-computer";
            this.per_machine.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.per_machine.UseVisualStyleBackColor = true;
            this.per_machine.CheckedChanged += new System.EventHandler(this.per_machine_CheckedChanged);
            // 
            // per_user
            // 
            this.per_user.AutoSize = true;
            this.per_user.Location = new System.Drawing.Point(19, 20);
            this.per_user.Name = "per_user";
            this.per_user.Size = new System.Drawing.Size(64, 17);
            this.per_user.TabIndex = 0;
            this.per_user.TabStop = true;
            this.per_user.Text = "Per-user";
            this.per_user.UseVisualStyleBackColor = true;
            this.per_user.CheckedChanged += new System.EventHandler(this.per_user_CheckedChanged);
            // 
            // Type_groupbox
            // 
            this.Type_groupbox.Controls.Add(this.MUH);
            this.Type_groupbox.Controls.Add(this.MUH2);
            this.Type_groupbox.Controls.Add(this.FullAgent);
            this.Type_groupbox.Controls.Add(this.LightAgent);
            this.Type_groupbox.Location = new System.Drawing.Point(9, 173);
            this.Type_groupbox.Name = "Type_groupbox";
            this.Type_groupbox.Size = new System.Drawing.Size(167, 117);
            this.Type_groupbox.TabIndex = 18;
            this.Type_groupbox.TabStop = false;
            this.Type_groupbox.Text = "Agent Type";
            // 
            // MUH2
            // 
            this.MUH2.AutoSize = true;
            this.MUH2.Location = new System.Drawing.Point(20, 91);
            this.MUH2.Name = "MUH2";
            this.MUH2.Size = new System.Drawing.Size(99, 17);
            this.MUH2.TabIndex = 4;
            this.MUH2.TabStop = true;
            this.MUH2.Text = "Terminal Server 2";
            this.MUH2.UseVisualStyleBackColor = true;
            // 
            // MUH
            // 
            this.MUH.AutoSize = true;
            this.MUH.Location = new System.Drawing.Point(20, 67);
            this.MUH.Name = "MUH";
            this.MUH.Size = new System.Drawing.Size(99, 17);
            this.MUH.TabIndex = 2;
            this.MUH.TabStop = true;
            this.MUH.Text = "Terminal Server";
            this.MUH.UseVisualStyleBackColor = true;
            // 
            // FullAgent
            // 
            this.FullAgent.AutoSize = true;
            this.FullAgent.Location = new System.Drawing.Point(20, 43);
            this.FullAgent.Name = "FullAgent";
            this.FullAgent.Size = new System.Drawing.Size(41, 17);
            this.FullAgent.TabIndex = 1;
            this.FullAgent.TabStop = true;
            this.FullAgent.Text = "Full";
            this.FullAgent.UseVisualStyleBackColor = true;
            this.FullAgent.CheckedChanged += new System.EventHandler(this.Full_CheckedChanged);
            // 
            // LightAgent
            // 
            this.LightAgent.AutoSize = true;
            this.LightAgent.Location = new System.Drawing.Point(20, 19);
            this.LightAgent.Name = "LightAgent";
            this.LightAgent.Size = new System.Drawing.Size(48, 17);
            this.LightAgent.TabIndex = 0;
            this.LightAgent.TabStop = true;
            this.LightAgent.Text = "Light";
            this.LightAgent.UseVisualStyleBackColor = true;
            // 
            // Registry_checkbox
            // 
            this.Registry_checkbox.AutoSize = true;
            this.Registry_checkbox.Location = new System.Drawing.Point(10, 310);
            this.Registry_checkbox.Name = "Registry_checkbox";
            this.Registry_checkbox.Size = new System.Drawing.Size(203, 17);
            this.Registry_checkbox.TabIndex = 19;
            this.Registry_checkbox.Text = "Copy configuration from this computer";
            this.Registry_checkbox.UseVisualStyleBackColor = true;
            // 
            // UI_groupbox
            // 
            this.UI_groupbox.Controls.Add(this.Basic_UI);
            this.UI_groupbox.Controls.Add(this.Full_UI);
            this.UI_groupbox.Location = new System.Drawing.Point(195, 88);
            this.UI_groupbox.Name = "UI_groupbox";
            this.UI_groupbox.Size = new System.Drawing.Size(183, 70);
            this.UI_groupbox.TabIndex = 20;
            this.UI_groupbox.TabStop = false;
            this.UI_groupbox.Text = "Installation UI";
            // 
            // Basic_UI
            // 
            this.Basic_UI.AutoSize = true;
            this.Basic_UI.Location = new System.Drawing.Point(17, 43);
            this.Basic_UI.Name = "Basic_UI";
            this.Basic_UI.Size = new System.Drawing.Size(51, 17);
            this.Basic_UI.TabIndex = 1;
            this.Basic_UI.TabStop = true;
            this.Basic_UI.Text = "Basic";
            this.Basic_UI.UseVisualStyleBackColor = true;
            // 
            // Full_UI
            // 
            this.Full_UI.AutoSize = true;
            this.Full_UI.Location = new System.Drawing.Point(17, 19);
            this.Full_UI.Name = "Full_UI";
            this.Full_UI.Size = new System.Drawing.Size(41, 17);
            this.Full_UI.TabIndex = 0;
            this.Full_UI.TabStop = true;
            this.Full_UI.Text = "Full";
            this.Full_UI.UseVisualStyleBackColor = true;
            // 
            // FullFeatures_groupbox
            // 
            this.FullFeatures_groupbox.Controls.Add(this.PacketTagging_checkbox);
            this.FullFeatures_groupbox.Location = new System.Drawing.Point(195, 230);
            this.FullFeatures_groupbox.Name = "FullFeatures_groupbox";
            this.FullFeatures_groupbox.Size = new System.Drawing.Size(183, 60);
            this.FullFeatures_groupbox.TabIndex = 22;
            this.FullFeatures_groupbox.TabStop = false;
            this.FullFeatures_groupbox.Text = "Full agent feature";
            // 
            // PacketTagging_checkbox
            // 
            this.PacketTagging_checkbox.AutoSize = true;
            this.PacketTagging_checkbox.Location = new System.Drawing.Point(17, 24);
            this.PacketTagging_checkbox.Name = "PacketTagging_checkbox";
            this.PacketTagging_checkbox.Size = new System.Drawing.Size(102, 17);
            this.PacketTagging_checkbox.TabIndex = 0;
            this.PacketTagging_checkbox.Text = "Packet Tagging";
            this.PacketTagging_checkbox.UseVisualStyleBackColor = true;
            // 
            // ConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(389, 360);
            this.Controls.Add(this.FullFeatures_groupbox);
            this.Controls.Add(this.UI_groupbox);
            this.Controls.Add(this.Registry_checkbox);
            this.Controls.Add(this.Type_groupbox);
            this.Controls.Add(this.Context_groupbox);
            this.Controls.Add(this.SavedTimeLabel);
            this.Controls.Add(this.SavingPictureBox);
            this.Controls.Add(this.MsiPathGroupBox);
            this.Controls.Add(this.Save_Button);
            this.Controls.Add(this.Exit_Button);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ConfigForm";
            this.Text = "IA Agent Configuration Utility";
            this.Load += new System.EventHandler(this.ConfigForm_Load);
            this.MsiPathGroupBox.ResumeLayout(false);
            this.MsiPathGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SavingPictureBox)).EndInit();
            this.Context_groupbox.ResumeLayout(false);
            this.Context_groupbox.PerformLayout();
            this.Type_groupbox.ResumeLayout(false);
            this.Type_groupbox.PerformLayout();
            this.UI_groupbox.ResumeLayout(false);
            this.UI_groupbox.PerformLayout();
            this.FullFeatures_groupbox.ResumeLayout(false);
            this.FullFeatures_groupbox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox MsiPathGroupBox;
        private System.Windows.Forms.Button MSIBrowse_Button;
        private System.Windows.Forms.TextBox MSIBrowseTextBox;
        private System.Windows.Forms.Button Exit_Button;
        private System.Windows.Forms.Button Save_Button;
        private System.Windows.Forms.PictureBox SavingPictureBox;
        private System.Windows.Forms.Label SavedTimeLabel;
        private System.Windows.Forms.GroupBox Context_groupbox;
        private System.Windows.Forms.RadioButton per_machine;
        private System.Windows.Forms.RadioButton per_user;
        private System.Windows.Forms.GroupBox Type_groupbox;
        private System.Windows.Forms.RadioButton FullAgent;
        private System.Windows.Forms.RadioButton LightAgent;
        private System.Windows.Forms.RadioButton MUH;
        private System.Windows.Forms.RadioButton MUH2;
        private System.Windows.Forms.CheckBox Registry_checkbox;
        private System.Windows.Forms.GroupBox UI_groupbox;
        private System.Windows.Forms.RadioButton Basic_UI;
        private System.Windows.Forms.RadioButton Full_UI;
        private System.Windows.Forms.GroupBox FullFeatures_groupbox;
        private System.Windows.Forms.CheckBox PacketTagging_checkbox;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
