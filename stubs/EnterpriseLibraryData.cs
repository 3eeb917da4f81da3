// Stand-in for Enterprise Library's data block and SQL Server: runs the T-SQL, made SQLite's, on SQLite.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database(string connectionString)
    {
        public DbConnection CreateConnection()
        {
            return new SqliteConnection(connectionString);
        }
        /// <summary>
        /// Unlike Enterprise Library, which keeps the query text as given, this stub rewrites the
        /// T-SQL into SQLite syntax before building the command.
        /// </summary>
        public DbCommand GetSqlStringCommand(string query)
        {
            string sql = Regex.Replace(query, "DELETE (?!FROM)", "DELETE FROM ");
            sql = Regex.Replace(sql, "INSERT (?!INTO)", "INSERT INTO ");
            sql = Regex.Replace(sql, @"(?<=[^;\s])\s+(?=DELETE|INSERT|CREATE)", ";\n");
            return new SqliteCommand(sql.Replace("TABLE [#", "TEMP TABLE [#").Replace("(MAX)", ""));
        }
        public DataSet ExecuteDataSet(DbCommand command)
        {
            DataSet dataSet = new DataSet();
            dataSet.Load(command.ExecuteReader(), LoadOption.OverwriteChanges, "Table");
            return dataSet;
        }
    }
}
namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase(string connectionString) : Database(connectionString);
}
