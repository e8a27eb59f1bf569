/*
 * Runs ConsoleApp1.exe under mono as a child process, feeds it scripted console answers and checks
 * what it prints. Each test gets its own random temp path, which is handed to the program through
 * the USB2850_DEVICE environment variable; setting that variable means a card is plugged in. The
 * tests show that saved settings end up in that file: it stays absent when the user declines or
 * gives a bad port, and a successful change is shown on the next start. Dispose deletes the file
 * after each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    // Starts ConsoleApp1.exe under mono as a user does, on the stand-in card in stubs/.
    public class ConsoleApp1Tests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own device file and no
        /// settings carry over between tests; the file is not created here.
        /// </summary>
        string strDeviceFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            // File.Delete does not throw when the file was never created, which covers the tests
            // that expect no file.
            File.Delete(strDeviceFile);
        }

        /// <summary>
        /// Writes all the input at once and closes stdin so the program's prompts reach
        /// end-of-input. It asserts exit code 0, even on the failure paths.
        /// </summary>
        string Run(string strInput, bool bCardPlugged = true)
        {
            string strExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConsoleApp1.exe");
            ProcessStartInfo StartInfo = new ProcessStartInfo("mono", "\"" + strExe + "\"");
            StartInfo.UseShellExecute = false;
            StartInfo.RedirectStandardInput = true;
            StartInfo.RedirectStandardOutput = true;
            // Removes any inherited value so the unplugged case cannot see a device from the outer
            // environment.
            StartInfo.EnvironmentVariables.Remove("USB2850_DEVICE");
            if (bCardPlugged)
                StartInfo.EnvironmentVariables["USB2850_DEVICE"] = strDeviceFile;
            using (Process Proc = Process.Start(StartInfo))
            {
                Proc.StandardInput.Write(strInput);
                Proc.StandardInput.Close();
                // Reading all output before WaitForExit keeps the child from blocking on a full
                // stdout pipe.
                string strOutput = Proc.StandardOutput.ReadToEnd();
                Proc.WaitForExit();
                Assert.Equal(0, Proc.ExitCode);
                // Removes NUL padding from printed fixed-size character fields so the plain text
                // checks match.
                return strOutput.Replace("\0", "");
            }
        }

        [Fact]
        public void ShowsFactorySettingsAndLeavesThemOnN()
        {
            // An empty answer still prints the current settings, including the port.
            Assert.Contains("TCP:8000", Run("\n"));
            string strOutput = Run("n\n");
            Assert.Contains("IP:127.0.0.2", strOutput);
            Assert.Contains("SubnetMask:255.0.0.0", strOutput);
            Assert.Contains("Gateway:127.0.0.1", strOutput);
            Assert.Contains("MAC:00-00-00-00-00-01", strOutput);
            Assert.Contains("TCP:8000", strOutput);
            Assert.Contains("Modify IP?(Y/N)", strOutput);
            Assert.DoesNotContain("Modify successful!", strOutput);
            Assert.False(File.Exists(strDeviceFile));
        }

        [Fact]
        public void ChangesSettingsAndShowsThemOnNextStart()
        {
            // A non-numeric port makes the whole change fail, and nothing is saved.
            string strOutput = Run("Y\n10.1.2.3\n255.255.0.0\n10.1.0.1\n00-11-22-33-44-55\nport\n");
            Assert.Contains("Modify failed!", strOutput);
            Assert.False(File.Exists(strDeviceFile));
            // "Yes" is accepted as well as "Y".
            strOutput = Run("Yes\n10.1.2.3\n255.255.0.0\n10.1.0.1\n00-11-22-33-44-55\n9001\n");
            Assert.Contains("Modify successful!", strOutput);
            strOutput = Run("n\n");
            // The trailing newline makes the check fail if extra characters follow the value.
            Assert.Contains("IP:10.1.2.3\n", strOutput);
            Assert.Contains("SubnetMask:255.255.0.0\n", strOutput);
            Assert.Contains("Gateway:10.1.0.1\n", strOutput);
            Assert.Contains("MAC:00-11-22-33-44-55\n", strOutput);
            Assert.Contains("TCP:9001\n", strOutput);
        }

        [Fact]
        public void NoCardPlugged()
        {
            // Exact equality checks that only the failure line is printed, with no prompt.
            Assert.Equal("Create USB Device failed\n", Run("n\n", false));
        }
    }
}
