/*
 * Runs FileListMaker.exe under mono as a separate process with two arguments and checks what it
 * prints: each listed library in the given order, nine script units, and the arguments as
 * received.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class FileListMakerTests
{
    [Fact]
    public void StartsWithItsEmbeddedLibrariesAndRunsItsUnits()
    {
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FileListMaker.exe");
        // The quotes keep second arg as one argument, and the output shows it as [second arg].
        var info = new ProcessStartInfo("mono", "\"" + exe + "\" first \"second arg\"")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using (Process process = Process.Start(info))
        {
            string output = process.StandardOutput.ReadToEnd();
            string errors = process.StandardError.ReadToEnd();
            process.WaitForExit();
            Assert.True(process.ExitCode == 0, errors);

            string[] libraries = { "utopiat.Host", "Produire.Core", "Produire.WinControl", "utopiat.Control", "Produire.CoreLibrary",
                "Produire.Crypto", "Produire.Data", "Produire.File", "Produire.SystemInfo", "Produire.Network" };
            int at = 0;
            foreach (string library in libraries)
            {
                // Each search starts from the previous match, so a library that is missing or out
                // of order fails the test.
                at = output.IndexOf("library " + library + ".dll: " + library + ", Version=", at);
                Assert.True(at >= 0, library + " is not reported in its place:\n" + output);
            }
            // The units are FileListMaker.rdrx and FileListMaker1.rdrx through
            // FileListMaker8.rdrx.
            for (int i = 0; i < 9; i++)
                Assert.Contains("unit FileListMaker" + (i == 0 ? "" : i.ToString()) + ".rdrx: ", output);
            Assert.Contains("arguments: [first] [second arg]", output);
        }
    }
}
