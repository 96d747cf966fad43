/*
 * Applies schema changes to a SQLite connection in either direction. Each migration first reads
 * three flags from a query. It then runs one command unconditionally, followed by one command for
 * each flag that is set, in a fixed order. A single SQLiteCommand is reused for all of them and
 * disposed at the end.
 */
using System;
using System.Data;
using System.Data.SQLite;

internal static class SchemaMigrator
{
	public static readonly DateTime MinDate = DateTime.MinValue;

	public static void ApplySchemaUpgrade(SQLiteConnection connection)
	{
		SQLiteCommand sqliteCommand;
		bool hasLocation;
		bool hasVoice;
		bool hasSms;
		int count;
		SchemaMigrator.ReadSchemaFlags(connection, out hasLocation, out hasVoice, out hasSms, out count);
		sqliteCommand = connection.CreateCommand();
		// No transaction is opened here. If a command throws, the commands already run stay
		// applied, and the exception propagates after the command is disposed.
		try
		{
			sqliteCommand.CommandText = StringDecoder.Decode(-1747121511);
			sqliteCommand.ExecuteNonQuery();
			if (hasLocation)
			{
				sqliteCommand.CommandText = StringDecoder.Decode(-1747121496);
				sqliteCommand.ExecuteNonQuery();
			}
			if (hasVoice)
			{
				sqliteCommand.CommandText = StringDecoder.Decode(-1747121417);
				sqliteCommand.ExecuteNonQuery();
			}
			if (hasSms)
			{
				sqliteCommand.CommandText = StringDecoder.Decode(-1747121604);
				sqliteCommand.ExecuteNonQuery();
			}
		}
		finally
		{
			if (sqliteCommand != null)
			{
				sqliteCommand.Dispose();
			}
		}
	}

	public static void ApplySchemaDowngrade(SQLiteConnection connection)
	{
		SQLiteCommand sqliteCommand;
		bool hasLocation;
		bool hasVoice;
		bool hasSms;
		int count;
		SchemaMigrator.ReadSchemaFlags(connection, out hasLocation, out hasVoice, out hasSms, out count);
		sqliteCommand = connection.CreateCommand();
		// Same order as the upgrade: the unconditional command first, then location, voice and SMS
		// as their flags allow.
		try
		{
			sqliteCommand.CommandText = StringDecoder.Decode(-1747121599);
			sqliteCommand.ExecuteNonQuery();
			if (hasLocation)
			{
				sqliteCommand.CommandText = StringDecoder.Decode(-1747121250);
				sqliteCommand.ExecuteNonQuery();
			}
			if (hasVoice)
			{
				sqliteCommand.CommandText = StringDecoder.Decode(-1747121231);
				sqliteCommand.ExecuteNonQuery();
			}
			if (hasSms)
			{
				sqliteCommand.CommandText = StringDecoder.Decode(-1747121205);
				sqliteCommand.ExecuteNonQuery();
			}
		}
		finally
		{
			if (sqliteCommand != null)
			{
				sqliteCommand.Dispose();
			}
		}
	}

	/// <summary>
	/// Reads three rows of the query result. Row 2's value sets the location flag. Row 1 holds two
	/// comma-separated values for voice and SMS. Row 0 is a comma list whose item count minus one
	/// becomes count; for example, "a,b,c" gives count 2. Fewer than three rows, or a row 1 without
	/// a comma, throws IndexOutOfRangeException.
	/// </summary>
	public static void ReadSchemaFlags(SQLiteConnection connection, out bool hasLocation, out bool hasVoice, out bool hasSms, out int count)
	{
		DataTable dataTable;
		SqliteHelper.TryExecuteQuery(connection, StringDecoder.Decode(-1747121377), out dataTable);
		hasLocation = (string)dataTable.Rows[2][StringDecoder.Decode(-1747121377)] == StringDecoder.Decode(-1747121392);
		string[] array = ((string)dataTable.Rows[1][StringDecoder.Decode(-1747121377)]).Split(new char[]
		{
			','
		});
		hasVoice = (array[0] == StringDecoder.Decode(-1747121392));
		hasSms = (array[1] == StringDecoder.Decode(-1747121392));
		count = ((string)dataTable.Rows[0][StringDecoder.Decode(-1747121377)]).Split(new char[]
		{
			','
		}).Length - 1;
	}
}
