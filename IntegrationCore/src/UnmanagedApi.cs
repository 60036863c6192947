/*
 * Serves as a single string-in, string-out entry point for callers outside managed code. An
 * integer picks the command, and the XML text is deserialized into that command's parameter type.
 * Init hands vendor values to CoreApi.CreateInstance, and every other command works through
 * CoreApi.GetInstance(). The outcome goes through PrepareResponse into a CrResponse string.
 * Commands that return data first serialize it with DetailWriter into a fixed-size byte buffer,
 * then place the decoded text in a Detail element.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;


namespace IntegrationCore
{
    /// <summary>
    /// Has no fields, so calls share no state here beyond what CoreApi keeps; DetailWriter and
    /// PrepareResponse are private helpers used only by OnUnmanagedCall.
    /// </summary>
    public class UnmanagedApi
    {
        /// <summary>
        /// The command is cast straight to UnmanagedCmd, so a value with no matching case leaves
        /// strResult empty, and an empty string is returned. Exceptions raised while deserializing
        /// or inside CoreApi calls are not caught here and reach the caller.
        /// </summary>
        public static String OnUnmanagedCall(int command, string strXml) 
        {
            FcrError fcrError = FcrError.None;
            String strResult = "";

            UnmanagedCmd unmCommand = (UnmanagedCmd)command;

            MemoryStream streamParams = null;
            XmlSerializer serializer = null;
            byte[] arrRead = null;

            // This is the only guarded step: if GetBytes throws, for example on a null strXml, no
            // command runs and the reply is the bare Error element rather than a CrResponse.
            try
            {
                //read parameters.
                byte[] arrXmlData = System.Text.Encoding.UTF8.GetBytes(strXml);
                streamParams = new MemoryStream(arrXmlData);
            }
            catch(Exception)
            {
                strResult += "<Error>Format Exception</Error>";

                fcrError = FcrError.UnmanagedApiFormat;
            }

            if (fcrError == FcrError.None)
            {
                switch (unmCommand)
                {
                    case UnmanagedCmd.Init:
                        // Each case builds a serializer for its own parameter type, so the XML
                        // root must be the element that type expects or Deserialize throws.
                        serializer = new XmlSerializer(typeof(InitValues));

                        InitValues initVals = (InitValues)serializer.Deserialize(streamParams);

                        CoreApi.CreateInstance(initVals.VendorSerial, initVals.VendorName, initVals.VendorModel);

                        if (initVals != null)
                            fcrError = FcrError.None;
                        else
                            fcrError = FcrError.CommError;

                        strResult = PrepareResponse(fcrError, "");

                        break;
                    case UnmanagedCmd.Pair:
                        serializer = new XmlSerializer(typeof(PairData));

                        PairData pairData = (PairData)serializer.Deserialize(streamParams);

                        PairResult pairResult = CoreApi.GetInstance().PairWithCr(pairData.DeviceIp, pairData.Port, false);

                        // Output is serialized into a fixed 1024-byte array, and a MemoryStream
                        // over an array cannot grow, so larger output throws instead of being cut
                        // short. Unused bytes stay zero, which is why TrimEnd('\0') follows the
                        // decode.
                        arrRead = new byte[1024];
                        MemoryStream streamPairResult = new MemoryStream(arrRead);

                        serializer = new XmlSerializer(typeof(PairResult));

                        serializer.Serialize(DetailWriter(streamPairResult), pairResult);

                        // The pair result's ErrorCode is cast to FcrError, so a number with no
                        // enum member appears as digits in the response.
                        fcrError = (FcrError)pairResult.ErrorCode;

                        strResult = Encoding.UTF8.GetString(arrRead);
                        strResult = strResult.TrimEnd('\0');

                        strResult = PrepareResponse(fcrError, strResult);

                        break;
                    case UnmanagedCmd.Login:
                        serializer = new XmlSerializer(typeof(LoginData));

                        LoginData loginData = (LoginData)serializer.Deserialize(streamParams);

                        fcrError = CoreApi.GetInstance().LogIn(loginData.UserId, loginData.Password);

                        strResult = PrepareResponse(fcrError, "");

                        break;
                    case UnmanagedCmd.Logout:
                        // Logout takes no parameters; strXml is only read into streamParams, so
                        // any non-null text is accepted.
                        fcrError = CoreApi.GetInstance().LogOut();

                        strResult = PrepareResponse(fcrError, "");
                        break;
                    case UnmanagedCmd.TrySale:
                        serializer = new XmlSerializer(typeof(SaleData));

                        SaleData sData = (SaleData)serializer.Deserialize(streamParams);

                        ResultDetails result = CoreApi.GetInstance().TrySale(sData, false);

                        // A null result from TrySale is reported as CommError, and no sale detail
                        // is returned either way.
                        if (result != null)
                            fcrError = result.ResponseError;
                        else
                            fcrError = FcrError.CommError;

                        strResult = PrepareResponse(fcrError, "");

                        break;
                    case UnmanagedCmd.GetSaleResult:
                        serializer = new XmlSerializer(typeof(ResultReqData));

                        ResultReqData resReqData = (ResultReqData)serializer.Deserialize(streamParams);

                        ResultDetails saleResult = CoreApi.GetInstance().TrySaleResult(resReqData.HeadItems, resReqData.SaleRefNumber);

                        // Sale results get a 2048-byte buffer and ZDetail gets 4096; the same
                        // fixed-size and zero-trimming rules as the Pair case apply.
                        arrRead = new byte[2048];
                        MemoryStream streamSaleResult = new MemoryStream(arrRead);

                        serializer = new XmlSerializer(typeof(ResultDetails));

                        serializer.Serialize(DetailWriter(streamSaleResult), saleResult);

                        strResult = Encoding.UTF8.GetString(arrRead);
                        strResult = strResult.TrimEnd('\0');

                        strResult = PrepareResponse(fcrError, strResult);
                        break;
                    case UnmanagedCmd.TrySettingDownload:
                        serializer = new XmlSerializer(typeof(SettingData));

                        SettingData settingData = (SettingData)serializer.Deserialize(streamParams);

                        fcrError = CoreApi.GetInstance().TrySettingDownload(settingData);

                        strResult = PrepareResponse(fcrError, "");
                        break;
                    case UnmanagedCmd.LockedKey:
                        // LockedKey and OpenKey share KeyLock and differ only in the flag passed,
                        // true to lock and false to open.
                        fcrError = CoreApi.GetInstance().KeyLock(true);

                        strResult = PrepareResponse(fcrError, "");
                        break;
                    case UnmanagedCmd.OpenKey:
                        fcrError = CoreApi.GetInstance().KeyLock(false);

                        strResult = PrepareResponse(fcrError, "");
                        break;
                    case UnmanagedCmd.XReport:
                        serializer = new XmlSerializer(typeof(HeadBlock));

                        HeadBlock headBlockX = (HeadBlock)serializer.Deserialize(streamParams);

                        fcrError = CoreApi.GetInstance().PrintXReport(headBlockX);

                        strResult = PrepareResponse(fcrError, "");
                        break;
                    case UnmanagedCmd.ZReport:
                        serializer = new XmlSerializer(typeof(HeadBlock));

                        HeadBlock headBlockZ = (HeadBlock)serializer.Deserialize(streamParams);

                        fcrError = CoreApi.GetInstance().PrintZReport(headBlockZ);

                        strResult = PrepareResponse(fcrError, "");
                        break;
                    case UnmanagedCmd.FiscalReference:                        

                        FiscalReference fiscalRef = CoreApi.GetInstance().GetFiscalReference();

                        arrRead = new byte[1024];
                        MemoryStream streamFiscalRef = new MemoryStream(arrRead);

                        serializer = new XmlSerializer(typeof(FiscalReference));

                        serializer.Serialize(DetailWriter(streamFiscalRef), fiscalRef);

                        strResult = Encoding.UTF8.GetString(arrRead);
                        strResult = strResult.TrimEnd('\0');

                        fcrError = FcrError.None;

                        // Serialized FiscalReference text shorter than 157 characters is reported
                        // as CommError, but the text is still returned in Detail.
                        if (strResult.Length < 157)
                            fcrError = FcrError.CommError;

                        strResult = PrepareResponse(fcrError, strResult);

                        break;
                    case UnmanagedCmd.ZDetail:
                        serializer = new XmlSerializer(typeof(HeadBlock));

                        HeadBlock headBlock = (HeadBlock)serializer.Deserialize(streamParams);

                        // GetZDetail is called with 1 as both its first and third arguments. Only
                        // the ZBlock part is serialized, while the reported error comes from
                        // ZResponse.ResponseError.
                        ZResponse zResponse = CoreApi.GetInstance().GetZDetail(1, headBlock, 1);

                        ZDetail zDetail = zResponse.ZBlock;

                        arrRead = new byte[4096];
                        MemoryStream streamZDetail = new MemoryStream(arrRead);

                        serializer = new XmlSerializer(typeof(ZDetail));

                        serializer.Serialize(DetailWriter(streamZDetail), zDetail);

                        strResult = Encoding.UTF8.GetString(arrRead);
                        strResult = strResult.TrimEnd('\0');

                        strResult = PrepareResponse(zResponse.ResponseError, strResult);
                        break;
                    case UnmanagedCmd.RemoveSettings:

                        // Unlike the XML commands, RemoveSettings and TransFile read strXml as a
                        // plain integer, and Convert.ToInt32 throws on non-numeric text.
                        fcrError = CoreApi.GetInstance().RemoveSettings(Convert.ToInt32(strXml));

                        strResult = PrepareResponse(fcrError, "");
                        break;
                    case UnmanagedCmd.TransFile:

                        String strFile = CoreApi.GetInstance().GetTranFile(Convert.ToInt32(strXml));

                        fcrError = FcrError.None;

                        // The file text goes into Detail unchanged, so it is not XML-escaped, and
                        // an empty file yields a reply without a Detail element.
                        strResult = PrepareResponse(fcrError, strFile);
                        break;
                    case UnmanagedCmd.ReturnReceipt:

                        serializer = new XmlSerializer(typeof(ReturnReceipt));

                        ReturnReceipt returnReceipt = (ReturnReceipt)serializer.Deserialize(streamParams);

                        ReturnReceiptResponse returnReceiptResp = CoreApi.GetInstance().SendReturnReceipt(returnReceipt);

                        // Only ResponseError is taken from the return-receipt reply; none of its
                        // other content reaches the caller.
                        strResult = PrepareResponse(returnReceiptResp.ResponseError, "");
                        break;
                    case UnmanagedCmd.SlipInfo:

                        serializer = new XmlSerializer(typeof(SlipInfo));

                        SlipInfo slipInfo = (SlipInfo)serializer.Deserialize(streamParams);

                        fcrError = CoreApi.GetInstance().SendSlip(slipInfo);

                        strResult = PrepareResponse(fcrError, "");
                        break;

                    case UnmanagedCmd.BankRequest:

                        serializer = new XmlSerializer(typeof(BankRequest));

                        BankRequest bankRequest = (BankRequest)serializer.Deserialize(streamParams);

                        BankResponse bankResponse = CoreApi.GetInstance().SendBankOpts(bankRequest);

                        // As with return receipts, only ResponseError is kept from the bank
                        // response.
                        fcrError = bankResponse.ResponseError;

                        strResult = PrepareResponse(fcrError, "");

                        break;
                    case UnmanagedCmd.OpenDrawer:
                        fcrError = CoreApi.GetInstance().OpenDrawer();

                        strResult = PrepareResponse(fcrError, "");

                        break;

                }
            }


          // Holds one of three things: the bare Error fragment, a CrResponse string, or an empty
          // string for an unmatched command.
          return strResult;
        }

        /// <summary>
        /// Writes detail XML without an XML declaration or byte order mark, since it goes inside
        /// the CrResponse element.
        /// </summary>
        static XmlWriter DetailWriter(Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            return XmlWriter.Create(stream, settings);
        }

        /// <summary>
        /// Builds the reply by string formatting, and fcrError.ToString() gives the enum member's
        /// name. For example, FcrError.None with an empty detail yields
        /// &lt;CrResponse&gt;&lt;ErrorCode&gt;None&lt;/ErrorCode&gt;&lt;/CrResponse&gt;.
        /// strXmlResponse is inserted as-is, so it must already be well-formed XML for the whole
        /// reply to parse.
        /// </summary>
        static String PrepareResponse(FcrError fcrError, String strXmlResponse) 
        {
            String strResult = "";

            // An empty detail leaves out the Detail element entirely instead of writing an empty
            // one.
            if (strXmlResponse.Length == 0)
            {
                strResult = String.Format("<CrResponse><ErrorCode>{0}</ErrorCode></CrResponse>", fcrError.ToString());
            }
            else
            {
                strResult = String.Format("<CrResponse><ErrorCode>{0}</ErrorCode><Detail>{1}</Detail></CrResponse>", fcrError.ToString(), strXmlResponse);
            }


            return strResult;
        }
    }
}
