-- The tables of the vendors page; loading this twice does no harm.
CREATE TABLE IF NOT EXISTS shop_data (
    ShopID INT NOT NULL PRIMARY KEY,
    ShopName VARCHAR(200) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

INSERT IGNORE INTO shop_data (ShopID, ShopName) VALUES (1, 'Main Shop');

CREATE TABLE IF NOT EXISTS vendorgroup (
    VendorGroupID INT NOT NULL PRIMARY KEY,
    ShopID INT NOT NULL DEFAULT 0,
    VendorGroupCode VARCHAR(50) NOT NULL DEFAULT '',
    VendorGroupName VARCHAR(200) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS vendors (
    VendorID INT NOT NULL PRIMARY KEY,
    VendorGroupID INT NOT NULL DEFAULT 0,
    ShopID INT NOT NULL DEFAULT 0,
    VendorName VARCHAR(200) NOT NULL DEFAULT '',
    VendorCode VARCHAR(50) NOT NULL DEFAULT '',
    VendorFirstName VARCHAR(100) NOT NULL DEFAULT '',
    VendorLastName VARCHAR(100) NOT NULL DEFAULT '',
    VendorAddress1 VARCHAR(250) NOT NULL DEFAULT '',
    VendorAddress2 VARCHAR(250) NOT NULL DEFAULT '',
    VendorCity VARCHAR(100) NOT NULL DEFAULT '',
    VendorProvince INT NOT NULL DEFAULT 0,
    VendorZipCode VARCHAR(20) NOT NULL DEFAULT '',
    VendorTelephone VARCHAR(50) NOT NULL DEFAULT '',
    VendorMobile VARCHAR(50) NOT NULL DEFAULT '',
    VendorFax VARCHAR(50) NOT NULL DEFAULT '',
    VendorEmail VARCHAR(100) NOT NULL DEFAULT '',
    VendorAdditional VARCHAR(250) NOT NULL DEFAULT '',
    DefaultTaxType INT NOT NULL DEFAULT 0,
    InsertDate DATE NULL,
    InputBy INT NOT NULL DEFAULT 0,
    UpdateDate DATE NULL,
    VendorTermOfPayment INT NOT NULL DEFAULT 0,
    VendorCreditDay INT NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
