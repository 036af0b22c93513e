/*
 * Drives RegistrySettings from the command line, choosing the write overload from each value's
 * text and reading every key back. It then calls two eSync delegate types directly with hand-built
 * mouse arguments and prints what each receives.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;
using eSync;

// Example.exe PATH SECTION KEY[=VALUE]...
// Writes each KEY=VALUE under HKEY_CURRENT_USER\PATH\SECTION, then reads every KEY back
// through the int, string and bool overloads.
class Program
{
    static int Main(string[] args)
    {
        // PATH, SECTION and at least one KEY are needed; otherwise the usage line is printed and
        // the exit code is 1.
        if (args.Length < 3)
        {
            Console.WriteLine("usage: Example.exe PATH SECTION KEY[=VALUE]...");
            return 1;
        }
        RegistrySettings settings = new RegistrySettings(Registry.CurrentUser, args[0]);
        string section = args[1];
        for (int i = 2; i < args.Length; i++)
        {
            // The count of 2 splits only at the first '=', so "Title=a=b" gives key "Title" and
            // value "a=b"; an argument with no '=' yields one element and is only read.
            string[] pair = args[i].Split(new[] { '=' }, 2);
            string key = pair[0];
            if (pair.Length == 2)
            {
                int intValue;
                bool boolValue;
                bool written;
                // Int is tried before bool, so "1" is stored as an int, while "true" or "False" go
                // to the bool overload; any other text is stored as a string.
                if (int.TryParse(pair[1], out intValue))
                {
                    written = settings.WriteValue(section, key, intValue);
                }
                else if (bool.TryParse(pair[1], out boolValue))
                {
                    written = settings.WriteValue(section, key, boolValue);
                }
                else
                {
                    written = settings.WriteValue(section, key, pair[1]);
                }
                Console.WriteLine("{0}: written {1}", key, written);
            }
            Console.WriteLine("{0}: int {1}, string \"{2}\", bool {3}", key,
                settings.ReadValue(section, key, -1),
                settings.ReadValue(section, key, "(default)"),
                settings.ReadValue(section, key, false));
        }

        HeaderMouseDownEventHandler headerMouseDown = (sender, e) =>
            Console.WriteLine("HeaderMouseDown from {0}: {1} at {2},{3}", sender, e.Button, e.X, e.Y);
        ShowPopupMenuEventHandler showPopupMenu = (sender, e) =>
            Console.WriteLine("ShowPopupMenu from {0}: {1} at {2},{3}", sender, e.Button, e.X, e.Y);
        headerMouseDown("header", new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
        showPopupMenu("list", new MouseEventArgs(MouseButtons.Right, 1, 40, 20, 0));
        return 0;
    }
}
