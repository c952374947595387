/*
 * Moves the shared-documents SQLite database to a backup name, replacing any earlier backup, then
 * deletes a downloaded data folder and a reader archive under the same resources folder. Each step
 * runs only if its target exists, and every exception is swallowed, so nothing is reported.
 */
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
                string folderName = "EvraNex Learning";
                // The trailing separator lets the names below be appended directly.
                string resourceFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\" + folderName + "\\resources\\";

                string dbFilename = resourceFolderPath + "db\\db.sqlite";
                string backUpFilename = resourceFolderPath + "db\\db_BackUp.sqlite";

                string sapphireDirectory = resourceFolderPath + "downloadedData\\sapphire";
                string readerFile = resourceFolderPath + "downloadedData\\reader.zip";

                if (File.Exists(dbFilename))
                {
                    if (File.Exists(backUpFilename))
                    {
                        // If this delete fails, File.Move below throws because the destination
                        // still exists, and the outer catch then skips both later cleanups.
                        try
                        {
                            File.Delete(backUpFilename);
                        }
                        catch { }
                    }
                    File.Move(dbFilename, backUpFilename);
                }
                if (Directory.Exists(sapphireDirectory))
                {
                    try
                    {
                        // Passing true removes the folder's contents recursively.
                        Directory.Delete(sapphireDirectory, true);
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
