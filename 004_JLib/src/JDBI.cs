/*
 * Runs SQL text over one shared ADO.NET connection and command pair, and turns results into
 * scalars, arrays, list items, DataTables, delimited text or JavaScript literals. It also builds
 * INSERT and UPDATE-or-INSERT statements from paired field and value arrays. Most query methods
 * set the command text, open the connection only if it is closed, read the result, then call
 * closeConn. closeConn closes only while allwaysCloseConn is true, so clearing that flag keeps one
 * connection open across calls. A reader from getReader stays open until closeReader is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Web.UI.WebControls;

namespace JLib
{
	public class JDBI
	{
		/// <summary>
		/// Shared by every method, so each call overwrites the CommandText left by the previous
		/// one.
		/// </summary>
		protected DbConnection Conn;
		protected DbCommand Comm;
		/// <summary>
		/// Starting capacity and growth step of the buffers in the array readers, which are trimmed
		/// to the row count at the end; 1,000,001 rows grow the buffer once to 2,000,000, then trim
		/// it to 1,000,001.
		/// </summary>
		private int redimArrSize = 1000000;
		/// <summary>
		/// When false, closeConn does nothing and the connection stays open until the flag is set
		/// again and closeConn is called.
		/// </summary>
		public bool allwaysCloseConn = true;
		
		
		/// <summary>
		/// Binds the command to the connection once, so later calls only set CommandText.
		/// </summary>
		public JDBI(DbConnection DBConn, DbCommand DBCmd)
		{
			this.Conn = DBConn;
			this.Comm = DBCmd;
			this.Comm.Connection = this.Conn;
		}
		
		/// <summary>
		/// Subclasses using this constructor must assign Conn and Comm themselves and link them, as
		/// JMSSQLDBI does.
		/// </summary>
		protected JDBI() {}
		
		/// <summary>
		/// formatStr4Ins returns this text for null input and prepField4SQL writes it unquoted; a
		/// string value equal to it is treated like null by both prepField4SQL and prepField4JSStr.
		/// </summary>
		public static string nullStr = "null";
		
		public string connServer
		{get{return Conn.DataSource;}}
		
		public string connDatabase
		{get{return Conn.Database;}}
		
		/// <summary>
		/// Case-insensitive lookup of the first matching key in the connection string; only the
		/// first '=' splits, so "Password=a=b" gives "a=b" for "password". A missing key, or an
		/// entry with '=' at position 0 or no '=', yields an empty string.
		/// </summary>
		public string connStrItem(string key)
		{
			string keyL = key.ToLower();
			foreach (string kvBegr in ConnStr.Split(';')) {
				int i = kvBegr.IndexOf('=');
				if ((i>0) && (kvBegr.Substring(0, i).ToLower()==keyL))
					return kvBegr.Substring(i+1);
			}
			return "";
		}
		
		public int commandTimeOutSec
		{
			get{return Comm.CommandTimeout;}
			set{Comm.CommandTimeout = value;}
		}

		public string ConnStr
		{
			get{return Conn.ConnectionString;}
			set{Conn.ConnectionString = value;}
		}
		
		/// <summary>
		/// Returns an empty string on success, otherwise the full exception text instead of
		/// throwing.
		/// </summary>
		public string testConn()
		{
			try
			{
				this.openConn();
				this.closeConn();
				return string.Empty;
			}
			catch (Exception ex)
			{
				return ex.ToString();
			}
		}
		/// <summary>
		/// Only a Closed connection is opened, which lets a connection kept open through
		/// allwaysCloseConn be reused.
		/// </summary>
		private void openConn()
		{
			if (Conn.State == ConnectionState.Closed)
				Conn.Open();
		}
		
		public void closeConn()
		{
			if (this.allwaysCloseConn)
				Conn.Close();
		}
		public int execSQLQuery(string SQL)
		{
			return this.execSQLQuery(SQL, false);
		}

		/// <summary>
		/// All work runs in one transaction. With checkForGO, the text is split on GO lines
		/// surrounded by CRLF, so "A\r\nGO\r\nB" runs A then B, and their affected-row counts are
		/// summed. Any failure rolls back every batch, closes the connection and rethrows.
		/// </summary>
		public int execSQLQuery(string SQL, bool checkForGO)
		{
			this.openConn();
			int result = 0;
			DbTransaction trans = this.Conn.BeginTransaction();
			this.Comm.Transaction = trans;
			try
			{
				if (checkForGO)
				{
					foreach (string sql_single in SQL.Split(new string[] { "\r\nGO\r\n" }, StringSplitOptions.None))
					{
						this.Comm.CommandText = sql_single;
						result += this.Comm.ExecuteNonQuery();
					}
				}
				else
				{
					this.Comm.CommandText = SQL;
					result = this.Comm.ExecuteNonQuery();
				}
				trans.Commit();
			}
			catch (Exception ex)
			{
				trans.Rollback();
				this.closeConn();
				throw ex;
			}
			this.closeConn();
			return result;
		}
		/// <summary>
		/// Leaves the connection open for reading; pass the reader to closeReader to close both.
		/// </summary>
		public DbDataReader getReader(string SQL)
		{
			this.Comm.CommandText = SQL;
			this.openConn();
			return this.Comm.ExecuteReader(CommandBehavior.SingleResult);
		}
		public void closeReader(DbDataReader myReader)
		{
			myReader.Close();
			this.closeConn();
		}

		/// <summary>
		/// The adapter takes the shared command as its SelectCommand.
		/// </summary>
		public DataTable getDataTable(string SQL, DbDataAdapter DA)
		{
			this.Comm.CommandText = SQL;
			this.openConn();
			DA.SelectCommand = this.Comm;
			DataTable result = new DataTable();
			DA.Fill(result);
			this.closeConn();
			return result;
		}

		/// <summary>
		/// Returns -1 when there is no row or the first cell is null, so a stored -1 cannot be told
		/// apart from those cases.
		/// </summary>
		public int getInt(string SQL)
		{
			this.openConn();
			this.Comm.CommandText = SQL;
			object r = this.Comm.ExecuteScalar();
			this.closeConn();
			if (r == DBNull.Value || r==null) return -1;
			return Convert.ToInt32(r);
		}

		/// <summary>
		/// No row or a null cell gives DateTime.MinValue; any other value is cast, so the first
		/// column must hold a DateTime.
		/// </summary>
		public DateTime getDateTime(string SQL)
		{
			object r = this.getObject(SQL);
			if (r==DBNull.Value || r==null) return DateTime.MinValue;
			return (DateTime)r;
		}

		public object getObject(string SQL)
		{
			this.openConn();
			this.Comm.CommandText = SQL;
			object result = this.Comm.ExecuteScalar();
			this.closeConn();
			return result;
		}

		/// <summary>
		/// Each key becomes the item's value and each string its text.
		/// </summary>
		public ListItem[] getListItemArray(string SQL)
		{
			KeyValuePair<int,string>[] kvp = this.getKeyValuePairArray(SQL);
			ListItem[] lis = new ListItem[kvp.Length];
			for (int i = 0; i < kvp.Length; i++)
				lis[i] = new ListItem(kvp[i].Value, kvp[i].Key.ToString());
			return lis;
		}

		/// <summary>
		/// Needs at least two columns, the first Int32 or Int64 and the second String; any other
		/// shape returns an empty array. Int64 keys are cast to int. With three rows, i ends at 2
		/// and the buffer is trimmed to length 3.
		/// </summary>
		public KeyValuePair<int, string>[] getKeyValuePairArray(string SQL)
		{
			this.Comm.CommandText = SQL;
			this.openConn();
			KeyValuePair<int, string>[] result;
			DbDataReader read = this.Comm.ExecuteReader(CommandBehavior.SingleResult);
			bool int64 = read.GetFieldType(0) == Type.GetType("System.Int64");
			if (read.FieldCount > 1 && (read.GetFieldType(0) == Type.GetType("System.Int32") || int64 ) && read.GetFieldType(1) == Type.GetType("System.String"))
			{
				result = new KeyValuePair<int, string>[this.redimArrSize];
				int i = -1;
				while (read.Read())
				{
					i++;
					if (i >= result.Length)
						Array.Resize<KeyValuePair<int,string>>(ref result, result.Length + this.redimArrSize);
					result[i] = new KeyValuePair<int, string>((int)(int64 ? read.GetInt64(0) : read.GetInt32(0)), read.GetString(1));
				}
				read.Close();
				this.closeConn();
				if (i == -1)
					result = new KeyValuePair<int, string>[0];
				else
					Array.Resize<KeyValuePair<int,string>>(ref result, i + 1);
			}
			else { read.Close(); this.closeConn(); result = new KeyValuePair<int, string>[0]; }
			return result;
		}

		/// <summary>
		/// Writes the first column unquoted as key and the second through prepField4JSStr as value,
		/// so rows (1,'a') and (2,'b') give {1:'a',2:'b'}. No rows gives {}.
		/// </summary>
		public string getJSIDValueObj(string SQL)
		{
			this.Comm.CommandText = SQL;
			this.openConn();

			DbDataReader read = this.Comm.ExecuteReader(CommandBehavior.SingleResult);
			StringBuilder sb = new StringBuilder("{");
			while (read.Read())
			{
				sb.Append(read.GetValue(0).ToString() + ":" + prepField4JSStr(read.GetValue(1).ToString()) + ",");
			}
			read.Close();
			this.closeConn();
			// The length exceeds 1 only if a row was appended, so this removes just the trailing
			// comma.
			if (sb.Length > 1) sb.Remove(sb.Length-1, 1);
			sb.Append("}");
			return sb.ToString();
		}

		/// <summary>
		/// Builds one object per row keyed by quoted column names. String and DateTime columns go
		/// through prepField4JSStr, while other types use invariant culture so decimals keep '.'. A
		/// null cell writes ''. The row (5, "O'Neil") gives {"Id":5,"Name":'O\'Neil'}.
		/// </summary>
		public string getJSArrayElemObj(string SQL)
		{
			this.Comm.CommandText = SQL;
			this.openConn();

			DbDataReader read = this.Comm.ExecuteReader(CommandBehavior.SingleResult);
			StringBuilder sb = new StringBuilder("[");
			bool[] fieldStr = new bool[read.FieldCount];
			for (int i = 0; i < read.FieldCount; i++)
				fieldStr[i] = read.GetFieldType(i) == Type.GetType("System.String") || read.GetFieldType(i) == typeof(DateTime);
			Object o;
			while (read.Read())
			{
				sb.Append("{");
				for (int i = 0; i < read.FieldCount; i++)
				{
					sb.Append("\"" + read.GetName(i) + "\":");
					o = read.GetValue(i);
					if (o != DBNull.Value)
					{
						if (fieldStr[i]) sb.Append(prepField4JSStr(o));
						else sb.Append(Convert.ToString(o, CultureInfo.InvariantCulture));
					}
					else sb.Append("''");
					sb.Append(",");
				}
				sb.Remove(sb.Length-1, 1);
				sb.Append("},");
			}
			read.Close();
			this.closeConn();
			if (sb.Length > 1) sb.Remove(sb.Length-1, 1);
			sb.Append("]");
			return sb.ToString();
		}

		/// <summary>
		/// Groups values by column, so two rows give {"Id": [1,2], "Name": ['a','b']}. Only String
		/// columns go through prepField4JSStr here. A null cell leaves an empty slot, as in [1,,3].
		/// </summary>
		public string getJSArray(string SQL)
		{
			this.Comm.CommandText = SQL;
			this.openConn();

			DbDataReader read = this.Comm.ExecuteReader(CommandBehavior.SingleResult);
			StringBuilder[] names = new StringBuilder[read.FieldCount];
			bool[] fieldStr = new bool[read.FieldCount];
			for (int i = 0; i < read.FieldCount; i++)
			{
				names[i] = new StringBuilder("\"" + read.GetName(i) + "\": [");
				fieldStr[i] = read.GetFieldType(i) == Type.GetType("System.String");
			}
			Object o;
			while (read.Read())
			{
				for (int i = 0; i < read.FieldCount; i++)
				{
					o = read.GetValue(i);
					if (o != DBNull.Value)
					{
						if (fieldStr[i]) names[i].Append(prepField4JSStr(o));
						else names[i].Append(Convert.ToString(o, CultureInfo.InvariantCulture));
					}
					names[i].Append(',');
				}
			}
			StringBuilder sb = new StringBuilder("{");
			for (int i = 0; i < read.FieldCount; i++)
			{
				if (i > 0) sb.Append(", ");
				// A column with no rows has no trailing comma, so it ends up as an empty [].
				if (names[i][names[i].Length-1] == ',') names[i].Remove(names[i].Length-1, 1);
				names[i].Append("]");
				sb.Append(names[i]);
			}
			read.Close();
			this.closeConn();
			sb.Append("}");
			return sb.ToString();
		}

		/// <summary>
		/// No row or a null cell gives an empty string.
		/// </summary>
		public string getString(string SQL)
		{
			this.openConn();
			this.Comm.CommandText = SQL;
			object r = this.Comm.ExecuteScalar();
			this.closeConn();
			if (r == DBNull.Value || r==null) return string.Empty;
			return r.ToString();
		}

		/// <summary>
		/// Reads only the first row. An index at or beyond FieldCount gives an empty string;
		/// otherwise the cell is read with GetString.
		/// </summary>
		public string getString(string SQL, int column)
		{
			this.Comm.CommandText = SQL;
			this.openConn();
			DbDataReader read = this.Comm.ExecuteReader(CommandBehavior.SingleResult);
			string result = string.Empty;
			if (read.Read() && read.FieldCount > column)
			{
				result = read.GetString(column);
			}
			read.Close();
			this.closeConn();
			return result;
		}

		/// <summary>
		/// Collects the first column of each row with the same grow-then-trim buffer as
		/// getIntArray.
		/// </summary>
		public string[] getStringArray(string SQL)
		{
			this.Comm.CommandText = SQL;
			this.openConn();
			DbDataReader read = this.Comm.ExecuteReader(CommandBehavior.SingleResult);
			string[] result = new string[this.redimArrSize];
			int i = -1;
			while (read.Read())
			{
				i++;
				if (i >= result.Length)
					Array.Resize<string>(ref result, result.Length + this.redimArrSize);
				result[i] = read.GetString(0);
			}
			read.Close();
			this.closeConn();
			if (i == -1)
				result = new string[0];
			else
				Array.Resize<string>(ref result, i + 1);
			return result;
		}
		
		/// <summary>
		/// An optional header row of column names comes first. Null cells are written as nullValue
		/// and the last rowSep is removed. With the defaults, rows (1,'a') and (2,null) give
		/// "1,a\r\n2,".
		/// </summary>
		public string getSeparatedString(string SQL, string colSep, string rowSep, string nullValue, bool inclColNames = false)
		{
			this.Comm.CommandText = SQL;
			this.openConn();
			DbDataReader read = this.Comm.ExecuteReader(CommandBehavior.SingleResult);
			StringBuilder sb = new StringBuilder(10000);
			object o = null;
			if (inclColNames)
			{
				for (int i = 0; i < read.FieldCount; i++)
				{
					sb.Append(read.GetName(i) + colSep);
				}
				sb.Remove(sb.Length - colSep.Length, colSep.Length);
				sb.Append(rowSep);
			}
			while (read.Read())
			{
				for (int i = 0; i < read.FieldCount; i++)
				{
					o = read.GetValue(i);
					if (o == DBNull.Value)
						sb.Append(nullValue + colSep);
					else
						sb.Append(o.ToString() + colSep);
				}
				sb.Remove(sb.Length - colSep.Length, colSep.Length);
				sb.Append(rowSep);
			}
			read.Close();
			this.closeConn();
			if (sb.Length - rowSep.Length > 0)
				sb.Remove(sb.Length - rowSep.Length, rowSep.Length);
			return sb.ToString();
		}
		
		public string getSeparatedString(string SQL, string colSep, string rowSep)
		{
			return this.getSeparatedString(SQL, colSep, rowSep, "", false);
		}
		public string getSeparatedString(string SQL)
		{
			return this.getSeparatedString(SQL, ",", "\r\n", "", false);
		}

		/// <summary>
		/// Reads the first column with GetInt32; no rows gives an empty array.
		/// </summary>
		public int[] getIntArray(string SQL)
		{
			this.Comm.CommandText = SQL;
			this.openConn();
			DbDataReader read = this.Comm.ExecuteReader(CommandBehavior.SingleResult);
			int[] result = new int[this.redimArrSize];
			int i = -1;
			while(read.Read())
			{
				i++;
				if (i >= result.Length)
					Array.Resize<int>(ref result, result.Length + this.redimArrSize);
				result[i] = read.GetInt32(0);
			}
			read.Close();
			this.closeConn();
			if (i == -1)
				result = new int[0];
			else
				Array.Resize<int>(ref result, i + 1);
			return result;
		}

		/// <summary>
		/// Produces a zero-padded 24-hour year-month-day hour:minute:second text with no fractional
		/// seconds; year 987 is written as 0987.
		/// </summary>
		public string DT2DTStr(DateTime DT)
		{
			return DT.Year.ToString("0000") + "-" + DT.Month.ToString("00") + "-" + DT.Day.ToString("00") + " " + DT.Hour.ToString("00") + ":" + DT.Minute.ToString("00") + ":" + DT.Second.ToString("00");
		}

		/// <summary>
		/// Reads fixed positions of the DT2DTStr layout: year 0-3, month 5-6, day 8-9, hour 11-12,
		/// minute 14-15 and second 17-18, ignoring the separators. Text shorter than 10 characters,
		/// or any parse failure such as a 12-character string, gives DateTime.MinValue.
		/// </summary>
		public DateTime DTStr2DT(string DTStr)
		{
			DateTime result = DateTime.MinValue;
			try
			{
				if (DTStr.Length >= 10)
					result = new DateTime(Convert.ToInt32(DTStr.Substring(0, 4)), Convert.ToInt32(DTStr.Substring(5, 2)), Convert.ToInt32(DTStr.Substring(8, 2)));
				if (DTStr.Length > 10)
					result = result.AddHours(Convert.ToDouble(DTStr.Substring(11, 2)));
				if (DTStr.Length > 13)
					result = result.AddMinutes(Convert.ToDouble(DTStr.Substring(14, 2)));
				if (DTStr.Length > 16)
					result = result.AddSeconds(Convert.ToDouble(DTStr.Substring(17, 2)));
			}
			catch
			{
				result = DateTime.MinValue;
			}
			return result;
		}
		
		/// <summary>
		/// Doubles single quotes but adds no surrounding quotes; the caller supplies those.
		/// </summary>
		public string formatStr4Ins(string str)
		{
			if (str == null) str = nullStr;
			else str = str.Replace("'", "''");
			return str;
		}

		/// <summary>
		/// Uses the SQL Server syscolumns view. An unknown table makes OBJECT_ID null, which
		/// matches nothing and yields an empty array.
		/// </summary>
		public string[] getColumnNames(string tblName)
		{
			return this.getStringArray("SELECT name FROM syscolumns WHERE id=OBJECT_ID('" + (tblName ?? "").Replace("'", "''") + "')");
		}

        /// <summary>
        /// Null, or a string equal to nullStr, becomes ''. Other strings are single-quoted with '
        /// escaped as \'. CRLF is first collapsed to LF, so each line break becomes a single \n.
        /// DateTimes use JWeb.dateformat, and other types use ToString.
        /// </summary>
        public string prepField4JSStr(object o)
        {
            if (o == null)
            {
                return "''";
            }
            if (o.GetType() == typeof(string))
            {
                if (o.ToString() == nullStr)
                {
                    return "''";
                }
                return "'" + o.ToString().Replace("'", "\\'").Replace("\r\n", "\n").Replace("\n", "\\n") + "'";
            }
            if (o.GetType() == typeof(DateTime))
            {
                return "'" + ((DateTime)o).ToString(JWeb.dateformat) + "'";
            }
            return o.ToString();
		}

		/// <summary>
		/// Other values use invariant culture, so 1.5 stays "1.5" even where the current culture
		/// writes a decimal comma.
		/// </summary>
		private string prepField4SQL(object o)
		{
			if (o == null) return nullStr;
			if (o.GetType() == typeof(string))
			{
				if (o.ToString() == nullStr) return nullStr;
				return "'" + o.ToString().Replace("'", "''") + "'";
			}
			if (o.GetType() == typeof(DateTime))
			{
				return "'"+((DateTime)o).ToString(JWeb.dateformat)+"'";
			}
			return Convert.ToString(o, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Formats each value with prepField4SQL and joins the results with commas.
		/// </summary>
		private string prepFields4SQLCSV(object[] o)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < o.Length; i++)
				sb.Append(this.prepField4SQL(o[i]) + ",");
			sb.Remove(sb.Length-1, 1);
			return sb.ToString();
		}

		/// <summary>
		/// Fields and Values pair by index; table and field names are inserted as given.
		/// </summary>
		public string createInsertSQL(string tableName, string[] Fields, object[] Values)
		{
			return "INSERT INTO " + tableName + "(" + string.Join(",", Fields) + ") VALUES (" + this.prepFields4SQLCSV(Values) + ")";
		}
		public string createReplaceSQL(string tableName, string[] Fields, object[] Values, int keyIdx = 0)
		{
			string sql = "UPDATE " + tableName + " SET ";
			for (int i = 0; i < Fields.Length; i++)
			{
				sql += Fields[i] + "=" + this.prepField4SQL(Values[i]);
				if (i < Fields.Length - 1)
					sql += ",";
			}
			sql += " WHERE "+ Fields[keyIdx] + "=" + this.prepField4SQL(Values[keyIdx]);
			sql += "\nIF @@ROWCOUNT = 0\nBEGIN\n";
			sql += "  INSERT INTO " + tableName + "(" + string.Join(",", Fields) + ") VALUES (" + this.prepFields4SQLCSV(Values) + ")";
			sql += "\nEND\n";
			return sql;
		}
	}
	
	/// <summary>
	/// Builds a SqlConnection and SqlCommand from a SQL Server connection string.
	/// </summary>
	public class JMSSQLDBI : JDBI
	{
		public JMSSQLDBI(string mssqlConnStr)
		{
			this.Conn = new SqlConnection(mssqlConnStr);
			this.Comm = new SqlCommand();
			this.Comm.Connection = this.Conn;
		}
		public DataTable getDataTable(string SQL)
		{
			return this.getDataTable(SQL, new SqlDataAdapter());
		}

		/// <summary>
		/// Hides the base method to return the SqlClient reader type; still close it with
		/// closeReader.
		/// </summary>
		public new SqlDataReader getReader(string SQL)
		{
			return (SqlDataReader)base.getReader(SQL);
		}
	}
}
