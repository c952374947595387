using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Launcher
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // Resolve paths from the launcher's folder, not the working directory.
            var launcherPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            var processBackup = new Process();
            // CreateNoWindow applies only when UseShellExecute is false.
            processBackup.StartInfo.UseShellExecute = false;
            processBackup.StartInfo.FileName = Path.Combine(launcherPath, "Package", "PreInstaller", "DbBackUp.exe");
            processBackup.StartInfo.CreateNoWindow = true;
            processBackup.Start();
            // The upgrader starts only once the backup has moved the database away.
            processBackup.WaitForExit();
            var processUpgrade = new Process();
            processUpgrade.StartInfo.UseShellExecute = false;
            processUpgrade.StartInfo.FileName = Path.Combine(launcherPath, "Package", "PreInstaller", "DbUpgrader.exe");
            processUpgrade.StartInfo.CreateNoWindow = true;
            processUpgrade.Start();
            Thread.Sleep(3000);
            Process.Start(Path.Combine(launcherPath, "Package", "Release", "setup.exe"));
        }
    }
}
