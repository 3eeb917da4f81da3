/*
 * Seeds a new SQLite file from src/schema.sql with customer C1, points SHOP_DB at it, saves scales
 * for C1 and C2 through the DAL, then prints each listed row separated by pipes.
 */
#:project ../src/NewDal.csproj
using System.Data;
using Microsoft.Data.Sqlite;
using Torvoza.Kingshop.NewDal;

using SqliteConnection conn = new("Data Source=" + Path.GetTempFileName());
// The DAL reads its connection string from SHOP_DB, so this must be set before any DAL call.
Environment.SetEnvironmentVariable("SHOP_DB", conn.ConnectionString);
using SqliteCommand cmd = new(File.ReadAllText("src/schema.sql") + "INSERT INTO Customer VALUES(@id,@abbrev)", conn);
cmd.Parameters.AddWithValue("@id", "C1");
cmd.Parameters.AddWithValue("@abbrev", "Shop One");
conn.Open();
cmd.ExecuteNonQuery();
DataTable scales = new() { Columns = { "Customer_ID", { "InTimeRangScale", typeof(decimal) }, { "OutTimeRangScale", typeof(decimal) } } };
scales.Rows.Add("C1", 0.9m, 0.1m);
scales.Rows.Add("C2", 0.75m, 0.25m);
KS2_ShopOnlineDeliveryScale dal = new();
dal.SaveShopOnlineDeliveryScale(new DataSet { Tables = { scales } });
foreach (DataRow row in dal.GetShopOnlineDeliveryScale(new DataSet()).Result.Tables[0].Rows)
{
    Console.WriteLine(string.Join(" | ", row.ItemArray));
}
