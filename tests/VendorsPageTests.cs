/*
 * Drives the served vendor data page over HTTP and checks both its XML or JSON answers and the
 * rows it writes. The constructor wipes the test id range and seeds known rows, and Dispose wipes
 * them again. xUnit builds a new instance for each test, so every test starts from the same data.
 * Page builds the request from name/value pairs, Rows and Cells turn the XML answer into cell
 * texts, and Sql runs a statement on its own connection. The page and the database must both be
 * running.
 */
using MySql.Data.MySqlClient;

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Xunit;

// Each test sends its request to the served page and reads the answer, and the database where the job changes it.
// They own the ids from 9000 up: shops 9001 and 9002, groups 9001 and 9002, vendors 9001 to 9003.
public class VendorsPageTests : IDisposable
{
    /// <summary>
    /// Must reach the same database the page uses through POSConnection, or the checks on written
    /// rows see nothing.
    /// </summary>
    const string ConnectionString = "Server=localhost;Database=posinventory;Uid=pos;Pwd=pos;SslMode=Disabled;CharSet=utf8mb4";
    /// <summary>
    /// The bounds of 9000 and above leave lower rows alone. Running the wipe before seeding keeps
    /// rows left by an aborted run from clashing with the inserts.
    /// </summary>
    const string RemoveTestRows = "DELETE FROM vendors WHERE VendorID >= 9000; DELETE FROM vendorgroup WHERE VendorGroupID >= 9000; DELETE FROM shop_data WHERE ShopID >= 9000;";

    public VendorsPageTests()
    {
        // Vendor 9002 is in shop 9001 but in group 9002, and vendor 9003 is in group 9001 but in
        // shop 1. Each load test can therefore show that both the group filter and the shop filter
        // apply.
        Sql(RemoveTestRows +
            "INSERT INTO shop_data (ShopID, ShopName) VALUES (9001, 'ร้านทดสอบ'), (9002, 'Second Shop');" +
            "INSERT INTO vendorgroup (VendorGroupID, ShopID, VendorGroupCode, VendorGroupName) VALUES (9001, 9001, 'TG1', 'กลุ่มผัก'), (9002, 9002, 'TG2', 'Meat');" +
            "INSERT INTO vendors (VendorID, VendorGroupID, ShopID, VendorCode, VendorName, VendorFirstName, VendorTelephone) VALUES " +
            "(9001, 9001, 9001, 'TV-01', 'ผักสดดี', 'สมชาย', '021234567'), (9002, 9002, 9001, 'TV-02', 'Meat Co', '', ''), (9003, 9001, 1, 'TV-03', 'ผักสดไกล', '', '')");
    }

    public void Dispose()
    {
        Sql(RemoveTestRows);
    }

    /// <summary>
    /// fields alternates name and value, so an odd count throws on fields[i + 1]. Only values are
    /// escaped, which lets Thai text and quotes pass; staffId and langId are always 1.
    /// </summary>
    static string Page(params string[] fields)
    {
        StringBuilder query = new StringBuilder("http://localhost:8080/Vendor/DataXML/VendorsDataXML.aspx?staffId=1&langId=1");
        for (int i = 0; i < fields.Length; i += 2)
        {
            query.Append("&" + fields[i] + "=" + Uri.EscapeDataString(fields[i + 1]));
        }
        return new WebClient { Encoding = Encoding.UTF8 }.DownloadString(query.ToString());
    }

    static XElement[] Rows(params string[] fields)
    {
        // The answer may begin with a byte-order mark, which XDocument.Parse would reject as text
        // before the root element.
        return XDocument.Parse(Page(fields).TrimStart('\uFEFF')).Root.Elements("row").ToArray();
    }

    static string[] Cells(XElement row)
    {
        return row.Elements("cell").Select(c => c.Value).ToArray();
    }

    static object Sql(string sql)
    {
        using (MySqlConnection conn = new MySqlConnection(ConnectionString))
        {
            conn.Open();
            // Returns the first column of the first row. COUNT(*) comes back as a long, which is
            // why the delete tests compare with 0L and 2L: an int 0 would not equal a boxed long.
            return new MySqlCommand(sql, conn).ExecuteScalar();
        }
    }

    static string[] VendorFields(string id, string name)
    {
        // These values reappear in the add check: slPayType 2 lands in VendorTermOfPayment,
        // txtCreditExp 30 in VendorCreditDay, txtAmphur in VendorCity, ddlProvince 10 in
        // VendorProvince, and ddlAddEditVenderGroup 9001 in VendorGroupID.
        return new[] { "txtVendorId", id, "shopId", "9001", "txtVendorName", name, "txtVendorCode", "TV-09", "txtContactName", "Somchai",
            "txtContactLastName", "Jaidee", "txtAddress1", "1 Road", "txtAddress2", "Soi 2", "txtZipCode", "10110", "txtPhone", "021", "txtMobile", "081",
            "slPayType", "2", "txtCreditExp", "30", "ddlAddEditVenderGroup", "9001", "txtAmphur", "Bangrak", "ddlProvince", "10", "txtFax", "022",
            "txtEmail", "a@b.co", "defaultTaxType", "1" };
    }

    [Fact]
    public void LoadListsOnlyTheVendorsOfTheGroupInTheShop()
    {
        XElement[] rows = Rows("action", "load", "vgrid", "9001", "shopId", "9001");

        Assert.Single(rows);
        // Cell 9 holds the vendor id, which the other load tests compare.
        Assert.Equal(new[] { "1", "TV-01", "ผักสดดี", "กลุ่มผัก", "สมชาย", "021234567", "0", "ร้านทดสอบ", "", "9001", "9001" }, Cells(rows[0]).Take(11));
        Assert.Equal("9001", Cells(rows[0]).Last());
        Assert.Equal(new[] { "9003" }, Rows("action", "load", "vgrid", "9001").Select(r => Cells(r)[9])); // no shopId: the configured shop 1
    }

    [Fact]
    public void LoadFindsTheShopsVendorsByCode()
    {
        XElement[] rows = Rows("action", "load", "vgrid", "9001", "shopId", "9001", "vendorCode", "TV-0");

        // The answer holds 9002 although it is outside group 9001, and leaves out 9003 although
        // its code matches, so the code search ignores vgrid and keeps only the shop.
        Assert.Equal(new[] { "9001", "9002" }, rows.Select(r => Cells(r)[9]));
    }

    [Fact]
    public void LoadFindsTheShopsVendorsByName()
    {
        XElement[] rows = Rows("action", "load", "vgrid", "9001", "shopId", "9001", "vendorName", "สด");

        // Vendor 9003's name also contains the searched text but belongs to shop 1, so only 9001
        // comes back.
        Assert.Equal(new[] { "9001" }, rows.Select(r => Cells(r)[9]));
    }

    [Fact]
    public void LoadWithoutAGroupAnswersNothing()
    {
        Assert.Equal("", Page("action", "load", "shopId", "9001"));
    }

    [Fact]
    public void LoadVendorGroupListsEveryGroupWithItsShopName()
    {
        // Keeping only ids that start with 900 lets other groups in the database be ignored. The
        // check relies on the ordering by id to put 9001 before 9002.
        string[][] rows = Rows("action", "loadVendorGroup", "shopId", "9001").Select(Cells).Where(c => c[1].StartsWith("900")).ToArray();

        Assert.Equal(new[] { "9001", "TG1", "กลุ่มผัก", "ร้านทดสอบ", "", "9001" }, rows[0].Skip(1));
        Assert.Equal(new[] { "9002", "TG2", "Meat", "Second Shop", "", "9002" }, rows[1].Skip(1));
    }

    [Fact]
    public void GetMaxIdsAnswerTheNextFreeIds()
    {
        // The expected value is computed from the live MAX + 1, so other rows do not matter; the
        // seed rows make sure MAX is not NULL.
        Assert.Equal("{\"maxVendorId\":\"" + (Convert.ToInt32(Sql("SELECT MAX(VendorID) FROM vendors")) + 1) + "\"}",
            Page("action", "getMaxVendorId", "shopId", "1"));
        Assert.Equal("{\"maxVendorGroupId\":\"" + (Convert.ToInt32(Sql("SELECT MAX(VendorGroupID) FROM vendorgroup")) + 1) + "\"}",
            Page("action", "getMaxVendorGroupId", "shopId", "1"));
    }

    [Fact]
    public void AddVendorGroupStoresItOnceOnly()
    {
        string[] group = { "action", "addVendorGroup", "shopId", "9002", "txtVendorGroupId", "9050", "txtVendorGroupCode", "TG5", "txtVendorGroupName", "กลุ่ม 'ใหม่'" };

        Assert.Contains("\"addStatus\":\"1\"", Page(group));
        Assert.Equal("9002 TG5 กลุ่ม 'ใหม่'", Sql("SELECT CONCAT_WS(' ', ShopID, VendorGroupCode, VendorGroupName) FROM vendorgroup WHERE VendorGroupID=9050"));
        // The same request a second time answers 0 because id 9050 now exists and the refused
        // insert affects no rows.
        Assert.Contains("\"addStatus\":\"0\"", Page(group));
    }

    [Fact]
    public void EditVendorGroupChangesAnExistingGroupOnly()
    {
        Assert.Contains("\"editStatus\":\"1\"", Page("action", "editVendorGroup", "shopId", "9002", "txtVendorGroupId", "9001", "txtVendorGroupCode", "TGX", "txtVendorGroupName", "Fruit"));
        Assert.Equal("9002 TGX Fruit", Sql("SELECT CONCAT_WS(' ', ShopID, VendorGroupCode, VendorGroupName) FROM vendorgroup WHERE VendorGroupID=9001"));
        // Group 9099 does not exist, so the update affects no row.
        Assert.Contains("\"editStatus\":\"0\"", Page("action", "editVendorGroup", "shopId", "9002", "txtVendorGroupId", "9099", "txtVendorGroupCode", "T", "txtVendorGroupName", "T"));
    }

    [Fact]
    public void AddStoresEveryFieldOfANewVendorOnly()
    {
        Assert.Contains("\"addStatus\":\"1\"", Page(new[] { "action", "add" }.Concat(VendorFields("9050", "ร้าน O'Neil")).ToArray()));
        // The date conditions make the query return null unless both dates are today, which fails
        // the comparison.
        Assert.Equal("9001 9001 ร้าน O'Neil TV-09 Somchai Jaidee 1 Road Soi 2 Bangrak 10 10110 021 081 022 a@b.co 1 1 2 30",
            Sql("SELECT CONCAT_WS(' ', VendorGroupID, ShopID, VendorName, VendorCode, VendorFirstName, VendorLastName, VendorAddress1, VendorAddress2, VendorCity, " +
                "VendorProvince, VendorZipCode, VendorTelephone, VendorMobile, VendorFax, VendorEmail, DefaultTaxType, InputBy, VendorTermOfPayment, VendorCreditDay) " +
                "FROM vendors WHERE VendorID=9050 AND InsertDate=CURDATE() AND UpdateDate=CURDATE()"));
        Assert.Contains("\"addStatus\":\"0\"", Page(new[] { "action", "add" }.Concat(VendorFields("9001", "Again")).ToArray()));
    }

    [Fact]
    public void EditChangesAnExistingVendorOnly()
    {
        Assert.Contains("\"addStatus\":\"1\"", Page(new[] { "action", "edit" }.Concat(VendorFields("9002", "ผู้ขายใหม่")).ToArray()));
        Assert.Equal("9001 ผู้ขายใหม่ TV-09 Jaidee 30", Sql("SELECT CONCAT_WS(' ', VendorGroupID, VendorName, VendorCode, VendorLastName, VendorCreditDay) FROM vendors WHERE VendorID=9002"));
        // Vendor 9099 does not exist, so the edit affects no row and answers 0.
        Assert.Contains("\"addStatus\":\"0\"", Page(new[] { "action", "edit" }.Concat(VendorFields("9099", "Nobody")).ToArray()));
    }

    [Fact]
    public void DelVendorRemovesTheVendor()
    {
        Page("action", "delVendor", "shopId", "9001", "txtVendorId", "9001");

        Assert.Equal(0L, Sql("SELECT COUNT(*) FROM vendors WHERE VendorID=9001"));
        Assert.Equal(2L, Sql("SELECT COUNT(*) FROM vendors WHERE VendorID IN (9002, 9003)"));
    }

    [Fact]
    public void DelVendorGroupRemovesTheGroup()
    {
        Page("action", "delVendorGroup", "shopId", "9001", "txtVendorGroupId", "9002");

        Assert.Equal("9001", Sql("SELECT GROUP_CONCAT(VendorGroupID) FROM vendorgroup WHERE VendorGroupID >= 9000"));
    }

    [Fact]
    public void GetVendorGroupShopIdAnswersTheGroupOfThatIdAndName()
    {
        string group = Page("action", "getVendorGroupShopId", "shopId", "1", "vgrid", "9002", "vendorGroupName", "Meat");

        Assert.Contains("\"ShopId\":9002,\"VendorGroupId\":9002", group);
        Assert.Contains("\"VendorGroupCode\":\"TG2\",\"VendorGroupName\":\"Meat\"", group);
        Assert.Contains("\"ShopId\":9002", Page("action", "getVendorGroupShopId", "shopId", "1", "vgrid", "9002"));
        Assert.Contains("\"ShopId\":0", Page("action", "getVendorGroupShopId", "shopId", "1", "vgrid", "9002", "vendorGroupName", "Fish"));
    }

    [Fact]
    public void AFailedEditIsLoggedWithThePageAndFunction()
    {
        // Goes from the test binary up to src/LogFiles, which must be the folder the page logs
        // into. The length taken before the request limits the check to what this request appends.
        string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../src/LogFiles");
        string log = Path.Combine(folder, "ErrorLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
        long before = File.Exists(log) ? new FileInfo(log).Length : 0;

        // "abc" is not a number, so the page's edit fails with a FormatException, and that failure
        // is what gets logged.
        Page("action", "edit", "shopId", "9001", "txtVendorId", "abc");

        string entry = File.ReadAllText(log).Substring((int)before);
        Assert.Contains("Page: VendorDataXML Function: EditVendor", entry);
        Assert.Contains("FormatException", entry);
    }
}
