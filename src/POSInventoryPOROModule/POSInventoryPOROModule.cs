/*
 * Lists vendors and vendor groups as plain data rows for the inventory pages. The vendor methods
 * each build a WHERE clause for ListVendor, and ListVendor and Vendor_ListVendorGroup each pass a
 * SELECT and a row mapper to the generic Read, which appends rows to the caller's list. The
 * constructor keeps the connection and a shop id: the search methods filter on that stored shop,
 * while Vendor_ListVendor takes its own. A MySqlException never reaches the caller; its text goes
 * into message, and rows read before it stay in the list.
 */
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

using System;
using System.Collections.Generic;

namespace POSInventoryPOROModule
{
    public class ListVendorDetail_Data
    {
        public int VendorID { get; set; }
        public int VendorGroupID { get; set; }
        public string VendorCode { get; set; }
        public string VendorName { get; set; }
    }

    public class ListVendorGroup_Data
    {
        public int VendorGroupID { get; set; }
        public int VendorShopID { get; set; }
        public string VendorGroupCode { get; set; }
        public string VendorGroupName { get; set; }
    }

    public class POSInventoryPOROModule
    {
        /// <summary>
        /// The caller's connection must already be open; nothing here opens or closes it.
        /// </summary>
        MySqlConnection conn;
        int shopId;

        public POSInventoryPOROModule(CDBUtil dbUtil, MySqlConnection conn, int staffId, int shopId, int langId)
        {
            this.conn = conn;
            this.shopId = shopId;
        }

        public void Vendor_ListVendor(int vendorGroupId, int shopId, ref List<ListVendorDetail_Data> list, ref string message)
        {
            ListVendor(" WHERE VendorGroupID=" + vendorGroupId + " AND ShopID=" + shopId, ref list, ref message);
        }

        public void Vendor_SearchVendorByCode(string code, ref List<ListVendorDetail_Data> list, ref string message)
        {
            // Matches the code anywhere in VendorCode, within the stored shop only and across
            // every group; "TV-0" finds both TV-01 and TV-02.
            ListVendor(" WHERE ShopID=" + shopId + " AND VendorCode LIKE '%" + MySqlHelper.EscapeString(code) + "%'", ref list, ref message);
        }

        public void Vendor_SearchVendorByName(string name, ref List<ListVendorDetail_Data> list, ref string message)
        {
            ListVendor(" WHERE ShopID=" + shopId + " AND VendorName LIKE '%" + MySqlHelper.EscapeString(name) + "%'", ref list, ref message);
        }

        private void ListVendor(string where, ref List<ListVendorDetail_Data> list, ref string message)
        {
            // The typed getters do not accept a NULL column value. The exception they raise
            // escapes Read unless it is a MySqlException.
            Read(" SELECT VendorID, VendorGroupID, VendorCode, VendorName FROM vendors " + where + " ORDER BY VendorID", list, ref message,
                reader => new ListVendorDetail_Data { VendorID = reader.GetInt32("VendorID"), VendorGroupID = reader.GetInt32("VendorGroupID"),
                                                      VendorCode = reader.GetString("VendorCode"), VendorName = reader.GetString("VendorName") });
        }

        public void Vendor_ListVendorGroup(ref List<ListVendorGroup_Data> list, ref string message)
        {
            // There is no shop filter: every group of every shop is listed, in id order, and the
            // stored shopId plays no part.
            Read(" SELECT VendorGroupID, ShopID, VendorGroupCode, VendorGroupName FROM vendorgroup ORDER BY VendorGroupID", list, ref message,
                reader => new ListVendorGroup_Data { VendorGroupID = reader.GetInt32("VendorGroupID"), VendorShopID = reader.GetInt32("ShopID"),
                                                     VendorGroupCode = reader.GetString("VendorGroupCode"), VendorGroupName = reader.GetString("VendorGroupName") });
        }

        // Adds a row to the list for each record; a database error leaves its text in message.
        private void Read<T>(string sql, List<T> list, ref string message, Func<MySqlDataReader, T> row)
        {
            try
            {
                // The list is never cleared, so reusing one list appends rows after the old ones.
                // message is written only on error, so the caller must reset it first.
                using (MySqlDataReader reader = new MySqlCommand(sql, conn).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        list.Add(row(reader));
                    }
                }
            }
            catch (MySqlException ex)
            {
                message = ex.Message;
            }
        }
    }
}
