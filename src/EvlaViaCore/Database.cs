// The maker's data layer, written for SQL Server; here it stands in SQL Server's place and works on a
// SQLite file through Mono.Data.Sqlite. The program's SQL runs unchanged: DateTime parameters are
// bound as 'yyyy/MM/dd HH:mm:ss' text, so the given 'yyyy/MM/dd' literals compare right.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace EvlaViaCore.Database
{
    public enum CommandType
    {
        Text = 1,
        ExecuteNonQuery = 2
    }

    public class CommandInfo
    {
        public string Sql = "";
        public bool ReturnAutoID = false;
        public List<DbParameter> ParameterList = new List<DbParameter>();
        public int AffectedCount = 0;
        /// <summary>
        /// Stays -1 unless the command asked for the id of the inserted row and got one.
        /// </summary>
        public long ResultAutoID = -1;
        public string ErrorMessage = "";

        /// <summary>
        /// pType is not kept: Fill or Execute, whichever runs the command, says what it does.
        /// </summary>
        public CommandInfo(string pSql, CommandType pType, bool pReturnAutoID)
        {
            Sql = pSql;
            ReturnAutoID = pReturnAutoID;
        }
    }

    public class DBController
    {
        public const string DateTimeFormat = "yyyy/MM/dd HH:mm:ss";
        private string _ConnectionString;

        public DBController(string pFile)
        {
            _ConnectionString = "Data Source=" + pFile + ";Version=3;";
        }

        private SqliteConnection Open()
        {
            SqliteConnection _Connection = new SqliteConnection(_ConnectionString);
            _Connection.Open();
            return _Connection;
        }

        public DataTable Fill(string pSql)
        {
            return Fill(new CommandInfo(pSql, CommandType.Text, false));
        }

        /// <summary>
        /// Runs a select with the command's parameters.
        /// </summary>
        public DataTable Fill(CommandInfo pInfo)
        {
            DataTable _Table = new DataTable();
            using (SqliteConnection _Connection = Open())
            using (SqliteCommand _Command = CreateCommand(pInfo, _Connection))
            using (SqliteDataReader _Reader = _Command.ExecuteReader())
            {
                // Columns declared as a date are read as text and parsed here, because the
                // provider's own parser rejects the stored 'yyyy/MM/dd HH:mm:ss' text.
                bool[] _IsDate = new bool[_Reader.FieldCount];
                for (int i = 0; i < _Reader.FieldCount; i++)
                {
                    string _Name = _Reader.GetName(i);
                    while (_Table.Columns.Contains(_Name))
                        _Name += "1";
                    _IsDate[i] = _Reader.GetDataTypeName(i).ToLower().StartsWith("date");
                    _Table.Columns.Add(_Name, _IsDate[i] ? typeof(DateTime) : _Reader.GetFieldType(i));
                }
                while (_Reader.Read())
                {
                    object[] _Values = new object[_Reader.FieldCount];
                    for (int i = 0; i < _Reader.FieldCount; i++)
                    {
                        if (_Reader.IsDBNull(i))
                            _Values[i] = DBNull.Value;
                        else if (_IsDate[i])
                            _Values[i] = DateTime.Parse(_Reader.GetString(i), CultureInfo.InvariantCulture);
                        else
                            _Values[i] = _Reader.GetValue(i);
                    }
                    _Table.Rows.Add(_Values);
                }
            }
            return _Table;
        }

        public bool Execute(CommandInfo pInfo)
        {
            try
            {
                using (SqliteConnection _Connection = Open())
                using (SqliteCommand _Command = CreateCommand(pInfo, _Connection))
                {
                    pInfo.AffectedCount = _Command.ExecuteNonQuery();
                    if (pInfo.ReturnAutoID && pInfo.AffectedCount > 0)
                    {
                        _Command.Parameters.Clear();
                        _Command.CommandText = "select last_insert_rowid()";
                        pInfo.ResultAutoID = Convert.ToInt64(_Command.ExecuteScalar());
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                pInfo.ErrorMessage = ex.Message;
                return false;
            }
        }

        private SqliteCommand CreateCommand(CommandInfo pInfo, SqliteConnection pConnection)
        {
            SqliteCommand _Command = new SqliteCommand(pInfo.Sql, pConnection);
            foreach (DbParameter _Parameter in pInfo.ParameterList)
                _Command.Parameters.Add(_Parameter);
            return _Command;
        }

        public bool ExecuteQuery(string pSql)
        {
            return Execute(new CommandInfo(pSql, CommandType.ExecuteNonQuery, false));
        }

        public T ExecuteScalar<T>(string pSql, T pDefault)
        {
            using (SqliteConnection _Connection = Open())
            using (SqliteCommand _Command = new SqliteCommand(pSql, _Connection))
            {
                object _Value = _Command.ExecuteScalar();
                if (_Value == null || _Value == DBNull.Value)
                    return pDefault;
                return (T)Convert.ChangeType(_Value, typeof(T));
            }
        }

        public DbParameter GetParameter(string pName, DbType pType, object pValue)
        {
            if (pType == DbType.DateTime || pType == DbType.Date)
                return new SqliteParameter(pName, DbType.String) { Value = Convert.ToDateTime(pValue).ToString(DateTimeFormat, CultureInfo.InvariantCulture) };
            return new SqliteParameter(pName, pType) { Value = pValue ?? DBNull.Value };
        }

        /// <summary>
        /// The database's clock, not the local PC's.
        /// </summary>
        public DateTime GetSystemDateTime()
        {
            return DateTime.Parse(ExecuteScalar<string>("select datetime('now','localtime')", ""), CultureInfo.InvariantCulture);
        }
    }
}
