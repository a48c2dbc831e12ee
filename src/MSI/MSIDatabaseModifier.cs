using System;
using System.Collections.Generic;
using WindowsInstaller;
using Microsoft.VisualBasic;

namespace IAConfigTool.MSI
{
    /// <summary>
    /// Reads and changes the Property and Registry tables of a package. Every value reaches the
    /// SQL as a parameter.
    /// </summary>
    public class MSIDatabaseModifier
    {
        /// <summary>
        /// Registry rows written by this utility start with this identifier, so that a later save
        /// can find and remove them without touching the package's own rows.
        /// </summary>
        private const String ConfigRegPrefix = "IAConfigTool_";

        private Installer installer;
        private Database database;

        public MSIDatabaseModifier(String msiFilePath, MsiOpenDatabaseMode mode)
        {
            // Type.GetTypeFromProgID is not available under Mono; CreateObject gives the COM
            // object on Windows as well.
            installer = (Installer)Interaction.CreateObject("WindowsInstaller.Installer");
            database = installer.OpenDatabase(msiFilePath, mode);
        }

        private View ExecuteView(String sql, params String[] values)
        {
            View view = database.OpenView(sql);
            Record record = installer.CreateRecord(values.Length);
            for (int i = 0; i < values.Length; i++)
            {
                record.set_StringData(i + 1, values[i]);
            }
            view.Execute(record);
            return view;
        }

        /// <summary>
        /// Returns "" when the package has no such property.
        /// </summary>
        public String GetProperty(String name)
        {
            View view = ExecuteView("SELECT `Value` FROM `Property` WHERE `Property` = ?", name);
            Record record = view.Fetch();
            view.Close();
            return record == null ? "" : record.get_StringData(1);
        }

        public void SetProperty(String name, String value)
        {
            if (GetProperty(name) == "")
            {
                ExecuteView("INSERT INTO `Property` (`Property`, `Value`) VALUES (?, ?)", name, value).Close();
            }
            else
            {
                ExecuteView("UPDATE `Property` SET `Value` = ? WHERE `Property` = ?", value, name).Close();
            }
        }

        public void DeleteProperty(String name)
        {
            ExecuteView("DELETE FROM `Property` WHERE `Property` = ?", name).Close();
        }

        public void AddRegValue(int root, String key, String name, String value, String component)
        {
            String registry = ConfigRegPrefix + Guid.NewGuid().ToString("N");
            ExecuteView("INSERT INTO `Registry` (`Registry`, `Root`, `Key`, `Name`, `Value`, `Component_`) VALUES (?, ?, ?, ?, ?, ?)",
                registry, root.ToString(), key, name, value, component).Close();
        }

        public void RemoveOldConfigRegs()
        {
            List<String> configRegs = new List<String>();
            View view = ExecuteView("SELECT `Registry` FROM `Registry`");
            for (Record record = view.Fetch(); record != null; record = view.Fetch())
            {
                if (record.get_StringData(1).StartsWith(ConfigRegPrefix))
                {
                    configRegs.Add(record.get_StringData(1));
                }
            }
            view.Close();
            foreach (String registry in configRegs)
            {
                ExecuteView("DELETE FROM `Registry` WHERE `Registry` = ?", registry).Close();
            }
        }

        public void Commit()
        {
            database.Commit();
        }
    }
}
