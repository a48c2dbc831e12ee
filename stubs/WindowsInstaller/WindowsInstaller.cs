// Stand-in for the Windows Installer automation library (the COM interface of msi.dll), which
// exists only on Windows. It holds only the members that IAConfigTool calls, under the type
// library's own names and shapes, and hands each call to Debian's libmsi (libmsi.so.0, package
// libmsi0), which reads and changes the package.
using System;
using System.Runtime.InteropServices;

namespace WindowsInstaller
{
    public enum MsiOpenDatabaseMode
    {
        msiOpenDatabaseModeReadOnly = 0,
        msiOpenDatabaseModeDirect = 2
    }

    internal static class Libmsi
    {
        private const string LibmsiLibrary = "libmsi.so.0";
        private const string GlibLibrary = "libglib-2.0.so.0";
        private const int ReadOnlyFlag = 1;

        [DllImport(LibmsiLibrary)]
        private static extern IntPtr libmsi_database_new(string path, uint flags, string persist, ref IntPtr error);
        [DllImport(LibmsiLibrary)]
        internal static extern bool libmsi_database_commit(IntPtr database, ref IntPtr error);
        [DllImport(LibmsiLibrary)]
        internal static extern IntPtr libmsi_query_new(IntPtr database, string query, ref IntPtr error);
        [DllImport(LibmsiLibrary)]
        internal static extern bool libmsi_query_execute(IntPtr query, IntPtr record, ref IntPtr error);
        [DllImport(LibmsiLibrary)]
        internal static extern IntPtr libmsi_query_fetch(IntPtr query, ref IntPtr error);
        [DllImport(LibmsiLibrary)]
        internal static extern bool libmsi_query_close(IntPtr query, ref IntPtr error);
        [DllImport(LibmsiLibrary)]
        internal static extern IntPtr libmsi_record_new(uint count);
        [DllImport(LibmsiLibrary)]
        internal static extern bool libmsi_record_set_string(IntPtr record, uint field, string value);
        [DllImport(LibmsiLibrary)]
        internal static extern IntPtr libmsi_record_get_string(IntPtr record, uint field);
        [DllImport(GlibLibrary)]
        internal static extern void g_free(IntPtr memory);
        [DllImport(GlibLibrary)]
        private static extern void g_error_free(IntPtr error);

        internal static IntPtr OpenDatabase(string path, bool readOnly)
        {
            IntPtr error = IntPtr.Zero;
            IntPtr database = libmsi_database_new(path, readOnly ? ReadOnlyFlag : 0u, readOnly ? null : path, ref error);
            Check(error);
            if (database == IntPtr.Zero)
            {
                throw new COMException("OpenDatabase: " + path + " is not a Windows Installer package");
            }
            return database;
        }

        /// <summary>
        /// Throws libmsi's error as the COM library would, with libmsi's own message.
        /// </summary>
        internal static void Check(IntPtr error)
        {
            if (error != IntPtr.Zero)
            {
                // A GError is a 4-byte domain and a 4-byte code, then the message pointer.
                string message = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(error, 8));
                g_error_free(error);
                throw new COMException(message);
            }
        }
    }

    [ProgId("WindowsInstaller.Installer")]
    public class Installer
    {
        /// <summary>
        /// Every mode other than read-only opens the existing file writable, with changes written
        /// back to that same path. In the Windows Installer library, OpenDatabase also takes
        /// transact, create and other modes, and its create modes make a new database. This stub
        /// has only the read-only and direct values, and it treats any other value as direct on an
        /// existing file.
        /// </summary>
        public Database OpenDatabase(string DatabasePath, object OpenMode)
        {
            bool readOnly = Convert.ToInt32(OpenMode) == (int)MsiOpenDatabaseMode.msiOpenDatabaseModeReadOnly;
            return new Database(Libmsi.OpenDatabase(DatabasePath, readOnly));
        }

        public Record CreateRecord(int Count)
        {
            return new Record(Libmsi.libmsi_record_new((uint)Count));
        }
    }

    public class Database
    {
        private readonly IntPtr handle;

        internal Database(IntPtr handle)
        {
            this.handle = handle;
        }

        public View OpenView(string Sql)
        {
            IntPtr error = IntPtr.Zero;
            IntPtr query = Libmsi.libmsi_query_new(handle, Sql, ref error);
            Libmsi.Check(error);
            return new View(query);
        }

        public void Commit()
        {
            IntPtr error = IntPtr.Zero;
            Libmsi.libmsi_database_commit(handle, ref error);
            Libmsi.Check(error);
        }
    }

    public class View
    {
        private readonly IntPtr handle;

        internal View(IntPtr handle)
        {
            this.handle = handle;
        }

        public void Execute(Record Params)
        {
            IntPtr error = IntPtr.Zero;
            Libmsi.libmsi_query_execute(handle, Params == null ? IntPtr.Zero : Params.Handle, ref error);
            Libmsi.Check(error);
        }

        /// <summary>
        /// Returns null after the last row.
        /// </summary>
        public Record Fetch()
        {
            IntPtr error = IntPtr.Zero;
            IntPtr record = Libmsi.libmsi_query_fetch(handle, ref error);
            Libmsi.Check(error);
            return record == IntPtr.Zero ? null : new Record(record);
        }

        public void Close()
        {
            IntPtr error = IntPtr.Zero;
            Libmsi.libmsi_query_close(handle, ref error);
            Libmsi.Check(error);
        }
    }

    public class Record
    {
        internal readonly IntPtr Handle;

        internal Record(IntPtr handle)
        {
            Handle = handle;
        }

        public string get_StringData(int Field)
        {
            IntPtr value = Libmsi.libmsi_record_get_string(Handle, (uint)Field);
            string stringData = Marshal.PtrToStringAnsi(value) ?? "";
            Libmsi.g_free(value);
            return stringData;
        }

        public void set_StringData(int Field, string value)
        {
            Libmsi.libmsi_record_set_string(Handle, (uint)Field, value);
        }
    }
}
