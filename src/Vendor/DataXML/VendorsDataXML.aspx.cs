/*
 * Serves vendor and vendor-group maintenance requests over HTTP, with the "action" parameter
 * choosing what to do. Page_Load opens a MySQL connection and copies request parameters into page
 * fields. It then builds a POSInventoryPOROModule from the staff, shop and language ids and
 * dispatches on "action". The two listing actions stream an XML document of rows and cells; the
 * other actions write a small hand-built JSON object, a serialized Vendors object, or nothing at
 * all. The connection and the shared vendor object carry state between steps, and Page_Unload
 * closes the connection that Page_Load opened.
 */
using MySql.Data.MySqlClient;
using POSInventoryPOROModule;

using System;
using System.IO;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Collections.Generic;


public partial class Inventory_DataXML_VendorsDataXML : System.Web.UI.Page
{
    /// <summary>
    /// Database helper used to open the connection. It is passed to every Vendors call and to the
    /// inventory module, so all of them work through the same helper.
    /// </summary>
    POSMySQL.POSControl.CDBUtil dbUtil = new POSMySQL.POSControl.CDBUtil();
    /// <summary>
    /// Replaced in Page_Load by the connection from EstablishConnection. If that call throws, this
    /// field stays the unopened instance that Page_Unload later closes.
    /// </summary>
    MySqlConnection conn = new MySqlConnection();
    /// <summary>
    /// Built only after staffId, shopId and langId all parse as integers. The two XML generators
    /// depend on it for searching and listing, so they must run after this point in Page_Load.
    /// </summary>
    POSInventoryPOROModule.POSInventoryPOROModule posInv;

    /// <summary>
    /// A single Vendors instance is reused as the parameter carrier for every action. Its ShopId
    /// and VendorGroupId may already be set from shopId and vgrid before the switch runs, and the
    /// numeric fields assigned inside a case overwrite them.
    /// </summary>
    InventoryStockCount.Vendors vendor = new InventoryStockCount.Vendors();

    /// <summary>
    /// Selects the branch in Page_Load's switch. If it is null or an unknown value, the response
    /// body stays empty.
    /// </summary>
    string action;
    string vendorGroupId;
    string ordering;
    string shopId;

    /// <summary>
    /// Raw strings copied from the request parameters of the same names. Each stays null when its
    /// parameter is absent, and Convert.ToInt32 turns a null into 0, so a missing txtCreditExp
    /// stores a credit day value of 0 rather than failing.
    /// </summary>
    string txtVendorId;
    string txtVendorName;
    string txtContactName;
    string txtAddress1;
    string txtAddress2;
    string txtZipCode;
    string txtPhone;
    string txtMobile;
    string slPayType;
    string ddlAddEditVenderGroup;
    string txtVendorCode;
    string txtContactLastName;
    string txtAmphur;
    string ddlProvince;
    string txtFax;
    string txtEmail;
    string txtCreditExp;

    /// <summary>
    /// Vendor-group form values. They are read only by the addVendorGroup, editVendorGroup and
    /// delVendorGroup branches.
    /// </summary>
    string txtVendorGroupId;
    string txtVendorGroupCode;
    string txtVendorGroupName;

    /// <summary>
    /// Runs all of the endpoint's work. It connects, collects the parameters, builds posInv and
    /// then performs exactly one action. Any exception not caught inside a branch ends here in the
    /// outer catch, which logs it instead of sending it to the client.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        try
        {
            // Opened first because every branch, and the posInv constructor, need a live
            // connection.
            conn = dbUtil.EstablishConnection();

            try
            {
                // Falls back to the DBShopID app setting when no shopId is sent. A non-numeric
                // value is ignored by the empty catch here, but int.Parse when posInv is built
                // throws on it again, so no action runs in that case.
                shopId = (Request.Params["shopId"] != null) ? Request.Params["shopId"] : ConfigurationSettings.AppSettings["DBShopID"];
                vendor.ShopId = int.Parse(shopId);
            }
            catch (Exception)
            {
            }





            if (Request.Params["action"] != null)
            {
                action = Request.Params["action"];
            }

            // vgrid sets both the string used by the load and getVendorGroupShopId actions and
            // vendor.VendorGroupId. A non-numeric vgrid throws FormatException straight to the
            // outer catch.
            if (Request.Params["vgrid"] != null)
            {
                vendorGroupId = Request.Params["vgrid"];

                vendor.VendorGroupId = Convert.ToInt32(vendorGroupId);
            }

            if (Request.Params["vendercode"] != null)
            {
                ordering = Request.Params["vendercode"];
            }

            // Each form field is copied only when present. Request.Params merges the query string,
            // form fields, cookies and server variables, so GET and POST callers are handled
            // alike.
            if (Request.Params["txtVendorId"] != null)
            {
                txtVendorId = Request.Params["txtVendorId"];
            }

            if (Request.Params["txtVendorName"] != null)
            {
                txtVendorName = Request.Params["txtVendorName"];
            }

            if (Request.Params["txtContactName"] != null)
            {
                txtContactName = Request.Params["txtContactName"];
            }

            if (Request.Params["txtAddress1"] != null)
            {
                txtAddress1 = Request.Params["txtAddress1"];
            }

            if (Request.Params["txtAddress2"] != null)
            {
                txtAddress2 = Request.Params["txtAddress2"];
            }

            if (Request.Params["txtZipCode"] != null)
            {
                txtZipCode = Request.Params["txtZipCode"];
            }

            if (Request.Params["txtPhone"] != null)
            {
                txtPhone = Request.Params["txtPhone"];
            }

            if (Request.Params["txtMobile"] != null)
            {
                txtMobile = Request.Params["txtMobile"];
            }

            if (Request.Params["slPayType"] != null)
            {
                slPayType = Request.Params["slPayType"];
            }

            if (Request.Params["ddlAddEditVenderGroup"] != null)
            {
                ddlAddEditVenderGroup = Request.Params["ddlAddEditVenderGroup"];
            }

            if (Request.Params["txtVendorCode"] != null)
            {
                txtVendorCode = Request.Params["txtVendorCode"];
            }

            if (Request.Params["txtContactLastName"] != null)
            {
                txtContactLastName = Request.Params["txtContactLastName"];
            }

            if (Request.Params["txtAmphur"] != null)
            {
                txtAmphur = Request.Params["txtAmphur"];
            }

            if (Request.Params["ddlProvince"] != null)
            {
                ddlProvince = Request.Params["ddlProvince"];
            }

            if (Request.Params["txtFax"] != null)
            {
                txtFax = Request.Params["txtFax"];
            }

            if (Request.Params["txtEmail"] != null)
            {
                txtEmail = Request.Params["txtEmail"];
            }

            if (Request.Params["txtCreditExp"] != null)
            {
                txtCreditExp = Request.Params["txtCreditExp"];
            }

            if (Request.Params["txtVendorGroupId"] != null)
            {
                txtVendorGroupId = Request.Params["txtVendorGroupId"];
            }

            if (Request.Params["txtVendorGroupCode"] != null)
            {
                txtVendorGroupCode = Request.Params["txtVendorGroupCode"];
            }

            if (Request.Params["txtVendorGroupName"] != null)
            {
                txtVendorGroupName = Request.Params["txtVendorGroupName"];
            }

            // Both values are required: int.Parse(null) throws in the posInv constructor call
            // below, and the outer catch then logs the error before any action runs.
            string staffId = Request.Params.Get("staffId");
            string lang = Request.Params.Get("langId");

            posInv = new POSInventoryPOROModule.POSInventoryPOROModule(dbUtil,
                conn, int.Parse(staffId), int.Parse(shopId), int.Parse(lang));

            if (action != null)
            {
                switch (action)
                {
                    // Listing needs vgrid. Without it this case writes nothing and the response
                    // body is empty.
                    case "load":
                        if (vendorGroupId != null)
                        {
                            GenerateVendersXML(Convert.ToInt32(vendorGroupId));
                        }
                        break;

                    case "loadVendorGroup":
                        GenerateVenderGroupXML();

                        break;

                    // The maximum id is sent as a JSON string value, for example
                    // {"maxVendorId":"42"}, not as a number.
                    case "getMaxVendorId":
                        int maxVendorId = 0;
                        maxVendorId = vendor.GetMaxVendorId(dbUtil, conn);

                        Response.Write("{\"maxVendorId\":\"" + maxVendorId + "\"}");

                        break;

                    case "getMaxVendorGroupId":
                        int maxVendorGroupId = 0;
                        maxVendorGroupId = vendor.GetMaxVendorGroupId(dbUtil, conn);
                        // A result of 0 is reported as 1, so a caller always receives at least
                        // "1".
                        if (maxVendorGroupId == 0)
                        {
                            maxVendorGroupId = 1;
                        }
                        Response.Write("{\"maxVendorGroupId\":\"" + maxVendorGroupId + "\"}");

                        break;

                    case "addVendorGroup":

                        // A missing txtVendorGroupId becomes 0 through Convert.ToInt32, and that
                        // value is passed to AddVendorGroup as is.
                        vendor.VendorGroupId = Convert.ToInt32(txtVendorGroupId);
                        vendor.ShopId = Convert.ToInt32(shopId);
                        vendor.VendorGroupCode = txtVendorGroupCode;
                        vendor.VendorGroupName = txtVendorGroupName;

                        if (vendor.AddVendorGroup(dbUtil, conn) == true)
                        {

                            // The client tells success from failure by addStatus "1" or "0"; the
                            // message text is fixed per outcome.
                            Response.Write("{\"addStatus\":\"1\", \"mesg\":\"เพิ่มข้อมูลกลุ่มผู้จัดจำหน่ายวัตถุดิบสำเร็จ.\"}");
                        }
                        else
                        {
                            Response.Write("{\"addStatus\":\"0\", \"mesg\":\"ไม่สามารถเพิ่มข้อมูลกลุ่มผู้จัดจำหน่ายได้ กรุณาลองใหม่อีกครั้ง.\"}");
                        }

                        break;


                    case "editVendorGroup":

                        vendor.VendorGroupId = Convert.ToInt32(txtVendorGroupId);
                        vendor.ShopId = Convert.ToInt32(shopId);
                        vendor.VendorGroupCode = txtVendorGroupCode;
                        vendor.VendorGroupName = txtVendorGroupName;

                        // Same field mapping as addVendorGroup, but the reply uses the key
                        // editStatus instead of addStatus.
                        if (vendor.UpdateVendorGroup(dbUtil, conn) == true)
                        {
                            Response.Write("{\"editStatus\":\"1\", \"mesg\":\"แก้ไขข้อมูลกลุ่มผู้จัดจำหน่ายวัตถุดิบสำเร็จ.\"}");
                        }
                        else
                        {
                            Response.Write("{\"editStatus\":\"0\", \"mesg\":\"ไม่สามารถแก้ไขข้อมูลกลุ่มผู้จัดจำหน่ายได้ กรุณาลองใหม่อีกครั้ง.\"}");
                        }

                        break;

                    case "add":
                        // Numeric fields go through Convert.ToInt32, so a missing parameter yields
                        // 0 but non-numeric text throws FormatException. That exception is logged
                        // by the outer catch under the method label "AddVendor".
                        vendor.VendorId = Convert.ToInt32(txtVendorId);
                        vendor.ShopId = Convert.ToInt32(shopId);
                        // InputBy is read again from staffId rather than from the already parsed
                        // local variable; both come from the same parameter.
                        vendor.InputBy = Convert.ToInt32(Request.Params.Get("staffId"));
                        vendor.VendorName = txtVendorName;
                        vendor.VendorCode = txtVendorCode;
                        vendor.VendorFirstName = txtContactName;
                        vendor.VendorLastName = txtContactLastName;
                        vendor.VendorAddress1 = txtAddress1;
                        vendor.VendorAddress2 = txtAddress2;
                        vendor.VendorZipCode = txtZipCode;
                        vendor.VendorTel = txtPhone;
                        vendor.VendorMobile = txtMobile;
                        vendor.VendorTermOfPayMent = Convert.ToInt32(slPayType);
                        vendor.VendorCreditDay = Convert.ToInt32(txtCreditExp);
                        vendor.VendorGroupId = Convert.ToInt32(ddlAddEditVenderGroup);
                        vendor.VendorCity = txtAmphur;
                        vendor.VendorProvice = Convert.ToInt32(ddlProvince);
                        vendor.VendorFax = txtFax;
                        vendor.VendorEmail = txtEmail;
                        // defaultTaxType is optional and defaults to 0. A value that is present
                        // but not numeric makes int.Parse throw.
                        vendor.DefaultTaxType = Request.Params.Get("defaultTaxType") == null ? 0 : int.Parse(Request.Params.Get("defaultTaxType"));

                        if (vendor.AddVendor(dbUtil, conn) == true)
                        {

                            Response.Write("{\"addStatus\":\"1\", \"mesg\":\"เพิ่มข้อมูลผู้จัดจำหน่ายวัตถุดิบสำเร็จ.\"}");
                        }
                        else
                        {
                            Response.Write("{\"addStatus\":\"0\", \"mesg\":\"Error. ไม่สามารถเพิ่มข้อมูลผู้จัดจำหน่ายได้ \"}");
                        }

                        break;

                    case "edit":

                        // This inner try logs failures under "EditVendor" and ends the case. The
                        // outer catch never sees edit errors, and the client then receives an
                        // empty body.
                        try
                        {
                            vendor.VendorId = Convert.ToInt32(txtVendorId);
                            vendor.ShopId = Convert.ToInt32(shopId);
                            vendor.InputBy = Convert.ToInt32(Request.Params.Get("staffId"));
                            vendor.VendorName = txtVendorName;
                            vendor.VendorCode = txtVendorCode;
                            vendor.VendorFirstName = txtContactName;
                            vendor.VendorLastName = txtContactLastName;
                            vendor.VendorAddress1 = txtAddress1;
                            vendor.VendorAddress2 = txtAddress2;
                            vendor.VendorZipCode = txtZipCode;
                            vendor.VendorTel = txtPhone;
                            vendor.VendorMobile = txtMobile;
                            vendor.VendorTermOfPayMent = Convert.ToInt32(slPayType);
                            vendor.VendorCreditDay = Convert.ToInt32(txtCreditExp);
                            vendor.VendorGroupId = Convert.ToInt32(ddlAddEditVenderGroup);
                            vendor.VendorCity = txtAmphur;
                            vendor.VendorProvice = Convert.ToInt32(ddlProvince);
                            vendor.VendorFax = txtFax;
                            vendor.VendorEmail = txtEmail;
                            vendor.DefaultTaxType = Request.Params.Get("defaultTaxType") == null ? 0 : int.Parse(Request.Params.Get("defaultTaxType"));

                            // Uses this page's own UpdateVendor, which builds its SQL from the
                            // vendor fields assigned just above. Those assignments must therefore
                            // come first.
                            if (UpdateVendor(dbUtil, conn) == true)
                            {

                                // The edit reply reuses the key addStatus, so the client checks
                                // that key for both add and edit.
                                Response.Write("{\"addStatus\":\"1\", \"mesg\":\"แก้ไขข้อมูลผู้จัดจำหน่ายวัตถุดิบสำเร็จ.\"}");
                            }
                            else
                            {
                                Response.Write("{\"addStatus\":\"0\", \"mesg\":\"ไม่สามารถแก้ไขข้อมูลผู้จัดจำหน่ายได้ กรุณาลองใหม่อีกครั้ง.\"}");
                            }


                        }
                        catch (Exception ex)
                        {
                            LoggingErrorMessage.LoggingErrorMessage.WriteErrorLog(Server.MapPath("../../LogFiles") + System.IO.Path.DirectorySeparatorChar, "VendorDataXML", "EditVendor", ex.ToString());
                        }

                        break;

                    case "delVendor":

                        // The result of the delete is not checked and no body is written, so the
                        // caller gets an empty response either way.
                        vendor.DeleteVendor(dbUtil, conn, Convert.ToInt32(txtVendorId));

                        break;

                    case "delVendorGroup":

                        vendor.DeleteVendorGroup(dbUtil, conn, Convert.ToInt32(txtVendorGroupId));

                        break;

                    case "getVendorGroupShopId":

                        // An absent vendorGroupName becomes an empty string before the lookup.
                        string name = (Request.Params.Get("vendorGroupName") != null) ? Request.Params.Get("vendorGroupName") : "";

                        // Relies on vendorGroupId from vgrid; int.Parse(null) throws here if vgrid
                        // was not sent.
                        InventoryStockCount.Vendors response = vendor.getVendorGroupShopId(conn, int.Parse(vendorGroupId), name);

                        string responseStr = "";

                        // JavaScriptSerializer writes every public property of the returned
                        // Vendors object as JSON.
                        System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                        responseStr = serializer.Serialize(response);

                        // Clear discards anything already buffered, so only the JSON from this
                        // branch is sent.
                        Response.Clear();
                        Response.ContentType = "application/json";
                        Response.Write(responseStr);



                        break;

                }

            }

        }
        catch (Exception ex)
        {
            // Every exception that reaches this catch is logged under the label "AddVendor",
            // whatever the action was. The log folder is LogFiles two levels above this page.
            LoggingErrorMessage.LoggingErrorMessage.WriteErrorLog(Server.MapPath("../../LogFiles") + System.IO.Path.DirectorySeparatorChar, "VendorDataXML", "AddVendor", ex.ToString());
            /* Log Error Folder MapPath */

        }

    }

    /// <summary>
    /// Closes the connection that Page_Load set up. It runs at the end of the page lifecycle, after
    /// the response has been produced.
    /// </summary>
    protected void Page_Unload(object sender, EventArgs e)
    {
        conn.Close();
    }

    /// <summary>
    /// Returns "" for null; otherwise it takes ToString() and escapes it with
    /// MySqlHelper.EscapeString so the value can sit inside single quotes. For example, O'Neil
    /// becomes O\'Neil.
    /// </summary>
    private static string EscapeSql(object value)
    {
        return value == null ? "" : MySqlHelper.EscapeString(value.ToString());
    }

    /// <summary>
    /// Writes the current vendor field values to the row whose VendorID matches vendor.VendorId.
    /// Text columns go through EscapeSql, while integer fields are concatenated as numbers. Returns
    /// true only when dbUtil.sqlExecute returns a value above zero.
    /// </summary>
    private Boolean UpdateVendor(POSMySQL.POSControl.CDBUtil dbUtil , MySqlConnection conn)
    {
        // InsertDate and UpdateDate are both set to today's date. They are formatted with the
        // invariant culture so the yyyy-MM-dd text uses the Gregorian calendar whatever the thread
        // culture is. ShopID is part of the SET list, not the WHERE clause.
        string sql = " UPDATE vendors SET " +
                     " VendorGroupID=" + vendor.VendorGroupId + ", " +
                     " ShopID=" + vendor.ShopId + ", " +
                     " VendorName='" + EscapeSql(vendor.VendorName) + "', " +
                     " VendorCode='" + EscapeSql(vendor.VendorCode) + "', " +
                     " VendorFirstName='" + EscapeSql(vendor.VendorFirstName) + "', " +
                     " VendorLastName='" + EscapeSql(vendor.VendorLastName) + "', " +
                     " VendorAddress1='" + EscapeSql(vendor.VendorAddress1) + "', " +
                     " VendorAddress2='" + EscapeSql(vendor.VendorAddress2) + "', " +
                     " VendorCity='" + EscapeSql(vendor.VendorCity) + "', " +
                     " VendorProvince=" + vendor.VendorProvice + ", " +
                     " VendorZipCode='" + EscapeSql(vendor.VendorZipCode) + "', " +
                     " VendorTelephone='" + EscapeSql(vendor.VendorTel) + "', " +
                     " VendorMobile='" + EscapeSql(vendor.VendorMobile) + "', " +
                     " VendorFax='" + EscapeSql(vendor.VendorFax) + "', " +
                     " VendorEmail='" + EscapeSql(vendor.VendorEmail) + "', " +
                     " VendorAdditional='" + EscapeSql(vendor.VendorAdditional) + "', " +
                     " DefaultTaxType=" + vendor.DefaultTaxType + ", " +
                     " InsertDate='" + DateTime.Now.ToString("yyyy'-'MM'-'dd", System.Globalization.CultureInfo.InvariantCulture) + "', " +
                     " InputBy=" + vendor.InputBy + ", " +
                     " UpdateDate='" + DateTime.Now.ToString("yyyy'-'MM'-'dd", System.Globalization.CultureInfo.InvariantCulture) + "', " +
                     " VendorTermOfPayment=" + vendor.VendorTermOfPayMent + ", " +
                     " VendorCreditDay=" + vendor.VendorCreditDay + " WHERE VendorID=" + vendor.VendorId + "";

        if (dbUtil.sqlExecute(sql, conn) > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Picks the source list by precedence: a non-empty vendorCode search wins, then a vendorName
    /// search, and only otherwise the group listing. Only the group listing uses vendorGroupId and
    /// shopId.
    /// </summary>
    protected void GenerateVendersXML(int vendorGroupId)
    {
        string vendorCode = (Request.Params.Get("vendorCode") != null) ? Request.Params.Get("vendorCode") : "";
        string vendorName = (Request.Params.Get("vendorName") != null) ? Request.Params.Get("vendorName") : "";
        string message = "";

        List<ListVendorDetail_Data> list = new List<ListVendorDetail_Data>();

        if (vendorCode != "")
        {
            posInv.Vendor_SearchVendorByCode(vendorCode, ref list, ref message);
        }
        else if (vendorName != "")
        {
            posInv.Vendor_SearchVendorByName(vendorName, ref list, ref message);
        }
        else
        {
            // int.Parse(shopId) is safe here only because the same parse already succeeded when
            // posInv was built.
            posInv.Vendor_ListVendor(vendorGroupId,int.Parse(shopId), ref list, ref message);

        }

        // Clears the buffer and writes UTF-8 XML straight to the output stream, so nothing from
        // earlier in the request appears before the XML declaration.
        Response.Clear();
        Response.ContentType = "text/xml";

        System.Xml.XmlTextWriter textWritter = new System.Xml.XmlTextWriter(Response.OutputStream, System.Text.Encoding.UTF8);
        textWritter.WriteStartDocument();
        textWritter.WriteStartElement("rows");
        // page is always "1", and total and records are left empty rather than computed.
        textWritter.WriteElementString("page", "1");
        textWritter.WriteElementString("total", "");
        textWritter.WriteElementString("records", "");

        if (list.Count > 0)
        {

            for (int i = 0; i < list.Count; i++)
            {

                // Caps the output at 1000 rows: only indices 0 to 999 are written, so 1500 matches
                // produce 1000 rows.
                if (i == 1000) { break; }

                InventoryStockCount.Vendors detail = new InventoryStockCount.Vendors();
                // Makes one extra lookup per row to fetch the full vendor details. The local
                // vendor hides the page field of the same name within this loop.
                InventoryStockCount.Vendors vendor = detail.getEachVendor(conn, list[i].VendorID);

                textWritter.WriteStartElement("row");
                // The row id and first cell are 1-based positions in this response, not vendor
                // ids; for example, the third vendor gets id "3".
                textWritter.WriteAttributeString("id", (i + 1).ToString());

                textWritter.WriteElementString("cell", (i + 1).ToString());

                // The vendor code is wrapped in CDATA, so characters such as & or < reach the
                // client unescaped.
                textWritter.WriteStartElement("cell");
                textWritter.WriteCData(list[i].VendorCode);
                textWritter.WriteEndElement();
                
                
                // Cells are positional, so the client reads each column by index. Inserting or
                // reordering a cell shifts every later column; for example, VendorID is always the
                // tenth cell.
                textWritter.WriteElementString("cell", list[i].VendorName);
                textWritter.WriteElementString("cell", vendor.VendorGroupName);
                textWritter.WriteElementString("cell", vendor.VendorFirstName);
                textWritter.WriteElementString("cell", vendor.VendorTel);
                textWritter.WriteElementString("cell", vendor.DefaultTaxType.ToString());
                textWritter.WriteElementString("cell", vendor.VendorInvName);
                // An empty cell is kept as a placeholder so that later column positions stay
                // fixed.
                textWritter.WriteElementString("cell", "");
                textWritter.WriteElementString("cell", list[i].VendorID.ToString());
                textWritter.WriteElementString("cell", list[i].VendorGroupID.ToString());
                textWritter.WriteElementString("cell", vendor.VendorAddress1);
                textWritter.WriteElementString("cell", vendor.VendorAddress2);
                textWritter.WriteElementString("cell", vendor.VendorCity);
                textWritter.WriteElementString("cell", vendor.VendorProvice.ToString());
                textWritter.WriteElementString("cell", vendor.VendorZipCode);
                textWritter.WriteElementString("cell", vendor.VendorMobile);
                textWritter.WriteElementString("cell", vendor.VendorFax);
                textWritter.WriteElementString("cell", vendor.VendorEmail);
                textWritter.WriteElementString("cell", vendor.VendorCreditDay.ToString());
                textWritter.WriteElementString("cell", vendor.VendorTermOfPayMent.ToString());
                textWritter.WriteElementString("cell", vendor.VendorLastName);
                textWritter.WriteElementString("cell", vendor.ShopId.ToString()); //shopId

                textWritter.WriteEndElement();

            }

        }


        // Closes rows and flushes the writer. Response.End then stops the page from appending
        // anything after the XML.
        textWritter.WriteEndElement();
        textWritter.WriteEndDocument();
        textWritter.Flush();
        Response.End();
    }

    /// <summary>
    /// Lists vendor groups as XML rows in the same shape as GenerateVendersXML. Unlike that method,
    /// it has no search filters and no 1000-row cap.
    /// </summary>
    protected void GenerateVenderGroupXML()
    {
        // Sets vendor.ShopId from shopId, although the listing call below takes no shop argument.
        vendor.ShopId = Convert.ToInt32(shopId);

        string message = "";
        List<ListVendorGroup_Data> list = new List<ListVendorGroup_Data>();

        posInv.Vendor_ListVendorGroup(ref list, ref message);

        Response.Clear();
        Response.ContentType = "text/xml";

        System.Xml.XmlTextWriter textWritter = new System.Xml.XmlTextWriter(Response.OutputStream, System.Text.Encoding.UTF8);
        textWritter.WriteStartDocument();
        textWritter.WriteStartElement("rows");
        textWritter.WriteElementString("page", "1");
        textWritter.WriteElementString("total", "");
        textWritter.WriteElementString("records", "");

        if (list.Count > 0)
        {

            for (int i = 0; i < list.Count; i++)
            {
                InventoryStockCount.Vendors detail = new InventoryStockCount.Vendors();
                // The detail lookup is keyed by the group's VendorShopID, not by its group id.
                // Only VendorInvName is read from the result.
                InventoryStockCount.Vendors vendor = detail.getEachVendorGroup(conn, list[i].VendorShopID);

                textWritter.WriteStartElement("row");
                textWritter.WriteAttributeString("id", (i + 1).ToString());

                // Column order for group rows: position, group id, CDATA-wrapped code, name,
                // VendorInvName, an empty placeholder, then the shop id.
                textWritter.WriteElementString("cell", (i + 1).ToString());
                textWritter.WriteElementString("cell", list[i].VendorGroupID.ToString());


                textWritter.WriteStartElement("cell");
                textWritter.WriteCData(list[i].VendorGroupCode);
                textWritter.WriteEndElement();


                textWritter.WriteElementString("cell", list[i].VendorGroupName);
                textWritter.WriteElementString("cell", vendor.VendorInvName);
                textWritter.WriteElementString("cell", "");
                textWritter.WriteElementString("cell", list[i].VendorShopID.ToString()); //shopId

                textWritter.WriteEndElement();

            }
        }


        // Same closing sequence as GenerateVendersXML: close rows, flush, then end the response.
        textWritter.WriteEndElement();
        textWritter.WriteEndDocument();
        textWritter.Flush();
        Response.End();
    }
}
