// Stands in for SimpleSQL's manager component (a sqlite-net wrapper): the save database, handed on to
// Microsoft.Data.Sqlite with a small reflection mapping (column = public get/set property of the same name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleSQLManager : MonoBehaviour
	{
		public TextAsset databaseFile;
		SqliteConnection conn;

		// opened at the first call: the copy of databaseFile in persistentDataPath, made when absent
		SqliteConnection Conn
		{
			get
			{
				if (conn == null)
				{
					string sPath = Path.Combine(Application.persistentDataPath, "CookingDatabase.bytes");
					if (!File.Exists(sPath))
					{
						Directory.CreateDirectory(Application.persistentDataPath);
						File.WriteAllBytes(sPath, databaseFile.bytes);
					}
					conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = sPath, Pooling = false }.ToString());
					conn.Open();
				}
				return conn;
			}
		}

		// engine callback: a scene change lets the file go
		protected void OnDestroy()
		{
			if (conn != null)
				conn.Dispose();
			conn = null;
		}

		public int Execute(string query, params object[] args)
		{
			using (SqliteCommand cmd = Cmd(query, args))
				return cmd.ExecuteNonQuery();
		}

		// result columns fill the properties of the same name (any case); NULL keeps the default
		public List<T> Query<T>(string query, params object[] args) where T : new()
		{
			List<T> list = new List<T>();
			using (SqliteCommand cmd = Cmd(query, args))
			using (SqliteDataReader r = cmd.ExecuteReader())
			{
				PropertyInfo[] arProp = new PropertyInfo[r.FieldCount];
				for (int i = 0; i < arProp.Length; i++)
					arProp[i] = typeof(T).GetProperty(r.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				while (r.Read())
				{
					T row = new T();
					for (int i = 0; i < arProp.Length; i++)
						if (arProp[i] != null && arProp[i].CanWrite && !r.IsDBNull(i))
							arProp[i].SetValue(row, FromDb(r.GetValue(i), arProp[i].PropertyType));
					list.Add(row);
				}
			}
			return list;
		}

		public int CreateTable<T>()
		{
			string sCols = string.Join(", ", Props(typeof(T)).Select(p => {
				string s = "\"" + p.Name + "\" " + (p.PropertyType == typeof(string) ? "TEXT" : p.PropertyType == typeof(float) || p.PropertyType == typeof(double) ? "REAL" : "INTEGER");
				if (p.IsDefined(typeof(PrimaryKeyAttribute)))
					s += " PRIMARY KEY";
				if (p.IsDefined(typeof(NotNullAttribute)))
					s += " NOT NULL";
				DefaultAttribute def = p.GetCustomAttribute<DefaultAttribute>();
				if (def != null)
					s += " DEFAULT " + (def.Value is string ? "'" + ((string)def.Value).Replace("'", "''") + "'" : Convert.ToString(def.Value, CultureInfo.InvariantCulture));
				return s;
			}));
			// This stub leaves an existing table unchanged, unlike sqlite-net, whose CreateTable
			// adds a column for each property the table lacks.
			return Execute("CREATE TABLE IF NOT EXISTS \"" + typeof(T).Name + "\" (" + sCols + ")");
		}

		public int Insert(object obj)
		{
			PropertyInfo[] arProp = Props(obj.GetType());
			return Execute("INSERT INTO \"" + obj.GetType().Name + "\" (" + string.Join(", ", arProp.Select(p => "\"" + p.Name + "\""))
				+ ") VALUES (" + string.Join(", ", arProp.Select(p => "?")) + ")", arProp.Select(p => p.GetValue(obj)).ToArray());
		}

		// all rows in one transaction
		public int InsertAll(IEnumerable objects)
		{
			int iCount = 0;
			Execute("BEGIN");
			try
			{
				foreach (object obj in objects)
					iCount += Insert(obj);
			}
			catch
			{
				Execute("ROLLBACK");
				throw;
			}
			Execute("COMMIT");
			return iCount;
		}

		// every other column, by the primary key
		public int UpdateTable(object obj)
		{
			PropertyInfo[] arProp = Props(obj.GetType());
			PropertyInfo pKey = arProp.First(p => p.IsDefined(typeof(PrimaryKeyAttribute)));
			PropertyInfo[] arSet = arProp.Where(p => p != pKey).ToArray();
			return Execute("UPDATE \"" + obj.GetType().Name + "\" SET " + string.Join(", ", arSet.Select(p => "\"" + p.Name + "\" = ?"))
				+ " WHERE \"" + pKey.Name + "\" = ?", arSet.Append(pKey).Select(p => p.GetValue(obj)).ToArray());
		}

		static PropertyInfo[] Props(Type t)
		{
			return t.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite).ToArray();
		}

		// the provider binds no bare '?', so each one outside quotes becomes ?1, ?2, ...
		SqliteCommand Cmd(string query, object[] args)
		{
			StringBuilder sb = new StringBuilder();
			char cQuote = '\0';
			int iArg = 0;
			foreach (char c in query)
			{
				if (cQuote != '\0')
				{
					if (c == cQuote)
						cQuote = '\0';
				}
				else if (c == '\'' || c == '"')
					cQuote = c;
				else if (c == '?')
				{
					sb.Append('?').Append(++iArg);
					continue;
				}
				sb.Append(c);
			}
			SqliteCommand cmd = Conn.CreateCommand();
			cmd.CommandText = sb.ToString();
			for (int i = 0; i < args.Length; i++)
				cmd.Parameters.AddWithValue("?" + (i + 1), args[i] == null ? DBNull.Value : args[i] is DateTime ? ((DateTime)args[i]).Ticks : args[i]);
			return cmd;
		}

		// DateTime is kept as INTEGER ticks, bool as 0/1
		static object FromDb(object v, Type t)
		{
			if (t == typeof(DateTime))
				return new DateTime(Convert.ToInt64(v));
			if (t == typeof(bool))
				return Convert.ToInt64(v) != 0;
			return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
		}
	}
}
