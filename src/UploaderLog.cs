/*
 * Appends UTC-timestamped lines to uploader.log in the directory given to Initialize, and drops
 * any Write call made before Initialize. One lock serializes both methods, and file errors are
 * swallowed.
 */
using System;
using System.IO;
using System.Text;

namespace WelveNix.Uploader
{
    internal static class UploaderLog
    {
        private static readonly object Gate = new object();
        private static string path;

        internal static void Initialize(string dataDirectory)
        {
            lock (Gate)
            {
                path = Path.Combine(dataDirectory, "uploader.log");
                try
                {
                    // A file larger than 1 MiB (1048576 bytes) is overwritten with a single marker
                    // line, so earlier entries are lost.
                    if (File.Exists(path) && new FileInfo(path).Length > 1048576L)
                    {
                        File.WriteAllText(path, "WelveNix Uploader log rotated." + Environment.NewLine, new UTF8Encoding(false));
                    }
                }
                catch { }
            }
        }

        internal static void Write(string message)
        {
            lock (Gate)
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    return;
                }
                try
                {
                    // The "O" format gives round-trip ISO 8601 timestamps, and UTF8Encoding(false)
                    // writes no byte-order mark.
                    File.AppendAllText(path, DateTime.UtcNow.ToString("O") + " " + message + Environment.NewLine, new UTF8Encoding(false));
                }
                catch { }
            }
        }
    }
}
