// Stand-in for the Unity SQLite plug-in (SQLiteDB, SQLiteQuery) over SQLitePCLRaw's bundled e_sqlite3:
// `?` placeholders bind by position in Bind call order, Step() is true per row, columns read by name.
using System;
using System.Collections.Generic;
using SQLitePCL;

/// <summary>
/// SQLiteDB keeps one connection, and Open closes any earlier one first. SQLiteQuery maps column
/// names case-insensitively, keeping the first of duplicate names, and throws on every failing
/// result code. It never resets its bind position, so each query takes one set of values.
/// </summary>
public class SQLiteDB
{
	static SQLiteDB()
	{
		Batteries_V2.Init();
	}

	internal sqlite3 handle;

	public void Open(string path)
	{
		Close();
		sqlite3 h;
		int rc = raw.sqlite3_open(path, out h);
		if (rc != raw.SQLITE_OK) {
			string msg = h != null ? raw.sqlite3_errmsg(h).utf8_to_string() : string.Empty;
			if (h != null)
				h.Dispose();
			throw new Exception("SQLiteDB.Open(" + path + ") failed: " + rc + " " + msg);
		}
		handle = h;
	}

	public void Close()
	{
		if (handle != null) {
			handle.Dispose();
			handle = null;
		}
	}
}

public class SQLiteQuery
{
	SQLiteDB db;
	sqlite3_stmt stmt;
	int bindIndex;
	Dictionary<string, int> columns;

	public SQLiteQuery(SQLiteDB db, string sql)
	{
		this.db = db;
		if (db == null || db.handle == null)
			throw new Exception("SQLiteQuery: database is not open (" + sql + ")");
		int rc = raw.sqlite3_prepare_v2(db.handle, sql, out stmt);
		if (rc != raw.SQLITE_OK)
			throw new Exception("SQLiteQuery: " + raw.sqlite3_errmsg(db.handle).utf8_to_string() + " (" + sql + ")");
		columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		int n = raw.sqlite3_column_count(stmt);
		for (int i = 0; i < n; i++) {
			string name = raw.sqlite3_column_name(stmt, i).utf8_to_string();
			if (!columns.ContainsKey(name))
				columns.Add(name, i);
		}
	}

	public void Bind(int value)
	{
		Check(raw.sqlite3_bind_int(stmt, ++bindIndex, value));
	}

	public void Bind(string value)
	{
		Check(raw.sqlite3_bind_text(stmt, ++bindIndex, value));
	}

	public bool Step()
	{
		int rc = raw.sqlite3_step(stmt);
		if (rc == raw.SQLITE_ROW)
			return true;
		if (rc == raw.SQLITE_DONE)
			return false;
		throw new Exception("SQLiteQuery.Step: " + raw.sqlite3_errmsg(db.handle).utf8_to_string());
	}

	public int GetInteger(string column)
	{
		return raw.sqlite3_column_int(stmt, Column(column));
	}

	public double GetDouble(string column)
	{
		return raw.sqlite3_column_double(stmt, Column(column));
	}

	// A NULL value reads as null (the native text pointer is null); the data keeps "null" text instead.
	public string GetString(string column)
	{
		return raw.sqlite3_column_text(stmt, Column(column)).utf8_to_string();
	}

	public void Release()
	{
		if (stmt != null) {
			stmt.Dispose();
			stmt = null;
		}
	}

	int Column(string name)
	{
		int i;
		if (!columns.TryGetValue(name, out i))
			throw new Exception("SQLiteQuery: no column " + name);
		return i;
	}

	void Check(int rc)
	{
		if (rc != raw.SQLITE_OK)
			throw new Exception("SQLiteQuery.Bind: " + raw.sqlite3_errmsg(db.handle).utf8_to_string());
	}
}
