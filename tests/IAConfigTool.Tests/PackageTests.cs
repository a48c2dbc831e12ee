/*
 * Tests that build real packages from the .idt tables with msibuild, drive ConfigForm's browse and
 * save through FormDriver, and then read the saved package's Property and Registry tables back
 * through msiinfo. The registry tests first write values under the current user at the key the
 * form copies from. Dispose removes that key after each test, so one test's values do not reach
 * another.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static IAConfigTool.Tests.FormDriver;

namespace IAConfigTool.Tests
{
    public class PackageTests : IDisposable
    {
        /// <summary>
        /// The key is read from the form's own private constant, so these tests follow whichever
        /// key the form copies from.
        /// </summary>
        private static readonly string KeyPath = Constant("saveRegistryPath");
        private const string Saved = "New modified MSI package was saved";

        [Fact]
        public void BrowseAcceptsOnlyTheAgentPackage()
        {
            // The UpgradeCode is lowercased: the browse is expected to accept it anyway.
            string agent = BuildPackage(upgradeCode: Constant("IAUpgradeCode").ToLower());
            string notPackage = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".msi");
            // A file holding text and not a package makes opening fail, which is expected to give
            // exactly one non-empty error.
            File.WriteAllText(notPackage, "no package");
            using (ConfigForm form = new ConfigForm())
            {
                form.Show();
                TextBox path = Get<TextBox>(form, "MSIBrowseTextBox");
                Assert.Empty(Answer(() => Click(form, "MSIBrowse_Button"), agent));
                Assert.Equal(agent, path.Text);

                // One package with another UpgradeCode and one with another ProductName are each
                // refused with the same message.
                foreach (string other in new[] { BuildPackage(upgradeCode: "{00000000-0000-0000-0000-000000000000}"), BuildPackage(productName: "Another product") })
                {
                    Assert.Equal(new[] { "The provided MSI package is not supported by this utility" }, Answer(() => Click(form, "MSIBrowse_Button"), other));
                }
                string error = Assert.Single(Answer(() => Click(form, "MSIBrowse_Button"), notPackage));
                Assert.NotEqual("", error);
                // The refusals and the failure leave the path box on the last package that was
                // accepted.
                Assert.Equal(agent, path.Text);
            }
        }

        [Fact]
        public void SaveWritesTheChosenProperties()
        {
            string package = BuildPackage();
            string saved = Path.ChangeExtension(package, ".saved.msi");
            // The path does not exist, so Save shows its message before any save dialog opens.
            ConfigForm form = Open(package + ".missing");
            Assert.Equal(new[] { "MSI file does not exist." }, Answer(() => Click(form, "Save_Button")));

            Get<TextBox>(form, "MSIBrowseTextBox").Text = package;
            Click(form, "per_machine");
            Click(form, "Basic_UI");
            // A per-machine install with basic UI and registry copying off is expected to give the
            // properties checked below.
            Get<CheckBox>(form, "Registry_checkbox").Checked = false;
            Label time = Get<Label>(form, "SavedTimeLabel");
            Assert.Equal(new[] { Saved }, Save(form, saved));
            // The time label uses a 12-hour clock with AM or PM, for example "Save completed
            // successfully on 03:07:45 PM".
            Assert.Matches(@"^Save completed successfully on (0[1-9]|1[0-2]):[0-5]\d:[0-5]\d (AM|PM)$", time.Text);
            AssertProperties(saved, "ALLUSERS=1", "INSTALLPERUSER=", "MSIINSTALLPERUSER=", "ADDLOCAL=ClientFiles,NonMUH,MADService,PacketTagging", "LIMITUI=1", "ARPNOMODIFY=1");
            // The source package keeps no ALLUSERS or ADDLOCAL, so the save writes only to the
            // chosen target.
            AssertProperties(package, "ALLUSERS=", "ADDLOCAL=");

            // Saved over itself, typed in another form: the package is edited in place.
            form = Open(Path.Combine(Path.GetDirectoryName(saved), ".", Path.GetFileName(saved)));
            // A new window starts per_user with LightAgent, so this save gives ALLUSERS=2, the
            // per-user properties and ADDLOCAL=ClientFiles,NonMUH. Full UI removes LIMITUI and
            // ARPNOMODIFY that the first save wrote.
            Click(form, "Full_UI");
            Assert.Contains(Saved, Save(form, saved));
            AssertProperties(saved, "ALLUSERS=2", "INSTALLPERUSER=1", "MSIINSTALLPERUSER=1", "ADDLOCAL=ClientFiles,NonMUH", "LIMITUI=", "ARPNOMODIFY=");

            // A package that cannot be opened, or one whose Registry table is missing when the
            // configuration is copied: its error is shown and the window closes.
            string notPackage = Path.ChangeExtension(package, ".txt");
            File.WriteAllText(notPackage, "no package");
            string noRegistry = BuildPackage();
            // Dropping the Registry table lets the package open but makes copying the
            // configuration fail.
            Run("msibuild", noRegistry + " -q \"DROP TABLE Registry\"");
            foreach (string failing in new[] { notPackage, noRegistry })
            {
                // Save also asserts that the window closes, so each failure is expected both to
                // close it and to show a single message other than the success message.
                string error = Assert.Single(Save(Open(failing), Path.ChangeExtension(package, ".failed.msi")));
                Assert.NotEqual(Saved, error);
            }
        }

        [Fact]
        public void SaveCopiesThisComputersConfiguration()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                // These cover a DWORD, binary data, a string with brackets and a subkey. They are
                // expected as "#5", "#x0A1B", the escaped "gw[\[]1[\]]" and a row keyed by the
                // subkey's path, all under root -1 and component Reg_CurrentVersion.
                key.SetValue("ConnectionNumRetries", 5, RegistryValueKind.DWord);
                key.SetValue("PredefinedPDPConnectRuleBase", new byte[] { 0x0A, 0x1B }, RegistryValueKind.Binary);
                key.SetValue("DefaultGateway", "gw[1]");
                key.CreateSubKey(@"TrustedGateways\gw").SetValue("Name", "gateway");
            }
            string package = BuildPackage();
            string saved = Path.ChangeExtension(package, ".saved.msi");
            Save(Open(package), saved);
            // A new run of the program saves over that package: its earlier rows are replaced.
            Save(Open(saved), saved);
            // Because of the second save, Assert.Single checks that the earlier copied rows were
            // replaced rather than doubled, and that the package's own SOFTWARE\Test row is still
            // there once.
            string[] rows = RegistryRows(saved);
            Assert.Contains("-1|" + KeyPath + "|ConnectionNumRetries|#5|Reg_CurrentVersion", rows);
            Assert.Contains("-1|" + KeyPath + "|PredefinedPDPConnectRuleBase|#x0A1B|Reg_CurrentVersion", rows);
            Assert.Contains("-1|" + KeyPath + @"|DefaultGateway|gw[\[]1[\]]|Reg_CurrentVersion", rows);
            Assert.Single(rows, "-1|" + KeyPath + @"\TrustedGateways\gw|Name|gateway|Reg_CurrentVersion");
            Assert.Single(rows, @"-1|SOFTWARE\Test|Version|1.0.0|Reg_CurrentVersion");
        }

        [Fact]
        public void TerminalServerCopiesTheSharedSecretAndMasksItInTheLog()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue("SharedSecret", "secret-value");
            }
            string package = BuildPackage();
            string saved = Path.ChangeExtension(package, ".saved.msi");
            ConfigForm form = Open(package);
            Click(form, "per_machine");
            // MUH2 under a per-machine install is expected to give
            // ADDLOCAL=ClientFiles,MultiUserHost2,MADService.
            Click(form, "MUH2");
            string logged = Logged(() => Save(form, saved));
            AssertProperties(saved, "ALLUSERS=1", "ADDLOCAL=ClientFiles,MultiUserHost2,MADService");
            Assert.Contains("-1|" + KeyPath + "|SharedSecret|secret-value|Reg_CurrentVersion", RegistryRows(saved));
            // The package gets the real secret while the log shows it only as ****.
            Assert.Contains("regValue=SharedSecret, regValueForMSI=****", logged);
            Assert.DoesNotContain("secret-value", logged);
        }

        public void Dispose()
        {
            // Passing false makes the delete pass quietly when a test never created the key.
            Registry.CurrentUser.DeleteSubKeyTree(KeyPath, false);
        }

        /// <summary>
        /// The Registry rows of the package without their identifiers, columns split by "|".
        /// </summary>
        private static string[] RegistryRows(string package)
        {
            // msiinfo rows are tab-separated, and the text after the first tab drops the
            // identifier column, which changes on every save. For example,
            // "IAConfigTool_…\t-1\tK\tN\t#5\tReg_CurrentVersion" becomes
            // "-1|K|N|#5|Reg_CurrentVersion".
            return Export(package, "Registry").Select(row => row.Substring(row.IndexOf('\t') + 1).Replace('\t', '|')).ToArray();
        }

        private static void AssertProperties(string package, params string[] expected)
        {
            // Each row "ALLUSERS\t1" becomes "ALLUSERS=1", matching how the expectations are
            // written.
            string[] properties = Export(package, "Property").Select(row => row.Replace('\t', '=')).ToArray();
            foreach (string property in expected)
            {
                // An expectation ending in "=" means the property must be absent. Keeping the "="
                // in the prefix makes "ALLUSERS=" match only that property, and not one whose name
                // merely starts with ALLUSERS.
                if (property.EndsWith("="))
                {
                    Assert.DoesNotContain(properties, row => row.StartsWith(property));
                }
                else
                {
                    Assert.Contains(property, properties);
                }
            }
        }
    }
}
