/*
 * Reads the process command line, where index 0 is the executable path, and sorts its arguments
 * into words and files by whether each names an existing file. The word getters look at one fixed
 * position each, while the file getters scan every argument after the executable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace DalnoBex
{
    public static class MyDropStart
    {
        public static string TryGetStartWord()
        {
            // 画像入力
            string[] args = Environment.GetCommandLineArgs();

            if (args.Length > 1)
            {
                string arg = args[1];
                // For example, app.exe sample returns sample. If args[1] is an existing file the
                // result is null, even when later arguments are words.
                if (!File.Exists(arg)) return arg;
            }

            return null;
        }

        public static string TryGetSecondWord()
        {
            // 画像入力
            string[] args = Environment.GetCommandLineArgs();

            if (args.Length > 2)
            {
                string arg = args[2];
                if (!File.Exists(arg)) return arg;
            }

            return null;
        }

        public static string TryGetOneFile()
        {
            // 画像入力
            string[] args = Environment.GetCommandLineArgs();

            if (args.Length > 1)
            {
                for (int i = 1; i < args.Length; i++)
                {
                    string arg = args[i];
                    if (File.Exists(arg)) return arg;
                }
            }

            return null;
        }

        public static List<string> TryGetDropFiles()
        {
            // Always returns a list, with files in command-line order; it is empty when no
            // argument is an existing file.
            List<string> output = new List<string>();

            // 画像入力
            string[] args = Environment.GetCommandLineArgs();

            if (args.Length > 1)
            {
                for (int i = 1; i < args.Length; i++)
                {
                    string arg = args[i];
                    if (File.Exists(arg)) output.Add(arg);
                }
            }

            return output;
        }


    }

}
