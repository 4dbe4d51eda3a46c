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
            ListVendor(" WHERE ShopID=" + shopId + " AND VendorCode LIKE '%" + MySqlHelper.EscapeString(code) + "%'", ref list, ref message);
        }

        public void Vendor_SearchVendorByName(string name, ref List<ListVendorDetail_Data> list, ref string message)
        {
            ListVendor(" WHERE ShopID=" + shopId + " AND VendorName LIKE '%" + MySqlHelper.EscapeString(name) + "%'", ref list, ref message);
        }

        private void ListVendor(string where, ref List<ListVendorDetail_Data> list, ref string message)
        {
            try
            {
                using (MySqlDataReader reader = new MySqlCommand(" SELECT VendorID, VendorGroupID, VendorCode, VendorName FROM vendors " + where + " ORDER BY VendorID", conn).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ListVendorDetail_Data data = new ListVendorDetail_Data();
                        data.VendorID = reader.GetInt32("VendorID");
                        data.VendorGroupID = reader.GetInt32("VendorGroupID");
                        data.VendorCode = reader.GetString("VendorCode");
                        data.VendorName = reader.GetString("VendorName");
                        list.Add(data);
                    }
                }
            }
            catch (MySqlException ex)
            {
                message = ex.Message;
            }
        }

        public void Vendor_ListVendorGroup(ref List<ListVendorGroup_Data> list, ref string message)
        {
            try
            {
                using (MySqlDataReader reader = new MySqlCommand(" SELECT VendorGroupID, ShopID, VendorGroupCode, VendorGroupName FROM vendorgroup ORDER BY VendorGroupID", conn).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ListVendorGroup_Data data = new ListVendorGroup_Data();
                        data.VendorGroupID = reader.GetInt32("VendorGroupID");
                        data.VendorShopID = reader.GetInt32("ShopID");
                        data.VendorGroupCode = reader.GetString("VendorGroupCode");
                        data.VendorGroupName = reader.GetString("VendorGroupName");
                        list.Add(data);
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
