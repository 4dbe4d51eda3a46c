/*
 * Appends an error entry to a text file named for the current day inside the given folder,
 * creating the folder if needed; each entry is a timestamp line naming the page and function, then
 * the message.
 */
using System;
using System.IO;

namespace LoggingErrorMessage
{
    public class LoggingErrorMessage
    {
        public static void WriteErrorLog(string folder, string pageName, string functionName, string message)
        {
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, "ErrorLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " Page: " + pageName + " Function: " + functionName + Environment.NewLine + message + Environment.NewLine);
        }
    }
}
