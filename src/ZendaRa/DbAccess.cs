/*
 * Stores and reads the game's save in one SQLite file, whose connection stays open for the
 * object's life. The constructor opens the file and creates any missing table, and every other
 * method builds SQL text and sends it through Command, which binds the values as $p0, $p1 and so
 * on. Writes go through Execute and return the changed row count; reads return a data reader.
 */
using System.Data;
using Microsoft.Data.Sqlite;

namespace ZendaRa
{
    /// <summary>
    /// The save database (SQLite). Tables are created when missing. Values go in as parameters; the
    /// callers' conditions (such as " id=" + id) are appended after WHERE as given.
    /// </summary>
    public class DbAccess
    {
        /// <summary>
        /// All three statements run as one command, and IF NOT EXISTS means reopening an existing
        /// save keeps its rows.
        /// </summary>
        private const string CREATE_TABLES =
            "CREATE TABLE IF NOT EXISTS character_data (id INTEGER PRIMARY KEY, exp INTEGER, level INTEGER, blood REAL, " +
            "attack_value REAL, defence_value REAL, skill0 INTEGER, skill1 INTEGER, skill2 INTEGER, skill3 INTEGER, " +
            "employ INTEGER, ads_finished INTEGER);" +
            "CREATE TABLE IF NOT EXISTS achievement (atype INTEGER PRIMARY KEY, count INTEGER, level INTEGER);" +
            "CREATE TABLE IF NOT EXISTS profile (key TEXT PRIMARY KEY, value INTEGER);";

        /// <summary>
        /// Clear empties exactly these tables, so a table added to CREATE_TABLES must be added here
        /// too.
        /// </summary>
        private static readonly string[] tables = { "character_data", "achievement", "profile" };

        private readonly SqliteConnection connection;

        public string Path { get; private set; }

        public DbAccess(string path)
        {
            Path = path;
            connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
            connection.Open();
            // Runs on every construction, before any read or write can touch a table.
            Execute(CREATE_TABLES, new object[0]);
        }

        public IDataReader ReadFullTable(string tableName, string condition)
        {
            // A null or empty condition reads every row of the table.
            string sql = "SELECT * FROM " + tableName;
            if (!string.IsNullOrEmpty(condition))
            {
                sql += " WHERE " + condition;
            }
            return Command(sql, new object[0]).ExecuteReader();
        }

        public IDataReader InsertIntoSpecific(string tableName, string[] cols, string[] values)
        {
            // Columns and values pair by position. For example, cols {id, exp} and values
            // {"3","10"} give INSERT INTO t (id, exp) VALUES ($p0, $p1) with $p0 = "3" and $p1 =
            // "10".
            string[] names = ParameterNames(values.Length);
            string sql = "INSERT INTO " + tableName + " (" + string.Join(", ", cols) + ") VALUES (" + string.Join(", ", names) + ")";
            return Command(sql, values).ExecuteReader();
        }

        /// <returns>The number of rows changed; 0 when no row matches the condition.</returns>
        public int UpdateInto(string tableName, string[] cols, string[] values, string condition)
        {
            return Update(tableName, cols, values, condition);
        }

        /// <returns>The number of rows changed; 0 when no row matches the condition.</returns>
        public int UpdateInto(string tableName, string[] cols, int[] values, string condition)
        {
            // Update takes object[], so each int is boxed into a new array first.
            object[] boxed = new object[values.Length];
            values.CopyTo(boxed, 0);
            return Update(tableName, cols, boxed, condition);
        }

        /// <summary>Saves one value of the profile table, inserting its row when missing.</summary>
        public void SetProfileValue(string key, int value)
        {
            // The upsert depends on key being the table's primary key, and $p1 is bound once but
            // used twice.
            Execute("INSERT INTO profile (key, value) VALUES ($p0, $p1) ON CONFLICT(key) DO UPDATE SET value = $p1", new object[] { key, value });
        }

        /// <summary>Empties every table of the save.</summary>
        public void Clear()
        {
            // Deletes rows only; the tables stay, ready for new inserts.
            foreach (string table in tables)
            {
                Execute("DELETE FROM " + table, new object[0]);
            }
        }

        private int Update(string tableName, string[] cols, object[] values, string condition)
        {
            // Every column reads names[i], so cols may not outnumber values.
            string[] names = ParameterNames(values.Length);
            string[] sets = new string[cols.Length];
            for (int i = 0; i < cols.Length; i++)
            {
                sets[i] = cols[i] + " = " + names[i];
            }
            // The condition always follows WHERE.
            return Execute("UPDATE " + tableName + " SET " + string.Join(", ", sets) + " WHERE " + condition, values);
        }

        private int Execute(string sql, object[] values)
        {
            // The command is disposed once ExecuteNonQuery has returned its count.
            using (SqliteCommand command = Command(sql, values))
            {
                return command.ExecuteNonQuery();
            }
        }

        private SqliteCommand Command(string sql, object[] values)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            // The names come from the same ParameterNames call the SQL text uses, so $pN in the
            // text matches the Nth value.
            string[] names = ParameterNames(values.Length);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue(names[i], values[i]);
            }
            return command;
        }

        private static string[] ParameterNames(int count)
        {
            string[] names = new string[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = "$p" + i;
            }
            return names;
        }
    }
}
