/*
 * Reads and replaces the per-customer online delivery scale settings stored in
 * KS2_BaseSetting_OnlineDeliveryScale. The read method returns every row, joined to the customer's
 * abbreviation. The save method uploads the first table of the given DataSet into a temporary
 * table, then deletes all existing rows and inserts the uploaded ones in one transaction. Both
 * methods open their own connection and log the failing SQL before rethrowing.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Torvoza.Common.Dal;
using Torvoza.Core;
namespace Torvoza.Kingshop.NewDal
{
    /// <summary>
    /// 类KS2_ShopOnlineDeliveryScale : KS2_ShopOnlineDeliveryScale
    /// </summary>
    public class KS2_ShopOnlineDeliveryScale
    {
        /// <summary>
        /// dsConditon is never read, so the query has no filter and returns the whole table.
        /// </summary>
        public ResultDataSet GetShopOnlineDeliveryScale(DataSet dsConditon)
        {
            ResultDataSet result = new ResultDataSet();
            StringBuilder strSql = new StringBuilder();
            Database database = DatabaseService.NewDatabase();
            try
            {
                using (DbConnection conn = database.CreateConnection())
                {
                    conn.Open();
                    strSql.Clear();
                    // Selected is a constant false bit column added to every returned row.
                    strSql.AppendLine(" SELECT CAST(0 AS BIT) AS Selected, A.Customer_ID,B.Abbrev,A.InTimeRangScale,A.OutTimeRangScale");
                    strSql.AppendLine(" FROM KS2_BaseSetting_OnlineDeliveryScale A");
                    // The LEFT JOIN keeps settings whose Customer_ID has no matching Customer row;
                    // for those rows Abbrev comes back null.
                    strSql.AppendLine(" LEFT JOIN Customer B ON A.Customer_ID=B.Customer_ID");
                    strSql.AppendLine(" WHERE 1=1");
                    using (DbCommand cmd = database.GetSqlStringCommand(strSql.ToString()))
                    {
                        cmd.Connection = conn;
                        result.Result = database.ExecuteDataSet(cmd);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Log.Instance.SaveLog("ShopOnlineDeliveryScale.GetShopOnlineDeliveryScale", ex, strSql.ToString());
                throw ex;
            }
        }
        public Result SaveShopOnlineDeliveryScale(DataSet dsSave)
        {
            Result result = new Result();
            StringBuilder strSql = new StringBuilder();
            Database database = DatabaseService.NewDatabase();
            try
            {
                using (DbConnection conn = database.CreateConnection())
                {
                    conn.Open();
                    // The uploaded table is created through conn, and the insert below runs on the
                    // same open connection to read from it.
                    string tmpTableName = DatabaseService.DataTableToSqlTmpTable(database, conn, dsSave.Tables[0]);
                    strSql.Clear();
                    // The delete and the insert run as one batch, so the table is fully replaced:
                    // an empty upload leaves it empty, and duplicate Customer_IDs are inserted as
                    // given unless a table constraint rejects them.
                    strSql.AppendLine(" DELETE KS2_BaseSetting_OnlineDeliveryScale WHERE 1=1");
                    strSql.AppendLine(" INSERT KS2_BaseSetting_OnlineDeliveryScale([Customer_ID],[InTimeRangScale],[OutTimeRangScale])");
                    strSql.AppendLine(" SELECT Customer_ID,InTimeRangScale,OutTimeRangScale");
                    strSql.AppendLine(" FROM [" + tmpTableName + "] A");
                    strSql.AppendLine(" WHERE 1=1");
                    using (DbTransaction tran = conn.BeginTransaction())
                    using (DbCommand cmd = database.GetSqlStringCommand(strSql.ToString()))
                    {
                        cmd.Connection = conn;
                        cmd.Transaction = tran;
                        Tool.ExecuteNonQueryForLog(cmd);
                        // Commit is reached only if the batch did not throw; otherwise disposing
                        // the uncommitted transaction rolls back the delete.
                        tran.Commit();
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Log.Instance.SaveLog("ShopOnlineDeliveryScale.SaveShopOnlineDeliveryScale", ex, strSql.ToString());
                throw ex;
            }
        }
    }
}
