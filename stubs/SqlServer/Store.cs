// Part of the SQL Server stand-in (see Program.cs): the SQLite side. It rewrites only the T-SQL
// forms that this project's own statements and schema use, keeps the schema's stored procedures,
// and runs everything on one SQLite connection, one request at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    class ResultSet
    {
        public List<string> Names = new List<string>();
        public List<string> DeclaredTypes = new List<string>();
        public List<object[]> Rows = new List<object[]>();
    }

    class Outcome
    {
        public List<ResultSet> Results = new List<ResultSet>();
        public int RecordsAffected = -1;
        public string Error;
    }

    class Store
    {
        readonly SqliteConnection connection;
        const RegexOptions I = RegexOptions.IgnoreCase;

        public Store(string path)
        {
            connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
            Run("create table if not exists __procs(name text primary key collate nocase, body text)", null);
        }

        /// <summary>Runs a T-SQL script whose batches are separated by GO lines.</summary>
        public void LoadScript(string script)
        {
            foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | I))
            {
                if (batch.Trim().Length == 0) continue;
                // The parameter list between the name and AS is dropped and only the body is
                // stored. So defaults declared for parameters do not apply when the procedure
                // runs, unlike SQL Server.
                Match proc = Regex.Match(batch, @"^(?:\s*--[^\n]*\n)*\s*CREATE\s+PROC(?:EDURE)?\s+(?:dbo\.)?(\w+)(.*?)\bAS\s+BEGIN\b(.*)\bEND\s*;?\s*$", RegexOptions.Singleline | I);
                Outcome outcome = proc.Success
                    ? Run("replace into __procs(name, body) values(@name, @body)", new Dictionary<string, object> { { "@name", proc.Groups[1].Value }, { "@body", proc.Groups[3].Value } })
                    : Run(batch, null);
                if (outcome.Error != null) throw new Exception(outcome.Error + " in: " + batch);
            }
        }

        public Outcome RunProcedure(string name, Dictionary<string, object> parameters)
        {
            Outcome found = Run("select body from __procs where name=@name", new Dictionary<string, object> { { "@name", name } });
            if (found.Results.Count == 0 || found.Results[0].Rows.Count == 0)
                return new Outcome { Error = "Could not find stored procedure '" + name + "'." };
            return Run((string)found.Results[0].Rows[0][0], parameters);
        }

        /// <summary>The T-SQL forms that the project uses, in SQLite's words.</summary>
        public static string Rewrite(string sql)
        {
            sql = Regex.Replace(sql, @"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)\s+primary\s+key", "INTEGER PRIMARY KEY AUTOINCREMENT", I);
            // SQL Server's default collation ignores case; SQLite's text columns do so only when told.
            // SQL Server refuses NULL in any primary key; SQLite only in an INTEGER PRIMARY KEY.
            if (Regex.IsMatch(sql, @"\bcreate\s+table\b", I))
            {
                sql = Regex.Replace(sql, @"\b(n?varchar|n?char|n?text)\b(\s*\(\s*\d+\s*\))?", "$0 collate nocase", I);
                sql = Regex.Replace(sql, @"(?<!\bINTEGER\s+)\bprimary\s+key\b", "not null $0", I);
            }
            sql = Regex.Replace(sql, @"\binsert\s+(?!into\b)", "insert into ", I);
            sql = Regex.Replace(sql, @"\bdelete\s+(?!from\b)", "delete from ", I);
            sql = Regex.Replace(sql, @"\bDATEDIFF\s*\(\s*MONTH\s*,\s*([\w.]+)\s*,\s*([\w.]+(?:\s*\(\s*\))?)\s*\)",
                "((strftime('%Y',$2)-strftime('%Y',$1))*12+(strftime('%m',$2)-strftime('%m',$1)))", I);
            sql = Regex.Replace(sql, @"\bCONVERT\s*\(\s*varchar\s*\(\s*10\s*\)\s*,\s*([\w.]+(?:\s*\(\s*\))?)\s*,\s*20\s*\)", "substr($1,1,10)", I);
            // SQLite's datetime gives text to the second, where SQL Server's getdate returns a
            // datetime with milliseconds.
            sql = Regex.Replace(sql, @"\bgetdate\s*\(\s*\)", "datetime('now','localtime')", I);
            sql = Regex.Replace(sql, @"\b([A-Za-z_]\w*\.[A-Za-z_]\w*)\s*\+\s*([A-Za-z_]\w*\.[A-Za-z_]\w*)\b", "$1||$2");
            sql = Regex.Replace(sql, @"\bN'", "'");
            sql = Regex.Replace(sql, @"\bINFORMATION_SCHEMA\.TABLES\b",
                "(select 'ThesisDb' as TABLE_CATALOG, 'dbo' as TABLE_SCHEMA, name as TABLE_NAME, case type when 'view' then 'VIEW' else 'BASE TABLE' end as TABLE_TYPE"
                + " from sqlite_master where type in ('table','view') and name not like 'sqlite%' and name <> '__procs')", I);
            return sql;
        }

        public Outcome Run(string sql, Dictionary<string, object> parameters)
        {
            var outcome = new Outcome();
            lock (connection)
            {
                try
                {
                    using (SqliteCommand command = connection.CreateCommand())
                    {
                        command.CommandText = Rewrite(sql);
                        if (parameters != null)
                            foreach (var p in parameters)
                                command.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            do
                            {
                                if (reader.FieldCount == 0) continue;
                                var result = new ResultSet();
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    result.Names.Add(reader.GetName(i));
                                    string declared;
                                    try { declared = reader.GetDataTypeName(i); } catch (Exception) { declared = ""; }
                                    result.DeclaredTypes.Add(declared ?? "");
                                }
                                while (reader.Read())
                                {
                                    var row = new object[reader.FieldCount];
                                    reader.GetValues(row);
                                    result.Rows.Add(row);
                                }
                                outcome.Results.Add(result);
                            } while (reader.NextResult());
                            outcome.RecordsAffected = reader.RecordsAffected;
                        }
                    }
                }
                catch (SqliteException e)
                {
                    // The error text is SQLite's own message, not the one SQL Server would give.
                    outcome.Error = e.Message;
                }
            }
            return outcome;
        }
    }
}
