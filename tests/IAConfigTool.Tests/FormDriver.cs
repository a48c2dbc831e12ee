using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IAConfigTool.MSI;
using WindowsInstaller;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IAConfigTool.Tests
{
    /// <summary>
    /// Drives ConfigForm as a user does: its private controls through reflection, and the dialogs
    /// it opens answered from a Windows Forms timer.
    /// </summary>
    static class FormDriver
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Private).GetValue(target);
        }

        public static string Constant(string name)
        {
            return (string)typeof(ConfigForm).GetField(name, Private).GetValue(null);
        }

        public static void Call(object target, string method)
        {
            target.GetType().GetMethod(method, Private).Invoke(target, null);
        }

        /// <summary>
        /// Returns what action writes to the log file.
        /// </summary>
        public static string Logged(Action action)
        {
            string log = Path.Combine(Path.GetTempPath(), "IAConfigTool.log");
            int before = File.Exists(log) ? File.ReadAllText(log).Length : 0;
            action();
            return File.ReadAllText(log).Substring(before);
        }

        public static void Click(ConfigForm form, string button)
        {
            // Button and RadioButton each have their own PerformClick.
            object control = Get<object>(form, button);
            control.GetType().GetMethod("PerformClick").Invoke(control, null);
        }

        /// <summary>
        /// Runs action while each message box it shows is recorded and answered OK,
        /// and each file dialog gets fileName and its Open or Save button. Returns the messages.
        /// </summary>
        public static List<string> Answer(Action action, string fileName = null)
        {
            List<string> messages = new List<string>();
            HashSet<Form> answered = new HashSet<Form>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Only the topmost dialog is answered, and its button is clicked after this tick
                // returns, so that a dialog it opens in turn is answered by the next tick.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal);
                if (dialog == null || !answered.Add(dialog))
                {
                    return;
                }
                List<Control> controls = dialog.Controls.Cast<Control>().ToList();
                if (dialog.GetType().Name == "MessageBoxForm")
                {
                    messages.Add(Get<string>(dialog, "msgbox_text"));
                }
                else
                {
                    controls.OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                }
                dialog.BeginInvoke(new Action(controls.OfType<Button>().First(button => new[] { "OK", "Open", "Save" }.Contains(button.Text)).PerformClick));
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return messages;
        }

        /// <summary>
        /// Clicks Save, answers the save dialog with target and waits until the window closes.
        /// </summary>
        public static List<string> Save(ConfigForm form, string target)
        {
            return Answer(() =>
            {
                Click(form, "Save_Button");
                Stopwatch wait = Stopwatch.StartNew();
                while (!form.IsDisposed && wait.Elapsed < TimeSpan.FromSeconds(30))
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.True(form.IsDisposed, "the window did not close after the save");
            }, target);
        }

        public static ConfigForm Open(string package)
        {
            ConfigForm form = new ConfigForm();
            form.Show();
            Get<TextBox>(form, "MSIBrowseTextBox").Text = package;
            return form;
        }

        /// <summary>
        /// Builds a package from the .idt tables beside the tests, with ConfigForm's UpgradeCode and
        /// ProductName unless others are given.
        /// </summary>
        public static string BuildPackage(string upgradeCode = null, string productName = null)
        {
            string package = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".msi");
            Run("msibuild", package + " -i Property.idt Component.idt Registry.idt");
            MSIDatabaseModifier modifier = new MSIDatabaseModifier(package, MsiOpenDatabaseMode.msiOpenDatabaseModeDirect);
            modifier.SetProperty("UpgradeCode", upgradeCode ?? Constant("IAUpgradeCode"));
            modifier.SetProperty("ProductName", productName ?? Constant("IAProductName"));
            modifier.Commit();
            return package;
        }

        /// <summary>
        /// A table of the package as msiinfo exports it: its rows, one line each.
        /// </summary>
        public static string[] Export(string package, string table)
        {
            return Run("msiinfo", "export " + package + " " + table).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Skip(3).ToArray();
        }

        public static string Run(string program, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }
    }
}
