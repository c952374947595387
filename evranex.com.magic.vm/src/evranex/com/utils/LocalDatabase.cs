using System.Data.SQLite;
using Newtonsoft.Json.Linq;
using evranex.com.magic.config;

namespace evranex.com.utils
{
    /// <summary>
    /// Runs SQL on the app's local database (Config.DbPath), its values passed as parameters (name, value, ...).
    /// </summary>
    internal static class LocalDatabase
    {
        public static int Execute(string strSQL, params object[] objParameters)
        {
            using (SQLiteConnection con = Open())
            using (SQLiteCommand cmd = CreateCommand(con, strSQL, objParameters))
                return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// The rows found, each a JSON object keyed by column name.
        /// </summary>
        public static JArray Query(string strSQL, params object[] objParameters)
        {
            JArray objRows = new JArray();
            using (SQLiteConnection con = Open())
            using (SQLiteCommand cmd = CreateCommand(con, strSQL, objParameters))
            using (SQLiteDataReader objReader = cmd.ExecuteReader())
                while (objReader.Read())
                {
                    JObject objRow = new JObject();
                    for (int i = 0; i < objReader.FieldCount; i++)
                        objRow[objReader.GetName(i)] = objReader.IsDBNull(i) ? null : objReader.GetValue(i).ToString();
                    objRows.Add(objRow);
                }
            return objRows;
        }

        private static SQLiteConnection Open()
        {
            SQLiteConnection con = new SQLiteConnection("Data Source=" + Config.DbPath);
            con.Open();
            return con;
        }

        private static SQLiteCommand CreateCommand(SQLiteConnection con, string strSQL, object[] objParameters)
        {
            SQLiteCommand cmd = new SQLiteCommand(strSQL, con);
            for (int i = 0; i + 1 < objParameters.Length; i += 2)
                cmd.Parameters.AddWithValue((string)objParameters[i], objParameters[i + 1]);
            return cmd;
        }
    }
}
