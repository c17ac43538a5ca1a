using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DownloadManager.Tests
{
    [CollectionDefinition("stand-ins")]
    public class StandInsCollection : ICollectionFixture<StandIns>
    {
    }

    /// <summary>
    /// Starts the stand-ins the program talks to (update site, product service), writes an installed
    /// product into the registry as Windows Installer does, and runs the program's forms.
    /// </summary>
    public sealed class StandIns : IDisposable
    {
        public const string AUCode = "1df9cc28-9369-4c60-8c84-0893951743de";
        public const string ProductCode = "3c2a6f10-58d4-4e7b-a1c9-0b8e7d6f5a42";
        private const string InstallerKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\";

        public static readonly string Root = FindRoot();
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string Dsc = Path.Combine(Path.GetTempPath(), "DSC");
        public static readonly string InstallerLog = Path.Combine(Dsc, "Installer.log");

        private Process auServer;
        private Process xdaService;

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "DownloadManager.slnx")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        /// <summary>
        /// Mono's System.Web replaces the configuration system at the first SOAP call. In this test
        /// domain, which has no entry assembly, the replacement finds no configuration file, so the
        /// original one is put back before each run.
        /// </summary>
        private static readonly FieldInfo configSystemField = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
        private static readonly object configSystem = configSystemField?.GetValue(null);

        private static void RestoreConfiguration()
        {
            configSystemField?.SetValue(null, configSystem);
        }

        public void StartAUServer()
        {
            if (auServer == null)
                auServer = Start("AUServer.exe", "\"" + Path.Combine(Root, "stubs/AUServer/catalog.xml") + "\"", 1767);
        }

        public void StopAUServer()
        {
            Stop(ref auServer);
        }

        public void StartXdaService(XdaService.GlobalSettings settings)
        {
            StopXdaService();
            string file = Path.Combine(Path.GetTempPath(), "xda-settings.xml");
            XdaService.XdaSettings all = new XdaService.XdaSettings { GlobalSettings = settings };
            using (StreamWriter writer = new StreamWriter(file))
                new XmlSerializer(typeof(XdaService.XdaSettings)).Serialize(writer, all);
            xdaService = Start("XdaService.exe", "\"" + file + "\"", 8765);
        }

        public void StopXdaService()
        {
            Stop(ref xdaService);
        }

        public void Dispose()
        {
            StopAUServer();
            StopXdaService();
            Uninstall();
        }

        private static Process Start(string exe, string arguments, int port)
        {
            Process process = Process.Start(new ProcessStartInfo(Path.Combine(Bin, exe), arguments) { UseShellExecute = false });
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("localhost", port))
                        return process;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException(exe + " did not start");
        }

        private static void Stop(ref Process process)
        {
            if (process == null)
                return;
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
            process = null;
        }

        /// <summary>
        /// Windows Installer's packed form of a GUID: the first three groups reversed, then each
        /// byte of the rest with its two digits swapped.
        /// </summary>
        public static string Pack(string guid)
        {
            string digits = new Guid(guid).ToString("N").ToUpper();
            Func<string, string> reverse = s => new string(s.Reverse().ToArray());
            return reverse(digits.Substring(0, 8)) + reverse(digits.Substring(8, 4)) + reverse(digits.Substring(12, 4))
                + string.Concat(Enumerable.Range(0, 8).Select(i => reverse(digits.Substring(16 + 2 * i, 2))));
        }

        /// <summary>
        /// Registers an installed product of the given version under the AU upgrade code, and its
        /// install folder where DMManager reads it
        /// </summary>
        public static void Install(string version, string installDir = null)
        {
            Uninstall();
            int[] parts = version.Split('.').Select(int.Parse).ToArray();
            using (RegistryKey upgrade = Registry.LocalMachine.CreateSubKey(InstallerKey + @"UpgradeCodes\" + Pack(AUCode)))
                upgrade.SetValue(Pack(ProductCode), string.Empty);
            using (RegistryKey product = Registry.LocalMachine.CreateSubKey(InstallerKey + @"UserData\S-1-5-18\Products\" + Pack(ProductCode) + @"\InstallProperties"))
            {
                product.SetValue("DisplayVersion", version);
                product.SetValue("VersionMajor", parts[0], RegistryValueKind.DWord);
                product.SetValue("Version", (parts[0] << 24) | (parts[1] << 16) | parts[2], RegistryValueKind.DWord);
            }
            if (installDir != null)
            {
                using (RegistryKey xda = Registry.LocalMachine.CreateSubKey(new DMManager().XDARegistryEntry))
                {
                    xda.SetValue("INSTALLDIR", installDir);
                    xda.SetValue("ProductVersion", version);
                }
            }
        }

        public static void Uninstall()
        {
            Registry.LocalMachine.DeleteSubKeyTree(InstallerKey + @"UpgradeCodes\" + Pack(AUCode), false);
            Registry.LocalMachine.DeleteSubKeyTree(InstallerKey + @"UserData\S-1-5-18\Products\" + Pack(ProductCode), false);
            Registry.LocalMachine.DeleteSubKeyTree(new DMManager().XDARegistryEntry, false);
        }

        /// <summary>
        /// A zip file holding one entry
        /// </summary>
        public static string Zip(string entryName, byte[] content)
        {
            string path = Path.GetTempFileName();
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
            {
                zip.PutNextEntry(new ZipEntry(entryName));
                zip.Write(content, 0, content.Length);
            }
            return path;
        }

        public static void ClearDsc()
        {
            if (Directory.Exists(Dsc))
                Directory.Delete(Dsc, true);
        }

        /// <summary>
        /// What the installer was started with; the program does not wait for it, so neither can
        /// the run
        /// </summary>
        public static string InstallerArguments()
        {
            for (int i = 0; i < 100 && !(File.Exists(InstallerLog) && new FileInfo(InstallerLog).Length > 0); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(InstallerLog), "the installer was not started");
            return File.ReadAllText(InstallerLog);
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>
        /// Runs the program's Main with the given arguments, as a user starts it, on a UI thread
        /// of its own; see RunUI.
        /// </summary>
        public static List<string> RunProgram(Action<Form> onForm, params string[] args)
        {
            return RunUI(() => Program.Main(args), onForm);
        }

        /// <summary>
        /// Mono's WinForms posts BackgroundWorker completions to the thread that first made a
        /// synchronization context, so every run of the program uses this one UI thread.
        /// </summary>
        private static readonly BlockingCollection<Action> uiWork = StartUIThread();

        private static BlockingCollection<Action> StartUIThread()
        {
            BlockingCollection<Action> work = new BlockingCollection<Action>();
            Thread thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return work;
        }

        /// <summary>
        /// Runs start on the UI thread until it returns. Each message box that opens meanwhile is
        /// closed and its text returned; every other form is handed once to onForm, on its thread.
        /// </summary>
        public static List<string> RunUI(Action start, Action<Form> onForm)
        {
            List<string> messages = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            RestoreConfiguration();
            uiWork.Add(() =>
            {
                try { start(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            DateTime end = DateTime.Now.AddSeconds(120);
            while (!done.IsSet && DateTime.Now < end)
            {
                Thread.Sleep(100);
                Form[] forms;
                try { forms = Application.OpenForms.Cast<Form>().ToArray(); }
                catch (InvalidOperationException) { continue; }
                foreach (Form form in forms.Where(f => f.Visible && f.IsHandleCreated && seen.Add(f)))
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        messages.Add(Field<string>(form, "msgbox_text"));
                        form.BeginInvoke((Action)form.Close);
                    }
                    else if (onForm != null)
                    {
                        Form shown = form;
                        form.BeginInvoke((Action)(() => onForm(shown)));
                    }
                }
            }
            Assert.True(done.IsSet, "the program did not end");
            if (error != null)
                throw new Exception("The program failed", error);
            return messages;
        }
    }
}
