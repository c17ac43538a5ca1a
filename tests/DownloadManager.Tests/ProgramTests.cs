/*
 * Drives Program.Main end to end, mostly through StandIns.RunProgram or StandIns.RunUI with a
 * callback that reads controls and clicks buttons on each form shown. The tests then check the
 * installer arguments, files left in StandIns.Dsc, the messages returned and the update site's
 * download counter. The constructor resets the shared state before every test by calling
 * StartAUServer, StopXdaService, Uninstall and ClearDsc, and Dispose uninstalls again. Tests that
 * need an installed product first start the Xda service with Settings and then call
 * StandIns.Install. OfferedVersion swaps the program's static resource manager so that DMConfig
 * offers another version, and every test that sets it resets it with Set(null).
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Obrefen.CWW.CWWLib;
using Repackager.Utilities;
using Xunit;

namespace DownloadManager.Tests
{
    /// <summary>
    /// The jobs of the Download Manager, run through Program.Main as a user starts it
    /// </summary>
    [Collection("stand-ins")]
    public class ProgramTests : IDisposable
    {
        private readonly StandIns standIns;

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test,
        /// whatever the previous one left behind.
        /// </summary>
        public ProgramTests(StandIns standIns)
        {
            this.standIns = standIns;
            standIns.StartAUServer();
            standIns.StopXdaService();
            StandIns.Uninstall();
            StandIns.ClearDsc();
        }

        /// <summary>
        /// Runs after each test, so a product installed by StandIns.Install is not seen by other
        /// tests of the collection.
        /// </summary>
        public void Dispose()
        {
            StandIns.Uninstall();
        }

        /// <summary>
        /// The site GUID here is the one SiteDownloads looks for by prefix. As the upgrade theory
        /// asserts, updatePreference "0" brings the /S silent arguments and databaseTypes.sql adds
        /// the server and database names "srv" and "db".
        /// </summary>
        private static XdaService.GlobalSettings Settings(string updatePreference, databaseTypes databaseType)
        {
            return new XdaService.GlobalSettings
            {
                gs_SiteGUID = "5b1d0c2e-7a4f-4c1b-9e21-3f6a8d2c4b70",
                gs_DefaultLanguage_Number = "1033",
                gs_UpdatePreference = updatePreference,
                gs_databaseType = databaseType,
                gs_DatabaseServer = "srv",
                gs_DatabaseName = "db",
                gs_proxyBypass = string.Empty
            };
        }

        /// <summary>
        /// How often the update site counted a download for the settings' site
        /// </summary>
        private static int SiteDownloads()
        {
            // The counter file of the update site; it may not exist yet, in which case nothing has
            // been counted.
            string counter = Path.Combine(StandIns.Root, "stubs/AUServer/downloads.txt");
            // Only the first line that starts with this site's GUID prefix is used.
            string line = File.Exists(counter) ? File.ReadAllLines(counter).FirstOrDefault(l => l.StartsWith("5b1d0c2e-")) : null;
            // The count is the text after the line's last space, so a line ending in " 3" gives 3;
            // no file or no matching line gives 0, and a non-numeric tail makes int.Parse throw.
            return line == null ? 0 : int.Parse(line.Substring(line.LastIndexOf(' ') + 1));
        }

        private static void Click(Form form, string button)
        {
            // Looks up the named Button field of the form through StandIns.Field and raises its
            // Click through PerformClick.
            StandIns.Field<Button>(form, button).PerformClick();
        }

        private static void InCulture(string name, Action action)
        {
            // The previous UI culture is kept and restored in finally, so a failing action does
            // not leave later tests running under name.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(name);
            try { action(); }
            finally { Thread.CurrentThread.CurrentUICulture = culture; }
        }

        /// <summary>
        /// The program's resources, but for the version DMConfig offers
        /// </summary>
        private sealed class OfferedVersion : ResourceManager
        {
            /// <summary>
            /// The generated Resources class caches its manager in this private static field; once
            /// it is set, every later Resources lookup goes through that manager, and null lets the
            /// class create its default one again.
            /// </summary>
            private static readonly FieldInfo resourceMan = typeof(Program).Assembly.GetType("DownloadManager.Properties.Resources")
                .GetField("resourceMan", BindingFlags.NonPublic | BindingFlags.Static);
            private readonly string version;

            /// <summary>
            /// Reads the same embedded resources as the program's own manager, so every string
            /// except DMConfig comes back unchanged.
            /// </summary>
            private OfferedVersion(string version) : base("DownloadManager.Properties.Resources", typeof(Program).Assembly)
            {
                this.version = version;
            }

            public override string GetString(string name, CultureInfo culture)
            {
                string value = base.GetString(name, culture);
                // Only DMConfig is edited, and only its "<VersionNumber>6.9.2<" text: with "7.0.0"
                // it reads "<VersionNumber>7.0.0<". If that exact text is absent, Replace returns
                // the value as it was.
                return name == "DMConfig" ? value.Replace("<VersionNumber>6.9.2<", "<VersionNumber>" + version + "<") : value;
            }

            public static void Set(string version)
            {
                // This changes the manager for the whole process, so callers reset it with null in
                // finally.
                resourceMan.SetValue(null, version == null ? null : new OfferedVersion(version));
            }
        }

        [Fact]
        public void StartShowsTheMainWindowInTheUsersLanguage()
        {
            string title = null, version = null, install = null, selected = null;
            bool logo = false;
            // Main runs under de-DE with no arguments. The callback reads the main window's texts
            // and then clicks Cancel, so the window closes and Main can end.
            StandIns.RunUI(() => InCulture("de-DE", () => Program.Main(new string[0])), form =>
            {
                title = form.Text;
                version = StandIns.Field<Label>(form, "VersionLabel").Text;
                install = StandIns.Field<Button>(form, "InstallButton").Text;
                selected = StandIns.Field<ListBox>(form, "LanguageListBox").Text;
                logo = StandIns.Field<PictureBox>(form, "LogoPictureBox").Image != null;
                Click(form, "CancelButton");
            });

            Assert.Equal("Obrefen Device Agent", title);
            Assert.Equal("Version 6.9.2", version);
            // The German text comes from the UI culture alone; no language was picked in the list.
            Assert.Equal("Installieren", install);
            Assert.Equal("Deutsch", selected);
            Assert.True(logo);
        }

        [Fact]
        public void PickingAnotherLanguageChangesTheTexts()
        {
            string install = null, cancel = null;
            StandIns.RunProgram(form =>
            {
                // Picking the language value 1031 in the list is enough for the buttons, read
                // right after, to show the German texts.
                StandIns.Field<ListBox>(form, "LanguageListBox").SelectedValue = "1031";
                install = StandIns.Field<Button>(form, "InstallButton").Text;
                cancel = StandIns.Field<Button>(form, "CancelButton").Text;
                Click(form, "CancelButton");
            });

            Assert.Equal("Installieren", install);
            Assert.Equal("Abbrechen", cancel);
        }

        [Fact]
        public void InstallWithNothingInstalledDownloadsAndStartsTheInstaller()
        {
            // "/sqlce" goes to Main as a command-line argument; the asserts expect it to reach the
            // installer as XSQLCE_CHOSEN=true, after "/L1033 ".
            StandIns.RunProgram(form => Click(form, "InstallButton"), "/sqlce");

            string arguments = StandIns.InstallerArguments();
            Assert.StartsWith("/L1033 ", arguments);
            Assert.Contains("XMLLocation=", arguments);
            Assert.Contains("XSQLCE_CHOSEN=true", arguments);
            // The package's list asks for CPC and the settings don't enable it, so the EULA is shown
            Assert.Contains("<ShowEULA>True</ShowEULA>", File.ReadAllText(Path.Combine(StandIns.Dsc, "xrs.val")));
        }

        [Theory]
        [InlineData("6.9.2", "This version of the product is already installed.")]
        [InlineData("7.0.0", "A newer version of the product is already installed.")]
        public void InstallOverTheSameOrANewerVersionOnlySaysSo(string installed, string message)
        {
            // Both cases offer the program's own 6.9.2, so an installed 6.9.2 is the same version
            // and 7.0.0 is newer.
            standIns.StartXdaService(Settings("1", databaseTypes.sql));
            StandIns.Install(installed);

            // RunProgram returns the messages shown. Exactly this one is expected, and the missing
            // installer log shows that the installer never ran.
            Assert.Equal(new[] { message }, StandIns.RunProgram(form => Click(form, "InstallButton")));
            Assert.False(File.Exists(StandIns.InstallerLog));
        }

        [Theory]
        [InlineData("0", databaseTypes.sql, "6.9.2", "/S LAUNCH_APP=true /S XSQL_SERVER_NAME=srv XSQL_SELECTED_DB_NAME=db XMLLocation=")]
        [InlineData("1", databaseTypes.sqlce, "6.9.2", "LAUNCH_APP=true XMLLocation=")]
        [InlineData("1", databaseTypes.sqlce, "7.0.0", "LAUNCH_APP=true XMLLocation=")]
        public void InstallOverAnOlderVersionUpgrades(string updatePreference, databaseTypes databaseType, string offered, string expected)
        {
            // Each case upgrades an installed 6.9.1, both to the built-in 6.9.2 offer and to a
            // 7.0.0 offer above it.
            standIns.StartXdaService(Settings(updatePreference, databaseType));
            StandIns.Install("6.9.1");
            // Read before the run, so the last assert needs exactly one more counted download,
            // whatever earlier tests counted.
            int counted = SiteDownloads();
            // Makes DMConfig offer this version for the run.
            OfferedVersion.Set(offered);
            try
            {
                Assert.Empty(StandIns.RunProgram(form => Click(form, "InstallButton")));
            }
            finally
            {
                // Reset in finally, so a failed assert still leaves later tests with the program's
                // own resources.
                OfferedVersion.Set(null);
            }

            string arguments = StandIns.InstallerArguments();
            Assert.Contains(expected, arguments);
            // 6.9 and later versions take the new arguments, not those of older upgrades
            Assert.DoesNotContain("UPGRADE_SILENT_MODE", arguments);
            // Only updatePreference "0" gives the silent "/S LAUNCH_APP" pair, and only the sql
            // database type adds XSQL_SERVER_NAME, matching the expected strings of the three
            // cases.
            Assert.Equal(updatePreference == "0", arguments.Contains("/S LAUNCH_APP"));
            Assert.Equal(databaseType == databaseTypes.sql, arguments.Contains("XSQL_SERVER_NAME"));
            Assert.Equal(counted + 1, SiteDownloads());
        }

        [Fact]
        public void ProxyDialogClosedWithoutAWorkingProxyEndsInCommunicationFailure()
        {
            // With the update server stopped, the run is expected to reach the proxy dialog, which
            // the callback sees as a ProxyForm.
            standIns.StopAUServer();
            bool proxyDialog = false;

            var messages = StandIns.RunProgram(form =>
            {
                // The same callback gets both the main window and the proxy dialog. Cancelling the
                // dialog leaves no working proxy, so the run must end in the communication failure
                // message.
                if (form is ProxyForm)
                {
                    proxyDialog = true;
                    Click(form, "CancelProxyButton");
                }
                else
                {
                    Click(form, "InstallButton");
                }
            });

            Assert.True(proxyDialog);
            Assert.Equal(new[] { "Communication failure: the update server could not be reached." }, messages);
        }

        [Fact]
        public void CancelStopsTheDownloadAndShowsTheLanguagesAgain()
        {
            bool languagesShown = false;
            StandIns.RunProgram(form =>
            {
                // The handler is hooked before Install is clicked, so it sees the first change of
                // the label text.
                Label downloading = StandIns.Field<Label>(form, "Downloading");
                downloading.TextChanged += (sender, e) =>
                {
                    // The download starts right after this text; the click is handled inside it
                    if (downloading.Text.StartsWith("Please wait"))
                        form.BeginInvoke((Action)(() =>
                        {
                            // BeginInvoke defers the click until the current handler has returned,
                            // so Cancel is handled while the download is running; the languages
                            // panel is read just after it.
                            Click(form, "CancelDownloadButton");
                            languagesShown = StandIns.Field<Panel>(form, "LanguagesPanel").Visible;
                            // A WinForms timer ticks on the UI thread; it closes the main window
                            // half a second later and stops itself first, so Cancel is clicked
                            // only once.
                            System.Windows.Forms.Timer close = new System.Windows.Forms.Timer { Interval = 500 };
                            close.Tick += (timer, tick) =>
                            {
                                close.Stop();
                                Click(form, "CancelButton");
                            };
                            close.Start();
                        }));
                };
                Click(form, "InstallButton");
            });

            Assert.True(languagesShown);
            // A cancelled download must leave neither an installer run nor a Setup.exe in Dsc.
            Assert.False(File.Exists(StandIns.InstallerLog));
            Assert.False(File.Exists(Path.Combine(StandIns.Dsc, "Setup.exe")));
        }

        [Fact]
        public void LocalInstallerStartsWithoutDownloadAndGetsTheRegistrationKey()
        {
            // The metadata next to the program marks a local install with a registration key. It
            // is deleted in finally, so later tests start without it.
            string metadata = Path.Combine(Application.StartupPath, "XDA_MetaData.xml");
            Directory.CreateDirectory(StandIns.Dsc);
            // Setup.exe and the zipped package list are placed in Dsc beforehand, and the update
            // server is stopped, so the run can only use these local files.
            File.Copy(Path.Combine(StandIns.Bin, "Installer.exe"), Path.Combine(StandIns.Dsc, "Setup.exe"));
            File.Copy(StandIns.Zip("xrs.val", File.ReadAllBytes(Path.Combine(StandIns.Root, "stubs/AUServer/package/xrs.val"))),
                Path.Combine(StandIns.Dsc, "aca59d6b-de09-402a-889a-3775cfb45dc6.zip"));
            File.WriteAllText(metadata, "<CommandLineInstall><AccountRegistration><Fields>"
                + "<Field Key=\"Local_Installer\" Value=\"true\" /><Field Key=\"SubAccount_Registration_Key\" Value=\"KEY-123\" />"
                + "<Field Key=\"Pre_ChargeBackCode\" Value=\"true\" /></Fields></AccountRegistration></CommandLineInstall>");
            try
            {
                standIns.StopAUServer();
                StandIns.RunProgram(form => Click(form, "InstallButton"));
            }
            finally
            {
                File.Delete(metadata);
            }

            Assert.Contains("XMLLocation=", StandIns.InstallerArguments());
            XmlSerDeser list = new XmlSerDeser();
            // The true argument picks the same reading of xrs.val that RepackagerTests pairs with
            // EncryptString.
            list.Deserializer(Path.Combine(StandIns.Dsc, "xrs.val"), true);
            // The SubAccount_Registration_Key from the metadata is expected in xrs.val as the
            // value of the gs_ChargeBackCode node.
            Assert.Contains(list.Nodes, n => n.MatchOn.Value == "gs_ChargeBackCode" && n.UpdatedValue.Value == "KEY-123");
        }

        [Theory]
        [InlineData("en-US")]
        [InlineData("fr-FR")] // no strings of its own, so the English ones
        public void SilentUpdateDownloadsAndStartsTheInstaller(string culture)
        {
            standIns.StartXdaService(Settings("0", databaseTypes.sql));

            // No callback is given: with /silent no form is expected to need a click.
            StandIns.RunUI(() => InCulture(culture, () => Program.Main(new[] { "/silent", "/qb" })), null);

            // Both cultures yield "/L1033", and "/qb" is passed straight through after it.
            Assert.StartsWith("/L1033 /qb", StandIns.InstallerArguments());
        }

        [Fact]
        public void SilentUpdateWithoutSettingsExits()
        {
            // The Xda service is left stopped with no settings, and the silent update is expected
            // to stop before any Setup.exe is downloaded.
            StandIns.RunProgram(null, "/silent", "/qb");

            Assert.False(File.Exists(Path.Combine(StandIns.Dsc, "Setup.exe")));
        }

        [Theory]
        [InlineData("5.4.35", "5.4.35", 0)]
        [InlineData("5.4.47", "5.4.47", 2)]
        [InlineData("5.4.35", "5.4.40", 0)] // the product's own key names a version with no patch
        public void SilentUpdateOfAPatchedVersionReplacesTheLibrary(string version, string productVersion, int shells)
        {
            string installDir = Path.Combine(Path.GetTempPath(), "XdaInstall");
            Directory.CreateDirectory(Path.Combine(installDir, "bin"));
            // The "old" text marks the existing library, so the asserts can tell whether it was
            // moved or kept.
            File.WriteAllText(Path.Combine(installDir, "bin/Infrastructure.Library.dll"), "old");
            standIns.StartXdaService(Settings("0", databaseTypes.sql));
            StandIns.Install(version, installDir);
            // ProductVersion is set apart from the installed version; the third case gives 5.4.40
            // under an installed 5.4.35.
            using (RegistryKey xda = Registry.LocalMachine.OpenSubKey(new DMManager().XDARegistryEntry, true))
                xda.SetValue("ProductVersion", productVersion);
            string shell = Path.Combine(Path.GetTempPath(), "Xda.Shell");
            // A copy of /bin/sleep named Xda.Shell; each process started from it sleeps 300
            // seconds unless something ends it.
            File.Copy("/bin/sleep", shell, true);
            Process[] running = Enumerable.Range(0, shells).Select(i => Process.Start(shell, "300")).ToArray();
            try
            {
                StandIns.RunProgram(null, "/silent");
                // The silent update is expected to have ended every Xda.Shell started here; with
                // shells 0 this holds trivially.
                Assert.True(running.All(process => process.HasExited));
            }
            finally
            {
                // Any process still running is killed in finally, so a failing test does not leave
                // sleepers behind.
                foreach (Process process in running.Where(process => !process.HasExited))
                    process.Kill();
            }

            string library = Path.Combine(installDir, "bin/Infrastructure.Library.dll");
            string old = Path.Combine(installDir, "bin/Old_Infrastructure.Library.dll");
            // When the versions match, the new library holds the version without dots (5.4.47
            // gives 5447) and the old one is kept as Old_Infrastructure.Library.dll; otherwise
            // both files stay as they were.
            if (version == productVersion)
            {
                Assert.Contains(version.Replace(".", ""), File.ReadAllText(library));
                Assert.Equal("old", File.ReadAllText(old));
            }
            else
            {
                Assert.Equal("old", File.ReadAllText(library));
                Assert.False(File.Exists(old));
            }
            Assert.False(File.Exists(StandIns.InstallerLog));
        }

        [Fact]
        public void PatchAndShortcutUpdatesWithAFailedDownloadSaySoAndChangeNothing()
        {
            string installDir = Path.Combine(Path.GetTempPath(), "XdaInstall");
            Directory.CreateDirectory(Path.Combine(installDir, "bin"));
            File.WriteAllText(Path.Combine(installDir, "bin/ShortCutReplace.exe"), "old tool");
            // The log sits next to ShortCutReplace's assembly and is deleted first, so any log
            // found later comes from this run.
            string log = Path.Combine(Path.GetDirectoryName(typeof(ShortCutReplace).Assembly.Location), "ShortCutReplace.log");
            File.Delete(log);
            StandIns.Install("5.4.35", installDir);
            standIns.StopAUServer();
            DMManager manager = new DMManager();

            // With the update server stopped, both downloads fail and both methods report false.
            Assert.False(manager.DownloadAndApplyPatchFiles(new ProxyData(), null, true, null));
            Assert.False(manager.DownloadAndApplyDotnetVersionShortCut(new ProxyData(), null, true, null, "1033"));

            // The old tool must still be in place, and the missing log shows it was never run.
            Assert.Equal("old tool", File.ReadAllText(Path.Combine(installDir, "bin/ShortCutReplace.exe")));
            Assert.False(File.Exists(log));
        }

        [Fact]
        public void DotNetShortcutUpdatePlacesTheToolAndResolvesTheShortcuts()
        {
            string installDir = Path.Combine(Path.GetTempPath(), "XdaInstall");
            Directory.CreateDirectory(Path.Combine(installDir, "bin"));
            string log = Path.Combine(Path.GetDirectoryName(typeof(ShortCutReplace).Assembly.Location), "ShortCutReplace.log");
            File.Delete(log);
            standIns.StartXdaService(Settings("0", databaseTypes.sql));
            StandIns.Install("6.9.1", installDir);

            // The Xda service is started and 6.9.1 is installed into installDir, so the shortcut
            // update has a bin folder to place the tool in.
            StandIns.RunProgram(null, "/dotnetshortcut");

            Assert.True(File.Exists(Path.Combine(installDir, "bin/ShortCutReplace.exe")));
            Assert.True(File.Exists(Path.Combine(installDir, "bin/ShortCutReplace.exe.config")));
            // The log is expected to hold only the ResolveShortcut command with 1033.
            Assert.Equal("ResolveShortcut 1033", File.ReadAllText(log).Trim());
        }
    }
}
