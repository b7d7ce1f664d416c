namespace MainModule.Common
{
    /// <summary>
    /// The store's options from zSetting, read by GlobalModules.getSettingValues. The number in
    /// each comment is the setting's OrderNo (and ID) as the setting screens insert it.
    /// </summary>
    public static class Options
    {
        // Licence: no setting or default turns it on.
        public static bool edcLicense = false;

        public static int Keyboard = 0;                 // 39  0:ABCD, 1:QWER
        public static int NameSearch = 0;               // 40  0:Hide, 1:Visible
        public static int PhoneNoShow = 0;              // 41  0:(***) ***-1234, 1:(111) 222-3333
        public static int TotalHowShow = 0;             // 42  0:Only Total, 1:DC total, LD total
        public static int PrintBusinessHours = 1;       // 43
        public static int PrintEmployeeID = 1;          // 44
        public static int Version = 0;                  // 57  0:Global, 1:Royal
        public static int PrintTopReady = 0;            // 58
        public static int DefaultStarch = 1;            // 59  0:No, 1:Light, 2:Medium, 3:Heavy, 4:Ext Hvy
        public static int SameDayOption = 0;            // 60
        public static decimal SameDaySurchargeValue = 0; // 61
        public static int MergeOption = 0;              // 62  0:Merge, 1:Individual
        public static int PrintOneOption = 0;           // 63
        public static int NoOfHHCopies = 0;             // 64
        public static int NoOfDeliveryCopies = 0;       // 65
        public static int EditedDateOption = 0;         // 66  0:Real Date, 1:Original Date
        public static int DefaultPayType = 1;           // 67  1:Cash, 2:CC, 3:Check
        public static string DefaultUpchargePanel = "0"; // 68 0:Default, 1:Fabric, 2:Color, 3:Full Upcharge
        public static string Endline1 = "";             // 70
        public static string Endline2 = "";             // 71
        public static string Endline3 = "";             // 72
        public static int EndBlankLinesForCustomer = 3; // 73
        public static int EndBlankLinesForStore = 3;    // 74
        public static int NoOfBoxCopies = 0;            // 76
        public static int PrepayHold = 0;               // 77
        public static int blockDiscount = 0;            // 80  0:No Block, level otherwise
        public static int onlyWashNFold = 0;            // 81
        public static int voiceFunction = 0;            // 82
        public static int intQuickButtonPos = 0;        // 84  0:Quick Button, 1:Account
        public static double dEnvRate = 0;              // 85  7 == 7%
        public static int EnvOption = 0;                // 86  0:No, 90:FL exception AL
        public static string CC2Company = "0";          // 87
        public static string CC2Username = "";          // 88
        public static string CC2Password = "";          // 89
        public static string DefaultEmp = "0";          // 91  0:no default employee, else its ID
        public static int BusinessModel = 0;            // 93  0:Typical DC, 10:Sales Item
        public static int Rounding = 0;                 // 94  0:Exact, 1:0 or 5
        public static int CheckPWDEnter = 1;            // 95  0:No Enter, 1:Press Enter
        public static string VoidEditOpenDrawer = "3333333333"; // 96 one level per character
        public static int IncludingDropEmp = 0;         // 98
        public static string SeperateInvoice = "0000";  // 99  LD, HH, AL, WF
        public static string ScalePortNo = "0";         // 100 0:No Port, S1:Com1, S2:Com2 ..
        public static int PrintRackSlip = 0;            // 101
        public static int DateForChargeAccount = 0;     // 102 0:PickupDate, 1:DropDate
        public static int PrintWithDrycleaning = 0;     // 104
        public static int BigLetterForDropDate = 0;     // 105
        public static int SummaryPassword = 0;          // 106 0:Not Check, XX:Code
        public static int VoidPassword = 0;             // 107
        public static int EditPassword = 0;             // 108
        public static int OpenDrawerPassword = 0;       // 109
        public static int ShirtInvoiceItems = 0;        // 110 0:Only Shirt, 1:Every Laundry
        public static int PriceAtInvoice = 0;           // 111
        public static int TagOptions = 0;               // 112 0:All, 1:DC Only, 2:LD Only
        public static int PressOnlyMethod = 0;          // 113
        public static int PrintPhoneInShirtInv = 0;     // 114
        public static int WebCamera = 0;                // 117
        public static int TagSpaceInInvoice = 0;        // 119
        public static string PayableTo = "";            // 121
        public static int PopupNote = 1;                // 124
        public static string ScaleCompany = "0";        // 126
        public static int ScalingWay = 2;               // 128 0:Exact, 1:Round Off, 2:Round Up
        public static int OptionClickForce = 0;         // 129
        public static int LogoPrint = 1;                // 132 0:No Logo, 1:Logo+Name, 2:Logo Only
        public static int Endline3Location = 0;         // 133 0:Bottom, 1:Top
        public static int ScaleEntryDisable = 0;        // 135
        public static string ZeroPayRate = "0";         // 137 0:No Zero Pay, X.XX:Surcharge Rate
        public static int SecondDisplay = 0;            // 138 (this station's value overrides it)
        public static int CloudingDelivery = 0;         // 147
        public static int UseDefaultEmp = 0;            // 149
        public static int ScaleAccumulationWay = 0;     // 150
        public static int InvoiceOption2 = 0;           // 151
        public static string ZeroPayName = "Zeropay";   // 152
        public static string UsePremiumSMS = "0";       // 153
        public static string SMS_SID = "";              // 154 stored encrypted
        public static string SMS_AuthToken = "";        // 155 stored encrypted
        public static string SMS_SenderPhoneNo = "";    // 156
        public static string SMS_StartDate = "1/1/2000"; // 158
        public static string SMS_LastUsedDate = "1/1/2000"; // 159
        public static string SMS_Count = "0";           // 160
        public static int SMS_MessageLimit = 2000;      // 161
        public static int AskHowManyInvoices = 0;       // 162
        public static int RPickupReturnScreen = 0;      // 501
        public static int RAlterationPopup = 0;         // 502
        public static int RSeperateWFReport = 1;        // 504
        public static int RDefaultReceiptSales = 1;     // 505
        public static int REmployeeCashdrawer = 0;      // 507
        public static string CouponCountMethod = "0";   // 801 A10: A-Count, 10 Times
        public static string CheckDemoString = "";      // 900
        public static string ShirtNo = "0";             // 998

        // Rows 17 to 23
        public static int NoOfDropCopies = 1;           // 17
        public static int NoOfShirtCopies = 0;          // 18
        public static int NoOfQuickEditCopies = 1;      // 19
        public static int NoOfQuickCopies = 1;          // 20
        public static int ShowKeyboard = 0;             // 21
        public static int ShowSummary = 0;              // 22
        public static string CouponOption = "0";        // 23

        // Set while the program runs, not stored.
        public static bool boWashAndFold = false;
    }
}
