using System.Collections.Generic;
using System.Data.SQLite;
using evranex.com.magic.config;

namespace evranex.com.utils
{
    /// <summary>
    /// Runs SQL on the local database (Config.DbPath); the values are passed as the parameters @p0, @p1, ...
    /// </summary>
    public static class SQLiteHelper
    {
        public static int Execute(string strSql, params object[] arrValues)
        {
            using (SQLiteConnection objConnection = Open())
            using (SQLiteCommand objCommand = CreateCommand(objConnection, strSql, arrValues))
                return objCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// The rows the query returns, each as its column values by column name.
        /// </summary>
        public static List<Dictionary<string, object>> Select(string strSql, params object[] arrValues)
        {
            List<Dictionary<string, object>> lstRows = new List<Dictionary<string, object>>();
            using (SQLiteConnection objConnection = Open())
            using (SQLiteCommand objCommand = CreateCommand(objConnection, strSql, arrValues))
            using (SQLiteDataReader objReader = objCommand.ExecuteReader())
            {
                while (objReader.Read())
                {
                    Dictionary<string, object> objRow = new Dictionary<string, object>();
                    for (int i = 0; i < objReader.FieldCount; i++)
                        objRow[objReader.GetName(i)] = objReader.IsDBNull(i) ? null : objReader.GetValue(i);
                    lstRows.Add(objRow);
                }
            }
            return lstRows;
        }

        private static SQLiteConnection Open()
        {
            SQLiteConnection objConnection = new SQLiteConnection("Data Source=" + Config.DbPath);
            objConnection.Open();
            return objConnection;
        }

        private static SQLiteCommand CreateCommand(SQLiteConnection objConnection, string strSql, object[] arrValues)
        {
            SQLiteCommand objCommand = new SQLiteCommand(strSql, objConnection);
            for (int i = 0; i < arrValues.Length; i++)
                objCommand.Parameters.AddWithValue("@p" + i, arrValues[i]);
            return objCommand;
        }
    }
}
