// Stand-in for the maker's native Android device library, which is not to be had: it drives the
// adb program that the environment variable ADB names, else adb on the path.
namespace DeviceService
{
    #region DLL Includes

    using System;
    using System.Diagnostics;
    using System.Linq;

    #endregion

    /// <summary>
    ///     Android device library
    /// </summary>
    public static class AndroidDeviceServiceWrapper
    {
        /// <summary>
        ///     No driver to install on this system
        /// </summary>
        /// <returns>0</returns>
        public static int AnInstallDriver()
        {
            return 0;
        }

        /// <summary>
        ///     Start ADB server
        /// </summary>
        /// <param name="flag">unused here</param>
        /// <returns>adb's exit code, -1 when adb can't be run</returns>
        public static int AnStartAdbServer(int flag)
        {
            int exitCode;
            RunAdb("start-server", out exitCode);
            return exitCode;
        }

        /// <summary>
        ///     The serials of the attached devices whose state is device
        /// </summary>
        /// <returns></returns>
        public static string[] AnGetDeviceList()
        {
            int exitCode;
            return RunAdb("devices", out exitCode)
                .Split('\n')
                .Skip(1)
                .Select(line => line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(parts => parts.Length >= 2 && parts[1] == "device")
                .Select(parts => parts[0])
                .ToArray();
        }

        /// <summary>
        ///     Runs adb and gives what it prints
        /// </summary>
        private static string RunAdb(string arguments, out int exitCode)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(Environment.GetEnvironmentVariable("ADB") ?? "adb", arguments);
            startInfo.RedirectStandardOutput = true;
            try
            {
                using (Process process = Process.Start(startInfo))
                {
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    exitCode = process.ExitCode;
                    return output;
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                exitCode = -1;
                return "";
            }
        }
    }
}
