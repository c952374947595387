using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace DbUpgrader
{
    internal class Upgrader
    {
        static void Main(string[] args)
        {
            try
            {
                var folderName = "EvraNex Learning";
                var commondoc = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                // The path always ends with a backslash, so "db\\..." can be appended directly.
                var resourceFolderPath = commondoc + "\\" + folderName + "\\resources\\";
                var strDbPath = resourceFolderPath + "db\\db.sqlite";
                var dbBackupPath = resourceFolderPath + "db\\db_BackUp.sqlite";
                if (File.Exists(dbBackupPath))
                {
                    if (File.Exists(strDbPath))
                        File.Delete(strDbPath);

                    // File.Move throws if the target exists, which is why the current file is
                    // deleted first. The move also uses up the backup, so a later run does not
                    // restore it again.
                    File.Move(dbBackupPath, strDbPath);
                }

                // Check the db.sqlite file is exits or not
                if (File.Exists(strDbPath))
                    UpgradeDatabase(strDbPath);

                else
                    CreateDatabase(strDbPath);
            }
            catch (Exception ex)
            {
                // Console.Read blocks until input, keeping the error visible before the process
                // ends.
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
                Console.Read();
            }

        }

        private static void CreateDatabase(string strDbPath)
        {
            try
            {
                // Cuts the file name off to get its folder, e.g. "...\resources\db\db.sqlite"
                // becomes "...\resources\db\". CreateFile needs that folder to exist.
                if (!Directory.Exists(strDbPath.Replace("db.sqlite", "")))
                    Directory.CreateDirectory(strDbPath.Replace("db.sqlite", ""));

                // Creates an empty database file, overwriting any file at that path. Every table
                // below opens its own connection on it.
                SQLiteConnection.CreateFile(strDbPath);

                // Creating table for AnnotationFilesData in the database
                string[] field_names = new[] { "userID", "productID", "objectID", "transactionID", "pageTitle", "fileDownloadPath", "fileLocalPath", "fileChecksum", "actionType", "resourceType", "isDirty" };
                // Each type lines up by index with the name in field_names. The last type also
                // carries the DEFAULT clause for isDirty.
                string[] field_types = new[] { "TEXT NOT NULL", "TEXT NOT NULL", "TEXT NOT NULL", "TEXT", "TEXT NOT NULL", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT NOT NULL DEFAULT false" };
                // The primary key is appended after the last column and makes the three ids unique
                // together.
                AddTable("AnnotationFilesData", field_names, field_types, "PRIMARY KEY(userID,productID,objectID)", strDbPath);


                // Creating table for AnnotationFilesDataTeacherSubmission in the database
                field_names = new[]
                {
                    "userID", "productID", "objectID", "transactionID", "hotSpotID", "resourceTitle",
                    "resourceDescription", "resourceDuration", "resourceStatus", "visibilityToTeacher",
                    "pageTitle", "fileDownloadPath", "fileLocalPath", "fileChecksum", "actionType",
                    "resourceRecordingDataType", "resourceRecordingType", "resourceType", "isDirty"
                };
                field_types = new[]
                {
                    "TEXT NOT NULL", "TEXT NOT NULL", "TEXT NOT NULL", "TEXT", "TEXT NOT NULL", "TEXT", "TEXT",
                    "TEXT", "TEXT", "TEXT", "TEXT NOT NULL", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT",
                    "TEXT NOT NULL DEFAULT false"
                };
                AddTable("AnnotationFilesDataTeacherSubmission", field_names, field_types,
                    "PRIMARY KEY(userID,productID,objectID,hotSpotID)", strDbPath);


                // Creating table for AssignmentDetails in the database
                field_names = new[]
                {
                    "AssignmentID", "LoginID", "ProductID", "Title", "Description", "DueDate", "SubmittedDate",
                    "Status",
                    "LearnerResponseText", "CreatedDate", "ModifiedDate", "hasAttachment", "TransactionID", "TinCanObject",
                    "LastSynchDate", "DueStatus", "TeacherProfileImagePath", "TeacherProfilepictureAdded", "TeacherFirstName",
                    "TeacherUserName","StatusValue"
                };
                field_types = new[]
                {
                    "TEXT NOT NULL", "TEXT NOT NULL", "TEXT", "TEXT NOT NULL", "TEXT NOT NULL", "TEXT", "TEXT", "TEXT",
                    "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "BOOL", "TEXT", "TEXT","TEXT"
                };
                // An empty constraint string means no table-level constraint is added.
                AddTable("AssignmentDetails", field_names, field_types, "", strDbPath);


                // Creating table for AttachmentDetails in the database
                field_names = new[] { "AssignmentID", "LoginID", "AttachmentURL", "isDirty" };
                field_types = new[] { "TEXT NOT NULL", "TEXT NOT NULL", "TEXT NOT NULL", "TEXT" };
                AddTable("AttachmentDetails", field_names, field_types, "", strDbPath);


                // Creating table for Crypto key in the database
                field_names = new[] { "key" };
                field_types = new[] { "TEXT" };
                AddTable("Crypto", field_names, field_types, "", strDbPath);


                // Creating table for LanguageApplied in the database
                field_names = new[] { "Name", "Language" };
                field_types = new[] { "TEXT", "TEXT" };
                // One value per field, in the same order. The table starts with a single default
                // language row.
                var field_values = new[] { "en-US", "EnglishUS" };
                AddTable("LanguageApplied", field_names, field_types, "", strDbPath);
                InsertInfo("LanguageApplied", field_names, field_types, field_values, strDbPath);


                // Creating table for ProductFilters in the database
                field_names = new[] { "ProductID", "FilterName", "FilterRange" };
                field_types = new[] { "TEXT NOT NULL", "TEXT NOT NULL", "TEXT NOT NULL" };
                AddTable("ProductFilters", field_names, field_types, "PRIMARY KEY(ProductID,FilterName)", strDbPath);


                // Creating table for ProductInformation in the database
                field_names = new[] { "Transaction_ID", "Login_ID", "ProductID", "Page_Num", "Product_Data_Type", "Product_Data", "CreatedDate", "LastModified", "Action", "isDirty" };
                field_types = new[] { "TEXT NOT NULL", "TEXT", "INTEGER", "INTEGER", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT" };
                AddTable("ProductInformation", field_names, field_types, "PRIMARY KEY(Transaction_ID)", strDbPath);


                // Creating table for ProductTinCanInformation in the database
                field_names = new[] { "Transaction_ID", "TinCanObject", "additionalInfo" };
                field_types = new[] { "TEXT", "TEXT", "Text DEFAULT (null)" };
                AddTable("ProductTinCanInformation", field_names, field_types, "", strDbPath);


                // Creating table for Product_Collection in the database
                field_names = new[] { "COLLECTION_ID", "COLLECTION_NAME", "LAST_UPDATED", "IS_EDITABLE" };
                field_types = new[] { "INTEGER DEFAULT (null)", "TEXT", "TEXT", "BOOL" };
                AddTable("Product_Collection", field_names, field_types, "PRIMARY KEY(COLLECTION_ID)", strDbPath);


                // Creating table for Product_Collection_Details in the database
                field_names = new[] { "COLLECTION_ID", "PRODUCT_ID" };
                field_types = new[] { "TEXT DEFAULT (null)", "TEXT" };
                AddTable("Product_Collection_Details", field_names, field_types, "", strDbPath);


                // Creating table for Products in the database
                field_names = new[] { "ProductId", "ProductType", "MetaData", "Title", "ISBN10", "ISBN13", "ReadingLevel", "GridThumbnailPath", "ListThumbnailPath", "ThumbnailHeight", "ThumbnailWidth", "isThumbnailDownloaded", "isProductDownloaded", "ProductServerPath", "ProductPath", "Downloaded", "TotalSize", "Author", "UDID", "isArchived", "TotalContent", "SupportedOrientations", "modified_date", "Subject", "RenderMetadata", "GradeFrom", "GradeTo", "ProductAuth", "SysDate", "SubStartDate", "SubExpiryDate", "Subject2", "isProductExtracted", "ProductOrder", "OptionalUpdate", "ForceUpdate", "Version", "KeyWords", "ReaderThemeId", "ResourceType", "ThumbnailVersion", "LaunchToolId", "LaunchToolType", "Parent", "Folder", "Favourite", "Assigned", "Genre", "LexileLevel", "DraReadingLevel", "GuidedReadingLevel", "Language", "GradeLevel", "BookType", "Publisher","ReadingEarly","TCMReadingLevel","AgeFrom","AgeTo" };
                field_types = new[]
                {
                    "TEXT", "TEXT DEFAULT (null)", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT",
                    "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT",
                    "string DEFAULT (null)", "TEXT", "string DEFAULT (null)", "TEXT", "TEXT", "TEXT DEFAULT (null)",
                    "TEXT", "TEXT", "TEXT",
                    "TEXT", "TEXT", "INTEGER", "TEXT DEFAULT false", "TEXT DEFAULT false",
                    "TEXT", "TEXT",
                    "TEXT", "TEXT", "TEXT", "TEXT DEFAULT 0", "TEXT", "TEXT",
                    "BOOL", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT"
                };
                AddTable("Products", field_names, field_types, "", strDbPath);


                // Creating table for PurchasedProducts in the database
                field_names = new[] { "ID" };
                field_types = new[] { "String" };
                AddTable("PurchasedProducts", field_names, field_types, "", strDbPath);


                // Creating table for ReaderThemeInfo in the database
                field_names = new[] { "ReaderThemeId", "ReaderThemeVersion" };
                field_types = new[] { "TEXT NOT NULL", "TEXT NOT NULL" };
                AddTable("ReaderThemeInfo", field_names, field_types, "PRIMARY KEY(ReaderThemeId)", strDbPath);


                // Creating table for Reader_Types in the database
                field_names = new[] { "Reader_Name", "Reader_Version" };
                field_types = new[] { "TEXT", "FLOAT" };
                AddTable("Reader_Types", field_names, field_types, "PRIMARY KEY(Reader_Name)", strDbPath);


                // Creating table for TeacherResponseDetails in the database
                field_names = new[] { "AssignmentID", "LoginID", "Response" };
                field_types = new[] { "TEXT NOT NULL", "TEXT NOT NULL", "TEXT NOT NULL" };
                AddTable("TeacherResponseDetails", field_names, field_types, "", strDbPath);


                // Creating table for Version and insert the current version of the database in the database
                field_names = new[] { "VersionNumber" };
                field_types = new[] { "TEXT" };
                AddTable("Version", field_names, field_types, "", strDbPath);


                // Creating table for ExploreProductInfo in the database
                field_names = new[] { "UserId", "ProductId", "IsDownloaded", "IsAssigned", "IsSynced", "IsFavourite", "FavouriteModifiedTime" };
                field_types = new[] { "TEXT  NOT NULL", "TEXT NOT NULL", "TEXT DEFAULT false", "TEXT DEFAULT false", "TEXT DEFAULT false", "TEXT DEFAULT false", "TEXT" };
                AddTable("ExploreProductInfo", field_names, field_types, "", strDbPath);


                // This must match the version written by the last upgrade step, so a new database
                // and an upgraded one report the same value.
                InsertVersion("2.1.0", strDbPath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
                Console.Read();
            }
        }

        private static void UpgradeDatabase(string strDbPath)
        {
            try
            {
                // Stays "0" when the Version table is missing, since FetchAllInfo then returns a
                // DataSet without that table. It also stays "0" when the table is empty or its
                // value is NULL or empty (DBNull prints as ""). With several rows, the last row
                // read wins.
                var current_version = "0";
                DataSet ds = FetchAllInfo("Version", strDbPath);
                if (ds.Tables["Version"] != null && ds.Tables["Version"].Rows.Count > 0)
                {
                    // Every row is visited, so the value kept is the last one.
                    foreach (DataRow dr in ds.Tables["Version"].Rows)
                        current_version = string.IsNullOrEmpty(dr["VersionNumber"].ToString())
                            ? "0"
                            : dr["VersionNumber"].ToString();
                }

                // C# has no implicit fall-through, so each step ends with goto case into the next
                // one. A database stored at a listed version runs that step and every later step
                // in order. A stored version with no matching case, including "2.1.0", matches
                // nothing and leaves the database unchanged.
                switch (current_version)
                {
                    // Creates the Version table, which older databases lack, before the later
                    // steps record versions into it.
                    case "0":
                        // Creating table for Version and insert the current version of the database in the database
                        var field_names = new[] { "VersionNumber" };
                        var field_types = new[] { "TEXT" };
                        AddTable("Version", field_names, field_types, "", strDbPath);
                        InsertVersion("1.8.1", strDbPath);

                        // A database without the Version table predates every listed version, so
                        // it runs every step. They add columns to Products, so this path assumes
                        // that table already exists.
                        goto case "1.8.1";
                    case "1.8.1":
                        AddColumn("Products", "OptionalUpdate", "TEXT", "False", strDbPath);
                        AddColumn("Products", "ForceUpdate", "TEXT", "False", strDbPath);
                        AddColumn("Products", "Version", "TEXT", "", strDbPath);
                        UpdateVersion("1.8.2", strDbPath);
                        goto case "1.8.2";
                    case "1.8.2":
                        // Creating table for AnnotationFilesDataTeacherSubmission.
                        field_names = new[]
                        {
                            "userID", "productID", "objectID", "transactionID", "hotSpotID", "resourceTitle",
                            "resourceDescription", "resourceDuration", "resourceStatus", "visibilityToTeacher",
                            "pageTitle", "fileDownloadPath", "fileLocalPath", "fileChecksum", "actionType",
                            "resourceRecordingDataType", "resourceRecordingType", "resourceType", "isDirty"
                        };
                        field_types = new[]
                        {
                            "TEXT NOT NULL", "TEXT NOT NULL", "TEXT NOT NULL", "TEXT", "TEXT NOT NULL", "TEXT", "TEXT",
                            "TEXT", "TEXT", "TEXT", "TEXT NOT NULL", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT", "TEXT",
                            "TEXT NOT NULL DEFAULT false"
                        };
                        AddTable("AnnotationFilesDataTeacherSubmission", field_names, field_types,
                            "PRIMARY KEY(userID,productID,objectID,hotSpotID)", strDbPath);

                        AddColumn("Products", "KeyWords", "TEXT", "", strDbPath);
                        UpdateVersion("1.9.1", strDbPath);
                        goto case "1.9.1";
                    // These versions share one step. The table it creates is left as it is if it
                    // already exists, because AddTable only prints the error.
                    case "1.9.1":
                    case "1.9.2":
                    case "1.9.3":
                        // Creating table for ProductFilters in the database
                        field_names = new[] { "ProductID", "FilterName", "FilterRange" };
                        field_types = new[] { "TEXT NOT NULL", "TEXT NOT NULL", "TEXT NOT NULL" };
                        AddTable("ProductFilters", field_names, field_types, "PRIMARY KEY(ProductID,FilterName)",
                            strDbPath);

                        // The version written here is what the next run switches on if it stops
                        // before the following step finishes.
                        UpdateVersion("1.9.3", strDbPath);
                        goto case "1.11.4";
                    case "1.11.4":
                        // Creating table for ReaderThemeInfo in the database
                        field_names = new[] { "ReaderThemeId", "ReaderThemeVersion" };
                        field_types = new[] { "TEXT NOT NULL", "TEXT NOT NULL" };
                        AddTable("ReaderThemeInfo", field_names, field_types, "PRIMARY KEY(ReaderThemeId)", strDbPath);

                        // Because the type is TEXT, the default is stored as the string '0'.
                        AddColumn("Products", "ReaderThemeId", "TEXT", "0", strDbPath);
                        UpdateVersion("1.11.4", strDbPath);
                        goto case "1.12.1";
                    case "1.12.1":
                    case "1.12.2":
                    case "1.14.1":
                    case "1.14.2":
                    case "1.14.3":
                    case "1.14.4":
                        // Creating table for LanguageApplied in the database.
                        field_names = new[] { "Name", "Language" };
                        field_types = new[] { "TEXT", "TEXT" };
                        var field_values = new[] { "en-US", "EnglishUS" };
                        AddTable("LanguageApplied", field_names, field_types, "", strDbPath);
                        // Runs whether or not the table was just created, because AddTable does
                        // not stop on failure, so each pass through this step inserts another row.
                        InsertInfo("LanguageApplied", field_names, field_types, field_values, strDbPath);

                        AddColumn("Products", "ResourceType", "TEXT", "", strDbPath);
                        AddColumn("Products", "ThumbnailVersion", "TEXT", "", strDbPath);
                        UpdateVersion("1.16.1", strDbPath);
                        goto case "1.16.1";
                    case "1.16.1":
                        AddColumn("AssignmentDetails", "StatusValue", "TEXT", "", strDbPath);
                        UpdateVersion("1.16.3", strDbPath);
                        goto case "1.16.3";
                    case "1.16.3":
                        AddColumn("Products", "LaunchToolId", "TEXT", "0", strDbPath);
                        AddColumn("Products", "LaunchToolType", "TEXT", "", strDbPath);
                        UpdateVersion("1.17.2", strDbPath);
                        goto case "1.17.2";
                    case "1.17.2":
                        AddColumn("Products", "Parent", "TEXT", "0", strDbPath);
                        // An empty default gives Folder no default clause, so existing rows read
                        // NULL.
                        AddColumn("Products", "Folder", "BOOL", "", strDbPath);
                        UpdateVersion("2.0.0", strDbPath);
                        goto case "2.0.0";
                    case "2.0.0":
                        AddColumn("Products", "Favourite", "TEXT", "", strDbPath);
                        AddColumn("Products", "Assigned", "TEXT", "", strDbPath);
                        AddColumn("Products", "Genre", "TEXT", "", strDbPath);
                        AddColumn("Products", "LexileLevel", "TEXT", "", strDbPath);
                        AddColumn("Products", "DraReadingLevel", "TEXT", "", strDbPath);
                        AddColumn("Products", "GuidedReadingLevel", "TEXT", "", strDbPath);
                        AddColumn("Products", "GradeLevel", "TEXT", "", strDbPath);
                        AddColumn("Products", "Language", "TEXT", "", strDbPath);
                        AddColumn("Products", "BookType", "TEXT", "", strDbPath);
                        AddColumn("Products", "Publisher", "TEXT", "", strDbPath);
                        AddColumn("Products", "Subject", "TEXT", "", strDbPath);
                        AddColumn("Products", "Subject2", "TEXT", "", strDbPath);
                        AddColumn("Products", "ReadingEarly", "TEXT", "", strDbPath);
                        AddColumn("Products", "TCMReadingLevel", "TEXT", "", strDbPath);
                        AddColumn("Products", "AgeFrom", "TEXT", "", strDbPath);
                        AddColumn("Products", "AgeTo", "TEXT", "", strDbPath);

                        UpdateVersion("2.1.0", strDbPath);
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
                Console.Read();
            }
        }

        /// <summary>
        /// Errors are swallowed, so adding a column that already exists fails quietly and
        /// re-running a step leaves it as it is. An empty default adds no default clause, and
        /// existing rows get NULL in the new column. Example: ("Products", "Parent", "TEXT", "0")
        /// gives "alter table Products add column Parent TEXT default '0'".
        /// </summary>
        private static void AddColumn(string strTable, string strColumn, string strType, string strDefaultValue,
            string strDbPath)
        {
            try
            {
                // Each helper uses its own connection and no transaction, so every statement
                // commits on its own. A failure part-way through a step leaves the earlier
                // statements applied.
                using (var con = new SQLiteConnection("Data Source=" + strDbPath))
                using (SQLiteCommand cmd = con.CreateCommand())
                {
                    con.Open();

                    if (string.IsNullOrEmpty(strDefaultValue))
                        cmd.CommandText = "alter table " + strTable + " add column " + strColumn + " " + strType;
                    else
                    {
                        // Only a type that is exactly "TEXT" after trimming gets a quoted default. Any
                        // other type, including lowercase "text", gets the value inserted raw, so it
                        // must already be valid SQL there.
                        if (strType.Trim().Equals("TEXT"))
                            cmd.CommandText = "alter table " + strTable + " add column " + strColumn + " " + strType +
                                              " default '" + strDefaultValue + "'";
                        else
                            cmd.CommandText = "alter table " + strTable + " add column " + strColumn + " " + strType +
                                              " default " + strDefaultValue;
                    }

                    cmd.ExecuteNonQuery();
                }
            }
            catch
            {
                // ignored
            }
        }

        private static void AddColumns(string strTable, string[] strColumns, string[] strTypes,
            string[] strDefaultValue, string strDbPath)
        {
            try
            {
                var con = new SQLiteConnection("Data Source=" + strDbPath);
                con.Open();

                SQLiteCommand cmd = con.CreateCommand();
                cmd.CommandText = "alter table " + strTable + " add column ";
                int i;

                for (i = 0; i < strColumns.Count() - 1; i++)
                {
                    if (string.IsNullOrEmpty(strDefaultValue[i]))
                        cmd.CommandText += "'" + strColumns[i] + "' " + strTypes[i];
                    else
                    {
                        if (strTypes[i].Trim().Equals("TEXT"))
                            cmd.CommandText += "'" + strColumns[i] + "' " + strTypes[i] + " default '" +
                                               strDefaultValue[i] + "', ";
                        else
                            cmd.CommandText += "'" + strColumns[i] + "' " + strTypes[i] + " default " +
                                               strDefaultValue[i] + ", ";
                    }
                }

                if (strTypes[strColumns.Count() - 1].Trim().Equals("TEXT"))
                    cmd.CommandText += "'" + strColumns[strColumns.Count() - 1] + "' " +
                                       strTypes[strColumns.Count() - 1] + " default '" +
                                       strDefaultValue[strColumns.Count() - 1] + "'";
                else
                    cmd.CommandText += "'" + strColumns[strColumns.Count() - 1] + "' " +
                                       strTypes[strColumns.Count() - 1] + " default " +
                                       strDefaultValue[strColumns.Count() - 1];

                cmd.ExecuteNonQuery();

                cmd.Dispose();
                con.Dispose();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Writes the version only if it is not already stored.
        /// </summary>
        private static void InsertVersion(string strVersion, string strDbPath)
        {
            try
            {
                bool IsVersionAdded = false;

                var con = new SQLiteConnection("Data Source=" + strDbPath);
                con.Open();

                SQLiteCommand cmd = con.CreateCommand();
                cmd.CommandText = "select VersionNumber from Version";

                var sqlDataAdapter = new SQLiteDataAdapter();
                sqlDataAdapter.SelectCommand = cmd;

                var ds = new DataSet();
                sqlDataAdapter.Fill(ds, "Version");

                for (var i = 0; i < ds.Tables["Version"].Rows.Count; i++)
                    if (ds.Tables["Version"].Rows[i]["VersionNumber"].ToString().Equals(strVersion))
                    {
                        IsVersionAdded = true;
                        break;
                    }

                // Clears the table before inserting, so a new version leaves exactly one row. If
                // the select fails, for example because Version does not exist, the exception is
                // caught and nothing is written.
                if (!IsVersionAdded)
                {
                    DeleteVersion(strDbPath);
                    // Reuses the open connection and command. DeleteVersion has already emptied
                    // the table through a separate connection.
                    cmd.CommandText = "insert into 'Version' values(@VersionNumber);";
                    cmd.Parameters.AddWithValue("@VersionNumber", strVersion);
                    cmd.ExecuteNonQuery();
                }

                cmd.Dispose();
                con.Dispose();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Removes every row, so the following insert leaves one version.
        /// </summary>
        private static void DeleteVersion(string strDbPath)
        {
            try
            {
                var con = new SQLiteConnection("Data Source=" + strDbPath);
                con.Open();

                SQLiteCommand cmd = con.CreateCommand();
                cmd.CommandText = "delete from Version;";
                cmd.ExecuteNonQuery();

                cmd.Dispose();
                con.Dispose();
            }
            catch
            {
                // ignored
            }
        }

        private static void UpdateVersion(string strVersion, string strDbPath)
        {
            try
            {
                var con = new SQLiteConnection("Data Source=" + strDbPath);
                con.Open();

                SQLiteCommand cmd = con.CreateCommand();
                // Has no WHERE clause, so it sets every row in Version. It inserts nothing, so on
                // an empty table no version is recorded.
                cmd.CommandText = "update 'Version' set VersionNumber=@VersionNumber";
                cmd.Parameters.AddWithValue("@VersionNumber", strVersion);
                cmd.ExecuteNonQuery();

                cmd.Dispose();
                con.Dispose();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Fields and types are paired by index and must be the same length. The last field always
        /// takes the last type, so a length mismatch pairs the wrong type with it. Example:
        /// ("Crypto", {"key"}, {"TEXT"}, "") gives "create table 'Crypto' ('key' TEXT)". A
        /// non-empty constraint is appended after the last column.
        /// </summary>
        private static void AddTable(string strTable, string[] strFields, string[] strTypes, string strConstraints,
            string strDbPath)
        {
            try
            {
                using (var con = new SQLiteConnection("Data Source=" + strDbPath))
                using (SQLiteCommand cmd = con.CreateCommand())
                {
                    con.Open();

                    cmd.CommandText = "create table '" + strTable + "' (";

                    for (var j = 0; j < strFields.Length - 1; j++)
                        cmd.CommandText += "'" + strFields[j] + "' " + strTypes[j] + ", ";

                    if (string.IsNullOrEmpty(strConstraints))
                        cmd.CommandText += "'" + strFields[strFields.Length - 1] + "' " + strTypes[strTypes.Length - 1] +
                                           ")";
                    else
                        cmd.CommandText += "'" + strFields[strFields.Length - 1] + "' " + strTypes[strTypes.Length - 1] +
                                           ", " + strConstraints + ")";

                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // The error is only printed, not rethrown, so the caller goes on with the next
                // table even when this one already existed or failed.
                Console.WriteLine(ex.Message);
            }
        }

        private static void InsertInfo(string strTable, string[] strFields, string[] strTypes, string[] strValues,
            string strDbPath)
        {
            try
            {
                var con = new SQLiteConnection("Data Source=" + strDbPath);
                con.Open();

                SQLiteCommand cmd = con.CreateCommand();
                cmd.CommandText = "insert into '" + strTable + "' (";

                for (var j = 0; j < strFields.Length - 1; j++)
                    cmd.CommandText += strFields[j] + ", ";

                cmd.CommandText += strFields[strFields.Length - 1] + ")values(";

                for (var i = 0; i < strFields.Length - 1; i++)
                    if (strTypes[i].ToLower().Equals("string") || strTypes[i].ToLower().Equals("text"))
                    {
                        cmd.CommandText += "@value" + i + ", ";
                        cmd.Parameters.AddWithValue("@value" + i, strValues[i]);
                    }
                    else if (strTypes[i].ToLower().Equals("int"))
                    {
                        cmd.CommandText += "@value" + i + ", ";
                        cmd.Parameters.AddWithValue("@value" + i, strValues[i]);
                    }

                if (strTypes[strFields.Length - 1].ToLower().Equals("string") ||
                    strTypes[strFields.Length - 1].ToLower().Equals("text"))
                {
                    cmd.CommandText += "@value" + (strFields.Length - 1) + ");";
                    cmd.Parameters.AddWithValue("@value" + (strFields.Length - 1), strValues[strFields.Length - 1]);
                }
                else if (strTypes[strFields.Length - 1].ToLower().Equals("int"))
                {
                    cmd.CommandText += "@value" + (strFields.Length - 1) + ");";
                    cmd.Parameters.AddWithValue("@value" + (strFields.Length - 1), strValues[strFields.Length - 1]);
                }


                cmd.ExecuteNonQuery();

                cmd.Dispose();
                con.Dispose();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Any error, such as a missing table, is swallowed and yields an empty DataSet. Callers
        /// must check that the named table is present before reading rows. The table name goes into
        /// the SQL unquoted.
        /// </summary>
        private static DataSet FetchAllInfo(string strTable, string strDbPath)
        {
            var ds = new DataSet();

            try
            {
                using (var con = new SQLiteConnection("Data Source=" + strDbPath))
                {
                    con.Open();

                    SQLiteCommand cmd = con.CreateCommand();
                    // The table name is concatenated directly, so it must be a plain identifier.
                    cmd.CommandText = "select * from " + strTable;

                    var data_adapter = new SQLiteDataAdapter
                    {
                        SelectCommand = cmd
                    };

                    // The filled DataTable takes the name given here, which is what callers look it up
                    // by.
                    data_adapter.Fill(ds, strTable);
                }
            }
            catch
            {
                // ignored
            }

            return ds;
        }


        /// <summary>
        /// Matches names exactly and case-sensitively against tables and views, including temporary
        /// ones, and returns false on any error.
        /// </summary>
        static bool TableExists(string strTable, string strDbPath)
        {
            var bTable = false;

            try
            {
                var con = new SQLiteConnection("Data Source=" + strDbPath);
                con.Open();

                SQLiteCommand cmd = con.CreateCommand();
                cmd.CommandText =
                    "SELECT name FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite_%' UNION ALL SELECT name FROM sqlite_temp_master WHERE type IN ('table','view') ORDER BY 1";

                var sqlDataAdapter = new SQLiteDataAdapter();
                sqlDataAdapter.SelectCommand = cmd;

                var ds = new DataSet();
                sqlDataAdapter.Fill(ds, "sqlite_master");

                foreach (DataRow row in ds.Tables["sqlite_master"].Rows)
                {
                    if (row["name"].ToString().Equals(strTable))
                    {
                        bTable = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return bTable;
        }
    }
}
