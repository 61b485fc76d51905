/*
 * Keeps found firmware records in a local SQLite file, one row per changelog link, and copies them
 * into the main form's grid. SQLiteConnection must run first: it opens or creates the file and
 * sets SqLiteConn, the one connection that the insert, view, delete and lookup methods share.
 * Insert and delete log their errors, the view swallows them, and the existence check lets them
 * reach its caller.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace FirmwareFinderRewrite
{
    public class FFSQLite
    {
        /// <summary>
        /// Null until SQLiteConnection succeeds; nothing here closes it, so it stays open for the
        /// life of the object.
        /// </summary>
        public SQLiteConnection SqLiteConn;

        public FFSQLite()
        {

        }

        /// <summary>
        /// Opens the database, making a new one when the file is missing or under 100 bytes, which
        /// is treated as empty. Any failure is logged and leaves SqLiteConn null or without its
        /// table, so later calls throw.
        /// </summary>
        public void SQLiteConnection()
        {
            try
            {
                if (!File.Exists(FFConsts.SQLITE_DB_LOCATION) || new FileInfo(FFConsts.SQLITE_DB_LOCATION).Length < 100)
                {
                    // File.Delete does not throw for a missing file, so this one call covers both
                    // the absent case and the too-short case before CreateFile writes a fresh
                    // empty file.
                    File.Delete(FFConsts.SQLITE_DB_LOCATION);
                    System.Data.SQLite.SQLiteConnection.CreateFile(FFConsts.SQLITE_DB_LOCATION);
                    SqLiteConn = new System.Data.SQLite.SQLiteConnection(@"Data Source=" + FFConsts.SQLITE_DB_LOCATION + "; Version=3;");
                    SqLiteConn.Open();
                    // link_changelog is UNIQUE, so a second insert with the same changelog link
                    // fails; SQLiteInsertData relies on this to drop duplicates.
                    new SQLiteCommand("CREATE TABLE 'firmwareFinderDB' ('id'	INTEGER PRIMARY KEY AUTOINCREMENT UNIQUE," +
                        "'last_mod' TEXT," +
                        "'model'	TEXT," +
                        "'type'  TEXT," +
                        "'size'  INTEGER," +
                        "'full_model'    TEXT," +
                        "'link_changelog'    TEXT unique," +
                        "'link_filelist'   TEXT," +
                        "'link_update'   TEXT," +
                        "'gbig'  TEXT," +
                        "'gsmall'  TEXT," +
                        "'v'  TEXT," +
                        "'f'  TEXT)", SqLiteConn).ExecuteNonQuery();
                }
                else
                {
                    // An existing file is opened as it is. The table is assumed to be there, and a
                    // file without it makes every later query fail.
                    SqLiteConn = new System.Data.SQLite.SQLiteConnection(@"Data Source=" + FFConsts.SQLITE_DB_LOCATION + "; Version=3;");
                    SqLiteConn.Open();
                }
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
            }
        }

        /// <summary>
        /// Throws before the try when SqLiteConn is null. The data argument fills last_mod. gBig,
        /// gSmall, v and f are stored as text, so a later read gets strings such as "12", not
        /// numbers.
        /// </summary>
        public void SQLiteInsertData(string model, string data, string fullModel, string type, long size, string linkChangelog, string linkFilelist, string linkUpdate, int gBig, int gSmall, int v, int f)
        {
            SQLiteCommand myCmd = SqLiteConn.CreateCommand();
            string insertData = "VALUES (@model, @data, @fullModel, " +
            "@linkChangelog, " +
                "@linkFilelist, " +
                "@linkUpdate, @type , @size, @gBig, @gSmall, @v, @f);";

            // Columns and VALUES slots pair by position: data goes to last_mod, and type and size
            // follow the three links, so both lists must change together.
            string sqlCommand = @"INSERT INTO firmwareFinderDB(model, last_mod, full_model, link_changelog, link_filelist, link_update, type , size, gbig, gsmall, v, f) " + insertData;
            myCmd.CommandText = sqlCommand;
            myCmd.Parameters.AddWithValue("@model", model);
            myCmd.Parameters.AddWithValue("@data", data);
            myCmd.Parameters.AddWithValue("@fullModel", fullModel);
            myCmd.Parameters.AddWithValue("@linkChangelog", linkChangelog);
            myCmd.Parameters.AddWithValue("@linkFilelist", linkFilelist);
            myCmd.Parameters.AddWithValue("@linkUpdate", linkUpdate);
            myCmd.Parameters.AddWithValue("@type", type);
            myCmd.Parameters.AddWithValue("@size", size);
            myCmd.Parameters.AddWithValue("@gBig", gBig.ToString());
            myCmd.Parameters.AddWithValue("@gSmall", gSmall.ToString());
            myCmd.Parameters.AddWithValue("@v", v.ToString());
            myCmd.Parameters.AddWithValue("@f", f.ToString());
            try
            {
                myCmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // Logged, so that a record lost to a failure other than a duplicate link is seen.
                Logger.e(e.Message);
                // The finally block still runs after this return, so the command is disposed on
                // both paths.
                return;
            }
            finally
            {
                myCmd.Dispose();
            }
        }

        /// <summary>
        /// Clears the grid first, then adds one row per record. The twelve values fill cells by
        /// position, so their order must follow the grid's columns. Every exception, a null
        /// connection included, is swallowed, which can leave the grid empty or half filled.
        /// </summary>
        public void SQLiteViewFound()
        {
            try
            {
                Program.mainForm.found_firmware_datagridview.Rows.Clear();
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM firmwareFinderDB;", SqLiteConn))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Program.mainForm.found_firmware_datagridview.Rows.Add(
                               reader["model"],
                               reader["last_mod"],
                               reader["full_model"],
                               reader["type"],
                               reader["size"],
                               reader["link_changelog"],
                               reader["link_filelist"],
                               reader["link_update"],
                               reader["gbig"],
                               reader["gsmall"],
                               reader["v"],
                               reader["f"]
                            );
                        }
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Removes every row but keeps the table. With AUTOINCREMENT, new ids keep counting on from
        /// the largest one ever used.
        /// </summary>
        public void DropBase()
        {
            SQLiteCommand myCmd = SqLiteConn.CreateCommand();
            string sqlCommand = "DELETE FROM firmwareFinderDB;";
            myCmd.CommandText = sqlCommand;
            try
            {
                myCmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
                return;
            }
            finally
            {
                myCmd.Dispose();
            }
        }

        /// <summary>
        /// SQLite column names ignore case, so LINK_CHANGELOG matches link_changelog. Any returned
        /// row makes the result true: a NULL column cannot pass the = test, and the reader would
        /// give DBNull rather than null anyway. A null argument matches nothing and gives false.
        /// Errors are not caught.
        /// </summary>
        public bool SQLiteCheckDataExist(string linkChangelog)
        {
            string sqlCommand = "SELECT LINK_CHANGELOG FROM firmwareFinderDB WHERE LINK_CHANGELOG=@linkChangelog;";
            bool isExist = false;
            using (SQLiteCommand command = new SQLiteCommand(sqlCommand, SqLiteConn))
            {
                command.Parameters.AddWithValue("@linkChangelog", linkChangelog);
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (reader["LINK_CHANGELOG"] == null)
                            isExist = false;
                        else
                            isExist = true;
                    }
                }
            }
            return isExist;
        }

        public void FindKnownFolders()
        {

        }
    }
}
