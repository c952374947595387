using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the installer's three programs under Mono as users do. They share one folder, so each
    /// test moves any existing one aside and puts it back afterwards.
    /// </summary>
    public class InstallerProgramsTests : IDisposable
    {
        const string Home = "/EvraNex Learning";
        const string Kept = "/EvraNex Learning.kept";
        const string Resources = Home + "/resources/";
        const string Db = Resources + "db/db.sqlite";
        const string BackUp = Resources + "db/db_BackUp.sqlite";

        static readonly string LauncherFolder = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory,
            "../../../../Launcher/bin", new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net48"));
        static readonly string PreInstaller = Path.Combine(LauncherFolder, "Package", "PreInstaller");

        public InstallerProgramsTests()
        {
            if (Directory.Exists(Home))
                Directory.Move(Home, Kept);
            Directory.CreateDirectory(Resources + "db");
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            Directory.Delete(Home, true);
            if (Directory.Exists(Kept))
                Directory.Move(Kept, Home);
        }

        static string Run(string exe)
        {
            var start = new ProcessStartInfo("mono", "\"" + exe + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.Environment["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                process.StandardInput.Close();
                // Ends when every program that inherited the output has ended.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        static void Exec(string file, params string[] statements)
        {
            using (var con = new SQLiteConnection("Data Source=" + file))
            {
                con.Open();
                foreach (string sql in statements)
                    using (var cmd = new SQLiteCommand(sql, con))
                        cmd.ExecuteNonQuery();
            }
        }

        static string[] Column(string file, string sql, int index = 0)
        {
            using (var con = new SQLiteConnection("Data Source=" + file))
            {
                con.Open();
                using (var cmd = new SQLiteCommand(sql, con))
                using (var reader = cmd.ExecuteReader())
                {
                    var values = new System.Collections.Generic.List<string>();
                    while (reader.Read())
                        values.Add(Convert.ToString(reader.GetValue(index)));
                    return values.ToArray();
                }
            }
        }

        static string[] Tables(string file) =>
            Column(file, "select name from sqlite_master where type = 'table'");

        static string[] Columns(string file, string table) =>
            Column(file, "pragma table_info('" + table + "')", 1);

        static string[] Versions(string file) => Column(file, "select VersionNumber from Version");

        /// <summary>A database of an older release: the tables the upgrade steps alter, at a version.</summary>
        static void OldDatabase(string file, string version)
        {
            Exec(file,
                "create table Products (ProductId TEXT, Title TEXT)",
                "create table AssignmentDetails (AssignmentID TEXT NOT NULL, LoginID TEXT NOT NULL)");
            if (version != null)
                Exec(file, "create table Version (VersionNumber TEXT)",
                    "insert into Version values ('" + version + "')");
        }

        [Fact]
        public void UpgraderCreatesANewDatabaseAtTheCurrentVersion()
        {
            Run(Path.Combine(PreInstaller, "DbUpgrader.exe"));

            Assert.Equal(new[]
            {
                "AnnotationFilesData", "AnnotationFilesDataTeacherSubmission", "AssignmentDetails",
                "AttachmentDetails", "Crypto", "LanguageApplied", "ProductFilters", "ProductInformation",
                "ProductTinCanInformation", "Product_Collection", "Product_Collection_Details", "Products",
                "PurchasedProducts", "ReaderThemeInfo", "Reader_Types", "TeacherResponseDetails", "Version",
                "ExploreProductInfo"
            }, Tables(Db));
            Assert.Equal(new[] { "en-US|EnglishUS" }, Column(Db, "select Name || '|' || Language from LanguageApplied"));
            Assert.Equal(new[] { "2.1.0" }, Versions(Db));
        }

        [Fact]
        public void UpgraderRunsEveryLaterStepOfAnOldDatabase()
        {
            OldDatabase(Db, "1.8.1");

            Run(Path.Combine(PreInstaller, "DbUpgrader.exe"));

            Assert.Equal(new[] { "2.1.0" }, Versions(Db));
            Assert.Subset(Tables(Db).ToHashSet(), new[]
            {
                "AnnotationFilesDataTeacherSubmission", "ProductFilters", "ReaderThemeInfo", "LanguageApplied"
            }.ToHashSet());
            Assert.Subset(Columns(Db, "Products").ToHashSet(), new[]
            {
                "OptionalUpdate", "ForceUpdate", "Version", "KeyWords", "ReaderThemeId", "ResourceType",
                "ThumbnailVersion", "LaunchToolId", "LaunchToolType", "Parent", "Folder", "Favourite", "AgeTo"
            }.ToHashSet());
            Assert.Contains("StatusValue", Columns(Db, "AssignmentDetails"));
            Assert.Equal(new[] { "en-US" }, Column(Db, "select Name from LanguageApplied"));
        }

        [Fact]
        public void UpgraderStartsAtAMidChainVersionAndSkipsEarlierSteps()
        {
            OldDatabase(Db, "1.16.1");

            Run(Path.Combine(PreInstaller, "DbUpgrader.exe"));

            Assert.Equal(new[] { "2.1.0" }, Versions(Db));
            Assert.Contains("StatusValue", Columns(Db, "AssignmentDetails"));
            Assert.Contains("LaunchToolId", Columns(Db, "Products"));
            Assert.DoesNotContain("OptionalUpdate", Columns(Db, "Products"));
            Assert.DoesNotContain("LanguageApplied", Tables(Db));
        }

        [Fact]
        public void UpgraderGivesADatabaseWithNoVersionTableTheCurrentVersion()
        {
            OldDatabase(Db, null);

            Run(Path.Combine(PreInstaller, "DbUpgrader.exe"));

            Assert.Equal(new[] { "2.1.0" }, Versions(Db));
            Assert.Subset(Tables(Db).ToHashSet(), new[] { "ProductFilters", "ReaderThemeInfo", "LanguageApplied" }.ToHashSet());
            Assert.Subset(Columns(Db, "Products").ToHashSet(), new[]
            {
                "OptionalUpdate", "KeyWords", "ReaderThemeId", "ResourceType", "LaunchToolId", "Parent", "AgeTo"
            }.ToHashSet());
        }

        [Fact]
        public void UpgraderRestoresTheBackupBeforeUpgrading()
        {
            OldDatabase(BackUp, "2.0.0");
            Exec(Db, "create table Newer (x TEXT)");

            Run(Path.Combine(PreInstaller, "DbUpgrader.exe"));

            Assert.False(File.Exists(BackUp));
            Assert.DoesNotContain("Newer", Tables(Db));
            Assert.Equal(new[] { "2.1.0" }, Versions(Db));
            Assert.Contains("Favourite", Columns(Db, "Products"));
        }

        [Fact]
        public void BackUpReplacesTheOlderBackupAndClearsTheReaderCache()
        {
            Exec(Db, "create table Current (x TEXT)");
            Exec(BackUp, "create table Older (x TEXT)");
            Directory.CreateDirectory(Resources + "downloadedData/sapphire/book");
            File.WriteAllText(Resources + "downloadedData/sapphire/book/page.html", "page");
            File.WriteAllText(Resources + "downloadedData/reader.zip", "zip");

            Run(Path.Combine(PreInstaller, "DbBackUp.exe"));

            Assert.False(File.Exists(Db));
            Assert.Equal(new[] { "Current" }, Tables(BackUp));
            Assert.False(Directory.Exists(Resources + "downloadedData/sapphire"));
            Assert.False(File.Exists(Resources + "downloadedData/reader.zip"));
        }

        [Fact]
        public void BackUpWithNoDatabaseKeepsTheOlderBackup()
        {
            Exec(BackUp, "create table Older (x TEXT)");

            Run(Path.Combine(PreInstaller, "DbBackUp.exe"));

            Assert.False(File.Exists(Db));
            Assert.Equal(new[] { "Older" }, Tables(BackUp));
        }

        [Fact]
        public void LauncherBacksUpUpgradesThenStartsTheInstaller()
        {
            OldDatabase(Db, "2.0.0");
            Directory.CreateDirectory(Resources + "downloadedData/sapphire");

            string output = Run(Path.Combine(LauncherFolder, "Launcher.exe"));

            Assert.Contains("setup ran", output);
            Assert.False(File.Exists(BackUp));
            Assert.False(Directory.Exists(Resources + "downloadedData/sapphire"));
            Assert.Equal(new[] { "2.1.0" }, Versions(Db));
            Assert.Contains("Favourite", Columns(Db, "Products"));
        }
    }
}
