/*
 * Opens the shop database from the SHOP_DB connection string and copies a DataTable into a
 * temporary table. It creates the table, then inserts row by row over the caller's connection,
 * which must stay open for the table to be queried. Tool runs a command and afterwards logs its
 * SQL.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Torvoza.Core;
namespace Torvoza.Common.Dal
{
    public static class DatabaseService
    {
        public static Database NewDatabase()
        {
            return new SqlDatabase(Environment.GetEnvironmentVariable("SHOP_DB"));
        }
        public static string DataTableToSqlTmpTable(Database database, DbConnection conn, DataTable table)
        {
            string tmpTableName = "#" + Guid.NewGuid().ToString("N");
            // Every column becomes NVARCHAR(MAX) and is named after its DataTable column, so
            // columns A,B give ([A] NVARCHAR(MAX),[B] NVARCHAR(MAX)).
            Execute("CREATE TABLE [" + tmpTableName + "]([" + string.Join("] NVARCHAR(MAX),[", table.Columns.Cast<DataColumn>()) + "] NVARCHAR(MAX))");
            foreach (DataRow row in table.Rows)
            {
                Execute("INSERT [" + tmpTableName + "] VALUES(@p" + string.Join(",@p", Enumerable.Range(0, table.Columns.Count)) + ")", row.ItemArray);
            }
            return tmpTableName;
            void Execute(string sql, params object[] values)
            {
                using (DbCommand cmd = database.GetSqlStringCommand(sql))
                {
                    cmd.Connection = conn;
                    foreach (object value in values)
                    {
                        DbParameter parameter = cmd.CreateParameter();
                        // Names follow the parameter count, so the first value binds to @p0 and
                        // the second to @p1, matching the INSERT text.
                        parameter.ParameterName = "@p" + cmd.Parameters.Count;
                        parameter.Value = value;
                        cmd.Parameters.Add(parameter);
                    }
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
    public static class Tool
    {
        public static int ExecuteNonQueryForLog(DbCommand cmd)
        {
            int rows = cmd.ExecuteNonQuery();
            // Logs only after success, so a throwing command leaves no entry from here.
            Log.Instance.SaveLog("Tool.ExecuteNonQueryForLog", null, cmd.CommandText);
            return rows;
        }
    }
}
