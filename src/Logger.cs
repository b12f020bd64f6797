/*
 * Appends timestamped messages to log.txt in the application's data folder, unless the WRITE_LOG
 * setting (on by default) turns logging off. It can also open that file in Notepad.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DalvaRia.Sidebar.Gadget_Manager;

namespace DalvaRia.Sidebar
{
    internal static class Logger
    {
        private static string _logFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
            + "\\DalvaRia\\SideBar\\log.txt";

        internal static void WriteLog(string source, string message)
        {

            if (!GadgetManager.Settings.ReadBool("WRITE_LOG", true))
                return;

            //actual exception handling should be done by the user.. just log it..            
            if (!Directory.Exists(Path.GetDirectoryName(_logFilePath)))
                Directory.CreateDirectory(Path.GetDirectoryName(_logFilePath));

            StreamWriter log;

            //if file doesn't exist, make log.txt
            if (!File.Exists(_logFilePath))
            {
                // A new file starts with the header from WriteBasicInfo; an existing file is
                // appended to.
                log = new StreamWriter(_logFilePath);
                WriteBasicInfo(log);
            }
            else
                log = File.AppendText(_logFilePath);

            //write log message if any
            if (!string.IsNullOrEmpty(message))
            {
                // Each entry is a line with the source and local time, then the message, then a
                // blank line. An empty message still creates the file but adds no entry.
                log.WriteLine("<" + source + "> on " + DateTime.Now + ": ");
                log.WriteLine(message);
                log.WriteLine();
            }
            log.Close();
        }

        internal static void OpenLogFile()
        {
            if (File.Exists(_logFilePath))
                System.Diagnostics.Process.Start("notepad", _logFilePath);
        }

        /// <summary>
        /// Header written once, when the log file is created.
        /// </summary>
        private static void WriteBasicInfo(StreamWriter log)
        {
            log.WriteLine("CytaNia Log File");
            log.WriteLine("Created on: " + DateTime.Now);
            log.WriteLine();
        }
    }
}
