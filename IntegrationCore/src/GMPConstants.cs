/*
 * Defines the integer codes and byte widths used to build and read messages exchanged with the
 * FCR: request and response message identifiers, group codes, data tags and field lengths. Every
 * member is a compile-time constant in a class with no state, so they can be used anywhere in the
 * assembly with no call order. Codes are written in hexadecimal so their byte width shows
 * directly. The length classes give the byte counts that parsers such as ZDetail use to step
 * through a response buffer.
 */
namespace IntegrationCore
{
    /// <summary>
    /// Request codes, each fitting in three bytes to match GMPConstants.LEN_MSG_TAG. Most share
    /// their lowest byte with a code in RspMsgFromFCR and differ only in the middle byte, 0x8A here
    /// against 0x8E there; for example, REQ_SALE 0xFF8A06 pairs with RSP_SALE 0xFF8E06.
    /// </summary>
    internal class ReqMsgToFCR
    {
        internal const int REQ_DOWNLOAD_SETTINGS = 0xFF8A02;
        internal const int REQ_TRANSACTION_FILE = 0xFF8A03;
        internal const int REQ_FISCAL_REFERENCE = 0xFF8A05;
        internal const int REQ_SALE = 0xFF8A06;
        internal const int REQ_Z_DATA = 0xFF8A08;
        internal const int REQ_UPLOAD_SETTINGS = 0xFF8A09;
        /// <summary>
        /// The response code with the same low byte, 0x0A, is RspMsgFromFCR.RSP_DOWNLOAD_PRG_FILE,
        /// which has a different name.
        /// </summary>
        internal const int REQ_DOWNLOAD_PLU_FILE = 0xFF8A0A;
        internal const int REQ_USER_LOGIN = 0xFF8A0C;
        internal const int REQ_PRINT_SLIP = 0xFF8A0D;
        internal const int REQ_REMOVE_SETTINGS = 0xFF8A0E;
        internal const int REQ_PROG_BITMAP_LOGO = 0xFF8A0F;
        internal const int REQ_BANK_OPTIONS = 0xFF8A11;
        internal const int REQ_RETURN_RECEIPT = 0xFF8A12;
        /// <summary>
        /// RspMsgFromFCR declares no constant with low byte 0x52, so there is no response code to
        /// look up for this request.
        /// </summary>
        internal const int REQ_TRANSPARENT = 0xFF8A52;
        internal const int REQ_BULKDATA = 0xFF8A62;

        public ReqMsgToFCR()
        {
        }
    }

    /// <summary>
    /// Values mirror ReqMsgToFCR with 0x8E in place of 0x8A in the middle byte, so a request and
    /// its reply can be matched by the lowest byte.
    /// </summary>
    internal class RspMsgFromFCR
    {
        internal const int RSP_DOWNLOAD_SETTINGS = 0xFF8E02;
        internal const int RSP_TRANSACTION_FILE = 0xFF8E03;
        internal const int RSP_FISCAL_REFERENCE = 0xFF8E05;
        internal const int RSP_SALE = 0xFF8E06;
        internal const int RSP_Z_DATA = 0xFF8E08;
        internal const int RSP_UPLOAD_SETTINGS = 0xFF8E09;
        internal const int RSP_DOWNLOAD_PRG_FILE = 0xFF8E0A;
        internal const int RSP_USER_LOGIN = 0xFF8E0C;
        internal const int RSP_PRINT_SLIP = 0xFF8E0D;
        internal const int RSP_REMOVE_SETTINGS = 0xFF8E0E;
        internal const int RSP_PROG_BITMAP_LOGO = 0xFF8E0F;
        internal const int RSP_BANK_OPTIONS = 0xFF8E11;
        internal const int RSP_RETURN_RECEIPT = 0xFF8E12;
        internal const int RSP_BULKDATA = 0xFF8E62;

        public RspMsgFromFCR()
        {
        }
    }

    /// <summary>
    /// Byte widths of framing and common fields. LEN_MSG_TAG, LEN_DATA_TAG and LEN_GRUP_TAG match
    /// the widths of the hex codes in the other classes: 0xFF8A06 and 0xDF8204 take three bytes,
    /// while 0xDF02 takes two.
    /// </summary>
    internal class GMPConstants
    {
        internal const int LEN_TPDU = 5;
        internal const int LEN_MSG_TAG = 3;
        internal const int LEN_DATA_TAG = 3;
        internal const int LEN_GRUP_TAG = 2;
        /// <summary>
        /// This is twelve bytes, while CrLength.LEN_SERIAL is eleven. The two classes are separate
        /// sets, so take the width from the class that belongs to the field being parsed.
        /// </summary>
        internal const int LEN_SERIAL = 12;
        internal const int LEN_SEQUENCE = 3;
        internal const int LEN_DATE = 3;
        internal const int LEN_LONGDATE = 4;
        internal const int LEN_TIME = 3;
        internal const int LEN_TIMESHORT = 2;
        internal const int LEN_RESP_CODE = 2;
        internal const int LEN_TERMID = 8;
        internal const int LEN_MERCHID = 16;
        internal const int LEN_TAXNO = 6;
        internal const int LEN_DATETIME = 5;
        internal const int LEN_FULLDATETIME = 7;
        internal const int LEN_LOADDATE = 5;
        internal const int LEN_PSTNINFO = 6;
        internal const int LEN_TRMK = 32;
        internal const int LEN_TRAK = 32;
        internal const int LEN_TREK = 32;
        internal const int LEN_ENC_TRMK = 256;
        internal const int LEN_ENC_FISC = 256;
        internal const int LEN_SIGN_TRMK_FISC = 256;
        internal const int LEN_SIGN_TRAK_TREK = 256;
        internal const int LEN_IP = 6;
        internal const int LEN_PORT = 3;
        internal const int LEN_PHONE = 5;
        internal const int LEN_EXTDEV_VENDORNAME = 20;
        internal const int LEN_EXTDEV_MODEL = 20;
        internal const int LEN_EXTDEV_SERIAL = 16;
    }

    /// <summary>
    /// Two-byte group codes, sized by GMPConstants.LEN_GRUP_TAG.
    /// </summary>
    internal class GroupTag
    {
        internal const int DG_TRANSACTION = 0xDF02;
        internal const int DG_SPECIAL_DATA = 0xDF40;
        internal const int DG_EXTERNALDATA = 0xDF41;
        internal const int DG_SECURE_DATA = 0xDF42;
    }

    /// <summary>
    /// Three-byte data tags in the 0xDF82xx range, sized by GMPConstants.LEN_DATA_TAG.
    /// </summary>
    internal class TransactDataTag
    {
        internal const int TAG_SERIAL = 0xDF8204;
        internal const int TAG_SEQUENCE = 0xDF8208;
        internal const int TAG_OP_DATE = 0xDF8209;
        internal const int TAG_OP_TIME = 0xDF820A;
        internal const int TAG_UTN = 0xDF820B;
        internal const int TAG_RESP_CODE = 0xDF820D;
        internal const int TAG_ERRORCODE = 0xDF820E;
        internal const int TAG_SYSDATE = 0xDF8210;
        internal const int TAG_SYSTIME = 0xDF8211;
    }

    internal class CrTag
    {
        /// <summary>
        /// Has the same value as TransactDataTag.TAG_UTN, 0xDF820B. A C# switch over raw tag values
        /// cannot list both as case labels, because duplicate case values do not compile, so one
        /// branch has to handle both.
        /// </summary>
        internal const int TAG_ZNUMBER = 0xDF820B;
        internal const int TAG_MERCHANT_CODE = 0xDFE001;
        internal const int TAG_TERMINAL_CODE = 0xDFE002;
        internal const int TAG_CASHIER_CODE = 0xDFE003;
        internal const int TAG_PRODUCT_VERSION = 0xDFE004;
        internal const int TAG_SECTION_VERSION = 0xDFE005;
        internal const int TAG_VATGRUP_VERSION = 0xDFE006;
        internal const int TAG_FISCALREF_BLOCK = 0xDFE007;
        internal const int TAG_SALEREF_NUMBER = 0xDFE008;
        internal const int TAG_BLOCK_COUNT = 0xDFE019;
        internal const int TAG_BLOCK_NR = 0xDFE01A;
        internal const int TAG_PRODUCT_BLOCK = 0xDFE01B;
        internal const int TAG_SECTION_BLOCK = 0xDFE01D;
        internal const int TAG_VATGRP_BLOCK = 0xDFE01F;
        internal const int TAG_SALE_BLOCK = 0xDFE02A;
        internal const int TAG_CUSTOM_MESSAGE = 0xDFE02B;
        internal const int TAG_OLD_INVOICE_BLOCK = 0xDFE02C;
        internal const int TAG_SERVICE_BLOCK = 0xDFE02D;
        /// <summary>
        /// Declared out of numeric order, as are the TAG_BANK_* values below. Check any new
        /// 0xDFE0xx value against the whole list so that no value is used twice.
        /// </summary>
        internal const int TAG_TAXFREE_BLOCK = 0xDFE060;
        internal const int TAG_SALE_PARAMETERS = 0xDFE02E;
        internal const int TAG_DRAWER_OPERATIONS = 0xDFE030;
        internal const int TAG_ADVANCE_SALE = 0xDFE031;
        internal const int TAG_ZDETAIL_BLOCK = 0xDFE03A;
        internal const int TAG_WAITING_ZCOUNT = 0xDFE03B;
        internal const int TAG_RCPT_HEADER_BLOCK = 0xDFE04A;
        internal const int TAG_CASHIER_BLOCK = 0xDFE04B;
        internal const int TAG_EXCHANGE_BLOCK = 0xDFE04C;
        internal const int TAG_OTHER_SETTING_BLOCK = 0xDFE04D;
        internal const int TAG_LOCK_KEYS = 0xDFE04E;
        internal const int TAG_CASHIER_LOGIN = 0xDFE05B;
        internal const int TAG_RAWDATA_BLOCK = 0xDFE05C;
        internal const int TAG_OTHER_PAY_BLOCK = 0xDFE05E;
        internal const int TAG_BANK_OP_TYPE = 0xDFE021;
        internal const int TAG_BANK_STAN_NO = 0xDFE022;
        internal const int TAG_BANK_BATCH_NO = 0xDFE023;
        internal const int TAG_BANK_ACQ_ID = 0xDFE024;
        internal const int TAG_BANK_REF_NO = 0xDFE025;
        internal const int TAG_BANK_LIST = 0xDFE026;
        internal const int TAG_BANK_AMOUNT = 0xDFE027;
        internal const int TAG_BANK_VAT = 0xDFE028;
        internal const int TAG_RETURN_RCPT_BLOCK = 0xDFE029;
    }

    /// <summary>
    /// Byte counts for register fields. ZDetail passes LEN_DOC_NO, LEN_ZNO, LEN_ERUNO, LEN_AMOUNT
    /// and LEN_VATRATE as the number of bytes to read and then advances its offset by that amount.
    /// Changing one of these shifts every later field that ZDetail parses.
    /// </summary>
    internal class CrLength
    {
        internal const int LEN_PARAMETER = 2;
        internal const int LEN_MERCHANT_CODE = 4;
        internal const int LEN_TERMINAL_CODE = 4;
        internal const int LEN_CASHIER_CODE = 2;
        internal const int LEN_VERSION = 3;
        internal const int LEN_REFERANS_NR = 3;
        internal const int LEN_SERIAL = 11;
        internal const int LEN_ZNO = 2;
        internal const int LEN_ERUNO = 2;
        internal const int LEN_DOC_NO = 3;
        /// <summary>
        /// This is the width of each money field ZDetail reads. ZDetail reads 55 amounts of this
        /// size, which is 330 bytes of its block.
        /// </summary>
        internal const int LEN_AMOUNT = 6;
        internal const int LEN_TAG_BANK_VAT = 6;
        internal const int LEN_EXCHANGE_CODE = 2;
        internal const int LEN_CNT_BANK_PAYMENT = 1;
        internal const int LEN_ACQUIRE_ID = 2;
        internal const int LEN_BANK_OP_TYPE = 1;
        internal const int LEN_INSTALLMENT = 1;
        internal const int LEN_BANK_STAN_NO = 3;
        internal const int LEN_BANK_BATCH_NO = 3;
        internal const int LEN_BANK_ASC_REF_NO = 12;
        internal const int LEN_CNT_TRNS_ITEMS = 1;
        internal const int LEN_PLU_NO = 3;
        internal const int LEN_SEC_NO = 1;
        internal const int LEN_PLUNAME_SALE = 20;
        internal const int LEN_UNDEF_PLU_SECTION = 1;
        internal const int LEN_QUANTITY = 3;
        internal const int LEN_BANK_NAME = 24;
        internal const int LEN_CNT_ADJUSTMENT = 1;
        internal const int LEN_ADJUSTMENT_TARGET = 1;
        internal const int LEN_ADJUSTMENT_TYPE = 1;
        internal const int LEN_CNT_EXCHANGE = 1;
        internal const int LEN_EXCHANGE_INDEX = 1;
        internal const int LEN_INVOICE_SERIAL_NR = 6;
        internal const int LEN_INVOICE_SEQUENCE_NR = 13;
        internal const int LEN_INVOICE_SSN = 6;
        internal const int LEN_NAME_OR_SURNAME = 20;
        internal const int LEN_TAXFREE_PASSENGER_ADDRESS = 40;
        internal const int LEN_TAXFREE_PASSENGER_COUNTRY = 20;
        internal const int LEN_TAXFREE_PASSWORD_NO = 20;
        internal const int LEN_ADVANCE_SALE_TITLE = 20;
        internal const int LEN_BLOCK_COUNT = 2;
        internal const int LEN_BLOCK_NUMBER = 2;
        internal const int LEN_BCD_BARCODE = 7;
        internal const int LEN_PLUNAME_PRG = 11;
        internal const int LEN_SECTIONNAME_PRG = 11;
        internal const int LEN_SUB_CATEGORY = 2;
        internal const int LEN_STOCK = 4;
        internal const int LEN_VATGRP_NO = 1;
        /// <summary>
        /// ZDetail reads each of its eight VAT rates with this 2-byte width and then divides the
        /// result by 100.
        /// </summary>
        internal const int LEN_VATRATE = 2;
        internal const int LEN_RCPT_HEAD_NO = 1;
        internal const int LEN_RCPT_HEAD_TEXT = 24;
        internal const int LEN_CASHIER_NO = 2;
        internal const int LEN_CASHIER_NAME = 16;
        internal const int LEN_CASHIER_PWD = 10;
        internal const int LEN_EXCHANGE_NO = 1;
        internal const int LEN_EXCHANGE_NAME = 6;
        internal const int LEN_EXCHANGE_RATE = 6;
        internal const int LEN_OTHERPAY_ID = 1;
        internal const int LEN_OTHERPAY_NAME = 15;
        internal const int BMP_BLOCK_SIZE = 1024;
    }
}
