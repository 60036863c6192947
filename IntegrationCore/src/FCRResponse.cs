using System;
using System.Collections.Generic;

namespace IntegrationCore
{
    /// <summary>
    /// Simple class to keep a response data from a device
    /// </summary>
    class FCRResponse
    {
        /// <summary>
        /// These fields hold the most recent parse. Each Parse call resets only parseError; the
        /// other fields keep earlier values unless a later response overwrites them.
        /// </summary>
        private int messageId;
        private int messageLength;
        private String termSerialInTG; 
        private String responseCode;
        private int sequence; 
        private DateTime terminalDate;
        private DateTime systemDate;
        private List<byte> detail;
        private FcrError parseError;
        /// <summary>
        /// A handler must leave outIndex just past the tag's content, normally index + tagLen.
        /// ParseResponse resumes reading the next tag from outIndex, and its return value is
        /// discarded, so errors reach callers only through the parseError field.
        /// </summary>
        delegate FcrError OnUnknownTag(byte[] data, int index, out int outIndex, int tag, int tagLen, object objToFill);

        /// <summary>
        /// Constructor
        /// </summary>
        internal FCRResponse()
        {
            // Details starts as an empty list rather than null.
            detail = new List<byte>();
        }


        /// <summary>
        /// Response message id
        /// </summary>
        internal int MessageId
        {
            get { return messageId; }
            set { messageId = value; }
        }

        /// <summary>
        /// Response length
        /// </summary>
        internal int MessageLength
        {
            get { return messageLength; }
            set { messageLength = value; }
        }

        /// <summary>
        /// TGL999999 format terminal serial in tgl ( like OKC )
        /// </summary>
        internal String TermSerialInTG
        {
            get { return termSerialInTG; }
            set { termSerialInTG = value; }
        }

        /// <summary>
        /// Response sequence number
        /// </summary>
        internal int Sequence
        {
            get { return sequence; }
            set { sequence = value; }
        }

        /// <summary>
        /// Terminal date
        /// </summary>
        internal DateTime TerminalDate
        {
            get { return terminalDate; }
            set { terminalDate = value; }
        }

        /// <summary>
        /// System date from computer that terminal connected
        /// </summary>
        internal DateTime SystemDate
        {
            get { return systemDate; }
            set { systemDate = value; }
        }

        /// <summary>
        /// List of following data that is raw bytes
        /// </summary>
        internal List<byte> Details
        {
            get { return detail; }
            set { detail = value; }
        }

        /// <summary>
        /// Response code
        /// </summary>
        internal string ResponseCode
        {
            get { return responseCode; }
            set { responseCode = value; }
        }

        /// <summary>
        /// Errors that is detected while parsing the response bytes
        /// </summary>
        internal FcrError ParsingError
        {
            get { return parseError; }
            set { parseError = value; }
        }	        

        /// <summary>
        /// Parse only general fields and appends unknown tags to report
        /// </summary>

        private FcrError ParseResponse(byte[] response, int len, int expectedMsgId, OnUnknownTag onUnknownTag, Object objToFill)
        {
            //No errors 
            parseError = FcrError.None;

            // A packet shorter than 5 bytes is rejected below before any field is read. The first
            // 3 bytes are the message id, followed by the length field.
            int index = 0;

            //If message len less than minimum byte allowed, mark error as not acceptable           
            if (parseError == FcrError.None && len < 5)
                parseError = FcrError.InvalidMessagePacket;

            //Parse fiels before content
            if (parseError == FcrError.None) {
                //Get response message id
                MessageId = UtilGMP.ByteArrayToHex(response, index, GMPConstants.LEN_MSG_TAG);
                //If it is not equal to sent command id than mark the response as error     
                if (MessageId != expectedMsgId)
                    parseError = FcrError.UnexpectedMessageId;
                else {
                    // The length field starts right after the 3-byte id. The declared content
                    // length is checked against len - 3 because it excludes those id bytes.
                    index += GMPConstants.LEN_MSG_TAG;
                    //Get response content len            
                    int msgLen = UtilGMP.GetLength(response, index, out index);
                    //If since message len is bigger than actual len of array, packed is damaged
                    if (msgLen > (len - GMPConstants.LEN_MSG_TAG))
                        parseError = FcrError.InvalidMessageLen;
                }
            }

            //Parse common response fields which has same meaning for all response of commands
            if (parseError == FcrError.None) {
                //Parse string and bcd fields until package content ends
                while (index < len) {
                    //Get the tag of the field
                    int tag = UtilGMP.GetTag(response, index, out index);
                    //Get the length of the field
                    int tagLen = UtilGMP.GetLength(response, index, out index);
                    //Field content must end inside the received message
                    if (tagLen < 0 || index > len || tagLen > len - index) {
                        // Breaking out leaves the rest of the packet unread, and InvalidBlockLen
                        // is what every Parse method returns.
                        parseError = FcrError.InvalidBlockLen;
                        break;
                    }
                    // The common tags below advance by their own fixed sizes, not by tagLen.
                    switch (tag) {
                        //Sequence number
                        case TransactDataTag.TAG_SEQUENCE:
                            // 3 BCD bytes give up to 6 digits, so 12 34 56 reads as 123456.
                            sequence = UtilGMP.ConvertBcdToInt(response, index, GMPConstants.LEN_SEQUENCE);
                            index += GMPConstants.LEN_SEQUENCE;
                            break;
                        //Terminal date
                        case TransactDataTag.TAG_OP_DATE:
                            // The date helper moves index past the bytes it consumed, however many
                            // that is.
                            terminalDate = UtilGMP.GetDateFromBcd(response, index, out index);
                            break;
                        //Terminal date in time format
                        case TransactDataTag.TAG_OP_TIME:
                            // The time is combined with the terminalDate read so far, so it
                            // depends on the date tag having come before it.
                            terminalDate = UtilGMP.AddTimeFromBcd(response, index, out index, terminalDate);
                            break;
                        //Response code of message
                        case TransactDataTag.TAG_RESP_CODE:
                            //Read response string and parse error type from response code
                            ResponseCode = UtilGMP.DefaultEncoding.GetString(response, index, GMPConstants.LEN_RESP_CODE);
                            //When response code string is not "00", mark it as parsing error
                            if (ResponseCode != "00")
                                parseError = (FcrError)Convert.ToInt32(ResponseCode);
                            // The response code is always 2 characters wide. "00" means success;
                            // any other value is cast to FcrError. A later tag cannot set
                            // parseError back to None, and a non-numeric code makes
                            // Convert.ToInt32 throw FormatException.
                            index += GMPConstants.LEN_RESP_CODE;
                            break;
                        // Tags the common parser does not know go to the command-specific handler
                        // together with objToFill. With no handler, the content is skipped by its
                        // declared length.
                        default:
                            //If the tag is unknown, send it to parser upwards
                            if (onUnknownTag != null)
                                onUnknownTag(response, index, out index, tag, tagLen, objToFill);
                            else index += tagLen;
                            break;
                    }
                }
            }
            // parseError holds the first length error or the last response-code error found.
            return parseError;
        }

        //Simple appends parsed unknownfields to report
        private FcrError OnDefaultMsgTag(byte[] data, int index, out int outIndex, int tag, int tagLen, Object dummyObj)
        {           
            // This default handler stores nothing; it only moves past the tag so the next tag
            // header is read correctly.
            outIndex = index;
            //Simply skip unexpected tags
            outIndex += tagLen;
            return FcrError.None;
        }

        //Checks that count items of itemLen bytes starting at offset lie inside the data
        private static bool FitsInData(byte[] data, int offset, int count, int itemLen)
        {
            // The product is computed as long so that a huge count cannot overflow int and pass
            // the check. For example, offset 10 with 3 items of 26 bytes needs 78 <= data.Length -
            // 10.
            return count >= 0 && offset >= 0 && offset <= data.Length
                && (long)count * itemLen <= data.Length - offset;
        }

        //Parse tags of ECR to ECR Messages
        private FcrError OnFiscalReferenceTag(byte[] data, int offset, out int outIndex, int tag, int tagLen, Object objFiscalRef)
        {
            // The cast throws InvalidCastException if the caller passes an object of another type.
            FiscalReference fiscalRef = (FiscalReference)objFiscalRef;
            FcrError error = FcrError.None;
            outIndex = offset;
            switch (tag) {
                //Block of FCR id last z no and last doc no
                case CrTag.TAG_FISCALREF_BLOCK:
                    // At least 11 for fiscal id, 2 for Z and 3 for DocNo is needed
                    if (tagLen < 16) {
                        parseError = FcrError.InvalidBlockLen;
                        offset += tagLen;
                    }
                    else {
                        //Fiscal id is a chararray
                        fiscalRef.FiscalId = UtilGMP.DefaultEncoding.GetString(data, offset, CrLength.LEN_SERIAL);
                        // The block holds 11 + 2 + 3 = 16 bytes: an 11-character fiscal id, a
                        // 2-byte BCD Z number and a 3-byte BCD document number.
                        offset += CrLength.LEN_SERIAL;
                        //Z no is a 2 byte bcd
                        fiscalRef.LastZNo = UtilGMP.ConvertBcdToInt(data, offset, CrLength.LEN_ZNO);
                        offset += CrLength.LEN_ZNO;
                        //DocNo is a 3 byte bcd
                        fiscalRef.LastDocNo = UtilGMP.ConvertBcdToInt(data, offset, CrLength.LEN_DOC_NO);
                        offset += CrLength.LEN_DOC_NO;
                    }
                    break;
                //Vatgroup version
                case CrTag.TAG_VATGRUP_VERSION:
                    // A version is BCD spread over the whole tag content, so its digit count
                    // follows tagLen.
                    fiscalRef.VatGrpVersion = UtilGMP.ConvertBcdToInt(data, offset, tagLen);
                    offset += tagLen;
                    break;
                //Section version
                case CrTag.TAG_SECTION_VERSION:
                    fiscalRef.SectionVersion = UtilGMP.ConvertBcdToInt(data, offset, tagLen);
                    offset += tagLen;
                    break;
                //Product version
                case CrTag.TAG_PRODUCT_VERSION:
                    fiscalRef.ProductVersion = UtilGMP.ConvertBcdToInt(data, offset, tagLen);
                    offset += tagLen;
                    break;
                //Sale reference no is a bcd
                case CrTag.TAG_SALEREF_NUMBER:
                    fiscalRef.SaleReferenceNr = UtilGMP.ConvertBcdToInt(data, offset, tagLen);
                    offset += tagLen;
                    break;
                //Bank info block
                case CrTag.TAG_BANK_LIST:
                    //Count and bank entries of 26 bytes each must be inside the data
                    if (tagLen < 1) {
                        parseError = FcrError.InvalidBlockLen;
                        break;
                    }
                    //Read count number
                    int bankCount = UtilGMP.ConvertBcdToInt(data, offset, 1);
                    offset += 1;
                    // The count is a single BCD byte, so at most 99 entries. Each entry is 26
                    // bytes: a 2-byte BCD id and a 24-byte name.
                    if (!FitsInData(data, offset, bankCount, 26)) {
                        parseError = FcrError.InvalidBlockLen;
                        // On failure the rest of the tag is skipped, so reading resumes at the
                        // next tag header.
                        offset += tagLen - 1;
                        break;
                    }
                    //Iterate on banks in bank info block, each of them has id and name
                    for (int bankIndex = 0; bankIndex < bankCount; bankIndex++)
                    {
                        //Convert bcd bank id to int id
                        int id = UtilGMP.ConvertBcdToInt(data, offset, CrLength.LEN_ACQUIRE_ID);
                        offset += CrLength.LEN_ACQUIRE_ID;
                        
                        //Bank name is type of string with fixed length
                        String name = UtilGMP.DefaultEncoding.GetString(data, offset, CrLength.LEN_BANK_NAME);
                        offset += CrLength.LEN_BANK_NAME;

                        //Add a new bank to list
                        BankInfo bankInfo = new BankInfo(id, name);
                        fiscalRef.BankInfo.Add(bankInfo);
                    }
                    break;
                default:
                    offset += tagLen;
                    break;

            }
            //Tag is recognized and read
            outIndex = offset;
            return error;
        }

        //Parses the content of sale request message. It includes the reference number of the sale request
        private FcrError OnSaleRequestTag(byte[] data, int offset, out int outIndex, int tag, int tagLen, Object objResultDetails)
        {
            ResultDetails saleResult = (ResultDetails)objResultDetails;
            FcrError error = FcrError.None;
            outIndex = offset;
            switch (tag) {
                //Sale reference no
                case CrTag.TAG_SALEREF_NUMBER:
                    saleResult.SaleRefNr = UtilGMP.ConvertBcdToInt(data, offset, tagLen);
                    offset += tagLen;
                    break;
                //Ignore all other field
                default:
                    offset += tagLen;
                    break;

            }
            //Tag is recognized and read
            outIndex = offset;
            return error;
        }

        private FcrError OnBankOperationTag(byte[] data, int offset, out int outIndex, int tag, int tagLen, Object objBankResponse)
        {
            BankResponse bankResponse = (BankResponse)objBankResponse;
            FcrError error = FcrError.None;
            outIndex = offset;
            switch (tag) {
                //Reference number of the bank transaction
                case CrTag.TAG_BANK_REF_NO:
                    bankResponse.ReferenceNr = UtilGMP.DefaultEncoding.GetString(data, offset, CrLength.LEN_BANK_ASC_REF_NO);
                    offset += tagLen;
                    break;
                //Ignore all other field
                default:
                    offset += tagLen;
                    break;

            }
            //Tag is recognized and read
            outIndex = offset;
            return error;
        }


        /*Public methods to parse each response message start here*/      
       
        //Parses the keylock response fromcommunication bytes. The bytes can contain the parsing error code
        internal FcrError ParseKeyLock(byte[] response, int len)
        {
            // Key lock expects the same message id as ParseSettingDownload, so either reply is
            // accepted by both methods.
            ParseResponse(response, len, RspMsgFromFCR.RSP_DOWNLOAD_SETTINGS, OnDefaultMsgTag, null);
            return parseError; 
        }

        //Parses the keyopen response fromcommunication bytes. The bytes can contain the parsing error code
        internal FcrError ParseOpenDrawer(byte[] response, int len)
        {
            // Open drawer expects the same message id as ParseCashier.
            ParseResponse(response, len, RspMsgFromFCR.RSP_USER_LOGIN, OnDefaultMsgTag, null);
            return parseError; 
        }

        //Parses the fiscal reference response.
        internal FiscalReference ParseFiscalReference(byte[] response, int len)
        {
            FiscalReference fiscalRef = new FiscalReference();
            // The reference object is returned even when parsing failed; the error is available
            // only through ParsingError.
            ParseResponse(response, len, RspMsgFromFCR.RSP_FISCAL_REFERENCE, OnFiscalReferenceTag, fiscalRef);
            return fiscalRef;
        }

        //Parses the fcr response of setting download and returns the response
        internal FcrError ParseSettingDownload(byte[] response, int len)
        {
            ParseResponse(response, len, RspMsgFromFCR.RSP_DOWNLOAD_SETTINGS, OnDefaultMsgTag, null);
            return parseError; 
        }

        //Parses the fcr response of sale request and returns the reference number
        internal ResultDetails ParseSaleRequest(byte[] response, int len)
        {
            ResultDetails resultDetails = new ResultDetails();
            ParseResponse(response, len, RspMsgFromFCR.RSP_SALE, OnSaleRequestTag, resultDetails);
            //Syncronize erros
            resultDetails.SetResponseError(ParsingError);
            return resultDetails;
        }

        //Parses the result tags one by one until package content ends 
        private FcrError OnSaleResultTag(byte[] data, int offset, out int outIndex, int tag, int tagLen, Object objResultDetails)
        {
            ResultDetails resultDet = (ResultDetails)objResultDetails;
            //No error by default
            FcrError error = FcrError.None;
            outIndex = offset;
            switch (tag) {
                //Transaction reference id of sale
                case CrTag.TAG_SALEREF_NUMBER:
                    //Skip tag value, it is not needed for the sale result
                    offset += tagLen;
                    break;

                //Short or large versions are same. There are some additional fields of large version,
                //not sent in short form. Because we need all fields of the large result even if the request
                //is short version we parse the large version structure ignoring additional fields
                case CrTag.TAG_SALE_BLOCK:
                // Both tags share the leading layout. Fields that only the large form has are
                // skipped by advancing offset by tagLen at the end.
                case 0xDFE02E:

                    //Fiscal reference that is generated for sale. A device uses this block of information to print on customer's invoice
                    outIndex = offset;
                    // 16 fixed bytes must be present: an 11-character fiscal id, a 2-byte Z number
                    // and a 3-byte document number.
                    if (!FitsInData(data, outIndex, 1, 16)) {
                        parseError = FcrError.InvalidBlockLen;
                        offset += tagLen;
                        break;
                    }
                    resultDet.FiscalId = UtilGMP.DefaultEncoding.GetString(data, outIndex, CrLength.LEN_SERIAL);
                    outIndex += CrLength.LEN_SERIAL;
                    /*Parse z number*/
                    int zNo = UtilGMP.ConvertBcdToInt(data, outIndex, CrLength.LEN_ZNO);
                    outIndex += CrLength.LEN_ZNO;
                    /*Parse doc number*/
                    int docNo = UtilGMP.ConvertBcdToInt(data, outIndex, CrLength.LEN_DOC_NO);
                    outIndex += CrLength.LEN_DOC_NO;
                    // These values are set again from the receipt info below, so those later
                    // values are the ones that remain.
                    resultDet.SetZNo(zNo);
                    resultDet.SetDocNo(docNo);

                    /*Parse date time*/
                    resultDet.ReceiptDate = UtilGMP.GetDateFromBcd(data, outIndex, out outIndex);
                    // Date and time advance outIndex by their own widths, which is why the next
                    // bounds check is made only after them.
                    resultDet.ReceiptDate = UtilGMP.AddTimeFromBcd(data, outIndex, out outIndex, resultDet.ReceiptDate);

                    //Receipt info, totals and bank count take 70 bytes
                    if (!FitsInData(data, outIndex, 1, 70)) {
                        parseError = FcrError.InvalidBlockLen;
                        offset += tagLen;
                        break;
                    }

                    /* Parse receipt info*/
                    docNo = UtilGMP.ConvertBcdToInt(data, outIndex, CrLength.LEN_DOC_NO);
                    outIndex += CrLength.LEN_DOC_NO;
                    zNo = UtilGMP.ConvertBcdToInt(data, outIndex, CrLength.LEN_ZNO);
                    outIndex += CrLength.LEN_ZNO;
                    int eruNo = UtilGMP.ConvertBcdToInt(data, outIndex, CrLength.LEN_ERUNO);
                    outIndex += CrLength.LEN_ERUNO;
                    resultDet.SetZNo(zNo);
                    resultDet.SetDocNo(docNo);
                    resultDet.SetEruNo(eruNo);

                    /*Parse sale totals*/
                    resultDet.SaleAmount = UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2);
                    outIndex += CrLength.LEN_AMOUNT;
                    resultDet.VatAmount = UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2);
                    outIndex += CrLength.LEN_AMOUNT;
                    resultDet.CashPayment = UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2);
                    outIndex += CrLength.LEN_AMOUNT;
                    resultDet.CardTotalPayment = UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2);
                    outIndex += CrLength.LEN_AMOUNT;
                    resultDet.OtherPayTotal = UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2);
                    outIndex += CrLength.LEN_AMOUNT;
                    resultDet.WalletPayment = UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2);
                    outIndex += CrLength.LEN_AMOUNT;

                    /*Parse exchange total*/
                    int exchangeCode = UtilGMP.ConvertBcdToInt(data, outIndex, CrLength.LEN_EXCHANGE_CODE);
                    outIndex += CrLength.LEN_EXCHANGE_CODE;
                    decimal amountExchange = UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2);
                    outIndex += CrLength.LEN_AMOUNT;
                    resultDet.ExchangeTotalPayInTL = new ExchangePayment(exchangeCode, amountExchange);
                    resultDet.SubtotalDiscount = UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2);
                    outIndex += CrLength.LEN_AMOUNT;

                    //Total discount decutible from bank dimension
                    resultDet.BankTotalDiscount = UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2);
                    outIndex += CrLength.LEN_AMOUNT;
                    //Total commission decutible from bank dimension
                    resultDet.BankTotalCommission = UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2);
                    outIndex += CrLength.LEN_AMOUNT;

                    //Parse info of bank transactions made on device
                    int bankCount = UtilGMP.ConvertBcdToInt(data, outIndex, CrLength.LEN_CNT_BANK_PAYMENT);
                    outIndex += CrLength.LEN_CNT_BANK_PAYMENT;
                    //Each bank transaction takes 30 bytes
                    if (!FitsInData(data, outIndex, bankCount, 30)) {
                        parseError = FcrError.InvalidBlockLen;
                        offset += tagLen;
                        break;
                    }
                    for (int index = 0; index < bankCount; index++)
                    {
                        BankPayment payment = new BankPayment();
                        payment.AcquirerId = UtilGMP.ConvertBcdToInt(data, outIndex, CrLength.LEN_ACQUIRE_ID);
                        outIndex += CrLength.LEN_ACQUIRE_ID;
                        payment.OperationType = UtilGMP.ConvertBcdToInt(data, outIndex, CrLength.LEN_BANK_OP_TYPE);
                        outIndex += CrLength.LEN_BANK_OP_TYPE;
                        payment.Installment = UtilGMP.ConvertBcdToInt(data, outIndex, CrLength.LEN_INSTALLMENT);
                        outIndex += CrLength.LEN_INSTALLMENT;
                        payment.PointsToUse = UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2);
                        outIndex += CrLength.LEN_AMOUNT;
                        payment.CurrencyCode = UtilGMP.ConvertBcdToInt(data, outIndex, CrLength.LEN_EXCHANGE_CODE);
                        outIndex += CrLength.LEN_EXCHANGE_CODE;
                        payment.Amount = UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2);
                        outIndex += CrLength.LEN_AMOUNT;
                        payment.SetIssuerDiscount(UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2));
                        outIndex += CrLength.LEN_AMOUNT;
                        //Read credit card no
                        String strCardNo = "";
                        // Each of the 6 card bytes becomes either a mask group, for a zero byte,
                        // or two hex digits, so 0x45 adds "45" and 0x07 adds "07".
                        for (int cardNoIndex = 0; cardNoIndex < 6; cardNoIndex++)
                        {
                            //If card number is masked enter ** **** 
                            if (data[outIndex] == 0 )
                            {
                                strCardNo += "** **** ";
                            }
                            //Convert hexes to string without any delimiter
                            else
                            {
                                strCardNo += Convert.ToString(data[outIndex], 16).PadLeft(2, '0');
                            }
                            outIndex++;
                        }
                        payment.SetCardNo(strCardNo);
                        resultDet.BankPayments.Add(payment);
                    }
                    // The offset moves by tagLen rather than by outIndex, so any bytes after the
                    // parsed fields are skipped.
                    offset += tagLen;
                    break;

                //Read exchange payment details in secondary and other currency
                case CrTag.TAG_EXCHANGE_BLOCK:
                    //Exchange count
                    if (tagLen < 1) {
                        parseError = FcrError.InvalidBlockLen;
                        break;
                    }
                    // outIndex still equals offset here, so the count is the first content byte.
                    int exchangeCount = UtilGMP.ConvertBcdToInt(data, outIndex, CrLength.LEN_CNT_EXCHANGE);
                    outIndex += CrLength.LEN_CNT_EXCHANGE;
                    //Each exchange payment takes 7 bytes
                    if (!FitsInData(data, outIndex, exchangeCount, 7)) {
                        parseError = FcrError.InvalidBlockLen;
                        offset += tagLen;
                        break;
                    }
                    for (int index = 0; index < exchangeCount; index++)
                    {
                        //Exchange id
                        int id = UtilGMP.ConvertBcdToInt(data, outIndex, CrLength.LEN_EXCHANGE_INDEX);
                        outIndex += CrLength.LEN_EXCHANGE_INDEX;
                        //Exchange amount
                        decimal exAmount = UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2);
                        outIndex += CrLength.LEN_AMOUNT;

                        //Encapsule it
                        ExchangePayment payment = new ExchangePayment(id, exAmount);
                        resultDet.ExchangePayments.Add(payment);
                    }
                    offset += tagLen;
                    break;

                //Read other payment details
                case CrTag.TAG_OTHER_PAY_BLOCK:
                    //Other payment count
                    if (tagLen < 1) {
                        parseError = FcrError.InvalidBlockLen;
                        break;
                    }
                    int otherCount = UtilGMP.ConvertBcdToInt(data, outIndex, 1);
                    outIndex += 1;
                    //Each other payment takes 7 bytes
                    if (!FitsInData(data, outIndex, otherCount, 7)) {
                        parseError = FcrError.InvalidBlockLen;
                        offset += tagLen;
                        break;
                    }
                    for (int index = 0; index < otherCount; index++)
                    {
                        //Other payment id
                        int id = UtilGMP.ConvertBcdToInt(data, outIndex, CrLength.LEN_OTHERPAY_ID);
                        outIndex += CrLength.LEN_OTHERPAY_ID;
                        //Other payment amount
                        decimal otherAmount = UtilGMP.ConvertBcdToDecimal(data, outIndex, CrLength.LEN_AMOUNT, 2);
                        outIndex += CrLength.LEN_AMOUNT;

                        //Encapsule it
                        OtherPayment payment = new OtherPayment(id, otherAmount);
                        resultDet.OtherPayments.Add(payment);
                    }
                    offset += tagLen;
                    break;

                default:
                    offset += tagLen;
                    break;

            }
            //Tag is recognized and read
            outIndex = offset;
            return error;
        }

        //Parses the transaction result from communication bytes and returns parsed transaction result parsed from the bytes
        internal ResultDetails ParseSaleResult(byte[] response, int len)
        {
            ResultDetails resultDetails = new ResultDetails();
            ParseResponse(response, len, RspMsgFromFCR.RSP_SALE, OnSaleResultTag, resultDetails);
            //Syncronize erros
            resultDetails.SetResponseError(ParsingError);
            return resultDetails;
        }

        //Parses the tags one by one until package content ends 
        private FcrError OnXZReportTag(byte[] data, int offset, out int outIndex, int tag, int tagLen, Object objZResponse)
        {
            ZResponse zResponse = (ZResponse)objZResponse;
            //No error by default
            FcrError error = FcrError.None;
            outIndex = offset;
            switch (tag) {
                //Parse content as an zblock relative
                case CrTag.TAG_ZDETAIL_BLOCK:
                    try
                    {
                        // If ZDetail throws, no Z block is stored and the reply is an error. The
                        // offset still advances by tagLen, so the following tags are read in place.
                        ZDetail zRapor = new ZDetail(data, offset);
                        //Mark the field as Z block relative
                        zResponse.SetZBlock(zRapor);
                    }
                    catch
                    {
                        parseError = FcrError.ZCouldNotBeParsed;
                    }

                    offset += tagLen;
                    break;

                //Parse content which is printer copy
                case 0xDFE03B:
                    //Read printer copy value
                    int printerCopy = UtilGMP.ConvertBcdToInt(data, offset, tagLen);

                    offset += tagLen;
                    break;

                //Ignore all other field
                default:
                    offset += tagLen;
                    break;

            }
            //Tag is recognized and read
            outIndex = offset;
            return error;
        }

        //Parse the z report response message from bytes and returns parsed z response
        internal ZResponse ParseXZReport(byte[] response, int len)
        {
            ZResponse zResponse = new ZResponse();
            // X and Z replies share one message id and one tag handler.
            ParseResponse(response, len, RspMsgFromFCR.RSP_Z_DATA, OnXZReportTag, zResponse);
            //Syncronize erros
            zResponse.SetResponseError(ParsingError);
            return zResponse;
        }



        //Parses the tags of setting upload response and fills the setting data
        private FcrError OnSettingUpload(byte[] data, int offset, out int outIndex, int tag, int tagLen, Object objSettingData)
        {
            SettingData dataSetting = (SettingData)objSettingData;

            //No error by default
            FcrError error = FcrError.None;
            //Read till end of package
            outIndex = offset;
            switch (tag)
            {
                //Parse block number of current setting upload response
                case CrTag.TAG_BLOCK_NR:
                    dataSetting.BlockNumber = UtilGMP.ConvertBcdToInt(data, offset, tagLen);
                    offset += tagLen;
                    break;

                //Parse total block counter of current setting upload response
                case CrTag.TAG_BLOCK_COUNT:
                    dataSetting.BlockCount = UtilGMP.ConvertBcdToInt(data, offset, tagLen);
                    offset += tagLen;
                    break;

                //Parse section version of the setting of the device that is being downloaded
                case CrTag.TAG_SECTION_VERSION:
                    dataSetting.HeadItems.SectionVersion = UtilGMP.ConvertBcdToInt(data, offset, tagLen);
                    offset += tagLen;
                    break;

                //Parse product version of the setting of the device that is being downloaded
                case CrTag.TAG_PRODUCT_VERSION:
                    dataSetting.HeadItems.ProductVersion = UtilGMP.ConvertBcdToInt(data, offset, tagLen);
                    offset += tagLen;
                    break;

                //Parse vatgroup version of the setting of the device that is being downloaded
                case CrTag.TAG_VATGRUP_VERSION:
                    dataSetting.HeadItems.VatGrpVersion = UtilGMP.ConvertBcdToInt(data, offset, tagLen);
                    offset += tagLen;
                    break;

                //Parse section list of the setting that is being downloaded
                case CrTag.TAG_SECTION_BLOCK:
                    try {
                        // Each list is read with its own cursor and then skipped by tagLen, so a
                        // malformed list cannot shift later tags. An exception leaves only the
                        // entries added before it.
                        int cur = offset;
                        int sectionCount = UtilGMP.ConvertBcdToInt(data, cur, 1);
                        cur += 1;
                        for (int index = 0; index < sectionCount; index++)
                        {
                            CrSection section = new CrSection();
                            //Parse the section id, bcd is increasingly from 1 to section count
                            int rawId = (UtilGMP.ConvertBcdToInt(data, cur, 1));
                            cur += 1;

                            //Devide the rawId to first and second digit.
                            //First digit means id. Second digit means vatgroup
                            section.SectionId = rawId / 10;
                            section.VatGroup = rawId % 10;

                            //Field length of name of section is 11 or 6
                            int nameLen = CrLength.LEN_SECTIONNAME_PRG;
                            //If the byte after 11 bytes is greater than 0, name len is 6
                            if (data[cur + nameLen] > 0)
                                nameLen = 6;

                            //Get raw bytes of section name
                            byte[] nameByte = UtilGMP.GetBytesFromOffset(data, cur, nameLen);
                            //Advance offset to the end of name
                            cur += 17;

                            //Convert raw bytes to string representation by removing leading and trailing null chars
                            section.Name = UtilGMP.DefaultEncoding.GetString(nameByte).Trim('\0');

                            //Get bcd section price and put it into decimal section.Price
                            section.Price = UtilGMP.ConvertBcdToDecimal(data, cur, CrLength.LEN_AMOUNT, 2);
                            cur += CrLength.LEN_AMOUNT;
                            //Encapsule the found section and put it into response
                            dataSetting.Sections.Add(section);
                        }
                    }
                    catch
                    {
                        //Ignore parse errors and continue to parse other fields.
                    }
                    offset += tagLen;
                    break;

                //Parse product list of the setting that is being downloaded
                case CrTag.TAG_PRODUCT_BLOCK:
                    try
                    {
                        int cur = offset;
                        int productCount = UtilGMP.ConvertBcdToInt(data, cur, 1);
                        cur += 1;
                        for (int index = 0; index < productCount; index++)
                        {
                            CrProduct product = new CrProduct();
                            // 7 BCD bytes give up to 14 digits. ToString drops leading zeros, so
                            // 00 00 00 01 23 45 67 becomes "1234567".
                            product.Barcode = (UtilGMP.ConvertBcdToLong(data, cur, CrLength.LEN_BCD_BARCODE)).ToString();
                            cur += CrLength.LEN_BCD_BARCODE;
                            product.PluNo = UtilGMP.ConvertBcdToInt(data, cur, CrLength.LEN_PLU_NO);
                            cur += CrLength.LEN_PLU_NO;
                            product.Section = UtilGMP.ConvertBcdToInt(data, cur, CrLength.LEN_SEC_NO);
                            cur += CrLength.LEN_SEC_NO;
                            product.SubCategory = UtilGMP.ConvertBcdToInt(data, cur, CrLength.LEN_SUB_CATEGORY);
                            cur += CrLength.LEN_SUB_CATEGORY;
                            // Stock is 4 BCD bytes with 3 implied decimals, so 00 01 25 00 reads
                            // as 12.500.
                            product.Stock = UtilGMP.ConvertBcdToDecimal(data, cur, CrLength.LEN_STOCK, 3);
                            cur += CrLength.LEN_STOCK;

                            //Field length of name, 11 when it is not given
                            int nameLen = UtilGMP.ConvertBcdToInt(data, cur, 1);
                            // A length byte below 2 falls back to 11-byte names.
                            if (nameLen < 2/*Type and length*/) nameLen = CrLength.LEN_PLUNAME_PRG;
                            //Advance read index 1 byte because name field contain type and length
                            cur++;
                            //Get raw bytes
                            byte[] nameByte = UtilGMP.GetBytesFromOffset(data, cur, nameLen);
                            cur += nameLen;

                            //Convert raw bytes to string representation by removing leading and trailing null chars
                            product.ProductName = UtilGMP.DefaultEncoding.GetString(nameByte).Trim('\0');

                            //Get bcd product price and put it into product.Price
                            product.Price = UtilGMP.ConvertBcdToDecimal(data, cur, CrLength.LEN_AMOUNT, 2);
                            cur += CrLength.LEN_AMOUNT;
                            //Encapsule the found section and put it into response
                            dataSetting.Products.Add(product);
                        }
                    }
                    catch
                    {
                        //Ignore parse errors and continue to parse other fields.
                    }
                    offset += tagLen;
                    break;

                //Parse vatgroup list of the setting that is being downloaded
                case CrTag.TAG_VATGRP_BLOCK:
                    try
                    {
                        int cur = offset;
                        int vatCount = UtilGMP.ConvertBcdToInt(data, cur, 1);
                        cur += 1;
                        for (int index = 0; index < vatCount; index++)
                        {
                            CrVatGroup vatGroup = new CrVatGroup();
                            //Vatgroup number
                            vatGroup.No = UtilGMP.ConvertBcdToInt(data, cur, CrLength.LEN_VATGRP_NO);
                            cur += CrLength.LEN_VATGRP_NO;
                            //VatGroup rate must be divided by 100 to get real rate
                            vatGroup.VatRate = UtilGMP.ConvertBcdToInt(data, cur, CrLength.LEN_VATRATE) / 100;
                            cur += CrLength.LEN_VATRATE;
                            //Encapsule the found section and put it into response
                            dataSetting.VatGroups.Add(vatGroup);
                        }
                    }
                    catch
                    {
                        //Ignore parse errors and continue to parse other fields.
                    }
                    offset += tagLen;
                    break;

                //Parse receipt header content  of the setting that is being downloaded
                case CrTag.TAG_RCPT_HEADER_BLOCK:
                    try
                    {
                        int cur = offset;
                        int headerCount = UtilGMP.ConvertBcdToInt(data, cur, 1);
                        cur += 1;
                        for (int index = 0; index < headerCount; index++)
                        {
                            CrReceiptHeader crHeader = new CrReceiptHeader();
                            //Receipt header line no
                            crHeader.LineNo = UtilGMP.ConvertBcdToInt(data, cur, CrLength.LEN_RCPT_HEAD_NO);
                            cur += CrLength.LEN_RCPT_HEAD_NO;
                            //Get raw bytes
                            byte[] nameByte = UtilGMP.GetBytesFromOffset(data, cur, CrLength.LEN_RCPT_HEAD_TEXT);
                            cur += CrLength.LEN_RCPT_HEAD_TEXT;
                            crHeader.LineText = UtilGMP.DefaultEncoding.GetString(nameByte).Trim('\0');
                            //Encapsule the found section and put it into response
                            dataSetting.ReceipHeaders.Add(crHeader);
                        }
                    }
                    catch
                    {
                        //Ignore parse errors and continue to parse other fields.
                    }
                    offset += tagLen;
                    break;

                //Parse cashier list of the setting that is being downloaded
                case CrTag.TAG_CASHIER_BLOCK:
                    try
                    {
                        int cur = offset;
                        // The cashier count is 2 BCD bytes, unlike the 1-byte counts of the other
                        // lists.
                        int cashierCount = UtilGMP.ConvertBcdToInt(data, cur, 2);
                        cur += 2;
                        for (int index = 0; index < cashierCount; index++)
                        {
                            CrCashier crCashier = new CrCashier();
                            //Cashier id
                            crCashier.Id = UtilGMP.ConvertBcdToInt(data, cur, CrLength.LEN_CASHIER_NO);
                            cur += CrLength.LEN_CASHIER_NO;
                            //Cashier name
                            byte[] nameByte = UtilGMP.GetBytesFromOffset(data, cur, CrLength.LEN_CASHIER_NAME);
                            cur += CrLength.LEN_CASHIER_NAME;
                            crCashier.Name = UtilGMP.DefaultEncoding.GetString(nameByte).Trim('\0');
                            //Cashier password
                            byte[] passByte = UtilGMP.GetBytesFromOffset(data, cur, CrLength.LEN_CASHIER_PWD);
                            cur += CrLength.LEN_CASHIER_PWD;
                            // One cashier record spans 2 + 16 + 10 = 28 bytes.
                            crCashier.Password = UtilGMP.DefaultEncoding.GetString(passByte).Trim('\0');
                            //Encapsule the found cashier and put it into response
                            dataSetting.Cashiers.Add(crCashier);
                        }
                    }
                    catch
                    {
                        //Ignore parse errors and continue to parse other fields.
                    }
                    offset += tagLen;
                    break;

                //Parse other fiscal payment exchance list of the setting that is being downloaded
                case CrTag.TAG_EXCHANGE_BLOCK:
                    try
                    {
                        int cur = offset;
                        int exchangeCount = UtilGMP.ConvertBcdToInt(data, cur, 1);
                        cur += 1;
                        for (int index = 0; index < exchangeCount; index++)
                        {
                            CrExchange crExchange = new CrExchange();
                            //Exchange id is bcd
                            crExchange.Id = UtilGMP.ConvertBcdToInt(data, cur, CrLength.LEN_EXCHANGE_NO);
                            cur += CrLength.LEN_EXCHANGE_NO;
                            //Exchange name
                            byte[] nameByte = UtilGMP.GetBytesFromOffset(data, cur, CrLength.LEN_EXCHANGE_NAME);
                            cur += CrLength.LEN_EXCHANGE_NAME;
                            crExchange.Name = UtilGMP.DefaultEncoding.GetString(nameByte).Trim('\0');
                            //Exchange rate is a four digit implicit decimal bcd
                            crExchange.Rate = UtilGMP.ConvertBcdToDecimal(data, cur, CrLength.LEN_EXCHANGE_RATE, 4);
                            cur += CrLength.LEN_EXCHANGE_RATE;
                            //Encapsule the found exchange and put it into response
                            dataSetting.Exchanges.Add(crExchange);
                        }
                    }
                    catch
                    {
                        //Ignore parse errors and continue to parse other fields.
                    }
                    offset += tagLen;
                    break;

                //Parse other fiscal payment types list of the setting that is being downloaded
                case CrTag.TAG_OTHER_PAY_BLOCK:
                    try
                    {
                        int cur = offset;
                        int payTypeCount = UtilGMP.ConvertBcdToInt(data, cur, 1);
                        cur += 1;
                        for (int index = 0; index < payTypeCount; index++)
                        {
                            CrOtherPayType payType = new CrOtherPayType();
                            //Other payment id is bcd
                            payType.Id = UtilGMP.ConvertBcdToInt(data, cur, CrLength.LEN_OTHERPAY_ID);
                            cur += CrLength.LEN_OTHERPAY_ID;
                            //Other type payment name
                            byte[] nameByte = UtilGMP.GetBytesFromOffset(data, cur, CrLength.LEN_OTHERPAY_NAME);
                            // One payment type record spans 1 + 15 = 16 bytes.
                            cur += CrLength.LEN_OTHERPAY_NAME;
                            payType.Name = UtilGMP.DefaultEncoding.GetString(nameByte).Trim('\0');
                            //Encapsule the found other payment and put it into response
                            dataSetting.OtherPayTypes.Add(payType);
                        }
                    }
                    catch
                    {
                        //Ignore parse errors and continue to parse other fields.
                    }
                    offset += tagLen;
                    break;
                // This tag is stepped over without reading its content.
                case CrTag.TAG_OTHER_SETTING_BLOCK :
                    offset += tagLen;
                    break;
                //Simply ignore this, which is empty list of settings
                default:
                    offset += tagLen;
                    break;
            }
            //Tag is recognized and read
            outIndex = offset;
            return error;
        }
        
        //Parses the cashier response from communication bytes. The bytes can contain the parsing error code
        internal FcrError ParseCashier(byte[] response, int len)
        {
            ParseResponse(response, len, RspMsgFromFCR.RSP_USER_LOGIN, OnDefaultMsgTag, null);
            return parseError; 
        }

        //Parses the Slip info response from communication bytes. The bytes can contain the parsing error code
        internal FcrError ParseSlipMsg(byte[] response, int len)
        {
            ParseResponse(response, len, RspMsgFromFCR.RSP_PRINT_SLIP, OnDefaultMsgTag, null);
            return parseError; 
        }

        //Parses the ecr rem setting response from communication bytes. The bytes can contain the parsing error code
        internal FcrError ParseRemoveSettings(byte[] response, int len)
        {
            ParseResponse(response, len, RspMsgFromFCR.RSP_REMOVE_SETTINGS, OnDefaultMsgTag, null);
            return parseError; 
        }

        //Parses the ecrbitmap upload response from communication bytes. The bytes can contain the parsing error code
        internal FcrError ParseBitmapResponse(byte[] response, int len)
        {
            ParseResponse(response, len, RspMsgFromFCR.RSP_PROG_BITMAP_LOGO, OnDefaultMsgTag, null);
            return parseError; 
        }

        //Parses the transaction file response from communication bytes. The bytes can contain the parsing error code
        internal FcrError ParseTranFileResponse(byte[] response, int len)
        {
            ParseResponse(response, len, RspMsgFromFCR.RSP_TRANSACTION_FILE, OnDefaultMsgTag, null);
            return ParsingError; 
        }

        //Parses the setting response from communication bytes. The bytes can contain the parsing error code
        internal FcrError ParseBulkResponse(byte[] response, int len)
        {
            ParseResponse(response, len, RspMsgFromFCR.RSP_BULKDATA, OnDefaultMsgTag, null);
            return parseError; 
        }

        //Parses the bank response from communication bytes and returns parsed transaction result parsed from the bytes
        internal BankResponse ParseBankOptions(byte[] response, int len)
        {
            BankResponse bankResponse = new BankResponse();
            ParseResponse(response, len, RspMsgFromFCR.RSP_BANK_OPTIONS, OnBankOperationTag, bankResponse);
            //Syncronize erros
            bankResponse.SetResponseError(ParsingError);
            return bankResponse;
        }

        //Parses the return receipt response from communication bytes and returns parsed transaction result parsed from the bytes
        internal ReturnReceiptResponse ParseReturnReceipt(byte[] response, int len)
        {
            ReturnReceiptResponse returnReceipt = new ReturnReceiptResponse();
            // The default handler ignores the object passed in, so only the error is filled.
            ParseResponse(response, len, RspMsgFromFCR.RSP_RETURN_RECEIPT, OnDefaultMsgTag, returnReceipt);
            //Syncronize erros
            returnReceipt.SetResponseError(ParsingError);
            return returnReceipt;
        }

        //Parses the setting response from communication bytes and returns parsed transaction result parsed from the bytes
        internal FcrError ParseSettingUpload(byte[] response, int len, SettingData settingData)
        {
            // Parsed items are added to the caller's settingData, so feeding several blocks into
            // one instance builds up the lists.
            ParseResponse(response, len, RspMsgFromFCR.RSP_UPLOAD_SETTINGS, OnSettingUpload, settingData);
            return ParsingError;
        }
    }
}
