/*
 * Tests that UploaderLog rotates an existing log only above one mebibyte, and writes
 * UTC-timestamped lines only after Initialize sets a path.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Xunit;

namespace WelveNix.Uploader
{
    public class UploaderLogTests
    {
        /// <summary>
        /// xUnit creates a new instance per test, giving each test its own directory.
        /// </summary>
        private readonly string directory = Directory.CreateTempSubdirectory().FullName;

        [Fact]
        public void InitializeRotatesOnlyALogOverOneMebibyte()
        {
            string log = Path.Combine(directory, "uploader.log");
            // Exactly 1048576 bytes must survive Initialize; one byte more replaces the file with
            // the rotation notice.
            File.WriteAllBytes(log, new byte[1048576]);
            UploaderLog.Initialize(directory);
            Assert.Equal(1048576L, new FileInfo(log).Length);
            File.WriteAllBytes(log, new byte[1048577]);
            UploaderLog.Initialize(directory);
            Assert.Equal("WelveNix Uploader log rotated." + Environment.NewLine, File.ReadAllText(log));
        }

        [Fact]
        public void WriteAppendsTimestampedLinesOnlyAfterInitialize()
        {
            // Forget any path another test set, so this Write really comes before Initialize.
            typeof(UploaderLog).GetField("path", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // No path is set yet, so this message must not reach the log.
            UploaderLog.Write("dropped");
            string log = Path.Combine(directory, "uploader.log");
            UploaderLog.Initialize(directory);
            UploaderLog.Write("first");
            UploaderLog.Write("second");
            // 0xEF would open a UTF-8 byte order mark, which must not come before the first line.
            Assert.NotEqual(0xEF, File.ReadAllBytes(log)[0]);
            string[] lines = File.ReadAllLines(log);
            Assert.Equal(new[] { "first", "second" }, Array.ConvertAll(lines, line => line.Split(' ', 2)[1]));
            foreach (string line in lines)
            {
                // The text before the first space must parse as a round-trip timestamp of UTC
                // kind.
                Assert.Equal(DateTimeKind.Utc, DateTime.ParseExact(line.Split(' ')[0], "O", null, DateTimeStyles.RoundtripKind).Kind);
            }
        }
    }
}
