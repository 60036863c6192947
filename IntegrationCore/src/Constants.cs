using System;
using System.Collections.Generic;
using System.Linq;

namespace IntegrationCore
{
    /// <summary>
    /// The event that starts or end the debug. This event is intended to enable writing debug information to a log file
    /// </summary>
    /// <param name="debugData"> Event data, beginning or ending of the function starting with #
    /// </param>
    public delegate void DebugEventHandler(String debugData);

    /// <summary>
    /// The event that is called when a slip or result receipt received from device. Is intended to print it.
    /// </summary>
    /// <param name="lines" > List of lines on receipt
    /// </param>
    public delegate void TlvEventHandler(List<String> lines);

    //Style of a line on slip
    public enum LineStyle {
        /// <summary>
        /// The values are explicit, so renumbering Normal (6) or Bold (9) changes the number any
        /// caller passes on for a line style.
        /// </summary>
        Normal = 6,
        Bold = 9
    }
    
    /// <summary>
    /// Defines method of pairing operation, Active for SPB paired and Passive for FCR paired.
    /// </summary>   
    public enum ActivePassive {
        /// <summary>
        /// The values come from declaration order: Active is 0 and Passive is 1. Inserting a member
        /// before them shifts both values.
        /// </summary>
        Active,
        Passive
    }

    /// <summary>
    /// Defines the type of item adjustments where the parameter is "1" or "0". If it's percentage the parameter that interpreted as valid value is beween
    /// 0.00 and 100.00 and decimal adjustment values are accepted, either by 'amount' a specific amount of monetary value is to discount or surcharge.
    /// The digit of amount is interpreted according to the devices currency
    /// </summary>
    public enum AdjustmentType {
        /// <summary>
        /// The underlying values follow declaration order, 0 to 3, so reordering members changes
        /// what a stored or passed integer means.
        /// </summary>
        DiscountByAmount,
        SurchargeByAmount,
        DiscountByPercent,
        SurchargeByPercent
    }

    /// <summary>
    /// Sales are made differently according to the information stored in the products master file. Define what type of sale will be made.
    /// </summary>
    public enum SaleItemType {
        /// <summary>
        /// The underlying values follow declaration order from 0. Add new kinds at the end so
        /// existing values keep their meaning.
        /// </summary>
        SectionSale,///Sale by using section number
        SaleByPluNo, /// Sale by using plu number
        NewPluSale, /// Sale by using new plu barcode
        SaleByPluName ///Sale by using plu name
    }

    /// <summary>
    /// Definitions that state if the request items are included in a settings download. Downloads may include more than one of the items below
    /// </summary>
    [Flags]
    public enum SettingItem {
        /// <summary>
        /// Each member holds a single bit, so items combine with |. For example, Product | Section
        /// is 0x08 | 0x10 = 0x18. None (0) means nothing is requested and must not be tested with
        /// HasFlag, which is always true for 0.
        /// </summary>
        None = 0,            
        ProductVersion = 0x01,  //Defines that product version is included in the setting download request                             
        SectionVersion = 0x02, //Defines that section version is included in the setting download request                              
        VatgroupVersion = 0x04,//Defines that vatgroup version is included in the setting download request                              
        Product = 0x08,   //Defines that product list is included in the setting download request                                      
        Section = 0x10,    //Defines that section list is included in the setting download request                                    
        Vatgroup = 0x20,   //Defines that vatgroup list is included in the setting download request                                    
        ReceiptHeader = 0x40,   //Defines that receipt headers are included in the setting download request                                
        Cashier = 0x80,    //Defines that cashier list is included in the setting download request                                  
        Exchange = 0x100,   //Defines that exchange rates are included in the setting download request                                 
        OtherPayments = 0x200,   //Defines that other paymen list is included in the setting download request                              
        OtherSettings = 0x400 , //Defines some other setting are included in the setting download request                              
    }

    /// <summary>
    /// Defines the command that can be included in a transaction file. With those commands, cashiers can be logged in and out, a sale can be cancelled or trial printed etc.
    /// </summary>
    public enum UnmanagedCmd {
        /// <summary>
        /// The values follow declaration order from 0. Appending keeps existing values stable,
        /// while inserting or reordering renumbers every later command.
        /// </summary>
        Init,           // Define the communication protocol and flow method that is used to exchange messages         
        Pair,           // To bring the device to the specified state, and to determine the device communicatoin parameters if necessary.
        Login,          //Loges in a cashier to device.
        Logout,         //Logouts the cashier
        TrySale,        //Initiates a sale.
        GetSaleResult,  //Initiates a sale when the amount and the payment are not known. 
        TrySettingDownload, //Initiates the download of setting to the device like section list, product list, etc.
        LockedKey,      //Locks the keyboard of the device to disable the manual editing.
        OpenKey,        //Unlocks the keyboard of the devic enabling the manual editing.
        XReport,        //Prints x or z report.
        ZReport,        //Classifies all the sales made to a ZReport.
        FiscalReference,//Reads some information like most recent z number, doc no or date from device to update software
        ZDetail,        //Get the detail of a z report.
        RemoveSettings, //Removes all settings downloaded before from the device.
        TransFile,      //Gets the transaction file downloaded from the device.
        ReturnReceipt,  //Returns a sale made on day by using some information from the customer's already issued receipt.
        SlipInfo ,       //Print message on slip
        BankRequest ,      //Initiates a bank operation.
        OpenDrawer        //Opens the cash drawer.
    }

    /// <summary>
    /// Errors that are returned by the device as response code or detected while parsing a response
    /// </summary>
    public enum FcrError {
        /// <summary>
        /// Codes 1 to 99 line up with the two-character response code that ParseResponse converts
        /// to an integer and casts here, so "02" becomes ZReportRequired. Values 100 and above
        /// cannot come from a two-digit code.
        /// </summary>
        None = 0,
        SequenceNrNotReceived = 1,
        ZReportRequired = 2,
        InvalidItemsCounter = 3,
        SaleDetailBlockNotReceived = 4,
        SalesNotFound = 5,
        ReferenceNumberUsedBefore = 6,
        ExceedsReceiptLimit = 7,
        InvalidCashierId = 8,
        RequiredTagNotReceived = 9,
        TotalBlockNrNotReceived = 10,
        CurrentBlockNrNotReceived = 11,
        SectionVersionNotReceived = 12,
        VatVersionNotReceived = 13,
        PluVersionNotReceived = 14,
        SaleReferenceNumNotReceived = 15,
        SaleReferenceNumCanNotBeZero = 16,
        InvalidPluVersion = 17,
        InvalidSectionVersion = 18,
        InvalidVatVersion = 19,
        CashierIdNotReceived = 20,
        TotalBlockCounterCanNotBeZero = 21,
        CardNotRead = 22,
        MissingPackage = 23,
        SalesOfZNotExists = 24,
        InvalidPlu = 25,
        InvalidSection = 26,
        InvalidPaymentTotal = 27,
        InvalidPrice = 28,
        InvalidVatgroup = 29,
        NotEnoughStock = 30,
        InvalidItemAdjustment = 31,
        InvalidVatRate = 32,
        InvalidSurcharge = 33,
        InvalidDiscount = 34,
        LoginLogoutFailed = 35,
        SlipCouldnotPrint = 36,
        InvalidCreditAmount = 37,
        InvalidExchangeAmount = 38,
        InvalidSSN_VatNumber = 39,
        UnAuthorizedCashier = 40,
        InvalidOtherPayments = 41,
        PayItemsOverLoad = 42,
        InvalidBlockNumber = 43,
        InvalidRcptTime = 44,
        ZReportNotFound = 45,
        BankNotDefinedOnSystem = 46,
        InvalidBankOpType = 47,
        InvalidStanNo = 48,
        InvalidBatchNo = 49,
        InvalidAcqId = 50,
        InvalidBankRefNo = 51,
        BillCompanyMax = 52,
        InvalidBillFirm = 53,
        InvalidFiscalId = 54,
        InvalidZNo = 55,
        InvalidDocNo = 56,
        InvalidEruNo = 57,
        BankOperationUnsuccessfull = 58,
        /// <summary>
        /// Numbers in the gaps (59 to 79 and others) still cast to FcrError without error; they
        /// simply have no named member.
        /// </summary>
        SequenceNrMismatches = 80,
        SystemBusy = 91,
        SystemError = 96,
        LicenceRequired = 99,
        CommError = 100,
        UnexpectedMessageId = 101,
        InvalidMessagePacket = 102,
        InvalidMessageLen = 103,
        InvalidBlockLen = 104,
        ZCouldNotBeParsed = 105,
        /// <summary>
        /// This value lies outside the range a two-digit device response code can produce.
        /// </summary>
        UnmanagedApiFormat = 256
    }
}
