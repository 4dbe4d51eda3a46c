/*
 * Holds one vendor or vendor group record in its properties and moves it between the MySQL vendors
 * and vendorgroup tables. A caller fills the properties and then calls an add or update method,
 * which builds a literal SQL statement with text values escaped and runs it through
 * CDBUtil.sqlExecute; success means at least one row was affected. The read methods build a fresh
 * instance from a query and leave it at its defaults when no row matches, so an id or ShopId of 0
 * means nothing was found. The next-id helpers only read a value, and an insert the database
 * refuses comes back as false rather than an exception.
 */
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

using System;

namespace InventoryStockCount
{
    /// <summary>
    /// One type serves both as a vendor and as a vendor group; the group methods read and write
    /// only ShopId, VendorGroupId, VendorGroupCode and VendorGroupName.
    /// </summary>
    public class Vendors
    {
        public int ShopId { get; set; }
        public int VendorGroupId { get; set; }
        public int VendorId { get; set; }
        public int InputBy { get; set; }
        /// <summary>
        /// Stored in the VendorTermOfPayment column and written unquoted as a number.
        /// </summary>
        public int VendorTermOfPayMent { get; set; }
        public int VendorCreditDay { get; set; }
        /// <summary>
        /// Holds the integer VendorProvince column and is written unquoted.
        /// </summary>
        public int VendorProvice { get; set; }
        public int DefaultTaxType { get; set; }

        public string VendorGroupCode { get; set; }
        public string VendorGroupName { get; set; }
        public string VendorName { get; set; }
        public string VendorCode { get; set; }
        public string VendorFirstName { get; set; }
        public string VendorLastName { get; set; }
        public string VendorAddress1 { get; set; }
        public string VendorAddress2 { get; set; }
        public string VendorZipCode { get; set; }
        public string VendorTel { get; set; }
        public string VendorMobile { get; set; }
        public string VendorCity { get; set; }
        public string VendorFax { get; set; }
        public string VendorEmail { get; set; }
        public string VendorAdditional { get; set; }
        /// <summary>
        /// Filled with the shop's name from shop_data by the read methods; AddVendor never writes
        /// it.
        /// </summary>
        public string VendorInvName { get; set; }

        /// <summary>
        /// Null becomes an empty string, so the surrounding quotes produce ''. Any other value is
        /// converted with ToString and escaped, so a name such as O'Neil stays whole inside the
        /// quotes, as the tests check.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return value == null ? "" : MySqlHelper.EscapeString(value.ToString());
        }

        // The next free id: the highest + 1, or 1 when there is none.
        private static int NextId(MySqlConnection conn, string column, string table)
        {
            // COALESCE turns an empty table's NULL maximum into 0, so the result is 1; with a
            // maximum of 9003 it is 9004. The column and table are pasted in as given, so they
            // must be plain identifiers.
            return Convert.ToInt32(new MySqlCommand("SELECT COALESCE(MAX(" + column + "), 0) + 1 FROM " + table, conn).ExecuteScalar());
        }

        /// <summary>
        /// Nothing reserves the value. Two callers that read it before either inserts get the same
        /// id, and the database then refuses the second insert.
        /// </summary>
        public int GetMaxVendorId(CDBUtil dbUtil, MySqlConnection conn)
        {
            return NextId(conn, "VendorID", "vendors");
        }

        public int GetMaxVendorGroupId(CDBUtil dbUtil, MySqlConnection conn)
        {
            return NextId(conn, "VendorGroupID", "vendorgroup");
        }

        public Boolean AddVendorGroup(CDBUtil dbUtil, MySqlConnection conn)
        {
            string sql = " INSERT INTO vendorgroup (VendorGroupID, ShopID, VendorGroupCode, VendorGroupName) VALUES (" +
                         VendorGroupId + ", " + ShopId + ", '" + EscapeSql(VendorGroupCode) + "', '" + EscapeSql(VendorGroupName) + "')";

            // sqlExecute returns 0 on a MySqlException, so a duplicate VendorGroupId gives false
            // here and does not throw.
            return dbUtil.sqlExecute(sql, conn) > 0;
        }

        public Boolean UpdateVendorGroup(CDBUtil dbUtil, MySqlConnection conn)
        {
            // Matches on VendorGroupId and rewrites ShopID, code and name. An id with no row
            // affects nothing and gives false.
            string sql = " UPDATE vendorgroup SET ShopID=" + ShopId + ", VendorGroupCode='" + EscapeSql(VendorGroupCode) + "', " +
                         " VendorGroupName='" + EscapeSql(VendorGroupName) + "' WHERE VendorGroupID=" + VendorGroupId;

            return dbUtil.sqlExecute(sql, conn) > 0;
        }

        public Boolean AddVendor(CDBUtil dbUtil, MySqlConnection conn)
        {
            // The invariant culture and the quoted dashes keep the date as yyyy-MM-dd whatever the
            // thread culture is; a non-Gregorian current culture would otherwise change the year.
            string today = DateTime.Now.ToString("yyyy'-'MM'-'dd", System.Globalization.CultureInfo.InvariantCulture);
            // The column list and the values must stay in the same order. Numbers go in unquoted
            // and text is escaped and quoted. InsertDate and UpdateDate both get today's date.
            string sql = " INSERT INTO vendors (VendorID, VendorGroupID, ShopID, VendorName, VendorCode, VendorFirstName, VendorLastName, " +
                         " VendorAddress1, VendorAddress2, VendorCity, VendorProvince, VendorZipCode, VendorTelephone, VendorMobile, " +
                         " VendorFax, VendorEmail, VendorAdditional, DefaultTaxType, InsertDate, InputBy, UpdateDate, " +
                         " VendorTermOfPayment, VendorCreditDay) VALUES (" +
                         VendorId + ", " + VendorGroupId + ", " + ShopId + ", " +
                         "'" + EscapeSql(VendorName) + "', '" + EscapeSql(VendorCode) + "', " +
                         "'" + EscapeSql(VendorFirstName) + "', '" + EscapeSql(VendorLastName) + "', " +
                         "'" + EscapeSql(VendorAddress1) + "', '" + EscapeSql(VendorAddress2) + "', " +
                         "'" + EscapeSql(VendorCity) + "', " + VendorProvice + ", '" + EscapeSql(VendorZipCode) + "', " +
                         "'" + EscapeSql(VendorTel) + "', '" + EscapeSql(VendorMobile) + "', " +
                         "'" + EscapeSql(VendorFax) + "', '" + EscapeSql(VendorEmail) + "', '" + EscapeSql(VendorAdditional) + "', " +
                         DefaultTaxType + ", '" + today + "', " + InputBy + ", '" + today + "', " +
                         VendorTermOfPayMent + ", " + VendorCreditDay + ")";

            return dbUtil.sqlExecute(sql, conn) > 0;
        }

        /// <summary>
        /// The affected-row count is dropped, so a caller cannot tell a missing id from a deleted
        /// one.
        /// </summary>
        public void DeleteVendor(CDBUtil dbUtil, MySqlConnection conn, int vendorId)
        {
            dbUtil.sqlExecute(" DELETE FROM vendors WHERE VendorID=" + vendorId, conn);
        }

        public void DeleteVendorGroup(CDBUtil dbUtil, MySqlConnection conn, int vendorGroupId)
        {
            dbUtil.sqlExecute(" DELETE FROM vendorgroup WHERE VendorGroupID=" + vendorGroupId, conn);
        }

        // Every field of the vendor, with its group's name and its shop's name.
        public Vendors getEachVendor(MySqlConnection conn, int vendorId)
        {
            Vendors vendor = new Vendors();
            // The LEFT JOINs keep the vendor even when its group or shop row is missing.
            // VendorGroupName and ShopName then come back as DBNull, which Convert.ToString turns
            // into an empty string.
            string sql = " SELECT v.*, g.VendorGroupName, s.ShopName FROM vendors v " +
                         " LEFT JOIN vendorgroup g ON g.VendorGroupID=v.VendorGroupID " +
                         " LEFT JOIN shop_data s ON s.ShopID=v.ShopID WHERE v.VendorID=" + vendorId;

            using (MySqlDataReader reader = new MySqlCommand(sql, conn).ExecuteReader())
            {
                // Only the first row is read. With no match, the returned vendor has ids of 0 and
                // null strings.
                if (reader.Read())
                {
                    vendor.VendorId = Convert.ToInt32(reader["VendorID"]);
                    vendor.VendorGroupId = Convert.ToInt32(reader["VendorGroupID"]);
                    vendor.ShopId = Convert.ToInt32(reader["ShopID"]);
                    vendor.VendorName = Convert.ToString(reader["VendorName"]);
                    vendor.VendorCode = Convert.ToString(reader["VendorCode"]);
                    vendor.VendorFirstName = Convert.ToString(reader["VendorFirstName"]);
                    vendor.VendorLastName = Convert.ToString(reader["VendorLastName"]);
                    vendor.VendorAddress1 = Convert.ToString(reader["VendorAddress1"]);
                    vendor.VendorAddress2 = Convert.ToString(reader["VendorAddress2"]);
                    vendor.VendorCity = Convert.ToString(reader["VendorCity"]);
                    // Convert.ToInt32 throws on DBNull, so a NULL in any numeric column stops the
                    // read.
                    vendor.VendorProvice = Convert.ToInt32(reader["VendorProvince"]);
                    vendor.VendorZipCode = Convert.ToString(reader["VendorZipCode"]);
                    vendor.VendorTel = Convert.ToString(reader["VendorTelephone"]);
                    vendor.VendorMobile = Convert.ToString(reader["VendorMobile"]);
                    vendor.VendorFax = Convert.ToString(reader["VendorFax"]);
                    vendor.VendorEmail = Convert.ToString(reader["VendorEmail"]);
                    vendor.VendorAdditional = Convert.ToString(reader["VendorAdditional"]);
                    vendor.DefaultTaxType = Convert.ToInt32(reader["DefaultTaxType"]);
                    vendor.InputBy = Convert.ToInt32(reader["InputBy"]);
                    vendor.VendorTermOfPayMent = Convert.ToInt32(reader["VendorTermOfPayment"]);
                    vendor.VendorCreditDay = Convert.ToInt32(reader["VendorCreditDay"]);
                    vendor.VendorGroupName = Convert.ToString(reader["VendorGroupName"]);
                    vendor.VendorInvName = Convert.ToString(reader["ShopName"]);
                }
            }

            return vendor;
        }

        // The shop of a vendor group: its id and name.
        public Vendors getEachVendorGroup(MySqlConnection conn, int shopId)
        {
            Vendors vendor = new Vendors();
            vendor.ShopId = shopId;
            // Only ShopId and VendorInvName are set. For an unknown shop ExecuteScalar returns
            // null, which Convert.ToString turns into an empty name.
            vendor.VendorInvName = Convert.ToString(new MySqlCommand(" SELECT ShopName FROM shop_data WHERE ShopID=" + shopId, conn).ExecuteScalar());

            return vendor;
        }

        // The group with that id (and that name, when one is given); ShopId 0 when there is none.
        public Vendors getVendorGroupShopId(MySqlConnection conn, int vendorGroupId, string name)
        {
            Vendors vendor = new Vendors();
            // Only "" drops the name condition. A null name still adds it, and EscapeSql makes it
            // '', so then only a group with an empty name matches. For example, id 9002 with
            // "Fish" finds no row and returns ShopId 0.
            string sql = " SELECT * FROM vendorgroup WHERE VendorGroupID=" + vendorGroupId +
                         (name != "" ? " AND VendorGroupName='" + EscapeSql(name) + "'" : "");

            using (MySqlDataReader reader = new MySqlCommand(sql, conn).ExecuteReader())
            {
                if (reader.Read())
                {
                    vendor.VendorGroupId = Convert.ToInt32(reader["VendorGroupID"]);
                    vendor.ShopId = Convert.ToInt32(reader["ShopID"]);
                    vendor.VendorGroupCode = Convert.ToString(reader["VendorGroupCode"]);
                    vendor.VendorGroupName = Convert.ToString(reader["VendorGroupName"]);
                }
            }

            return vendor;
        }
    }
}
