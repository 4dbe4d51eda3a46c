/*
 * Opens a connection from the POSConnection entry in the application's configuration and runs
 * statements that return no rows on a connection it is given. The caller owns the returned open
 * connection and must close it.
 */
using MySql.Data.MySqlClient;

using System;
using System.Configuration;

namespace POSMySQL.POSControl
{
    public class CDBUtil
    {
        public MySqlConnection EstablishConnection()
        {
            MySqlConnection conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["POSConnection"].ConnectionString);
            conn.Open();
            return conn;
        }

        // Rows affected; 0 when the database refuses the statement (a duplicate id, say).
        public int sqlExecute(string sql, MySqlConnection conn)
        {
            try
            {
                // The exception text is dropped here, so callers learn only that no rows changed.
                return new MySqlCommand(sql, conn).ExecuteNonQuery();
            }
            catch (MySqlException)
            {
                return 0;
            }
        }
    }
}
