/// <summary>
/// Wraps System.Data.SQLite for reading into DataTables and for writing a DataTable into a
/// database. A file query goes through TryQueryFile, then BuildConnectionString, then
/// TryExecuteQuery on a short-lived connection; the connection variants skip the first two steps
/// and leave the caller's connection open. QueryFile and QueryConnection pass the table to a
/// callback and dispose it afterwards, and the name-listing methods read one column through
/// GetTables. ImportDataTable creates a table from a DataTable's columns and inserts every row.
/// </summary>
internal static class SqliteHelper
{
    /// <summary>
    /// Reading InteropVersion needs the SQLite interop layer. Any exception there shows an error
    /// and returns false, and a null or empty version also counts as unavailable.
    /// </summary>
    public static bool IsSqliteAvailable()
    {
        try
        {
            string version = System.Data.SQLite.SQLiteConnection.InteropVersion;
            return !string.IsNullOrEmpty(version);
        }
        catch
        {
            AppUi.ShowError(StringDecoder.Decode(-1747120899));
            return false;
        }
    }

    public static string BuildConnectionString(string value)
    {
        // A value that starts with the first StringDecoder prefix but not the second gets that
        // first prefix put in front of it.
        if (value.StartsWith(StringDecoder.Decode(-1747120928)) && !value.StartsWith(StringDecoder.Decode(-1747121125)))
        {
            value = StringDecoder.Decode(-1747120928) + value;
        }

        // Backslashes become the platform separator, which changes nothing on Windows. With sync
        // and journal modes off, SQLite neither waits on disk flushes nor keeps a rollback
        // journal.
        System.Data.SQLite.SQLiteConnectionStringBuilder builder = new()
        {
            DataSource = value.Replace('\\', System.IO.Path.DirectorySeparatorChar),
            SyncMode = System.Data.SQLite.SynchronizationModes.Off,
            JournalMode = System.Data.SQLite.SQLiteJournalModeEnum.Off
        };
        return builder.ToString();
    }

    /// <summary>
    /// A missing file, or any exception while opening or querying, ends in false with a null table.
    /// The connection is disposed on every path, after the rows have already been loaded.
    /// </summary>
    public static bool TryQueryFile(string filepath, string sql, out System.Data.DataTable result)
    {
        if (System.IO.File.Exists(filepath))
        {
            System.Data.SQLite.SQLiteConnection connection = new(BuildConnectionString(filepath));

            try
            {
                connection.Open();
                return TryExecuteQuery(connection, sql, out result);
            }
            catch
            {
            }
            finally
            {
                connection.Dispose();
            }
        }

        result = null;
        return false;
    }

    public static bool TryExecuteQuery(System.Data.SQLite.SQLiteConnection connection, string sql, out System.Data.DataTable result)
    {
        // SQL that lacks the StringDecoder keyword (case-insensitive match) is wrapped in a
        // StringDecoder prefix and suffix before it runs.
        if (sql.IndexOf(StringDecoder.Decode(-1747121140), System.StringComparison.OrdinalIgnoreCase) == -1)
        {
            sql = StringDecoder.Decode(-1747121149) + sql + StringDecoder.Decode(-1747121111);
        }

        try
        {
            result = new System.Data.DataTable();
            System.Data.SQLite.SQLiteCommand command = new(sql, connection);

            try
            {
                result.Load(command.ExecuteReader());
            }
            finally
            {
                command.Dispose();
            }

            return true;
        }
        catch
        {
            result = null;
            return false;
        }
    }

    /// <summary>
    /// The callback runs only when the query succeeds, and the table is disposed once it returns,
    /// so the callback must not keep it.
    /// </summary>
    public static bool QueryFile(string filepath, string sql, System.Action<System.Data.DataTable> action)
    {
        if (TryQueryFile(filepath, sql, out System.Data.DataTable table))
        {
            using (table)
            {
                action(table);
            }

            return true;
        }

        return false;
    }

    public static bool QueryConnection(System.Data.SQLite.SQLiteConnection connection, string sql, System.Action<System.Data.DataTable> action)
    {
        if (TryExecuteQuery(connection, sql, out System.Data.DataTable table))
        {
            using (table)
            {
                action(table);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs one fixed query against the file and returns false when the query fails or yields no
    /// rows.
    /// </summary>
    public static bool TryGetColumnNames(string filepath, out System.Collections.Generic.List<string> result)
    {
        if (TryQueryFile(filepath, StringDecoder.Decode(-1747121119), out System.Data.DataTable table))
        {
            using (table)
            {
                return GetTables(table, out result);
            }
        }

        result = null;
        return false;
    }

    public static bool TryGetColumnNamesFromConnection(System.Data.SQLite.SQLiteConnection connection, out System.Collections.Generic.List<string> result)
    {
        if (TryExecuteQuery(connection, StringDecoder.Decode(-1747121119), out System.Data.DataTable table))
        {
            using (table)
            {
                return GetTables(table, out result);
            }
        }

        result = null;
        return false;
    }

    static bool GetTables(System.Data.DataTable tableInfo, out System.Collections.Generic.List<string> result)
    {
        result = new(tableInfo.Rows.Count);
        // Each row's value in the named column is cast to string, so a DBNull there throws
        // InvalidCastException out to the caller.
        System.Data.DataColumn column = tableInfo.Columns[StringDecoder.Decode(-1747120748)];
        for (int i = 0;i < tableInfo.Rows.Count;i++)
        {
            result.Add((string)tableInfo.Rows[i][column]);
        }

        return result.Count != 0;
    }

    /// <summary>
    /// Builds two statements side by side. The sbInsert text runs once through create, and the
    /// sbValues text becomes a prepared statement with one parameter per column, named "0", "1",
    /// and so on in column order.
    /// </summary>
    public static bool ImportDataTable(System.Data.SQLite.SQLiteConnection connection, System.Data.DataTable dt, string tableName)
    {
        System.Text.StringBuilder sbInsert, sbValues;
        System.Data.SQLite.SQLiteCommand insert, create;

        create = connection.CreateCommand();
        insert = connection.CreateCommand();
        System.Data.SQLite.SQLiteParameterCollection param = insert.Parameters;
        sbInsert = new();
        sbValues = new();

        sbInsert.AppendFormat(StringDecoder.Decode(-1747120759), tableName);
        sbValues.AppendFormat(StringDecoder.Decode(-1747120736), tableName);

        int columnCount = dt.Columns.Count;
        for (int n = 0;n < columnCount;n++)
        {
            System.Data.DataColumn column = dt.Columns[n];

            // Boolean, DateTime, Double, Int32, Int64 and String get matching DbTypes; any other
            // type code stays DbType.String with the default name.
            System.TypeCode typeCode = System.Type.GetTypeCode(column.DataType);
            System.Data.DbType dbType = System.Data.DbType.String;
            string valueName = StringDecoder.Decode(-1747120701);
            switch (typeCode)
            {
                case System.TypeCode.Boolean:
                    dbType = System.Data.DbType.Boolean;
                    valueName = StringDecoder.Decode(-1747120652);
                    break;
                case System.TypeCode.DateTime:
                    dbType = System.Data.DbType.DateTime;
                    valueName = StringDecoder.Decode(-1747120663);
                    break;
                case System.TypeCode.Double:
                    dbType = System.Data.DbType.Double;
                    valueName = StringDecoder.Decode(-1747120866);
                    break;
                case System.TypeCode.Int32:
                    dbType = System.Data.DbType.Int32;
                    valueName = StringDecoder.Decode(-1747120883);
                    break;
                case System.TypeCode.Int64:
                    dbType = System.Data.DbType.Int64;
                    valueName = StringDecoder.Decode(-1747120889);
                    break;
                case System.TypeCode.String:
                    dbType = System.Data.DbType.String;
                    valueName = StringDecoder.Decode(-1747120701);
                    break;
            }

            sbInsert.AppendFormat(StringDecoder.Decode(-1747120843), column.ColumnName, valueName);
            sbValues.AppendFormat(StringDecoder.Decode(-1747120857), n);

            param.Add(n.ToString(), dbType);
        }

        // Drops the last two characters of the text and closes it with ')'. The DataTable needs at
        // least one column for this.
        sbInsert.Length -= 2;
        sbInsert.Append(')');

        sbValues.Length -= 2;
        sbValues.Append(')');

        create.CommandText = sbInsert.ToString();
        _ = create.ExecuteNonQuery();
        create.Dispose();

        insert.CommandText = sbValues.ToString();
        insert.Prepare();

        // All rows go into one transaction. If any insert throws, Dispose ends the transaction
        // without Commit so no rows remain, and the exception reaches the caller.
        System.Data.SQLite.SQLiteTransaction transaction = connection.BeginTransaction();
        try
        {
            for (int j = 0;j < dt.Rows.Count;j++)
            {
                object[] valueList = dt.Rows[j].ItemArray;
                for (int i = 0;i < columnCount;i++)
                {
                    // Parameter i matches column i because both were added in column order; a
                    // 3-column row fills parameters "0", "1" and "2".
                    param[i].Value = valueList[i];
                }

                _ = insert.ExecuteNonQuery();
            }

            transaction.Commit();
        }
        finally
        {
            transaction?.Dispose();
        }

        insert.Dispose();
        return true;
    }
}
