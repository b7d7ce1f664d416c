-- Creates the TalneNo database: the tables, columns, stored procedures and setting rows that
-- the program's SQL reads and writes.
--
-- Run it once, on a server that has no TalneNo tables yet:
--   sqlcmd -S localhost -U sa -P <password> -i db/TalneNo.sql
--
-- The tables that the Utility screen's buttons create (AccountInvoice, Holidays, CCTransactions,
-- CCToken, CashDrReset, WashFoldTr, TagAssign, TimecardHistory, SalesCategory, SalesItem,
-- SalesInvoice, SalesInvoiceItem) are created here in the form those buttons give them, so the
-- login's start-up checks and the screens that read them work from the start; the buttons then
-- find them and create nothing.
--
-- Left to the program itself (the login screen creates them when they are missing):
--   tables     DeliveryAppointment, DiscountReserved, ByPound, CouponCount
--   procedures zSettingInvoiceNo, zSettingShirtNo, GetAccountBalance
--   indexes    IX_CustomerID, IX_DueDate, IX_DropDate, IX_InvoiceNo, IX_CreateDate, IX_InvoiceID
-- Columns that the login and Utility screens add to these tables when they are missing are
-- created here with the same type and default as there.

IF DB_ID('TalneNo') IS NULL
    CREATE DATABASE TalneNo;
GO

USE TalneNo;
GO

-- ---------------------------------------------------------------------------------------------
-- Settings. One row per setting; the program finds a row by OrderNo or by Description.
-- ---------------------------------------------------------------------------------------------
CREATE TABLE zSetting (
    ID          int           NOT NULL PRIMARY KEY,
    OrderNo     int           NULL,
    GroupCode   varchar(20)   NULL,
    Description varchar(50)   NULL,
    Value       varchar(100)  NULL,
    Comment     nvarchar(100) NULL
);

-- ---------------------------------------------------------------------------------------------
-- Employees. Password is what the login keypad compares; EmpLevel 0 is the owner.
-- ---------------------------------------------------------------------------------------------
CREATE TABLE Employee (
    ID           int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name         varchar(50)  NULL,
    Password     varchar(10)  NULL,
    Authority    varchar(50)  NULL,
    EmpLevel     smallint     NULL,
    FirstName    varchar(30)  NULL,
    LastName     varchar(30)  NULL,
    Address      varchar(30)  NULL,
    City         varchar(30)  NULL,
    State        varchar(2)   NULL,
    Zipcode      varchar(5)   NULL,
    PhoneNo      varchar(15)  NULL,
    Birthday     date         NULL,
    Wage         money        NULL,
    CreateDate   datetime     NULL,
    InactiveDate datetime     NULL,
    Active       bit          NULL,
    StrCom1      varchar(20)  NOT NULL DEFAULT '',
    StrCom2      varchar(20)  NOT NULL DEFAULT '',
    StrCom3      varchar(20)  NOT NULL DEFAULT '',
    IntCom1      int          NOT NULL DEFAULT 0,
    IntCom2      int          NOT NULL DEFAULT 0,
    HourlyWage   money        NOT NULL DEFAULT 0,
    Memo         ntext        NOT NULL DEFAULT ''
);

-- ---------------------------------------------------------------------------------------------
-- Customers and the lists a customer refers to.
-- ---------------------------------------------------------------------------------------------
CREATE TABLE Customer (
    ID                   int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CustomerID           int          NULL,
    PriceGroupID         int          NULL,
    PhoneArea            varchar(3)   NULL,
    PhoneMid             varchar(3)   NULL,
    PhoneLast            varchar(4)   NULL,
    LastName             varchar(30)  NULL,
    FirstName            varchar(30)  NULL,
    Address              varchar(50)  NULL,
    Address2             varchar(30)  NULL,
    City                 varchar(30)  NULL,
    State                varchar(2)   NULL,
    Zipcode              varchar(5)   NULL,
    MemberID             varchar(20)  NULL,
    BirthMonth           varchar(2)   NULL,
    BirthDay             varchar(2)   NULL,
    BirthYear            varchar(4)   NULL,
    EMail                varchar(50)  NULL,
    PopupNote            ntext        NULL,
    InvoiceNote          ntext        NULL,
    StarchInfo           varchar(2)   NULL,
    PrintCustomerInvoice bit          NULL,
    Account              smallint     NULL,
    BillingGroupID       smallint     NULL,
    BillingPeriod        smallint     NULL,
    BillingFrom          smallint     NULL,
    BillingTo            smallint     NULL,
    BillingAddress       varchar(50)  NULL,
    BillingAddress2      varchar(20)  NULL,
    BillingCity          varchar(50)  NULL,
    BillingState         varchar(2)   NULL,
    BillingZipcode       varchar(5)   NULL,
    Delivery             bit          NULL,
    DeliveryRouteGroup   smallint     NULL,
    DeliveryPayment      smallint     NULL,
    DeliveryComment      ntext        NULL,
    DeliveryStopNo       smallint     NULL,
    Balance              money        NULL,
    Credit               money        NULL,
    AccountBalance       money        NULL,
    YTD                  money        NULL,
    DiscountDC           smallint     NULL,
    DiscountLD           smallint     NULL,
    DiscountAL           smallint     NULL,
    DiscountPO           smallint     NULL,
    DiscountOT           smallint     NULL,
    DiscountShirt        smallint     NULL,
    DiscountShirtAmt     money        NULL,
    DiscountFrom         date         NULL,
    DiscountTo           date         NULL,
    CellPhoneAreaCode    varchar(3)   NULL,
    CellPhoneMid         varchar(3)   NULL,
    CellPhoneLast        varchar(4)   NULL,
    CellPhoneCarrierID   smallint     NULL,
    TextService          bit          NULL,
    Ranking              int          NULL,
    LastVisit            datetime     NULL,
    CreatedDate          datetime     NULL,
    CreatedEmpID         int          NULL,
    Active               bit          NULL,
    VIP                  int          NOT NULL DEFAULT 0,
    IntCom1              int          NOT NULL DEFAULT 0,
    IntCom2              int          NOT NULL DEFAULT 0,
    IntCom3              int          NOT NULL DEFAULT 0,
    StrCom1              varchar(20)  NOT NULL DEFAULT '',
    StrCom2              varchar(20)  NOT NULL DEFAULT '',
    StrCom3              varchar(100) NOT NULL DEFAULT '',
    Wholesale            bit          NOT NULL DEFAULT 'False',
    Description1         varchar(50)  NOT NULL DEFAULT '',
    Description2         varchar(50)  NOT NULL DEFAULT '',
    CustCard             varchar(15)  NOT NULL DEFAULT '',
    Miles                varchar(10)  NOT NULL DEFAULT '0'
);

-- Names offered when a new customer is typed in (Kinds groups them).
CREATE TABLE Names (
    ID    int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Kinds smallint     NULL,
    Name  varchar(50)  NULL
);

-- Group (charge) accounts: Customer.BillingGroupID.
CREATE TABLE AccountGroup (
    ID            int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    GroupName     varchar(20)  NULL,
    PhoneNo       varchar(15)  NULL,
    ContactPerson varchar(30)  NULL,
    Address       varchar(30)  NULL,
    City          varchar(30)  NULL,
    State         varchar(2)   NULL,
    Zipcode       varchar(8)   NULL,
    Email         varchar(40)  NOT NULL DEFAULT '',
    Active        bit          NULL
);

-- Billing periods: Customer.BillingPeriod.
CREATE TABLE BillingPeriod (
    ID                int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    BillingPeriodName varchar(30)  NULL,
    BillingFromDay    smallint     NULL,
    BillingToDay      smallint     NULL,
    Active            bit          NULL
);

-- Mobile carriers: Customer.CellPhoneCarrierID. TextString is the carrier's mail-to-text part.
CREATE TABLE CellCarrier (
    ID          int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CarrierName varchar(30)  NULL,
    TextString  varchar(50)  NULL,
    Active      bit          NULL
);

-- Delivery routes: Customer.DeliveryRouteGroup. Description is shown in the customer-by-route
-- report.
CREATE TABLE DeliveryRoute (
    ID          int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    RouteName   varchar(30)  NULL,
    Description varchar(50)  NULL,
    Active      bit          NULL
);

-- Store credit given to a customer and how much of it is used.
CREATE TABLE Credit (
    ID          int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CustomerID  int          NULL,
    Amount      money        NULL,
    Used        money        NULL,
    Balance     money        NULL,
    Reason      varchar(50)  NULL,
    CreatedDate datetime     NULL,
    EmpID       int          NULL,
    Type        int          NULL,
    Active      bit          NULL DEFAULT 1,
    StrCom1     varchar(40)  NOT NULL DEFAULT '',
    StrCom2     varchar(20)  NOT NULL DEFAULT ''
);

-- Customers looked up at drop-off (DropOrPickup 1) or pick-up.
CREATE TABLE SearchHistory (
    ID           int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CustomerID   int          NULL,
    VisitDate    datetime     NULL,
    DropOrPickup smallint     NULL
);

-- ---------------------------------------------------------------------------------------------
-- Price list: categories (ItemGroup), items, item options and upcharges.
-- ---------------------------------------------------------------------------------------------
CREATE TABLE ItemGroup (
    ID           int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CategoryID   int          NULL,
    Description  varchar(50)  NULL,
    TaxRate      real         NULL,
    DisplayOrder int          NULL,
    Active       bit          NULL,
    EnvRate      real         NOT NULL DEFAULT 0
);

CREATE TABLE Item (
    ID             int           IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ItemID         int           NULL,
    CategoryID     int           NULL,
    Description    nvarchar(50)  NULL,
    Price          money         NULL,
    ImagePath      nvarchar(50)  NULL,
    DisplayOrder   smallint      NULL,
    Tag            bit           NULL,
    PrepayPrice    money         NULL,
    TaxRate        real          NULL,
    PriceGroup1    money         NULL,
    PriceGroup2    money         NULL,
    PriceGroup3    money         NULL,
    PriceGroup4    money         NULL,
    PriceGroup5    money         NULL,
    PriceGroup6    money         NULL,
    PriceGroup7    money         NULL,
    PriceGroup8    money         NULL,
    PriceGroup9    money         NULL,
    PriceGroup10   money         NULL,
    PriceGroupPO   money         NULL,
    PriceGroupKids money         NULL,
    CreateDate     datetime      NULL,
    CreateEmpID    int           NULL,
    Active         bit           NULL,
    Pieces         smallint      NULL
);

-- Options of one item (DropItemID = Item.ItemID).
CREATE TABLE ItemOption (
    ID                int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ItemOptionID      int          NULL,
    ItemUpchargeGroup varchar(20)  NULL,
    DropItemID        int          NULL,
    Description       varchar(50)  NULL,
    Price             money        NULL,
    ExtraPieces       smallint     NULL,
    ImagePath         varchar(50)  NULL,
    DisplayOrder      int          NULL,
    CreateDate        datetime     NULL,
    CreateEmpID       int          NULL,
    Active            bit          NULL
);

-- Upcharges (fabric, colour, brand ...) offered for an item (DropItemID = Item.ItemID).
CREATE TABLE ItemUpchargeTemplate (
    ID                int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ItemUpchargeID    int          NULL,
    ItemUpchargeGroup varchar(20)  NULL,
    DropItemID        int          NULL,
    Description       varchar(50)  NULL,
    Price             money        NULL,
    ImagePath         varchar(50)  NULL,
    ExtraPieces       smallint     NULL,
    DisplayOrder      int          NULL,
    CreateDate        datetime     NULL,
    CreateEmpID       int          NULL,
    Active            bit          NULL
);

-- Discount rates (percent) for prepaid and pick-up payment, the days they apply, and the least
-- amount they need.
CREATE TABLE Discount (
    ID             int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    DCPrepay       smallint     NULL,
    LDPrepay       smallint     NULL,
    ALPrepay       smallint     NULL,
    POPrepay       smallint     NULL,
    OTPrepay       smallint     NULL,
    ShirtPrepay    smallint     NULL,
    DCPickup       smallint     NULL,
    LDPickup       smallint     NULL,
    ALPickup       smallint     NULL,
    POPickup       smallint     NULL,
    OTPickup       smallint     NULL,
    ShirtPickup    smallint     NULL,
    ShirtPickupAmt money        NULL,
    Prepay         bit          NULL,
    Everyday       bit          NULL,
    Sunday         bit          NULL,
    Monday         bit          NULL,
    Tuesday        bit          NULL,
    Wednesday      bit          NULL,
    Thursday       bit          NULL,
    Friday         bit          NULL,
    Saturday       bit          NULL,
    MinAmount      money        NOT NULL DEFAULT 0,
    iStrCom1       varchar(10)  NOT NULL DEFAULT '',
    iStrCom2       varchar(20)  NOT NULL DEFAULT ''
);

-- Ready-made memo lines offered at drop-off.
CREATE TABLE Memo (
    ID           int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Description  varchar(50)  NULL,
    DisplayOrder int          NOT NULL DEFAULT 0
);

-- ---------------------------------------------------------------------------------------------
-- Invoices: Invoice, its lines (InvoiceItem) and the options of each line (InvoiceItemDetails).
-- The program makes Invoice.ID and InvoiceItem.ID itself (Guid); PID is the invoice's number
-- in this table.
-- ---------------------------------------------------------------------------------------------
CREATE TABLE Invoice (
    ID                uniqueidentifier NOT NULL PRIMARY KEY,
    PID               int          IDENTITY(1,1) NOT NULL,
    InvoiceNo         int          NULL,
    EditVersion       smallint     NULL,
    FinalVersion      bit          NULL,
    CustomerID        int          NULL,
    Subtotal          money        NULL,
    Upcharge          money        NULL,
    Discount          money        NULL,
    Credit            money        NULL,
    Tax               money        NULL,
    EnvCharge         money        NULL,
    Amount            money        NULL,
    DepositType       smallint     NULL,
    DepositCash       money        NULL,
    DepositCheck      money        NULL,
    DepositCredit     money        NULL,
    Balance           money        NULL,
    PickupDiscount    money        NULL,
    PaymentType       smallint     NULL,
    PaymentCash       money        NULL,
    PaymentCheck      money        NULL,
    PaymentCredit     money        NULL,
    Sign              bit          NULL,
    Pieces            smallint     NULL,
    RemainPieces      smallint     NULL,
    DropDate          datetime     NULL,
    DropEmpID         int          NULL,
    EditDate          datetime     NULL,
    EditEmpID         int          NULL,
    DueDate           datetime     NULL,
    PickupDate        datetime     NULL,
    PickupEmpID       int          NULL,
    Voided            bit          NULL,
    VoidDate          datetime     NULL,
    VoidEmpID         int          NULL,
    IsHold            bit          NULL,
    IsDelivery        bit          NULL,
    IsCharged         bit          NULL,
    IsBilled          bit          NULL,
    IsQuickDrop       bit          NULL,
    QuickDropPcs      smallint     NULL,
    SplitPieces       smallint     NULL,
    SplitDate         datetime     NULL,
    InvoiceMemo       ntext        NULL,
    IsStorage         bit          NULL,
    StorageDueDate    datetime     NULL,
    AccountBalance    money        NULL,
    IsTextService     bit          NULL,
    DCPcs             smallint     NULL,
    LDPcs             smallint     NULL,
    ALPcs             smallint     NULL,
    POPcs             smallint     NULL,
    OTPcs             smallint     NULL,
    ShirtPcs          smallint     NULL,
    DCAmt             decimal(18,2) NULL,
    LDAmt             decimal(18,2) NULL,
    ALAmt             decimal(18,2) NULL,
    POAmt             decimal(18,2) NULL,
    OTAmt             decimal(18,2) NULL,
    ShirtAmt          decimal(18,2) NULL,
    InvoiceStatusCode smallint     NULL,
    IntCom1           int          NOT NULL DEFAULT 0,
    IntCom2           int          NOT NULL DEFAULT 0,
    IntCom3           int          NOT NULL DEFAULT 0,
    StrCom1           varchar(10)  NOT NULL DEFAULT '',
    StrCom2           varchar(10)  NOT NULL DEFAULT '',
    StrCom3           varchar(10)  NOT NULL DEFAULT '',
    StrCom4           varchar(20)  NOT NULL DEFAULT '',
    StrCom5           varchar(50)  NOT NULL DEFAULT '',
    WFPcs             int          NOT NULL DEFAULT 0,
    WFAmt             money        NOT NULL DEFAULT 0,
    DepositDate       datetime     NULL,
    DepositEmp        int          NULL,
    ZeroPay           money        NOT NULL DEFAULT 0,
    InvMemo           varchar(255) NOT NULL DEFAULT '',
    Reward            money        NOT NULL DEFAULT 0,
    PlantOutDate      datetime     NULL,
    PlantInDate       datetime     NULL,
    DepositZeroPay    money        NOT NULL DEFAULT 0,
    PaymentZeroPay    money        NOT NULL DEFAULT 0,
    Surcharge1        money        NOT NULL DEFAULT 0,
    Surcharge2        money        NOT NULL DEFAULT 0,
    Surcharge3        money        NOT NULL DEFAULT 0,
    Surcharge1Status  int          NOT NULL DEFAULT 0,
    Surcharge2Status  int          NOT NULL DEFAULT 0,
    Surcharge3Status  int          NOT NULL DEFAULT 0
);

CREATE TABLE InvoiceItem (
    ID              uniqueidentifier NOT NULL PRIMARY KEY,
    InvoiceID       uniqueidentifier NULL,
    InvoiceNo       int          NULL,
    SerialNo        smallint     NULL,
    SerialRefNo     smallint     NULL,
    CategoryID      int          NULL,
    ItemID          int          NULL,
    ItemDescription varchar(50)  NULL,
    ItemCode        varchar(4)   NULL,
    Quantity        smallint     NULL,
    Pieces          smallint     NULL,
    Subtotal        money        NULL,
    SubtotalButAL   money        NULL,
    SubtotalAL      money        NULL,
    ALCode          smallint     NULL,
    Discount        money        NULL,
    Upcharge        money        NULL,
    Tax             money        NULL,
    EnvCharge       money        NOT NULL DEFAULT 0,
    FinalPrice      money        NULL,
    Payment         money        NULL,
    PickupDate      datetime     NULL,
    PickupEmpID     int          NULL,
    CreateDate      datetime     NULL,
    CreateEmpID     int          NULL,
    Comment         varchar(50)  NULL,
    RemainPieces    int          NULL,
    IsFuturePrice   bit          NULL,
    IsPictureTaken  bit          NULL,
    IsSplit         bit          NULL,
    WorkCode        int          NULL,
    bIndex          smallint     NULL,
    Active          bit          NULL
);

CREATE TABLE InvoiceItemDetails (
    ID            int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    InvoiceItemID uniqueidentifier NULL,
    InvoiceNo     int          NULL,
    ItemSerialNo  smallint     NULL,
    ItemOptionID  int          NULL,
    Description   varchar(50)  NULL,
    Quantity      smallint     NULL,
    Comment       varchar(255) NULL,
    Subtotal      money        NULL,
    IsStarch      bit          NULL,
    IsAlteration  bit          NULL,
    CreateDate    datetime     NULL,
    CreateEmpID   int          NULL,
    IsFuturePrice bit          NULL,
    Pieces        smallint     NULL,
    Active        bit          NULL
);

-- Where a finished invoice hangs (RackNo) and who racked it.
CREATE TABLE Rack (
    ID          int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    InvoiceNo   int          NULL,
    RackNo      varchar(20)  NULL,
    RackedDate  datetime     NULL,
    RackedEmpID int          NULL,
    CustomerID  int          NULL,
    Active      bit          NULL
);

-- ---------------------------------------------------------------------------------------------
-- Money taken in (and paid out: expenses): one row per payment. Kinds tells what it was for;
-- for account payments ExtraInfo holds the customer's ID.
-- ---------------------------------------------------------------------------------------------
CREATE TABLE Income (
    ID            int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    InvoiceNo     varchar(50)  NULL,
    Amount        money        NULL,
    PayCash       money        NULL,
    PayCheck      money        NULL,
    PayCreditCard money        NULL,
    PaidDate      datetime     NULL,
    EmpID         int          NULL,
    Kinds         smallint     NULL,
    PayType       smallint     NULL,
    ExtraInfo     varchar(50)  NULL,
    iStrInt1      int          NULL,
    iStrCom1      varchar(10)  NOT NULL DEFAULT '',
    iStrCom2      varchar(20)  NOT NULL DEFAULT '',
    StationNo     varchar(5)   NOT NULL DEFAULT '01',
    ZeroPay       money        NOT NULL DEFAULT 0,
    Surcharge1    money        NOT NULL DEFAULT 0,
    Surcharge2    money        NOT NULL DEFAULT 0,
    Surcharge3    money        NOT NULL DEFAULT 0
);

-- ---------------------------------------------------------------------------------------------
-- Tables that the Utility screen's buttons also create: the form of their CREATE TABLE, with the
-- columns that the login screen and the Utility screen add later.
-- ---------------------------------------------------------------------------------------------

-- Charge-account invoices, one per invoice put on a customer's or a group's account.
CREATE TABLE AccountInvoice (
    ID          int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CustomerID  int          NOT NULL,
    InvoiceNo   int          NOT NULL,
    TotalAmount money        NOT NULL,
    Paid        money        NOT NULL,
    Balance     money        NOT NULL,
    DropDate    datetime     NOT NULL,
    CreateDate  datetime     NOT NULL,
    CreateEmp   int          NOT NULL,
    Comment1    varchar(20)  NULL,
    Comment2    varchar(20)  NULL,
    Comment3    varchar(20)  NULL,
    IntCom1     int          NOT NULL DEFAULT 0,
    IntCom2     int          NOT NULL DEFAULT 0,
    IntCom3     int          NOT NULL DEFAULT 0,
    Active      bit          NOT NULL CONSTRAINT DF_AccountInvoice_Active_1 DEFAULT 1,
    GroupID     int          NOT NULL DEFAULT -1,
    PickupDate  datetime     NULL
);

-- Days the shop is closed ("MM/dd"); one from today to a due date moves the due date a day.
CREATE TABLE Holidays (
    ID          int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Description varchar(30)  NOT NULL,
    HolidayDate char(10)     NOT NULL,
    Comment     varchar(30)  NULL
);

-- Card payments taken through the program.
CREATE TABLE CCTransactions (
    ID          int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    TrDate      datetime     NOT NULL,
    Amount      money        NOT NULL,
    Name        varchar(30)  NOT NULL,
    BogusNum    varchar(4)   NOT NULL,
    ExpDate     varchar(6)   NOT NULL,
    AuthCode    varchar(15)  NULL,
    RefNum      varchar(5)   NULL,
    Message     varchar(20)  NULL,
    Comment     varchar(20)  NULL,
    Kinds       int          NULL,
    InvoiceNos  varchar(20)  NULL,
    MachineID   varchar(2)   NOT NULL DEFAULT '01',
    iStrCom1    varchar(5)   NOT NULL DEFAULT '',
    iStrCom2    varchar(5)   NOT NULL DEFAULT ''
);

-- Cards kept on file for a customer.
CREATE TABLE CCToken (
    ID          int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CustomerID  int          NULL,
    CustomerKey varchar(10)  NULL,
    Name        varchar(20)  NULL,
    Token1      varchar(10)  NULL,
    Token2      varchar(10)  NULL,
    Last        varchar(4)   NULL,
    Exp         varchar(8)   NULL,
    CVV         varchar(5)   NULL,
    Street      varchar(7)   NULL,
    Zip         varchar(5)   NULL,
    Ext01       varchar(10)  NULL,
    Ext02       varchar(20)  NULL,
    CreatedDate datetime     NULL,
    Active      bit          NULL DEFAULT 1
);

-- Cash drawer resets: the drawer's balances and the money taken in since the last reset.
CREATE TABLE CashDrReset (
    ID           int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CreatedDate  datetime     NULL,
    EmpID        int          NULL,
    BeginBalance money        NOT NULL DEFAULT 0,
    EndBalance   money        NOT NULL DEFAULT 0,
    Ext01        varchar(10)  NULL,
    Ext02        varchar(10)  NULL,
    Active       bit          NULL DEFAULT 1,
    PickupCash   money        NOT NULL DEFAULT 0,
    PickupCard   money        NOT NULL DEFAULT 0,
    PickupCheck  money        NOT NULL DEFAULT 0,
    PrepayCash   money        NOT NULL DEFAULT 0,
    PrepayCard   money        NOT NULL DEFAULT 0,
    PrepayCheck  money        NOT NULL DEFAULT 0,
    SalesCash    money        NOT NULL DEFAULT 0,
    SalesCard    money        NOT NULL DEFAULT 0,
    SalesCheck   money        NOT NULL DEFAULT 0,
    AccountCash  money        NOT NULL DEFAULT 0,
    AccountCard  money        NOT NULL DEFAULT 0,
    AccountCheck money        NOT NULL DEFAULT 0,
    OtherCash    money        NOT NULL DEFAULT 0,
    OtherCard    money        NOT NULL DEFAULT 0,
    OtherCheck   money        NOT NULL DEFAULT 0,
    TotalCash    money        NOT NULL DEFAULT 0,
    TotalCard    money        NOT NULL DEFAULT 0,
    TotalCheck   money        NOT NULL DEFAULT 0,
    BeginDate    datetime     NULL,
    EndDate      datetime     NULL
);

-- Wash-and-fold orders by weight (Lb) and the employees who worked them.
CREATE TABLE WashFoldTr (
    ID          int           IDENTITY(1,1) NOT NULL PRIMARY KEY,
    InvoiceNo   int           NULL,
    CustomerID  int           NULL,
    Lb          decimal(18,2) NOT NULL,
    Amount      money         NULL,
    CoinCost    money         NULL,
    DropDate    datetime      NULL,
    DropEmp     int           NULL,
    PickupDate  datetime      NULL,
    PickupEmp   int           NULL,
    Emp02       int           NULL,
    Emp03       int           NULL,
    Emp04       int           NULL,
    StrCom1     varchar(10)   NULL,
    StrCom2     varchar(10)   NULL,
    IntCom1     int           NULL,
    IntCom2     int           NULL,
    Active      bit           NULL DEFAULT 1
);

-- Coloured tags hung on an invoice's garments.
CREATE TABLE TagAssign (
    ID          int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    InvoicePID  int          NULL,
    InvoiceNo   int          NULL,
    TagColor    varchar(20)  NULL,
    TagNo       varchar(50)  NULL,
    CreateDate  datetime     NULL,
    CreateEmp   int          NULL,
    StrCom1     varchar(10)  NULL,
    StrCom2     varchar(20)  NULL,
    Active      bit          NULL DEFAULT 1
);

-- Time card punches: InOrOut 1 clock-in, 2 clock-out (UserID = Employee.ID).
CREATE TABLE TimecardHistory (
    ID          int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    UserID      int          NULL,
    ClockDate   datetime     NULL,
    ClockTime   time(7)      NULL,
    InOrOut     smallint     NULL,
    Ext01       int          NULL,
    Ext02       varchar(20)  NULL,
    Active      bit          NULL
);

-- Sale items (goods sold over the counter): their categories, the items, and the receipts.
CREATE TABLE SalesCategory (
    ID           int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Description  varchar(50)  NULL,
    TaxRate      real         NULL,
    DisplayOrder int          NULL,
    ColorCode    varchar(10)  NULL,
    Active       bit          NULL
);

CREATE TABLE SalesInvoice (
    ID          uniqueidentifier NOT NULL PRIMARY KEY,
    ReceiptNo   varchar(10)  NULL,
    EmployeeID  int          NULL,
    TrDate      datetime     NULL,
    Subtotal    money        NULL,
    Discount    money        NULL,
    Tax         money        NULL,
    Credit      money        NULL,
    Amount      money        NULL,
    Paytype     int          NULL,
    PayCash     money        NULL,
    PayCard     money        NULL,
    PayCheck    money        NULL,
    PayCredit   money        NULL,
    Void        bit          NULL,
    VoidEmpID   int          NULL,
    ZeroPay     money        NOT NULL DEFAULT 0
);

CREATE TABLE SalesInvoiceItem (
    ID          uniqueidentifier NOT NULL PRIMARY KEY,
    InvoiceID   uniqueidentifier NULL,
    ReceiptNo   varchar(10)  NULL,
    SerialNo    int          NULL,
    Description varchar(50)  NULL,
    UnitPiece   int          NULL,
    UnitPrice   money        NULL,
    Quantity    int          NULL,
    TotalPieces int          NULL,
    TotalAmount money        NULL,
    ItemID      int          NULL,
    Ext02       int          NULL,
    Discount    money        NOT NULL DEFAULT 0
);

CREATE TABLE SalesItem (
    ID            int          IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Description   varchar(50)  NULL,
    UPC           varchar(20)  NULL,
    ItemNumber    varchar(20)  NULL,
    SalesCategory int          NULL,
    SalesPrice    money        NULL,
    TaxRate       real         NULL,
    Price1        money        NULL,
    Price2        money        NULL,
    Price3        money        NULL,
    Price4        money        NULL,
    Price5        money        NULL,
    CostPrice     money        NULL,
    StockLevel    int          NULL,
    MinStockLevel int          NULL,
    Manufacturer  int          NULL,
    Supplier      int          NOT NULL,
    DisplayOrder  int          NULL,
    Active        bit          NULL
);
GO

-- ---------------------------------------------------------------------------------------------
-- Stored procedures called by the account screens.
-- ---------------------------------------------------------------------------------------------

-- The active personal account customers (Account = 1), by last name.
CREATE PROCEDURE GetPersonnalAccount
AS
BEGIN
    SELECT * FROM Customer WHERE Active = 'True' AND Account = 1 ORDER BY LastName;
END
GO

-- What a customer owes on account invoices made before @CreateDate (NULL when there are none).
CREATE PROCEDURE GetCustomerBalance
    @CustomerID int,
    @CreateDate datetime
AS
BEGIN
    SELECT SUM(Balance) AS AmountDue FROM AccountInvoice
    WHERE Active = 'True' AND CustomerID = @CustomerID AND CreateDate < @CreateDate;
END
GO

-- A customer's account payments (Income of the given Kinds whose ExtraInfo is the customer's
-- ID), latest first.
CREATE PROCEDURE GetCustomerLastPayment
    @CustomerID int,
    @Kinds smallint = 3
AS
BEGIN
    SELECT * FROM Income
    WHERE PayType > 0 AND Kinds = @Kinds AND ExtraInfo = CAST(@CustomerID AS varchar(50))
    ORDER BY PaidDate DESC;
END
GO

-- ---------------------------------------------------------------------------------------------
-- The owner's login. Without an employee nobody can log in (employees are added from the
-- Employee setup screen, behind the login). Change this password after the first login.
-- ---------------------------------------------------------------------------------------------
INSERT INTO Employee (Name, Password, Authority, EmpLevel, CreateDate, Active)
VALUES ('Owner', '1234', '11111111100000000000', 0, GETDATE(), 'True');

-- ---------------------------------------------------------------------------------------------
-- Rows that the program reads and that no screen adds (the screens only edit them).
-- ---------------------------------------------------------------------------------------------

-- The one store-wide discount row (Setup's discount dialog edits it): no discount to start with.
INSERT INTO Discount (DCPrepay, LDPrepay, ALPrepay, POPrepay, OTPrepay, ShirtPrepay,
                      DCPickup, LDPickup, ALPickup, POPickup, OTPickup, ShirtPickup, ShirtPickupAmt,
                      Prepay, Everyday, Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday)
VALUES (0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0,
        'False', 'False', 'False', 'False', 'False', 'False', 'False', 'False', 'False');

-- The item categories of the drop-off's group buttons, in button order: the drop-off finds them
-- by CategoryID (10 to 50) and by position (DisplayOrder); the tax setup sets their TaxRate.
INSERT INTO ItemGroup (CategoryID, Description, TaxRate, DisplayOrder, Active) VALUES
(10, 'Dry Clean', 0, 1, 'True'),
(20, 'Laundry', 0, 2, 'True'),
(30, 'Alteration', 0, 3, 'True'),
(40, 'Press Only', 0, 4, 'True'),
(50, 'Others', 0, 5, 'True');

-- Mobile carriers offered on the customer screens (a new customer gets the first one).
INSERT INTO CellCarrier (CarrierName, TextString, Active) VALUES
('Other', '', 'True'),
('AT&T', '@txt.att.net', 'True'),
('Verizon', '@vtext.com', 'True'),
('T-Mobile', '@tmomail.net', 'True'),
('Sprint', '@messaging.sprintpcs.com', 'True'),
('US Cellular', '@email.uscc.net', 'True');

-- The holidays that the Utility screen's holiday button adds when it creates the table.
INSERT INTO Holidays (Description, HolidayDate, Comment) VALUES
('New Year''s Day', '01/01', ''),
('Indenpence Day', '07/04', ''),
('Christmas Day', '12/25', '');

-- ---------------------------------------------------------------------------------------------
-- Setting rows, ID = OrderNo. Rows 1 to 6 hold the store's name and address and 7 to 13 the
-- ticket's business hours and due day: put the store's own values in their Value.
-- ---------------------------------------------------------------------------------------------
INSERT INTO zSetting (ID, OrderNo, GroupCode, Description, Value, Comment) VALUES
(1, 1, 'Business', 'Business Name', '', N''),
(2, 2, 'Business', 'Address', '', N''),
(3, 3, 'Business', 'City', '', N''),
(4, 4, 'Business', 'State', '', N''),
(5, 5, 'Business', 'Zipcode', '', N''),
(6, 6, 'Business', 'Phone No', '', N''),
(7, 7, 'Ticket', 'Business Hour 1', '', N''),
(8, 8, 'Ticket', 'Business Hour 2', '', N''),
(9, 9, 'Ticket', 'Business Hour 3', '', N''),
(10, 10, 'Ticket', 'Business Hour 4', '', N''),
(11, 11, 'Ticket', 'Due Day', '0', N''),
(12, 12, 'Ticket', 'Due Time', '', N''),
(13, 13, 'Ticket', 'Due Time Sat', '', N''),
(14, 14, 'Ticket', 'Print Address', '0', N''),
(15, 15, 'Ticket', 'Check Password', '0', N''),
(17, 17, 'Options', 'No of Drop Copies', '1', N''),
(18, 18, 'Options', 'No of Shirt Copies', '0', N''),
(19, 19, 'Options', 'No of Quick Edit Copies', '1', N''),
(20, 20, 'Options', 'No of Quick Copies', '1', N''),
(21, 21, 'Options', 'Show Keyboard', '0', N''),
(22, 22, 'Options', 'Show Summary', '0', N''),
(23, 23, 'Options', 'Coupon Option', '0', N''),
(33, 33, 'SW', 'Source', 'c:\Global\', N'0'),
(34, 34, 'SW', 'Destination', 'c:\Backup\', N'0'),
(35, 35, 'Printer', 'Invoice Type', '0', N'0:Default, 1:Elite'),
(36, 36, 'Option', 'SMS Racking', '0', N'0:No SMS, 1:In Summary, 2:Automatic'),
(37, 37, 'Option', 'Data Transfer', '0', N'0:No Transfer, 1:Transfer '),
(38, 38, 'Printer', 'Tag for Edit', '0', N'0:No Tags, 1:Printing '),
(39, 39, 'Option', 'Keyboard', '0', N'0:ABCD, 1:QWER '),
(40, 40, 'Option', 'Name Search', '0', N'0:Hide, 1:Visible '),
(41, 41, 'Option', 'Phone No on Inv', '0', N'0:(***) ***-1234, 1:(111) 222-3333 '),
(42, 42, 'Option', 'Total on Inv', '0', N'0:Only Total, 1:DC total, LD total '),
(43, 43, 'Option', 'Print Business Hours', '1', N'0:No Print, 1:Print '),
(44, 44, 'Option', 'Print Employee ID', '1', N'0:No Print, 1:Print '),
(45, 45, 'SW', 'Comm Type', '1', N'1:TCP/IP,   2:Serial'),
(46, 46, 'SW', 'Destination IP', '127.0.0.1', N'IP address for Terminal'),
(47, 47, 'SW', 'Destination Port', '10009', N'Port for Terminal '),
(48, 48, 'SW', 'TimeOut', '10000', N'MS'),
(49, 49, 'SW', 'BaudRate', '9600', N'MS'),
(50, 50, 'SW', 'SerialPort', '1', N'1:COM1, 2:COM2, 3:COM#'),
(51, 51, 'SW', 'CreditCard Integration', '0', N'0:No, 1:SP30'),
(52, 52, 'SW', 'Merchat ID', '1', N'0:No, 1:SP30'),
(53, 53, 'SW', 'Condition Message1', 'Price Does not Include Repairs', N'Message1 for Alteration'),
(54, 54, 'SW', 'Condition Message2', '', N'Message2 for Alteration'),
(55, 55, 'SW', 'Condition Message3', '', N'Message3 for Alteration'),
(56, 56, 'SW', 'Print Alteration Conditions', '0', N'0:No Prt Alt Msg  1:Prt Alt Msg'),
(57, 57, 'Options', 'Version', '0', N'0:Global'),
(58, 58, 'Options', 'Print Top Ready', '0', N'0:Not Print 1:ddd'),
(59, 59, 'Options', 'Default Starch', '1', N'0:No, 1:Light, 2:Medium, 3:Heavy, 4:Ext Hvy'),
(60, 60, 'Options', 'Same Day Option', '0', N'0:No, 1:% per Total, 2:Amount per Piece, 3:Amount to Total'),
(61, 61, 'Options', 'Same Day Surcharge', '0', N'0:No,  Others : % or Amount'),
(62, 62, 'Options', 'Indivisual as Default', '0', N'0:Merge,  1:Individual'),
(63, 63, 'Options', 'Print One Option', '0', N'0:Not Available,  1:Available'),
(64, 64, 'Options', 'No of HouseHold Invoices', '0', N'0:Default '),
(65, 65, 'Options', 'Copied for Delivery', '0', N'X:No of copies '),
(66, 66, 'Options', 'Edited Date', '0', N'0:Real Date 1:Original Date '),
(67, 67, 'Options', 'Default Payment Type', '1', N'1:Cash 2:CC 3:Check '),
(68, 68, 'Options', 'Default Option Panel', '0', N'0:Default, 1:Fabric, 2:Color, 3:Full Upcharge '),
(69, 69, 'Options', 'Auto Rack Print', '0', N'0:No Print, 1:Print '),
(70, 70, 'Options', 'Endline 1', 'We''re not responsible for articles', N''),
(71, 71, 'Options', 'Endline 2', 'not claim within 90 days.', N''),
(72, 72, 'Options', 'Endline 3', '', N''),
(73, 73, 'Options', 'Blank Lines for Customer', '3', N'How many blank lines for Customer Copy?'),
(74, 74, 'Options', 'Blank Lines for Store', '3', N'How many blank lines for Store Copy?'),
(75, 75, 'Options', 'Pickup Direct', '0', N'0: No Direct Pickup, 1:Direct Scan Pickup'),
(76, 76, 'Options', 'No Of Shirt Box Invoices', '0', N'0: No Box Inv., 1:Print Box Inv.'),
(77, 77, 'Options', 'Prepay Hold', '0', N'0: No Prepay Hold., 1:Prepay Hold'),
(78, 78, 'Options', 'Conveyor', '0', N'0: No Automatic, 1:ACF'),
(79, 79, 'Options', 'Conveyor Folder', 'C:\Global', N'0'),
(80, 80, 'Options', 'Block Discount', '0', N'0:No Block  1:Block with Password'),
(81, 81, 'Options', 'Only Wash and Fold', '0', N'1:Block Drop Pickup 0:No Block'),
(82, 82, 'Options', 'Voice Function', '0', N'0:No Voice, 1:Racking Only'),
(83, 83, 'Options', 'Show Prepay Details', '0', N'0:Hide Details, 1:Show Details'),
(84, 84, 'Options', 'Quick Button', '0', N'0:Quick Button, 1:Account'),
(85, 85, 'Options', 'Env Charge', '0', N'7 == 7%'),
(86, 86, 'Options', 'Env Option', '0', N'0: No,  90:FL exception AL'),
(87, 87, 'Options', 'CC2 Company', '0', N'1 : Sure '),
(88, 88, 'Options', 'CC2 Username', '0', N''),
(89, 89, 'Options', 'CC2 Password', '0', N''),
(90, 90, 'Options', 'CC2 VendorNo', '0', N''),
(91, 91, 'Options', 'Default Employee', '0', N'0:Do Default Password(Owner)'),
(92, 92, 'Options', 'Print Income', '0', N'1:Type 2 Button'),
(93, 93, 'Options', 'Business Model', '0', N'0:Typical DC,  10:Sales Item'),
(94, 94, 'Options', 'Rounding', '0', N'0:Exact,  1:0 or 5'),
(95, 95, 'Options', 'Check PWD Enter', '1', N'0:No Enter,  1:Press Enter'),
(96, 96, 'Options', 'Void Edit Drawer DelCustomer', '3333333333', N'Possible Level'),
(97, 97, 'Options', 'Popup Time', '0', N'0:Not Popup, 1:Popup'),
(98, 98, 'Options', 'Including DropEmp for Wash & Fold By Emp', '0', N'0:Not Include, 1:Include'),
(99, 99, 'Options', 'Seperate Invoice', '0000', N'1: LD ,2:HH, 3:AL, 4:WF'),
(100, 100, 'Options', 'Scale Port No', '0', N'0:No Port, S1:Com1, S2:Com2 .. '),
(101, 101, 'Options', 'Print Rack Slip', '0', N'0:No Print 1:Print'),
(102, 102, 'Options', 'Date for Charge Account', '0', N'0:PickupDate(Default) 1:DropDate'),
(103, 103, 'Options', 'Voice for Ready Day', '0', N'0:No Speak 1:Speak'),
(104, 104, 'Options', 'Print With DryCleaning', '0', N'0:Not Print  1:Print'),
(105, 105, 'Options', 'Big Letter for DropDate', '0', N'0:under Buz addr  1:Under Name'),
(106, 106, 'Options', 'Summary Password', '0', N'0:Not Check  XX:Code'),
(107, 107, 'Options', 'Void Password', '0', N'0:Not Check  XX:Code'),
(108, 108, 'Options', 'Edit Password', '0', N'0:Not Check  XX:Code'),
(109, 109, 'Options', 'OpenDrawer Password', '0', N'0:Not Check  XX:Code'),
(110, 110, 'Options', 'Shirt Invoice Items', '0', N'0:Only Shirt  1:Every Laundry'),
(111, 111, 'Options', 'Price at Invoice', '0', N'0:Show  1:Hide C Copy,  11:Hide C but Total,  2:Hide All Copies'),
(112, 112, 'Options', 'Tag Options', '0', N'0:All  1:DC Only,  2:LD Only'),
(113, 113, 'Options', 'Press Only Method', '0', N'0:Default  1:PriceGroupPO'),
(114, 114, 'Options', 'Print Phone in Shirt Inv', '0', N'0:No P#+Addr,  1:P#, 2:Addr, 3:P#+Addr'),
(115, 115, 'Options', 'Reprint Default Copy', '2', N'1: Customer Copy,  2:Stopy Copy'),
(116, 116, 'Options', 'Pay Return Button', '1', N'0: Hide,  1:Show'),
(117, 117, 'Options', 'Web Camera', '0', N'0: No,  1:AutoDrop&Pick'),
(118, 118, 'Options', 'Months For Pictures', '2', N'x Months'),
(119, 119, 'Options', 'Tag Space', '0', N'0:No Space in Invoice, 1:Space'),
(120, 120, 'Options', 'Wash Fold Button', '0', N'0:Wash and Fold, 1:Kids'),
(121, 121, 'Options', 'Payable To', '', N'Charge Statement Payable'),
(122, 122, 'Options', 'Manual Tag', '00', N'00:No Auto,XXXX, 11:Auto,C-X-XXX'),
(123, 123, 'Options', 'Tracking Cashdrawer', '0', N'0:No Tracking, 1:By Station'),
(124, 124, 'Options', 'Popup Note', '1', N'0:No Popup, 1:Popup'),
(125, 125, 'Options', 'Creditcard Receipt', '2', N'0:No Receipt, 1:1 Copy, 2:2 Copies'),
(126, 126, 'Options', 'Scale Company', '0', N'0:No, Saltner, AND'),
(127, 127, 'Options', 'Press Only Option', '0', N'0:Old style, 1:Hot button'),
(128, 128, 'Options', 'Scale Weight Way', '2', N'0:Exact, 1:Round Off, 2:Round Up'),
(129, 129, 'Options', 'Option Click Force', '0', N'0:No Click, 1:Must Click'),
(130, 130, 'Options', 'Automatic Pickup Receipt', '0', N'0:No Print, 1:Print'),
(131, 131, 'Options', 'Shirt Tag', '1', N'0:No Print, 1:Print'),
(132, 132, 'Options', 'Logo', '1', N'0:No Logo, 1:Logo+Name, 2:Logo Only'),
(133, 133, 'Options', 'EndLine3 Location', '0', N'0:Bottom, 1:Top'),
(134, 134, 'Options', 'Card Receipt Print', '0', N'0:Pos Printer, 1:Terminal'),
(135, 135, 'Options', 'Scale Entry Disable', '0', N'0:Not Block, 1:Block'),
(136, 136, 'Options', 'Billing Option', '1', N'0:DropDate, 1:PickupDate'),
(137, 137, 'Options', 'Zero Pay', '0.00', N'0:No Zero Pay, X.XX:Surcharge Rate'),
(138, 138, 'Options', 'Second Display', '0', N'0:No 2nd Display, 1:2nd Display'),
(139, 139, 'Options', 'Text Color 2ndDisp', '0', N'0:Black, 1:White'),
(140, 140, 'Options', 'Top Message 2ndDisp', '', N''),
(141, 141, 'Options', 'Bottom Message 2ndDisp', '', N''),
(142, 142, 'Options', 'Customer Picture Folder', '', N''),
(143, 143, 'Options', 'Clouding Host Addr', '', N''),
(144, 144, 'Options', 'Clouding Username', '', N''),
(145, 145, 'Options', 'Clouding Passcode', '', N''),
(146, 146, 'Options', 'Clouding Storecode', '', N''),
(147, 147, 'Options', 'Clouding Delivery', '0', N''),
(148, 148, 'Options', 'Default Employee ID', '1', N''),
(149, 149, 'Options', 'Set Default Employee', '0', N''),
(150, 150, 'Options', 'Weight Accumulation Way', '0', N''),
(151, 151, 'Options', 'Invoice Option2', '0', N''),
(152, 152, 'Options', 'Zeropay Description', 'Zeropay', N''),
(153, 153, 'Options', 'UsePremiumSMS', '0', N'UsePremiumSMS'),
(154, 154, 'Options', 'SMS_SID', '', N'SMS_SID'),
(155, 155, 'Options', 'SMS_AuthToken', '', N'SMS_AuthToken'),
(156, 156, 'Options', 'SMS_SenderPhoneNo', '', N'SMS_SenderPhoneNo'),
(157, 157, 'Options', 'UseTextReceipt', '0', N'UseTextReceipt'),
(158, 158, 'Options', 'SMS_StartDate', '1/1/2000', N'UseTextReceipt'),
(159, 159, 'Options', 'SMS_LastUsedDate', '1/1/2000', N'UseTextReceipt'),
(160, 160, 'Options', 'SMS_Count', '0', N'UseTextReceipt'),
(161, 161, 'Options', 'SMS_MessageLimit', '2000', N'UseTextReceipt'),
(162, 162, 'Options', 'Ask_How_Many_Invoices', '0', N'Ask_How_Many_Invoices'),
(163, 163, 'Options', 'Check Racking', '0', N'Log racking'),
(164, 164, 'Options', 'Sender Email', '', N'Statement e-mail: sender address and SMTP user'),
(165, 165, 'Options', 'Email Password', '', N'Statement e-mail: SMTP password'),
(166, 166, 'Options', 'SMTP Server', '', N'Statement e-mail: SMTP host'),
(167, 167, 'Options', 'SMTP Port', '', N'Statement e-mail: SMTP port'),
(500, 500, 'Options', 'R:Business Phone No', '0', N'0:No, ex)XXX-XXX-XXXX'),
(501, 501, 'Options', 'R:Pickup Retrun Screen', '0', N'0:No 1:Show'),
(502, 502, 'Options', 'R:Alteration Popup', '0', N'0:No 1:Popup Options'),
(503, 503, 'Options', 'R:Print Emp Report', '1', N'0:Hide Print 1:Not Hide'),
(504, 504, 'Options', 'R:Seperate Reprot WF & Drop', '1', N'0:No Seperate 1:Seperate'),
(505, 505, 'Options', 'R:Print Receipt SalesItems', '1', N'0:No Print 1:Defalult Print'),
(507, 507, 'Options', 'R:Employee Cashdrawer', '0', N'0:No Assign, 1:Assign Cashdrawer'),
(508, 508, 'Options', 'R:Pickup Without Pay', '0', N'0:Not Hide, 1:Hide'),
(601, 601, 'Options', 'Fabric Color', '#FF9CC8F5', N'#FF9CC8F5'),
(602, 602, 'Options', 'Color Color', '#FFFFFFFF', N'#FFFFFFFF'),
(603, 603, 'Options', 'Upcharge Color', 'FFF3F380', N'FFF3F380'),
(604, 604, 'Options', 'Others Color', 'FFB5F5A4', N'FFB5F5A4'),
(605, 605, 'Options', 'Alteration Color', '#FFF7C6C1', N'#FFF7C6C1'),
(606, 606, 'Options', 'R:Rush Days', '0', N''),
(607, 607, 'Options', 'R:Rush Rate', '0', N''),
(608, 608, 'Options', 'R:Rush Description', 'Express Service', N''),
(801, 801, 'Options', 'Coupon Count Method', '0', N'A10: A-Count, 10 Times'),
(900, 900, 'Options', 'Demo String', '', N'Scale'),
(901, 901, 'Options', 'Menu C1', '0', N''),
(902, 902, 'Options', 'Menu C2', '9', N''),
(903, 903, 'Options', 'Menu C3', '1', N''),
(904, 904, 'Options', 'Menu L1', '2', N''),
(905, 905, 'Options', 'Menu L2', '3', N''),
(906, 906, 'Options', 'Menu L3', '4', N''),
(907, 907, 'Options', 'Menu L4', '5', N''),
(908, 908, 'Options', 'Menu R1', '-1', N''),
(909, 909, 'Options', 'Menu R2', '-1', N''),
(910, 910, 'Options', 'Menu R3', '-1', N''),
(911, 911, 'Options', 'Menu R4', '10', N''),
(921, 921, 'Options', 'Manage C1', '4', N''),
(922, 922, 'Options', 'Manage C2', '4', N''),
(923, 923, 'Options', 'Manage C3', '4', N''),
(924, 924, 'Options', 'Manage L1', '4', N''),
(925, 925, 'Options', 'Manage L2', '4', N''),
(926, 926, 'Options', 'Manage L3', '4', N''),
(927, 927, 'Options', 'Manage L4', '4', N''),
(928, 928, 'Options', 'Manage R1', '4', N''),
(929, 929, 'Options', 'Manage R2', '4', N''),
(930, 930, 'Options', 'Manage R3', '4', N''),
(931, 931, 'Options', 'Manage R4', '4', N''),
(941, 941, 'Options', 'Wash Fold Button', '0', N'0:Wash Fold, 1:Kids'),
(998, 998, 'Options', 'Shirt No', '0', N'Shirt Invoice No'),
(999, 999, 'Options', 'Invoice No', '101', N'');
GO
