/*
 * Each test gets its own instance, so the constructor seeds a fresh SQLite file with the schema
 * and customer C1 and points SHOP_DB at it. Tests save scale sets through the DAL and compare its
 * listing, sorted by Customer_ID and flattened to pipe-joined strings, with the expected rows.
 */
using System;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;
using Torvoza.Kingshop.NewDal;
using Xunit;

public class ShopOnlineDeliveryScaleTests
{
    private readonly KS2_ShopOnlineDeliveryScale dal = new();

    public ShopOnlineDeliveryScaleTests()
    {
        using SqliteConnection conn = new("Data Source=" + Path.GetTempFileName());
        Environment.SetEnvironmentVariable("SHOP_DB", conn.ConnectionString);
        using SqliteCommand cmd = new(File.ReadAllText("../../../../src/schema.sql") + "INSERT INTO Customer VALUES(@id,@abbrev)", conn);
        cmd.Parameters.AddWithValue("@id", "C1");
        cmd.Parameters.AddWithValue("@abbrev", "Shop One");
        conn.Open();
        cmd.ExecuteNonQuery();
    }

    private static DataSet Scales(params string[] rows)
    {
        DataTable table = new() { Columns = { "Customer_ID", "InTimeRangScale", "OutTimeRangScale" } };
        // Each row string splits on spaces into the three columns, so "C1 0.9 0.1" stores "C1",
        // "0.9" and "0.1" as strings.
        Array.ForEach(rows, row => table.Rows.Add(row.Split(' ')));
        return new() { Tables = { table } };
    }

    private string[] List() => Array.ConvertAll(dal.GetShopOnlineDeliveryScale(null).Result.Tables["Table"].Select("", "Customer_ID"), row => string.Join("|", row.ItemArray));

    [Fact]
    public void ListReturnsSavedScalesWithAbbrevOrNull()
    {
        dal.SaveShopOnlineDeliveryScale(Scales("C1 0.9 0.1", "C2 0.75 0.25"));
        // C2 has no Customer row, so its abbreviation is listed empty.
        Assert.Equal(new[] { "0|C1|Shop One|0.9|0.1", "0|C2||0.75|0.25" }, List());
    }

    [Fact]
    public void SaveReplacesTheWholeSetAndAnEmptyTableClearsIt()
    {
        dal.SaveShopOnlineDeliveryScale(Scales("C1 0.9 0.1"));
        dal.SaveShopOnlineDeliveryScale(Scales("C3 0.5 0.5"));
        Assert.Equal(new[] { "0|C3||0.5|0.5" }, List());
        dal.SaveShopOnlineDeliveryScale(Scales());
        Assert.Empty(List());
    }

    [Fact]
    public void FailedSaveThrowsLogsItsSqlAndKeepsTheStoredSet()
    {
        dal.SaveShopOnlineDeliveryScale(Scales("C1 0.9 0.1"));
        // Clears earlier log output so the check below sees only this failed save.
        File.Delete("Log.txt");
        // A table with only Customer_ID lacks the scale columns, so this save is expected to throw
        // while the earlier set survives.
        Assert.ThrowsAny<Exception>(() => dal.SaveShopOnlineDeliveryScale(new DataSet { Tables = { new DataTable { Columns = { "Customer_ID" } } } }));
        Assert.Contains("INSERT KS2_BaseSetting_OnlineDeliveryScale(", File.ReadAllText("Log.txt"));
        Assert.Equal(new[] { "0|C1|Shop One|0.9|0.1" }, List());
    }
}
