/*
 * Builds and starts a drop-off order screen for one customer: a new order found by customer ID or
 * phone number, a slip and its items restored from XML files, or an existing invoice read from the
 * database in edit, hold, quick or reprint mode. Every constructor follows the same order: load
 * the XAML, build the connection string and SqlConnection, look up the customer, read categories
 * and items, build item buttons, read the upcharge template and fill the six upcharge button
 * groups, set the due date and read discount options. The Loaded handler then applies store
 * options, may lock the screen to wash-and-fold, runs the note popup or a reprint, and fills the
 * balance label from one of three sources. The fields hold page state shared across the class's
 * methods: button lists, grid item collections and slips kept per group, and by-pound data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Speech.Synthesis;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Serialization;
using MainModule.Common;
using MainModule.Drop;
using MainModule.Model;
using POSLink;

namespace MainModule.Royal.Drop
{
	public partial class DropOffRoyal : UserControl, IComponentConnector
	{
		private void threadTrans()
		{
		}

		public int WashFoldCount { get; set; }

		public int FromScreen { get; set; }

		/// <summary>
		/// The setter replaces the reference held in gridItems rather than copying items into the
		/// existing collection.
		/// </summary>
		public ObservableCollection<GridItem> GridItems
		{
			get
			{
				return this.gridItems;
			}
			set
			{
				this.gridItems = value;
			}
		}

		/// <summary>
		/// Backed by tokenNo, which the Loaded handler fills from getTokenNo.
		/// </summary>
		public string TokenNo
		{
			get
			{
				return this.tokenNo;
			}
			set
			{
				this.tokenNo = value;
			}
		}

		public DateTime dtTest { get; set; }

		readonly WaitForm waitform_sample1 = new WaitForm();

		readonly PosLink pg = new PosLink();

		ProcessTransResult result = new ProcessTransResult();

		private string strCreditCardResultCode = "-1";

		private string strCreditCardResultText = "";

		readonly System.Timers.Timer timer = new System.Timers.Timer();

		private string connectionString = "";

		private string PRINTERNAME = "";

		/// <summary>
		/// Starts at -1, which is not a valid list index, so no grid row counts as current until
		/// code assigns one; Page_intCurrentUpchargeGridIndex uses the same start value.
		/// </summary>
		private int Page_intCurrentGridIndex = -1;

		private int Page_intCurrentUpchargeGridIndex = -1;

		private string Page_InvoiceComment = "";

		private List<ItemCategory> itemCategories = new List<ItemCategory>();

		private List<Item> items = new List<Item>();

		private List<ItemButton> itemButtons = new List<ItemButton>();

		private List<ItemButton> itemButtonNs = new List<ItemButton>();

		private List<UpchargeButton> itemFabricButtons = new List<UpchargeButton>();

		private List<UpchargeButton> itemMisceButtons = new List<UpchargeButton>();

		private List<UpchargeButton> itemColorButtons = new List<UpchargeButton>();

		private List<UpchargeButton> itemAlterButtons = new List<UpchargeButton>();

		private List<UpchargeButton> itemOtherButtons = new List<UpchargeButton>();

		private List<UpchargeButton> itemMoreButtons = new List<UpchargeButton>();

		private ObservableCollection<GridItem> gridItems = new ObservableCollection<GridItem>();

		/// <summary>
		/// Also -1 at start; three of the constructors set it to -1 again before restoring or
		/// loading an order.
		/// </summary>
		private int Page_CurrentGridIndex = -1;

		/// <summary>
		/// Field initializers run before every constructor body and outside its try block, so
		/// Application.Current.MainWindow must already exist, and a failure here is not caught by
		/// the constructor's logging. The point is offset from the window's top-left corner: Left
		/// 100.4 and Top 50 give (450, 170), since Convert.ToInt32 rounds to the nearest integer.
		/// </summary>
		private System.Drawing.Point pointForStarch = new System.Drawing.Point(Convert.ToInt32(Application.Current.MainWindow.Left) + 350, Convert.ToInt32(Application.Current.MainWindow.Top) + 120);

		private string PrinterName = "";

		/// <summary>
		/// There is one grid item collection per group suffix, matched by a slip below and a slip
		/// item list further down, for LDs, HHs, ALs, WFs and Mains.
		/// </summary>
		private ObservableCollection<GridItem> gridItemLDs = new ObservableCollection<GridItem>();

		private ObservableCollection<GridItem> gridItemHHs = new ObservableCollection<GridItem>();

		private ObservableCollection<GridItem> gridItemALs = new ObservableCollection<GridItem>();

		private ObservableCollection<GridItem> gridItemWFs = new ObservableCollection<GridItem>();

		private ObservableCollection<GridItem> gridItemMains = new ObservableCollection<GridItem>();

		private Slip slipLDs = new Slip();

		private Slip slipHHs = new Slip();

		private Slip slipALs = new Slip();

		private Slip slipWFs = new Slip();

		private Slip slipMains = new Slip();

		private List<SlipItem> slipItemsLDs = new List<SlipItem>();

		private List<SlipItem> slipItemsHHs = new List<SlipItem>();

		private List<SlipItem> slipItemsALs = new List<SlipItem>();

		private List<SlipItem> slipItemsWFs = new List<SlipItem>();

		private List<SlipItem> slipItemsMains = new List<SlipItem>();

		private string Page_ShirtBodyString = "";

		private List<ByPound> byPounds = new List<ByPound>();

		private List<ItemUpcharge> byPoundsUpcharges = new List<ItemUpcharge>();

		/// <summary>
		/// Starts at -1 like the grid index fields, before any by-pound entry is picked.
		/// </summary>
		private int Page_CurrentByPoundID = -1;

		private List<ByPoundItem> byPoundItems = new List<ByPoundItem>();

		/// <summary>
		/// The WF color page counter starts at 1, not 0.
		/// </summary>
		private int Page_WFColorPageNo = 1;

		private SerialPort serial = new SerialPort();

		/// <summary>
		/// Builds a new order for a known customer ID. The ID is written to
		/// GlobalValue.G_CustomerID before InitDropOff runs, so code reached during setup reads
		/// this customer. Any exception is logged and shown, and the steps after the failing one
		/// are skipped, leaving the control partly set up.
		/// </summary>
		public DropOffRoyal(int intCustomerID)
		{
			try
			{
				this.InitializeComponent();
				GlobalValue.G_CustomerID = intCustomerID;
				this.InitDropOff(intCustomerID);
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("R - Drop Off-DropOff() : " + ex.Message);
				MessageBox.Show("R - Drop Off-DropOff() : " + ex.Message);
			}
		}

		private void InitDropOff(int intCustomerID)
		{
			// Page_CreditFromEdit is reset to zero for a new order.
			this.Page_CreditFromEdit = 0m;
			this.dtt = DateTime.Now;
			this.dtt2 = DateTime.Now;
			// connectionString is empty until this call fills it, so it must run before the
			// SqlConnection is created.
			this.setDBConnetionInfoString();
			this.conNew = new SqlConnection(this.connectionString);
			this.initDefaultValues();
			// The slip takes its ID from slipGuid here; the restore constructors go the other way
			// and copy the restored slip's ID into slipGuid.
			this.slip.ID = this.slipGuid;
			this.customer = new CustomerSimply();
			// The customer is looked up before the slip and the page take its ID; if the lookup
			// fills nothing, both get the ID that a fresh CustomerSimply holds.
			this.getCustomerInfoUsingID(intCustomerID);
			this.slip.CustomerID = this.customer.ID;
			this.Page_customerID = this.customer.ID;
			// Order matters: categories and items are read before the item buttons are built and
			// shown, and the upcharge template is read before the six upcharge button groups are
			// filled.
			this.readItemCategories();
			this.readItems();
			this.initializeItemButtonControls();
			this.displayItems();
			this.readItemUpchargesTemplate();
			this.initializeFabricUpchargeButton();
			this.initializeMisceUpchargeButton();
			this.initializeColorUpchargeButton();
			this.initializeAlterUpchargeButton();
			this.initializeOtherUpchargeButton();
			this.initializeMoreUpchargeButton();
			this.setDueDateNTimeAtButton();
			// Both lists are replaced with empty ones, so a new order starts with no items or
			// options.
			this.slipItems = new List<SlipItem>();
			this.slipItemOptions = new List<SlipItemOption>();
			this.getDiscountOptions();
		}

		/// <summary>
		/// Builds a new order for the customer matched by the three phone parts. It repeats the
		/// InitDropOff steps inline, but leaves Page_CreditFromEdit and GlobalValue.G_CustomerID as
		/// they were.
		/// </summary>
		public DropOffRoyal(string parPhoneArea, string parPhoneMid, string parPhoneLast)
		{
			try
			{
				this.InitializeComponent();
				this.dtt = DateTime.Now;
				this.dtt2 = DateTime.Now;
				this.setDBConnetionInfoString();
				this.conNew = new SqlConnection(this.connectionString);
				this.initDefaultValues();
				this.slip.ID = this.slipGuid;
				this.customer = new CustomerSimply();
				this.getCustomerInfoUsingPhoneNo(parPhoneArea, parPhoneMid, parPhoneLast);
				this.slip.CustomerID = this.customer.ID;
				this.Page_customerID = this.customer.ID;
				this.readItemCategories();
				this.readItems();
				this.initializeItemButtonControls();
				this.displayItems();
				this.readItemUpchargesTemplate();
				this.initializeFabricUpchargeButton();
				this.initializeMisceUpchargeButton();
				this.initializeColorUpchargeButton();
				this.initializeAlterUpchargeButton();
				this.initializeOtherUpchargeButton();
				this.initializeMoreUpchargeButton();
				this.setDueDateNTimeAtButton();
				this.slipItems = new List<SlipItem>();
				this.slipItemOptions = new List<SlipItemOption>();
				this.getDiscountOptions();
				// An ID below 1, such as 0 when no customer matched, sends the user to the
				// DropSearch screen after the setup above has already run.
				if (this.customer.ID < 1)
				{
					GlobalModules.JumpToWindow(this, new DropSearch());
				}
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("Drop Off-DropOff()2 : " + ex.Message);
				MessageBox.Show("Drop Off-DropOff()2 : " + ex.Message);
			}
		}

		/// <summary>
		/// Rebuilds an order from XML files chosen by parKinds: 1 reads Slip.xml and Items.xml, and
		/// 2 reads Slipz.xml and Itemsz.xml, both relative to the working directory. Any other
		/// value reads no file and keeps whatever slip and slipItems already hold. A missing file
		/// throws, which the catch logs and shows, and the rest of setup is skipped.
		/// </summary>
		public DropOffRoyal(int intCustomerID, int parKinds)
		{
			try
			{
				this.InitializeComponent();
				this.Page_CreditFromEdit = 0m;
				this.dtt = DateTime.Now;
				this.dtt2 = DateTime.Now;
				this.setDBConnetionInfoString();
				this.conNew = new SqlConnection(this.connectionString);
				this.lblDueDate.Visibility = Visibility.Hidden;
				this.Page_CurrentGroup = 1;
				this.Page_CurrentGridIndex = -1;
				// All piece counters start at zero before the restored items are shown again.
				this.Page_LaundryPcs = 0;
				this.Page_ShirtPcs = 0;
				this.Page_HHPcs = 0;
				this.Page_DryCleaningPcs = 0;
				this.Page_AlterationPcs = 0;
				this.Page_HouseHoldPcs = 0;
				this.Page_OthersPcs = 0;
				this.Page_OneCopyFlag = false;
				if (parKinds == 1)
				{
					XmlSerializer slipSerializer = new XmlSerializer(typeof(Slip));
					FileStream fileStream = new FileStream("Slip.xml", FileMode.Open);
					XmlReader reader = XmlReader.Create(fileStream);
					this.slip = new Slip();
					// The slip is deserialized through an XmlReader over the file stream, and the
					// stream is closed once the slip is read.
					this.slip = (Slip)slipSerializer.Deserialize(reader);
					fileStream.Close();
					this.slipItems = new List<SlipItem>();
					XmlSerializer itemsSerializer = new XmlSerializer(typeof(List<SlipItem>));
					using (Stream stream = File.Open("Items.xml", FileMode.Open))
					{
						// Items are deserialized as one List<SlipItem> and copied one by one into
						// the fresh slipItems list.
						foreach (SlipItem item in (List<SlipItem>)itemsSerializer.Deserialize(stream))
						{
							this.slipItems.Add(item);
						}
					}
				}
				else if (parKinds == 2)
				{
					XmlSerializer slipSerializer = new XmlSerializer(typeof(Slip));
					FileStream fileStream = new FileStream("Slipz.xml", FileMode.Open);
					XmlReader reader = XmlReader.Create(fileStream);
					this.slip = new Slip();
					this.slip = (Slip)slipSerializer.Deserialize(reader);
					fileStream.Close();
					this.slipItems = new List<SlipItem>();
					XmlSerializer itemsSerializer = new XmlSerializer(typeof(List<SlipItem>));
					using (Stream stream = File.Open("Itemsz.xml", FileMode.Open))
					{
						foreach (SlipItem item in (List<SlipItem>)itemsSerializer.Deserialize(stream))
						{
							this.slipItems.Add(item);
						}
					}
				}
				// slipGuid is taken from the restored slip, so the page keeps using the saved slip
				// ID instead of a new one.
				this.slipGuid = this.slip.ID;
				this.resetTotalLabels();
				this.btnP.IsEnabled = false;
				this.customer = new CustomerSimply();
				this.getCustomerInfoUsingID(intCustomerID);
				// The ID is forced to the argument after the lookup, so the slip's customer ID
				// matches intCustomerID whatever the XML or the lookup held.
				this.customer.ID = intCustomerID;
				this.slip.CustomerID = this.customer.ID;
				this.Page_customerID = this.customer.ID;
				this.readItemCategories();
				this.readItems();
				this.initializeItemButtonControls();
				this.displayItems();
				this.displayMoreItems(1);
				this.readItemUpchargesTemplate();
				this.initializeFabricUpchargeButton();
				this.initializeMisceUpchargeButton();
				this.initializeColorUpchargeButton();
				this.initializeAlterUpchargeButton();
				this.initializeOtherUpchargeButton();
				this.initializeMoreUpchargeButton();
				this.setDueDateNTimeAtButton();
				this.getDiscountOptions();
				// The invoice grid is rebuilt from the restored items only when the customer ID is
				// 1 or more.
				if (this.customer.ID >= 1)
				{
					this.reOrganizeInVoiceGrid();
				}
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("R - Drop Off-DropOff() : " + ex.Message);
				MessageBox.Show("R - Drop Off-DropOff() : " + ex.Message);
			}
		}

		/// <summary>
		/// Rebuilds an order from a slip file at parFilePath and an item file named from the
		/// invoice number; invoice 1042, for example, reads i1042.xml from the working directory.
		/// The customer ID comes from the restored slip, not from an argument.
		/// </summary>
		public DropOffRoyal(string parFilePath, string parInvoiceNo, int parKinds)
		{
			try
			{
				this.InitializeComponent();
				this.Page_CreditFromEdit = 0m;
				this.dtt = DateTime.Now;
				this.dtt2 = DateTime.Now;
				this.setDBConnetionInfoString();
				this.conNew = new SqlConnection(this.connectionString);
				this.lblDueDate.Visibility = Visibility.Hidden;
				this.Page_CurrentGroup = 1;
				this.Page_CurrentGridIndex = -1;
				this.Page_LaundryPcs = 0;
				this.Page_ShirtPcs = 0;
				this.Page_HHPcs = 0;
				this.Page_DryCleaningPcs = 0;
				this.Page_AlterationPcs = 0;
				this.Page_HouseHoldPcs = 0;
				this.Page_OthersPcs = 0;
				this.Page_OneCopyFlag = false;
				XmlSerializer slipSerializer = new XmlSerializer(typeof(Slip));
				FileStream fileStream = new FileStream(parFilePath, FileMode.Open);
				XmlReader reader = XmlReader.Create(fileStream);
				this.slip = new Slip();
				this.slip = (Slip)slipSerializer.Deserialize(reader);
				fileStream.Close();
				this.slipItems = new List<SlipItem>();
				XmlSerializer itemsSerializer = new XmlSerializer(typeof(List<SlipItem>));
				using (Stream stream = File.Open("i" + parInvoiceNo + ".xml", FileMode.Open))
				{
					foreach (SlipItem item in (List<SlipItem>)itemsSerializer.Deserialize(stream))
					{
						this.slipItems.Add(item);
					}
				}
				this.slipGuid = this.slip.ID;
				int customerID = this.slip.CustomerID;
				this.resetTotalLabels();
				this.btnP.IsEnabled = false;
				// Address2 is set to an empty string before the lookup fills the rest of the
				// customer.
				this.customer = new CustomerSimply
				{
					Address2 = ""
				};
				this.getCustomerInfoUsingID(customerID);
				this.customer.ID = customerID;
				this.slip.CustomerID = this.customer.ID;
				this.Page_customerID = this.customer.ID;
				this.readItemCategories();
				this.readItems();
				this.initializeItemButtonControls();
				this.displayItems();
				this.displayMoreItems(1);
				this.readItemUpchargesTemplate();
				this.initializeFabricUpchargeButton();
				this.initializeMisceUpchargeButton();
				this.initializeColorUpchargeButton();
				this.initializeAlterUpchargeButton();
				this.initializeOtherUpchargeButton();
				this.initializeMoreUpchargeButton();
				this.setDueDateNTimeAtButton();
				this.getDiscountOptions();
				// Unlike the other restore constructor, this one closes conNew and rebuilds the
				// invoice grid without checking the customer ID.
				this.conNew.Close();
				this.reOrganizeInVoiceGrid();
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("R - Drop Off-DropOff() : " + ex.Message);
				MessageBox.Show("R - Drop Off-DropOff() : " + ex.Message);
			}
		}

		/// <summary>
		/// Opens an existing invoice by mode: 1 is edit, 2 hold, 3 quick, and 9 edit with reprint.
		/// Modes 1, 3 and 9 reset the slip, items and options, give the page a new slipGuid and
		/// load invoiceID from the database; mode 2 and any other value load nothing here. The
		/// customer comes from intCustomerID, and its ID overrides the slip's customer ID after the
		/// invoice load.
		/// </summary>
		public DropOffRoyal(int intCustomerID, int invoiceID, int EditOrHoldOrQuickMode)
		{
			try
			{
				this.InitializeComponent();
				this.Page_CreditFromEdit = 0m;
				this.dtt = DateTime.Now;
				this.dtt2 = DateTime.Now;
				this.setDBConnetionInfoString();
				this.conNew = new SqlConnection(this.connectionString);
				this.lblDueDate.Visibility = Visibility.Hidden;
				this.Page_CurrentGroup = 1;
				this.Page_CurrentGridIndex = -1;
				this.Page_LaundryPcs = 0;
				this.Page_ShirtPcs = 0;
				this.Page_HHPcs = 0;
				this.Page_DryCleaningPcs = 0;
				this.Page_AlterationPcs = 0;
				this.Page_HouseHoldPcs = 0;
				this.Page_OthersPcs = 0;
				this.Page_OneCopyFlag = false;
				// Reprint is cleared first, so only mode 9 turns it on; the other mode flags are
				// not cleared here.
				this.Page_boReprint = false;
				switch (EditOrHoldOrQuickMode)
				{
				case 1:
					this.Page_boEditMode = true;
					break;
				case 2:
					this.Page_boHoldMode = true;
					break;
				case 3:
					this.Page_boQuickMode = true;
					break;
				case 9:
					this.Page_boEditMode = true;
					this.Page_boReprint = true;
					break;
				}
				if (this.Page_boEditMode)
				{
					this.Page_intInvoicePID = invoiceID;
					this.slip = new Slip();
					this.slipItems = new List<SlipItem>();
					this.slipItemOptions = new List<SlipItemOption>();
					this.slipGuid = Guid.NewGuid();
					this.getInvoiceInfoFromDB(invoiceID);
				}
				else
				{
					if (EditOrHoldOrQuickMode == 3)
					{
						this.Page_intInvoicePID = invoiceID;
						this.slip = new Slip();
						this.slipItems = new List<SlipItem>();
						this.slipItemOptions = new List<SlipItemOption>();
						this.slipGuid = Guid.NewGuid();
						this.getInvoiceInfoFromDB(invoiceID);
					}
				}
				this.resetTotalLabels();
				this.btnP.IsEnabled = false;
				this.customer = new CustomerSimply();
				this.getCustomerInfoUsingID(intCustomerID);
				this.customer.ID = intCustomerID;
				this.slip.CustomerID = this.customer.ID;
				this.Page_customerID = this.customer.ID;
				// The visit count is copied from IntCom2, so this step must follow the customer
				// lookup.
				this.page_FamilyWashVisitTimes = this.customer.IntCom2;
				this.readItemCategories();
				this.readItems();
				this.initializeItemButtonControls();
				this.displayItems();
				this.displayMoreItems(1);
				this.readItemUpchargesTemplate();
				this.initializeFabricUpchargeButton();
				this.initializeMisceUpchargeButton();
				this.initializeColorUpchargeButton();
				this.initializeAlterUpchargeButton();
				this.initializeOtherUpchargeButton();
				this.initializeMoreUpchargeButton();
				this.setDueDateNTimeAtButton();
				this.getDiscountOptions();
				if (this.customer.ID >= 1)
				{
					this.reOrganizeInVoiceGrid();
				}
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("Drop Off-DropOff()3 : " + ex.Message);
				MessageBox.Show("Drop Off-DropOff()3 : " + ex.Message);
			}
		}

		/// <summary>
		/// Runs when the control is loaded. It writes a history entry, applies store options, may
		/// switch to or lock the screen to wash-and-fold, then handles the pickup check, the token,
		/// the note popup or reprint, business info and the balance label. The final history entry
		/// and the other-image refresh sit outside the try, so they run even after an error has
		/// been shown.
		/// </summary>
		private void DropOffRoyalUI_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				GlobalModules.writeHistoryToFile(1000, this.customer.PhoneArea + "-" + this.customer.PhoneMid + "-" + this.customer.PhoneLast + " : " + this.customer.LastName + ", " + this.customer.FirstName + " => 000 : _LOADED");

				this.organazeStoreOptions();
				// Subscribes to the invoice grid's container generator so that
				// dgInvoiceItemContainerGenerator_StatusChanged runs when row containers change
				// status.
				this.dgInvoice.ItemContainerGenerator.StatusChanged += new EventHandler(this.dgInvoiceItemContainerGenerator_StatusChanged);
				this.PrinterName = SettingInfo.InvoicePrinterName;
				GlobalValue.G_CustomerID = this.customer.ID;
				this.hideEveryGrid();
				if (Options.boWashAndFold)
				{
					// Raising ClickEvent runs the wash-and-fold button's Click handlers as if it
					// were pressed; focus then moves to the by-pound box.
					this.btnWashFold.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
					this.txtByPound.Focus();
				}
				// When onlyWashNFold is above zero, these are disabled: hold, total discount,
				// copy, alter-only, press-only, starch, more items, the More and fifth buttons of
				// each upcharge group, and all 21 item buttons.
				if (Options.onlyWashNFold > 0)
				{
					this.btnHold.IsEnabled = false;
					this.btnFabricMore.IsEnabled = false;
					this.btnColorMore.IsEnabled = false;
					this.btnAlterMore.IsEnabled = false;
					this.btnOthersMore.IsEnabled = false;
					this.btnMisceMore.IsEnabled = false;
					this.btnOther.IsEnabled = false;
					this.btnTotalDiscount.IsEnabled = false;
					this.btnFabric5.IsEnabled = false;
					this.btnColor5.IsEnabled = false;
					this.btnAlter5.IsEnabled = false;
					this.btnOther5.IsEnabled = false;
					this.btnMisce5.IsEnabled = false;
					this.btnCopy.IsEnabled = false;
					this.btnAlterOnly.IsEnabled = false;
					this.btnPressOnly.IsEnabled = false;
					this.btnStarch.IsEnabled = false;
					this.btnMoreItems.IsEnabled = false;
					this.btnItem1.IsEnabled = false;
					this.btnItem2.IsEnabled = false;
					this.btnItem3.IsEnabled = false;
					this.btnItem4.IsEnabled = false;
					this.btnItem5.IsEnabled = false;
					this.btnItem6.IsEnabled = false;
					this.btnItem7.IsEnabled = false;
					this.btnItem8.IsEnabled = false;
					this.btnItem9.IsEnabled = false;
					this.btnItem10.IsEnabled = false;
					this.btnItem11.IsEnabled = false;
					this.btnItem12.IsEnabled = false;
					this.btnItem13.IsEnabled = false;
					this.btnItem14.IsEnabled = false;
					this.btnItem15.IsEnabled = false;
					this.btnItem16.IsEnabled = false;
					this.btnItem17.IsEnabled = false;
					this.btnItem18.IsEnabled = false;
					this.btnItem19.IsEnabled = false;
					this.btnItem20.IsEnabled = false;
					this.btnItem21.IsEnabled = false;
				}
				this.checkPickupInvoice();
				this.tokenNo = this.getTokenNo();
				// A reprint skips the note popup and the customer ID write, and instead presses
				// the print button further down.
				if (!this.Page_boReprint)
				{
					this.PopupNote();
					GlobalModules.writeCustomerID(this.customer.ID.ToString(), 1);
				}
				this.PrinterName = SettingInfo.InvoicePrinterName;
				this.Page_CustomerCredit = Convert.ToDecimal(this.customer.Credit);
				this.lblOrderNote.Content = "";
				this.conNew.Close();
				if (this.Page_boReprint)
				{
					this.btnPrint.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
				}
				// An empty business name means business info was not read earlier, so it is read
				// again and the condition is logged.
				if (BusinessInfo.BusinessName == "")
				{
					GlobalModules.getBusinessInfo();
					GlobalModules.writeMessageToFile("Drop Off-DropOffUI_Loaded() : Drop off : Business Info reading error");
				}
				if (Options.ScaleEntryDisable == 1)
				{
					this.txtByPound.IsEnabled = false;
				}
				// The balance label has three sources. For one business name with a non-account
				// customer, it shows the sum of unpaid picked-up invoices. For an account customer
				// (Account "1"), it shows the stored procedure balance; otherwise it shows a flat
				// $0.00. Account customers take the second path even for that business, because
				// the first test also requires a non-account customer. ToUpper makes the name
				// match case-insensitive.
				if (BusinessInfo.BusinessName.ToUpper().Contains("TELLARO") && this.customer.Account != "1")
				{
					this.getUnpaidBalance();
				}
				else
				{
					if (this.customer.Account == "1")
					{
						this.Page_AccountBalance = StoredProcedures.GetAccountBalance(this.customer.ID);
						// A result of -9999999 is handled as a failure: the stored procedure's
						// error message is shown, and the label is left as it was.
						if (this.Page_AccountBalance == -9999999m)
						{
							MessageBox.Show(StoredProcedures.ErrorMessage);
						}
						else
						{
							this.lblBalance1.Content = this.Page_AccountBalance.ToString("C", GlobalValue.minusFormat);
						}
					}
					else
					{
						this.lblBalance1.Content = "$0.00";
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
			// Second history entry, with code 1 instead of the 1000 written at the start.
			GlobalModules.writeHistoryToFile(1, this.customer.PhoneArea + "-" + this.customer.PhoneMid + "-" + this.customer.PhoneLast + " : " + this.customer.LastName + ", " + this.customer.FirstName);
			// Images are cleared before drawing, so an icon from an earlier match does not stay
			// when a label no longer matches.
			this.resetOtherImage();
			this.drawOtherImage();
		}

		/// <summary>
		/// Hides the zero-pay cancel button and labels when ZeroPayRate is empty or exactly "0",
		/// "0.00" or "$0.00". Other spellings of zero, such as "0.0", leave them visible.
		/// </summary>
		private void organazeStoreOptions()
		{
			if (Options.ZeroPayRate == "" || Options.ZeroPayRate == "0" || Options.ZeroPayRate == "0.00" || Options.ZeroPayRate == "$0.00")
			{
				this.btnCancelZeropay.Visibility = Visibility.Hidden;
				this.lblZeropay.Visibility = Visibility.Hidden;
				this.lblZeropayTitle.Visibility = Visibility.Hidden;
			}
		}

		private void resetOtherImage()
		{
			// Each of the five images gets a null source and zero height, so none shows or takes
			// space until drawOtherImage sets it.
			BitmapImage source = new BitmapImage();
			source = null;
			this.lOther1.Source = source;
			this.lOther2.Source = source;
			this.lOther3.Source = source;
			this.lOther4.Source = source;
			this.lOther5.Source = source;
			this.lOther1.Height = 0.0;
			this.lOther2.Height = 0.0;
			this.lOther3.Height = 0.0;
			this.lOther4.Height = 0.0;
			this.lOther5.Height = 0.0;
		}

		/// <summary>
		/// Sets an icon on each of the five other-upcharge images from its button's label text. The
		/// checks run in order and are case-sensitive, so a later match wins: a label containing
		/// both "Plaid" and "Print" ends with the Print icon. itemOtherButtons must hold at least
		/// five buttons, or the indexing throws.
		/// </summary>
		private void drawOtherImage()
		{
			List<Image> otherImages = new List<Image>
			{
				this.lOther1,
				this.lOther2,
				this.lOther3,
				this.lOther4,
				this.lOther5
			};
			for (int i = 0; i < 5; i++)
			{
				if (this.itemOtherButtons[i].LabelDescription.Text.Contains("Plaid"))
				{
					// The pack URI loads the icon from the application's own resources. Matched
					// images get height 35, so they become visible after resetOtherImage set them
					// to 0.
					BitmapImage source = new BitmapImage(new Uri("pack://Application:,,,/icons/Plaid.PNG"));
					otherImages[i].Source = source;
					otherImages[i].Height = 35.0;
				}
				if (this.itemOtherButtons[i].LabelDescription.Text.Contains("Polka"))
				{
					BitmapImage source = new BitmapImage(new Uri("pack://Application:,,,/icons/PolkaDot.PNG"));
					otherImages[i].Source = source;
					otherImages[i].Height = 35.0;
				}
				if (this.itemOtherButtons[i].LabelDescription.Text.Contains("Check"))
				{
					BitmapImage source = new BitmapImage(new Uri("pack://Application:,,,/icons/Check.PNG"));
					otherImages[i].Source = source;
					otherImages[i].Height = 35.0;
				}
				if (this.itemOtherButtons[i].LabelDescription.Text.Contains("Flower"))
				{
					BitmapImage source = new BitmapImage(new Uri("pack://Application:,,,/icons/Flower.PNG"));
					otherImages[i].Source = source;
					otherImages[i].Height = 35.0;
				}
				if (this.itemOtherButtons[i].LabelDescription.Text.Contains("Print"))
				{
					BitmapImage source = new BitmapImage(new Uri("pack://Application:,,,/icons/Print.PNG"));
					otherImages[i].Source = source;
					otherImages[i].Height = 35.0;
				}
			}
		}

		/// <summary>
		/// Sums the balances of this customer's invoices that are not voided, are the final version
		/// and are not charged, and that have a positive balance, no remaining pieces and a pickup
		/// date. SUM without GROUP BY returns one row even when nothing matches; its null value
		/// shows as $0.00. The adapter opens and closes conNew itself when it is closed.
		/// </summary>
		private void getUnpaidBalance()
		{
			SqlCommand sqlCommand = new SqlCommand("Select sum(Balance) as UnpaidBalance From Invoice where ( CustomerID = @CustomerID) and  (  Voided = 'False'  and FinalVersion = 'True' and IsCharged = 'False'  and ( Balance > 0 AND RemainPieces = 0 AND PickupDate is not null )  ) ", this.conNew)
			{
				CommandType = CommandType.Text
			};
			// Uses Page_customerID, which the constructors set from the customer's ID.
			sqlCommand.Parameters.AddWithValue("@CustomerID", this.Page_customerID);
			SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
			DataSet dataSet = new DataSet();
			sqlDataAdapter.Fill(dataSet);
			if (dataSet.Tables[0].Rows.Count > 0)
			{
				if (dataSet.Tables[0].Rows[0]["UnpaidBalance"] != DBNull.Value)
				{
					this.lblBalance1.Content = Convert.ToDecimal(dataSet.Tables[0].Rows[0]["UnpaidBalance"]).ToString("C", GlobalValue.minusFormat);
				}
				else
				{
					this.lblBalance1.Content = "$0.00";
				}
			}
		}

		/// <summary>
		/// Returns a customer's account balance as text, using its own connection rather than
		/// conNew. It sums active AccountInvoice balances created up to now. When the sum is null,
		/// it falls back to minus the payment total if checkNoAccountHistory is true, and to zero
		/// otherwise. A negative result is then replaced by the balance of the newest matching row
		/// by ID.
		/// </summary>
		private string getCustomerBalance(int parCustomerID)
		{
			string balanceText = "0.00";
			decimal balance = 0m;
			try
			{
				SqlConnection sqlConnection = new SqlConnection(this.connectionString);
				SqlCommand sqlCommand = new SqlCommand(" Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and CustomerID = @CustomerID  and CreateDate <= @Now", sqlConnection)
				{
					CommandType = CommandType.Text
				};
				sqlCommand.Parameters.AddWithValue("@CustomerID", parCustomerID);
				sqlCommand.Parameters.AddWithValue("@Now", DateTime.Now);
				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
				DataSet dataSet = new DataSet();
				sqlDataAdapter.Fill(dataSet);
				if (dataSet.Tables[0].Rows.Count > 0)
				{
					if (dataSet.Tables[0].Rows[0]["AmountDue"] != DBNull.Value)
					{
						balance = Convert.ToDecimal(dataSet.Tables[0].Rows[0]["AmountDue"]);
					}
					else
					{
						// With no invoice rows, payments count as credit: a payment total of 25.00
						// gives -25.00.
						if (this.checkNoAccountHistory(parCustomerID))
						{
							balance = this.getCustomerPaymentTotal(parCustomerID) * decimal.MinusOne;
						}
						else
						{
							balance = 0m;
						}
					}
				}
				sqlConnection.Close();
				// A negative balance is swapped for the newest row's balance, so a sum of -10.00
				// with a newest row of 5.00 gives $5.00. When the negative came from the payment
				// fallback, no rows exist, so -25.00 stays and formats as $-25.00.
				if (balance < 0m)
				{
					SqlConnection sqlConnection2 = new SqlConnection(this.connectionString);
					SqlCommand sqlCommand2 = new SqlCommand("Select * From AccountInvoice where Active = 'True' and CustomerID = @CustomerID  and CreateDate <= @Now order by ID desc", sqlConnection2)
					{
						CommandType = CommandType.Text
					};
					sqlCommand2.Parameters.AddWithValue("@CustomerID", parCustomerID);
					sqlCommand2.Parameters.AddWithValue("@Now", DateTime.Now);
					SqlDataAdapter sqlDataAdapter2 = new SqlDataAdapter(sqlCommand2);
					DataSet dataSet2 = new DataSet();
					sqlDataAdapter2.Fill(dataSet2);
					if (dataSet2.Tables[0].Rows.Count > 0)
					{
						balance = Convert.ToDecimal(dataSet2.Tables[0].Rows[0]["Balance"]);
					}
					sqlConnection2.Close();
				}
				// Invariant culture keeps a dot as the decimal separator whatever the machine's
				// culture.
				balanceText = "$" + balance.ToString("0.00", CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				// On failure the message is shown and the method still returns "0.00" without the
				// "$", because balanceText keeps its initial value.
				MessageBox.Show(" DropMain - getCustomerBalance : " + ex.Message.ToString());
			}
			return balanceText;
		}
	}
}
