using System;
using System.IO;

namespace DbBackUp
{
    class DbBackUp
    {
        static void Main(string[] args)
        {
            try
            {
                string book = "EvraNex Learning";
                // CommonDocuments is the all-users Public Documents folder, so every account
                // shares these paths.
                string baseFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments) + "\\" + book + "\\resources\\";

                string dbFilename = baseFile + "db\\db.sqlite";
                string backUpFilename = baseFile + "db\\db_BackUp.sqlite";

                string sapphiredDirectory = baseFile + "downloadedData\\sapphire";
                string readerFile = baseFile + "downloadedData\\reader.zip";

                // With no database, no backup is made and any older backup is kept.
                if (File.Exists(dbFilename))
                {
                    if (File.Exists(backUpFilename))
                    {
                        try
                        {
                            File.Delete(backUpFilename);
                        }
                        catch { }
                    }
                    // File.Move throws if the backup still exists, e.g. when the delete above
                    // failed; the outer catch then skips the cache and reader cleanup too.
                    File.Move(dbFilename, backUpFilename);
                }
                if (Directory.Exists(sapphiredDirectory))
                {
                    try
                    {
                        // Recursive delete; without true a non-empty directory throws.
                        Directory.Delete(sapphiredDirectory, true);
                    }
                    catch { }
                }
                if (File.Exists(readerFile))
                {
                    try
                    {
                        File.Delete(readerFile);
                    }
                    catch { }
                }
            }
            catch { }


        }
    }
}
