/*
 * Tests that open ConfigForm and drive it as a user would, through FormDriver's reflection helpers
 * on its private controls and methods. They check the controls' states when the window opens, how
 * the installation-type and agent radio buttons turn other choices on and off, that closing is
 * refused while a save is marked as running, and that steps reach the log file. Message boxes are
 * read and answered by FormDriver.Answer, so no test waits on a user.
 */
using System.Windows.Forms;
using Xunit;
using static IAConfigTool.Tests.FormDriver;

namespace IAConfigTool.Tests
{
    public class ConfigFormTests
    {
        [Fact]
        public void WindowOpensWithItsDefaults()
        {
            using (ConfigForm form = new ConfigForm())
            {
                form.Show();
                Assert.Equal("IA Agent Configuration Utility", form.Text);
                // The default path is the program's start folder with a trailing backslash, not a
                // package.
                Assert.Equal(Application.StartupPath + "\\", Get<TextBox>(form, "MSIBrowseTextBox").Text);
                foreach (string chosen in new[] { "per_user", "LightAgent", "Full_UI" })
                {
                    Assert.True(Get<RadioButton>(form, chosen).Checked, chosen);
                }
                Assert.True(Get<CheckBox>(form, "Registry_checkbox").Checked);
                foreach (string disabled in new[] { "FullAgent", "MUH", "MUH2", "FullFeatures_groupbox" })
                {
                    Assert.False(Get<Control>(form, disabled).Enabled, disabled);
                }
            }
        }

        [Fact]
        public void InstallationTypeDecidesTheAgentTypes()
        {
            using (ConfigForm form = new ConfigForm())
            {
                form.Show();
                // A per-machine install checks FullAgent, disables LightAgent, enables both MUH
                // choices and the full-features group, and checks packet tagging.
                Click(form, "per_machine");
                Assert.True(Get<RadioButton>(form, "FullAgent").Checked);
                Assert.False(Get<RadioButton>(form, "LightAgent").Enabled);
                Assert.True(Get<RadioButton>(form, "MUH").Enabled && Get<RadioButton>(form, "MUH2").Enabled);
                Assert.True(Get<CheckBox>(form, "PacketTagging_checkbox").Checked);
                Assert.True(Get<GroupBox>(form, "FullFeatures_groupbox").Enabled);

                // Choosing MUH clears packet tagging and disables the full-features group; going
                // back to per_user checks LightAgent again and disables the other three agents.
                Click(form, "MUH");
                Assert.False(Get<CheckBox>(form, "PacketTagging_checkbox").Checked);
                Assert.False(Get<GroupBox>(form, "FullFeatures_groupbox").Enabled);

                Click(form, "per_user");
                Assert.True(Get<RadioButton>(form, "LightAgent").Checked);
                foreach (string disabled in new[] { "FullAgent", "MUH", "MUH2" })
                {
                    Assert.False(Get<RadioButton>(form, disabled).Enabled, disabled);
                }
            }
        }

        [Fact]
        public void ClosingIsRefusedWhileASaveRuns()
        {
            ConfigForm form = new ConfigForm();
            form.Show();
            // DisableForm, called directly, puts the window in the state a running save gives it,
            // so Close shows the wait message and leaves the form undisposed.
            Call(form, "DisableForm");
            Assert.Equal(new[] { "Saving new MSI package, please wait." }, Answer(form.Close));
            Assert.False(form.IsDisposed);

            // After EnableForm, Exit closes and disposes the window without any message box.
            Call(form, "EnableForm");
            Assert.Empty(Answer(() => Click(form, "Exit_Button")));
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void StepsAreWrittenToTheLog()
        {
            // Logged returns only the text appended while the action runs, so lines from earlier
            // runs cannot satisfy these checks.
            string written = Logged(() =>
            {
                ConfigForm form = new ConfigForm();
                form.Show();
                Click(form, "Exit_Button");
            });
            Assert.Contains("ConfigForm: starting logging", written);
            Assert.Contains("Exit_Button_Click: exiting", written);
        }
    }
}
