/*
 * Edits a copy of a Windows Installer package so that it installs the agent with the options
 * chosen on this form. The user picks a package, which Browse accepts only when its upgrade code
 * and product name match, then picks the install context, agent type and UI level, and the radio
 * handlers keep those choices consistent. Save asks for a target, disables the form and runs
 * ModifyPackage on a worker thread. That thread copies the package, sets its properties and, if
 * asked, copies this computer's agent registry settings into it. It then hands back through Invoke
 * to SaveCompleted, which re-enables the form, reports and closes it; closing is refused while
 * working is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using WindowsInstaller;
using Microsoft.Win32;
using System.Threading;
using System.Linq;
using System.Text.RegularExpressions;
using IAConfigTool.LOG;
using IAConfigTool.MSI;

namespace IAConfigTool
{

    public partial class ConfigForm : Form
    {
        /// <summary>
        /// Hive to read from; both RegValueForMSI overloads and SaveValuesFromRegKeyRecursively map
        /// it to Registry.LocalMachine or Registry.CurrentUser. ModifyPackage walks the members in
        /// declared order, so machine values are added before user ones.
        /// </summary>
        private enum RegRoot
        {
            LocalMachine,
            CurrentUser
        }

        /// <summary>
        /// Component named on every registry row this form adds to the package.
        /// </summary>
        private const String ComponentForRegistries = "Reg_CurrentVersion";

        /// <summary>
        /// MSIBrowse_Button_Click accepts a package only when its UpgradeCode and ProductName
        /// properties equal these two values, compared without regard to case.
        /// </summary>
        private const string IAUpgradeCode = "{D60751E4-19EC-4258-BD8B-69181A4EA708}";
        private const string IAProductName = "Check Point Identity Agent";
        private const string MBtitle = "IA Client Settings";
        /// <summary>
        /// Settings key read under each hive: the additional values come from this key itself,
        /// while the subtree at saveRegistryPath plus saveRegistrySubKey is copied with all its
        /// subkeys.
        /// </summary>
        private const string saveRegistryPath = @"SOFTWARE\CheckPoint\IA";
        private const string saveRegistrySubKey = @"\TrustedGateways";
        /// <summary>
        /// Signature of SaveCompleted, so the worker thread can pass the outcome to the UI thread
        /// through Invoke.
        /// </summary>
        private delegate void SaveCompletedCallback(bool succeeded);
        /// <summary>
        /// Names of values read directly from saveRegistryPath. The list is static and shared by
        /// all instances; the constructor appends the base names and ModifyPackage appends the two
        /// shared-secret names for the terminal server types.
        /// </summary>
        private static List<String> saveAdditionalRegValues = new List<String>();

        /// <summary>
        /// Source package path, updated by each edit of the text box and by Browse;
        /// savedMsiFilePath is the target chosen in the save dialog.
        /// </summary>
        String msiFilePath;
        String savedMsiFilePath;
        /// <summary>
        /// True from DisableForm until EnableForm, that is while a save runs; Form_Closing refuses
        /// to close the form while it is set.
        /// </summary>
        volatile bool working;

        public ConfigForm()
        {
            Logger.Instance.Log("ConfigForm: starting logging");
            saveAdditionalRegValues.Add("DefaultGateway");
            saveAdditionalRegValues.Add("DefaultGatewayEnabled");
            saveAdditionalRegValues.Add("PredefinedPDPConnRBUsed");
            saveAdditionalRegValues.Add("PredefinedPDPConnectRuleBase");
            saveAdditionalRegValues.Add("ResolveUPN");
            saveAdditionalRegValues.Add("ResolveFqdn");
            saveAdditionalRegValues.Add("ConnectionNumRetries");
            saveAdditionalRegValues.Add("ConnectionNumRetriesFirstTime");
            saveAdditionalRegValues.Add("DelayBetweenConnAttempts");
            saveAdditionalRegValues.Add("DelayFactorBetweenConnAttempts");
            saveAdditionalRegValues.Add("MaxDelayBetweenConnAttempts");
            saveAdditionalRegValues.Add("PDPCachedIPTimeoutInSeconds");
            saveAdditionalRegValues.Add("IsHandleSessionEventEnabledMuh2");
            saveAdditionalRegValues.Add("PdpDNSDiscoveryEnabled");
            saveAdditionalRegValues.Add("DelayTimeToDiscoverPdp");
            saveAdditionalRegValues.Add("NumberOfAttemptsDiscoverPdp");

            msiFilePath = "";
            savedMsiFilePath = "";
            // Defaults are set after InitializeComponent because the designer wires the
            // CheckedChanged handlers: checking per_user runs per_user_CheckedChanged, which
            // checks Light and disables the other agent types.
            InitializeComponent();
            // This also runs MSIBrowseTextBox_TextChanged. The path is a folder with a trailing
            // backslash, so Save reports a missing file until a package is given.
            MSIBrowseTextBox.Text = (Application.StartupPath + "\\");
            per_user.Checked = true;
            Full_UI.Checked = true;
            Registry_checkbox.Checked = true;
            FullFeatures_groupbox.Enabled = false;
            working = false;
        }

        private void ConfigForm_Load(object sender, EventArgs e)
        {
            // Form_Closing sees every close, whether from Exit, the window's close box or
            // SaveCompleted.
            this.FormClosing += new FormClosingEventHandler(this.Form_Closing);
        }

        private void Save_Button_Click(object sender, EventArgs e)
        {
            Logger.Instance.Log("Save_Button_Click: Save button click called");
            // Only existence is checked here; the upgrade code and product name are checked only
            // when the package is chosen with Browse.
            if (!File.Exists(msiFilePath))
            {
                MessageBox.Show("MSI file does not exist.", MBtitle);
                return;
            }

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.FileName = Path.GetFileName(msiFilePath);
            saveFileDialog1.Filter = "MSI File|*.msi";
            saveFileDialog1.Title = "Save new MSI file with changes";
            saveFileDialog1.InitialDirectory = Path.GetDirectoryName(msiFilePath);
            // A cancelled dialog leaves the form unchanged. Otherwise the inputs are disabled
            // before ModifyPackage starts on its own thread and reads the controls; the thread
            // reports back through SaveCompleted.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                savedMsiFilePath = saveFileDialog1.FileName;
                Logger.Instance.Log("Save_Button_Click: new msi file will be save here: {0}", savedMsiFilePath);
                DisableForm();
                SavedTimeLabel.Text = "";
                SavingPictureBox.Show();
                System.Threading.Thread workerThread = new System.Threading.Thread(ModifyPackage);
                workerThread.Start();
            }
        }


        /// <summary>
        /// Opens keyName read-only under the chosen hive and formats regValueName through the other
        /// overload; returns null when the key or the value is missing.
        /// </summary>
        private String RegValueForMSI(RegRoot regRoot, String keyName, String regValueName)
        {
            RegistryKey regKey;

            if (regRoot == RegRoot.LocalMachine)
            {
                regKey = Registry.LocalMachine.OpenSubKey(keyName);
            }
            else
            {
                regKey = Registry.CurrentUser.OpenSubKey(keyName);
            }

            String retVal = null;
            if (regKey != null)
            {
                retVal = RegValueForMSI(regKey, regValueName);
                regKey.Close();
            }

            return retVal;
        }

        /// <summary>
        /// Bytes as uppercase hex without separators: BitConverter gives "0A-FF" for {0x0A, 0xFF},
        /// and removing the dashes leaves "0AFF".
        /// </summary>
        String ConvertBinaryValueToHexString(byte[] binValue)
        {
            string hexValue = BitConverter.ToString(binValue);
            return hexValue.Replace("-", "");
        }

        /// <summary>
        /// Formats one value as text in the Windows Installer registry value notation, or returns
        /// null when the key or value is missing. GetValue expands environment references in
        /// expandable strings by default, so the stored text is the expanded form. Kinds not listed
        /// below, such as QWord, keep their plain ToString text with no prefix.
        /// </summary>
        private String RegValueForMSI(RegistryKey regKey, String regValueName)
        {
            String regValueString = null;
            {
                if (regKey != null)
                {
                    if (regKey.GetValue(regValueName) != null)
                    {
                        object value = regKey.GetValue(regValueName);
                        regValueString = value.ToString();
                        switch (regKey.GetValueKind(regValueName))
                        {
                            case RegistryValueKind.DWord:
                                // GetValue returns a DWORD as a signed Int32, so 0xFFFFFFFF is
                                // written as "#-1".
                                regValueString = "#" + regValueString; //DWORD are of the form #123456
                                break;
                            case RegistryValueKind.Binary:
                                regValueString = "#x" + ConvertBinaryValueToHexString((byte[])value); // Binaries has the form of #x123AD34BC
                                break;
                            case RegistryValueKind.String:
                            case RegistryValueKind.ExpandString:
                                // Each bracket is wrapped in brackets so the installer reads it
                                // literally: "a[b]" becomes "a[\[]b[\]]".
                                regValueString = Regex.Replace(regValueString, @"([\[\]])", @"[\$1]");//in case paranteses exists, they must be covered using []
                                break;
                            case RegistryValueKind.MultiString:
                                // "[~]" separates the strings of a multi-string value, and one at
                                // each end makes them replace any existing ones: "a", "b" become
                                // "[~]a[~]b[~]". Brackets in each string are escaped as above.
                                regValueString = "[~]" + String.Join("[~]", ((String[])value).Select(s => Regex.Replace(s, @"([\[\]])", @"[\$1]"))) + "[~]";
                                break;
                        }
                    }
                }

            }
            return regValueString;
        }


        /// <summary>
        /// Copies every value of keyName and, depth first, of all its subkeys into the package as
        /// rows with root -1, which Windows Installer resolves to the machine or user hive by
        /// install context; the hive read from is not recorded. A missing key adds nothing, and
        /// each key is closed only after its subkeys are done.
        /// </summary>
        private void SaveValuesFromRegKeyRecursively(MSIDatabaseModifier modifier, RegRoot regRoot, String keyName)
        {
            RegistryKey regKey;
            if (regRoot == RegRoot.LocalMachine)
            {
                regKey = Registry.LocalMachine.OpenSubKey(keyName);
            }
            else
            {
                regKey = Registry.CurrentUser.OpenSubKey(keyName);
            }

            if (regKey != null)
            {
                String[] regValueNames = regKey.GetValueNames();
                foreach (String regValueName in regValueNames)
                {
                    Logger.Instance.Log("SaveValuesFromRegKeyRecursively: added a following recursive registry: keyName={0}, vName={1}, regKey={2}, value={3}, ComponentForRegistries={4}", keyName, regValueName, regKey, RegValueForMSI(regKey, regValueName), ComponentForRegistries);
                    modifier.AddRegValue(-1, keyName, regValueName, RegValueForMSI(regKey, regValueName), ComponentForRegistries);
                }
                String[] subKeyNames = regKey.GetSubKeyNames();
                foreach (String subKeyName in subKeyNames)
                {
                    // The child path extends the parent's, so each row keeps the full path below
                    // the hive.
                    SaveValuesFromRegKeyRecursively(modifier, regRoot, keyName + @"\" + subKeyName);
                }
                regKey.Close();
            }
        }

        /// <summary>
        /// Runs on the worker thread started by Save_Button_Click and builds the target package in
        /// two stages: copy and open, then set properties and registry rows and commit. Each stage
        /// catches its own exceptions and ends with SaveCompleted(false). Message boxes here are
        /// shown from the worker thread, while Invoke runs SaveCompleted on the UI thread and waits
        /// until it returns.
        /// </summary>
        private void ModifyPackage()
        {
            Logger.Instance.Log("ModifyPackage: modifying package started");
            MSIDatabaseModifier modifier;

            SaveCompletedCallback completedDelegate = new SaveCompletedCallback(SaveCompleted);

            try
            {
                // When the user saves over the source, no copy is made and the source file itself
                // is edited. The full paths are compared, and on Windows without regard to case, so
                // that another spelling of the source is not deleted before it is copied.
                // File.Delete does not throw if the target does not exist.
                if (!String.Equals(Path.GetFullPath(msiFilePath), Path.GetFullPath(savedMsiFilePath),
                    Environment.OSVersion.Platform == PlatformID.Win32NT ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                {
                    File.Delete(savedMsiFilePath);
                    File.Copy(msiFilePath, savedMsiFilePath, true);
                }
                // Direct mode opens the target package for writing without a transaction.
                modifier = new MSIDatabaseModifier(savedMsiFilePath , MsiOpenDatabaseMode.msiOpenDatabaseModeDirect);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                this.Invoke(completedDelegate, false);
                return;
            }
            try
            {
                Logger.Instance.Log("ModifyPackage: new msi file created");
                // Per-user sets ALLUSERS=2 with MSIINSTALLPERUSER=1, which asks Windows Installer
                // for a per-user install. Per-machine sets ALLUSERS=1 and deletes the per-user
                // properties so none left in the source package apply.
                if (per_user.Checked)
                {
                    modifier.SetProperty("ALLUSERS", "2");
                    modifier.SetProperty("INSTALLPERUSER", "1");
                    modifier.SetProperty("MSIINSTALLPERUSER", "1");
                }
                else
                {
                    modifier.SetProperty("ALLUSERS", "1");
                    modifier.DeleteProperty("INSTALLPERUSER");
                    modifier.DeleteProperty("MSIINSTALLPERUSER");
                }

                // ADDLOCAL lists the features installed locally; if no agent type is checked it
                // stays as the source package has it. Packet tagging is added only for the full
                // agent and only when its box is checked.
                if (LightAgent.Checked) // light agent
                {
                    modifier.SetProperty("ADDLOCAL", "ClientFiles,NonMUH");
                }
                else if (FullAgent.Checked) // full agent
                {
                    string addlocal_value = "ClientFiles,NonMUH,MADService";
                    if (PacketTagging_checkbox.Checked)
                    {
                        addlocal_value += ",PacketTagging";
                    }
                    modifier.SetProperty("ADDLOCAL", addlocal_value);
                }
                else if (MUH.Checked) // MUH
                {
                    modifier.SetProperty("ADDLOCAL", "ClientFiles,MultiUserHost,MADService");
                    // Only these two types read the shared secret values; they are appended before
                    // the registry loop below reads the list.
                    saveAdditionalRegValues.Add("SharedSecret");
                    saveAdditionalRegValues.Add("SharedSecretBase64");
                }
                else if (MUH2.Checked) // MUH2
                {
                    modifier.SetProperty("ADDLOCAL", "ClientFiles,MultiUserHost2,MADService");
                    saveAdditionalRegValues.Add("SharedSecret");
                    saveAdditionalRegValues.Add("SharedSecretBase64");
                }            
                // LIMITUI=1 limits the installer to its basic UI and ARPNOMODIFY=1 removes the
                // Modify choice from the installed programs list; Full deletes both.
                if (Basic_UI.Checked)
                {
                    modifier.SetProperty("LIMITUI", "1");
                    modifier.SetProperty("ARPNOMODIFY", "1");
                }
                else
                {
                    modifier.DeleteProperty("LIMITUI");
                    modifier.DeleteProperty("ARPNOMODIFY");
                }
                Logger.Instance.Log("ModifyPackage: all properties modified in a new msi");

                if (Registry_checkbox.Checked)
                {
                    // Existing configuration rows are removed first; then for each hive the
                    // TrustedGateways subtree is added, followed by each named value that exists
                    // there. Names missing from a hive are skipped.
                    modifier.RemoveOldConfigRegs();
                    foreach (RegRoot regRoot in Enum.GetValues(typeof(RegRoot)))
                    {
                        SaveValuesFromRegKeyRecursively(modifier, regRoot, saveRegistryPath + saveRegistrySubKey);

                        // ToArray iterates over a snapshot of the list.
                        foreach (String regValueName in saveAdditionalRegValues.ToArray())
                        {
                            String regValueForMSI = RegValueForMSI(regRoot, saveRegistryPath, regValueName);
                            if (regValueForMSI != null)
                            {
                                // SharedSecret and SharedSecretBase64 both start with this prefix,
                                // so their values are masked in the log but still written to the
                                // package.
                                String loggedValue = regValueName.StartsWith("SharedSecret") ? "****" : regValueForMSI;
                                Logger.Instance.Log("ModifyPackage: added a following additional registry: saveRegistryPath={0}, regValue={1}, regValueForMSI={2}, ComponentForRegistries={3}", saveRegistryPath, regValueName, loggedValue, ComponentForRegistries);
                                modifier.AddRegValue(-1,
                                    saveRegistryPath, regValueName, regValueForMSI, ComponentForRegistries);
                            }
                        }
                    }
                }
                Logger.Instance.Log("ModifyPackage: all regestries modified in a new msi");
                modifier.Commit();
                modifier = null;
            }
            catch (Exception ex)
            {
                // A failure in the package's tables or its commit is shown and the form closes,
                // as for a failure to copy or open it, instead of ending the program.
                MessageBox.Show(ex.Message);
                this.Invoke(completedDelegate, false);
                return;
            }

            // Reached only when both stages succeeded.
            this.Invoke(completedDelegate, true);
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. EnableForm clears working before Close, so
        /// Form_Closing lets the form close; it closes after success and after failure alike.
        /// </summary>
        private void SaveCompleted(bool succeeded)
        {
            SavingPictureBox.Hide();
            EnableForm();
            if (succeeded)
            {
                Logger.Instance.Log("SaveCompleted: save completed successfully");
                // "hh" is a 12-hour clock and "tt" appends the AM/PM designator, giving for
                // example "02:05:09 PM".
                SavedTimeLabel.Text = "Save completed successfully on " + DateTime.Now.ToString("hh:mm:ss tt");
                MessageBox.Show("New modified MSI package was saved", MBtitle);
            }
            else
            {
                Logger.Instance.Log("SaveCompleted: save completed with a failure");
            }
            this.Close();
        }

        /// <summary>
        /// Dims the form and disables every input and both buttons, then sets working so
        /// Form_Closing cancels any close.
        /// </summary>
        private void DisableForm()
        {
            this.Opacity = 0.9;
            MsiPathGroupBox.Enabled = false;
            Context_groupbox.Enabled = false;
            Type_groupbox.Enabled = false;
            UI_groupbox.Enabled = false;
            FullFeatures_groupbox.Enabled = false;
            Registry_checkbox.Enabled = false;
            Save_Button.Enabled = false;
            Exit_Button.Enabled = false;
            working = true;
        }

        private void EnableForm()
        {
            this.Opacity = 1.0;
            MsiPathGroupBox.Enabled = true;
            Context_groupbox.Enabled = true;
            Type_groupbox.Enabled = true;
            UI_groupbox.Enabled = true;
            // The full-agent feature group is restored only when Full is the chosen agent type, as
            // Full_CheckedChanged does.
            FullFeatures_groupbox.Enabled = FullAgent.Checked;
            Registry_checkbox.Enabled = true;
            Save_Button.Enabled = true;
            Exit_Button.Enabled = true;
            working = false;
        }

        private void Exit_Button_Click(object sender, EventArgs e)
        {
            Logger.Instance.Log("Exit_Button_Click: exiting");
            this.Close();
        }

        /// <summary>
        /// Cancels every close while working is set, including one from the window's close box;
        /// SaveCompleted clears it before closing.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            Logger.Instance.Log("Form_Closing: closing form and stopping logs");
            if (working)
            {
                MessageBox.Show("Saving new MSI package, please wait.", MBtitle);
                e.Cancel = true;
            }
        }

        private void MSIBrowseTextBox_TextChanged(object sender, EventArgs e)
        {
            // Surrounding spaces and all double quotes are removed, so a pasted path wrapped in
            // quotes still names the file.
            msiFilePath = MSIBrowseTextBox.Text.Trim().Replace("\"", "");
        }

        /// <summary>
        /// Lets the user pick a package; it becomes msiFilePath only if it opens read-only and both
        /// UpgradeCode and ProductName match the constants. The dialog starts in the folder of the
        /// current path, or in the program folder when that folder does not exist. A rejected
        /// package or an error keeps the previous path.
        /// </summary>
        private void MSIBrowse_Button_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "MSI File|*.msi";
            openFileDialog.Title = "Select a MSI file to edit";
            string path = Path.GetDirectoryName(msiFilePath);
            if (Directory.Exists(path))
            {
                openFileDialog.InitialDirectory = path;
            }
            else
            {
                openFileDialog.InitialDirectory = Application.StartupPath;
            }
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(openFileDialog.FileName))
                {
                    try
                    {
                        MSIDatabaseModifier modifier = new MSIDatabaseModifier(openFileDialog.FileName , MsiOpenDatabaseMode.msiOpenDatabaseModeReadOnly);
                        if (!(modifier.GetProperty("UpgradeCode").Equals(IAUpgradeCode, StringComparison.OrdinalIgnoreCase) && modifier.GetProperty("ProductName").Equals(IAProductName, StringComparison.OrdinalIgnoreCase)))
                        {
                            MessageBox.Show("The provided MSI package is not supported by this utility", MBtitle);
                        }
                        else
                        {
                            msiFilePath = openFileDialog.FileName;
                            // Setting the text box also runs MSIBrowseTextBox_TextChanged, which
                            // stores the same path again.
                            MSIBrowseTextBox.Text = msiFilePath;
                            Logger.Instance.Log("MSIBrowse_Button_Click: msi file path that was selected is: {0}", msiFilePath);
                        }
                        modifier.Commit();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                else
                {

                    MessageBox.Show("Please provide existing MSI file", MBtitle);
                }
            }


        }

        /// <summary>
        /// Runs whenever per_machine is checked or cleared. Light becomes unavailable and Full is
        /// checked, which also runs Full_CheckedChanged when that changes its state; the terminal
        /// server types become available.
        /// </summary>
        private void per_machine_CheckedChanged(object sender, EventArgs e)
        {
            LightAgent.Enabled = false;
            FullAgent.Enabled = true;
            FullAgent.Checked = true;
            MUH.Enabled = true;
            MUH2.Enabled = true;
        }

        /// <summary>
        /// Runs whenever per_user is checked or cleared. Only Light is offered and it is checked;
        /// Full and both terminal server types are disabled.
        /// </summary>
        private void per_user_CheckedChanged(object sender, EventArgs e)
        {
            LightAgent.Enabled = true;
            LightAgent.Checked = true;
            FullAgent.Enabled = false;
            MUH.Enabled = false;
            MUH2.Enabled = false;
        }

        /// <summary>
        /// Selecting Full enables its feature group and checks packet tagging by default; leaving
        /// Full disables the group and clears the box. ModifyPackage reads the box only for the
        /// full agent.
        /// </summary>
        private void Full_CheckedChanged(object sender, EventArgs e)
        {
            FullFeatures_groupbox.Enabled = FullAgent.Checked;
            PacketTagging_checkbox.Checked = FullAgent.Checked;
        }
    }


}
