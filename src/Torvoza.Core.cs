/*
 * Supplies the DataSet wrapper that DAL reads return, and a shared logger that appends time,
 * place, exception and SQL to Log.txt in the working directory.
 */
using System;
using System.Data;
using System.IO;
namespace Torvoza.Core
{
    public class Result
    {
    }
    public class ResultDataSet
    {
        public DataSet Result { get; set; }
    }
    public class Log
    {
        public static readonly Log Instance = new Log();
        public void SaveLog(string place, Exception ex, string sql)
        {
            File.AppendAllText("Log.txt", $"{DateTime.Now} {place}\n{ex}\n{sql}\n");
        }
    }
}
