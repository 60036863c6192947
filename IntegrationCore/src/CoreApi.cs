using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;
namespace IntegrationCore
{
    /// <summary>
    /// Facade over DllOperations for every register command. Each request method stamps the current
    /// sequenceNr, builds a TLV message, sends it and parses the reply. Most methods then advance
    /// sequenceNr once, whether the reply came or not.
    /// </summary>
    public class CoreApi
    {
        public event DebugEventHandler OnDebugText = null;
        public event TlvEventHandler OnDebugTlv = null;
        private bool serilizationDebug;
        /// <summary>
        /// Per-instance counter. It starts at 1 and grows by one after each request that increments
        /// it, with no wrap check. It is stamped into each request, so two CoreApi instances keep
        /// separate counters.
        /// </summary>
        private int sequenceNr = 1;
        /// <summary>
        /// Set only by a successful SendBankOpts. The next TrySale copies it into the sale and then
        /// clears it, so one bank approval feeds exactly one sale.
        /// </summary>
        private string provisionCode = "";

        /// <summary>
        /// Holds the instance from the most recent CreateInstance call. GetInstance returns null
        /// until CreateInstance has run at least once.
        /// </summary>
        private static CoreApi thisInstance = null;
        /// <summary>
        /// Resolved against the application base directory, not the current working directory.
        /// PairWithCr writes it and findOkcSerial reads it.
        /// </summary>
        private static string LAST_SERIAL_FILE = "last_serial.dat";
        private CoreApi(string vendorSerial, string vendorName,string vendorModel)
        {
            DllOperations.Instance().InitTerminalInfo(vendorSerial, vendorName,vendorModel);
        }

        /// <summary>
        /// PosSatış (Vendor) ya da OKC firması (OKC) Integration firmasına Terminal Bilgilerini verir
        /// </summary>
        /// <returns></returns>
        public static CoreApi CreateInstance(string vendorSerial, string vendorName, string vendorModel)
        {
            // Each call replaces the shared instance and re-runs InitTerminalInfo. Event handlers
            // and sequenceNr attached to an earlier instance stay with that object.
            thisInstance = new CoreApi(vendorSerial, vendorName, vendorModel);
            return thisInstance;
        }

        /// <summary>
        /// Object oriented use by OKC firmasi
        /// </summary>
        /// <returns></returns>
        public static CoreApi GetInstance()
        {
            // Uses the serial saved by the last successful pairing. An empty string comes back
            // when no pairing has been saved yet.
            String strSerial = findOkcSerial();
            return GetInstance(strSerial);
        }

        /// <summary>
        /// Object oriented use by OKC firmasi
        /// </summary>
        /// <param name="okcSerial"></param>
        /// <returns></returns>
        public static CoreApi GetInstance(string okcSerial) 
        {
            // Switches the active register serial on the shared DllOperations before returning the
            // shared CoreApi, which may be null.
            DllOperations.Instance().InitOkcSerial(okcSerial);
            return thisInstance;
        }

        /// <summary>
        /// Returns "" when the file is missing, unreadable or fails in any way, because every
        /// exception is swallowed.
        /// </summary>
        public static String findOkcSerial()
        {

            String strLastWorkedSerial = AppDomain.CurrentDomain.BaseDirectory + LAST_SERIAL_FILE;
            String strReturn = "";
            try
            {
                // Trailing NUL characters are stripped so a zero-padded file still gives a clean
                // serial. Leading or embedded NULs are kept.
                char[] charsToTrim = { '\0' };
                strReturn = File.ReadAllText(strLastWorkedSerial).TrimEnd(charsToTrim);
            }
            catch
            {
            }

            return strReturn;
        }

        /// <summary>
        /// Havuz Oluşturmayı sağlayan Fonksiyon
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="olderGmp"></param>
        /// <returns></returns>
        public PairResult PairWithCr(String ip, Int32 port, bool olderGmp)
        {
            PairResult pairResult = DllOperations.Instance().PairWithCr(ip, port, olderGmp);
            // The serial is persisted only when pairing produced a FiscalId. A failed pair leaves
            // the previous serial file untouched.
            if (pairResult != null && pairResult.FiscalId != null)
            {
                String fileName = AppDomain.CurrentDomain.BaseDirectory + LAST_SERIAL_FILE;
                // Spaces are removed, so a FiscalId like "AB 1234" is stored as "AB1234".
                // findOkcSerial then returns that compact form.
                String strFiscalID = pairResult.FiscalId.Replace(" ", "");
                System.IO.File.WriteAllText(fileName, strFiscalID);
            }
            return pairResult;
        }

        /// <summary>
        /// Havuz toleransini asmak icin Z Raporu tetiklenmedigi surece
        /// Kullanilmasi gereken fonksiyon, Z raporu cikarilmissa referans ve belge no degerlerini sifirlar
        /// </summary>
        /// <returns></returns>
        public FiscalReference GetFiscalReference()
        {
            FiscalReference fiscalRef = null;

            // Every command in this class uses a fixed 2048-byte reply buffer. The received length
            // passed to the parser is what marks the valid part.
            byte[] MessageResponse = new byte[2048];


            List<byte> listMessage = new List<byte>();
            // The only payload is the current sequence number, a 3-byte numeric TLV, wrapped in
            // the FF8A05 container.
            listMessage.AddRange(UtilGMP.GetNumberInTLV(TransactDataTag.TAG_SEQUENCE, GMPConstants.LEN_SEQUENCE, sequenceNr));

            List<byte> bFinalMessage = new List<byte>();
            bFinalMessage.AddRange(UtilGMP.GetDataInTLV(ReqMsgToFCR.REQ_FISCAL_REFERENCE, listMessage)); // DATA pack (5-6bytes for tag) + rest



            // debug with text 
            if (OnDebugTlv != null)
            {
                // The dump length passed is twice the byte count, matching two hex characters per
                // byte.
                List<string> slMessage = UtilGMP.DebugMessage(bFinalMessage, bFinalMessage.Count * 2);
                OnDebugTlv(slMessage);
            }



            int iRecvLen = DllOperations.Instance().SendRecv(bFinalMessage.ToArray(), MessageResponse, true);

            if (iRecvLen > 0)
            {
                FCRResponse response = new FCRResponse();

                
                // Parsed only when bytes were received. On no reply this returns null, and the
                // debug XML is written with a null object.
                fiscalRef = response.ParseFiscalReference(MessageResponse, iRecvLen);

            }
            // The counter advances even when nothing was received.
            sequenceNr++;

            if (serilizationDebug)
            {
                // The file name uses the already incremented counter. A request sent with sequence
                // 5 is saved as fiscal_reference_0006.xml.
                XmlSer.SerializeToXml(String.Format("fiscal_reference_{0:D4}.xml", sequenceNr), typeof(FiscalReference), fiscalRef);
            }

            return fiscalRef;

        }


        /// <summary>
        /// Ekranda bir degisiklik olacagi zaman o sure zarfinda Key Lock yapilmamasini saglayan fonksiyon,
        /// Ekranda karisik bilgilerin gosterilmemesi icin
        /// </summary>
        /// <param name="isLocking"></param>
        /// <returns></returns>
        public FcrError KeyLock(bool isLocking)
        {
            FcrError lockError = FcrError.None;
            byte[] MessageResponse = new byte[2048];

            List<byte> listMessage = new List<byte>();

            // The lock flag is sent as 0x00 followed by 0xFF for lock or 0x00 for unlock.
            byte cLock = 0;
            if (isLocking) cLock = 0xff;
            listMessage.Add(0x00);
            listMessage.Add(cLock);

            List<byte> bMessage = new List<byte>();
            bMessage.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_LOCK_KEYS, listMessage)); // DATA pack (5-6bytes for tag) + rest

            List<byte> bRequest = new List<byte>();
            // combine 2
            bRequest.AddRange(UtilGMP.GetDataInTLV(ReqMsgToFCR.REQ_DOWNLOAD_SETTINGS, bMessage));


            // debug with text 
            if (OnDebugTlv != null)
            {
                List<string> slMessage = UtilGMP.DebugMessage(bRequest, bRequest.Count * 2);
                OnDebugTlv(slMessage);
            }


            // Unlike most commands, this sends with the third SendRecv argument false.
            int iNumRecv = DllOperations.Instance().SendRecv(bRequest.ToArray(), MessageResponse, false);

            if (iNumRecv > 0)
            {
                // A reply that fails to parse becomes InvalidMessagePacket instead of an exception
                // to the caller.
                try
                {
                    FCRResponse response = new FCRResponse();
                    lockError = response.ParseKeyLock(MessageResponse, iNumRecv);
                }
                catch
                {
                    lockError = FcrError.InvalidMessagePacket;
                }
            }
            else
            {
                lockError = FcrError.CommError;
            }
            // This command does not advance sequenceNr, so the next request reuses the same
            // number.
            DebugError(lockError);
            return lockError;
        }

        /// <summary>
        /// Satış Komutunun HTTP üzerinden POS'a gönderildiği fonksiyon
        /// Açılan her tarih için Sequence bilgisi artırılarak CR tarafına gönderiliyor
        /// </summary>
        /// <param name="saleData"></param>
        /// <param name="waitUntilSaleResult"></param>
        /// <returns></returns>
        public ResultDetails TrySale(SaleData saleData, bool waitUntilSaleResult)
        {
            ResultDetails retval = new ResultDetails();
            byte[] MessageResponse = new byte[2048];

            FCRRequest request = new FCRRequest();
            request.Sequence = this.sequenceNr;
            request.SystemDate = DateTime.Now;

            // A bank provision from SendBankOpts overrides whatever provision code the caller put
            // in saleData.
            if (this.provisionCode.Length > 0)
            {
                saleData.ProvisionCode = this.provisionCode;
            }

            // RegisterNumber is set before the request bytes are prepared, so this sale message
            // carries it.
            if (FCRRequest.OldCrSaleMode) // eski kayitli CR arayuzu halledilmeden,
            {
                saleData.HeadItems.RegisterNumber = 1111; // bu sekilde gitmeli, karisik gidince, kab ac calisiyor
            }

            if (serilizationDebug)
            {
                // Serialized before the request is built, so the dump shows the sale as sent,
                // including the injected provision code.
                XmlSer.SerializeToXml(String.Format("sale_data_{0:D4}.xml", sequenceNr), typeof(SaleData), saleData);
            }

            List<byte> message = request.PrepareSaleRequest(saleData);

            // debug with text 
            if (OnDebugTlv != null)
            {
                List<string> slMessage = UtilGMP.DebugMessage(message, message.Count * 2);
                OnDebugTlv(slMessage);
            }

            int numRecv = DllOperations.Instance().SendRecv(message.ToArray(), MessageResponse, true);

            if (numRecv > 0)
            {
                FCRResponse response = new FCRResponse();

              
                retval = response.ParseSaleRequest(MessageResponse, numRecv);
            }
            else
            {
                retval.SetResponseError(FcrError.CommError);
            }
            sequenceNr++;
            DebugError(retval.ResponseError);

            if (retval.ResponseError == FcrError.None)
            {
                if (waitUntilSaleResult)
                {
                    // headInfo is the same object as saleData.HeadItems, so setting RegisterNumber
                    // to 1 also changes the caller's SaleData.
                    HeadBlock headInfo = saleData.HeadItems;
                    headInfo.RegisterNumber = 1;
                    retval = null;

                    // Polls every 500 ms, at most 10 times. It stops at once when the result has
                    // no error or a communication error; any other error is polled again, and the
                    // last one is returned.
                    int polls = 0;
                    do
                    {
                        retval = this.TrySaleResult(headInfo, saleData.RefNumber);
                        if (retval == null || retval.ResponseError == FcrError.None || retval.ResponseError == FcrError.CommError)
                            break;
                        Thread.Sleep(500);
                    } while (++polls < 10);
                }
            }

            // Cleared on every path, even after a failed sale, so a bank provision is never
            // carried over to a second sale.
            provisionCode = "";

            return retval;
        }

        /// <summary>
        /// Satış sonucunun POS' tan alınma işlemi.
        /// Vendor satış yapıp eksik sonuç aldıysa bu fonksiyon kullanılarak satır sonucu çağırılır.
        /// </summary>
        /// <param name="headItems"></param>
        /// <param name="refNumber"></param>
        /// <returns></returns>
        public ResultDetails TrySaleResult(HeadBlock headItems, int refNumber)
        {
            ResultDetails resultSale = new ResultDetails();
            byte[] MessageResponse = new byte[2048];


            FCRRequest request = new FCRRequest();
            request.Sequence = this.sequenceNr;
            request.SystemDate = DateTime.Now;


            // Polling reuses the original sale's head block and RefNumber. Each poll uses and
            // advances its own sequence number.
            List<byte> bMessage = request.PrepareSaleResult(headItems, refNumber);




            // debug with text 
            if (OnDebugTlv != null)
            {
                List<string> slMessage = UtilGMP.DebugMessage(bMessage, bMessage.Count * 2);
                OnDebugTlv(slMessage);

            }

            int iNumRecv = DllOperations.Instance().SendRecv(bMessage.ToArray(), MessageResponse, true);

            if (iNumRecv > 0)
            {
                FCRResponse response = new FCRResponse();

               
                resultSale = response.ParseSaleResult(MessageResponse, iNumRecv);
            }
            else
            {
                resultSale.SetResponseError(FcrError.CommError);
            }
            sequenceNr++;
            DebugError(resultSale.ResponseError);

            return resultSale;
        }

        /// <summary>
        /// X veya Z raporu alımı için TryXZ metodu kullanılmaktadır.
        /// Eğer X raporu isteniyorsa TryXZ metoduna report type olarak 1 parametresi gönderilmektedir.
        /// Eğer Z raporu isteniyorsa TryXZ metoduna report type olarak 2 parametresi gönderilmektedir.
        /// Eğer Z detail isteniyorsa TryXZ metoduna report type olarak 0  zNo olarak da Z  hangisinin detayı istenecek ise o Z numarası 
        /// parametresi gönderilmektedir.
        /// </summary>
        /// <param name="headItems"></param>
        /// <param name="reportType"></param>
        /// <param name="zNumber"></param>
        /// <returns></returns>
        private ZResponse TryXZ(HeadBlock headItems, int reportType, int zNumber)
        {
            // reportType 1 is an X report, 2 is a Z report, and 0 is the detail for zNumber.
            // zNumber is ignored for types 1 and 2.
            ZResponse retval = new ZResponse();
            byte[] MessageResponse = new byte[2048];

            FCRRequest request = new FCRRequest();
            request.Sequence = this.sequenceNr;
            request.SystemDate = DateTime.Now;

            List<byte> message = request.PrepareXZReport(headItems, reportType, zNumber);

            // debug with text 
            if (OnDebugTlv != null)
            {
                List<string> slMessage = UtilGMP.DebugMessage(message, message.Count * 2);
                OnDebugTlv(slMessage);
            }

            int iRecv = DllOperations.Instance().SendRecv(message.ToArray(), MessageResponse, true);

            if (iRecv > 0)
            {
                FCRResponse response = new FCRResponse();
                retval = response.ParseXZReport(MessageResponse, iRecv);
            }
            else
            {
                retval.SetResponseError(FcrError.CommError);
            }
            sequenceNr++;
            DebugError(retval.ResponseError);

            return retval;
        }

        /// <summary>
        /// X Raporunun alınması için kullanılan metottur.
        /// X Raporu, ara bir Z raporundur. POS donanım sisteminde Z raporu olduğu için oluşturulmuş bir metottur.
        /// X Raporu alır fakat yazar kasanın Z numarasını artırmaz.
        /// </summary>
        /// <param name="headItems"></param>
        /// <returns></returns>
        public FcrError PrintXReport(HeadBlock headItems)
        {
            ZResponse resultZ = TryXZ(headItems, 1, 0);
            return resultZ.ResponseError;
        }

        /// <summary>
        /// Z Raporunun alınması için kullanılan metottur.
        /// Z Raporu gün sonu toplam raporudur.
        /// Z Raporu alındığı zaman gün sonu kapanıp Z numarası artmaktadır.
        /// </summary>
        /// <param name="headItems"></param>
        /// <returns></returns>
        public FcrError PrintZReport(HeadBlock headItems)
        {
            ZResponse resultZ = TryXZ(headItems, 2, 0);
            return resultZ.ResponseError;
        }

        /// <summary>
        /// Z detailı istendiği zaman kullanılmak üzere metot yazılmış fakat test etme imkanımız olmadı.
        /// </summary>
        /// <param name="zNumber"></param>
        /// <param name="headItems"></param>
        /// <param name="zNum"></param>
        /// <returns></returns>
        public ZResponse GetZDetail(int zNumber, HeadBlock headItems, int zNum)
        {
            // The request uses zNum. The zNumber parameter is not passed on.
            return TryXZ(headItems, 0, zNum);
        }

        /// <summary>
        /// Yazar kasaya ürün yüklenmesi, ürün eklenmesi, ürün çıkartılması gibi komutların atıldığı fonksiyon
        /// Paketler 25'er ürünü aşamayacağı için blok olarak bölünüyor
        /// </summary>
        /// <param name="settingData"></param>
        /// <returns></returns>
        public FcrError TrySettingDownload(SettingData settingData)
        {
            FcrError downloadResult = FcrError.None;

            // Products go out in blocks of 25, one request per block. For example, 60 products
            // give 60/25 = 2 plus 1 for the remainder of 10, so 3 blocks.
            settingData.BlockNumber = 1;
            settingData.BlockCount = (settingData.Products.Count / 25) + (((settingData.Products.Count % 25) > 0) ? 1 : 0);
            // An empty product list still sends one block so the other settings are transferred.
            if (settingData.BlockCount == 0)
            {
                settingData.BlockCount++;
            }
            do
            {
                downloadResult = FcrError.None;
                byte[] MessageResponse = new byte[2048];

                FCRRequest request = new FCRRequest();
                request.Sequence = this.sequenceNr;
                request.SystemDate = DateTime.Now;


                // These flags are set on the caller's SettingData and stay set after the call
                // returns.
                if (FCRRequest.OldCrSaleMode)
                {
                    settingData.PluNameConstant = true;
                    settingData.SectionName11 = true;
                }

                List<byte> message = request.PrepareSettingsDownloadRequest(settingData);

                // debug with text 
                if (OnDebugTlv != null)
                {
                    List<string> slMessage = UtilGMP.DebugMessage(message, message.Count * 2);
                    OnDebugTlv(slMessage);
                }


                int iRecv = DllOperations.Instance().SendRecv(message.ToArray(), MessageResponse, false);

                if (iRecv > 0)
                {
                    FCRResponse response = new FCRResponse();
                    downloadResult = response.ParseSettingDownload(MessageResponse, iRecv);
                }
                else
                {
                    downloadResult = FcrError.CommError;
                }
                sequenceNr++;
                // The first failed block stops the transfer. Blocks already accepted are not
                // rolled back, and the returned error is that block's error.
                if (downloadResult == FcrError.None)
                {
                    DebugText(settingData.BlockNumber + " Nolu Paket Başarılı Yüklendi");
                }
                else
                {
                    DebugError(downloadResult);
                    break;
                }
                settingData.BlockNumber++;
            } while (settingData.BlockNumber <= settingData.BlockCount);

            return downloadResult;
        }

        public SettingData TrySettingUpload(out FcrError fcrError, HeadBlock headItems)
        {
            SettingData settingData = new SettingData();
            fcrError = FcrError.None;
            // BlockCount is unknown before the first reply. ParseSettingUpload is expected to fill
            // it from the register.
            settingData.BlockNumber = 1;
            do
            {
                fcrError = FcrError.None;
                byte[] MessageResponse = new byte[2048];


                FCRRequest request = new FCRRequest();
                request.Sequence = this.sequenceNr;
                request.SystemDate = DateTime.Now;

                List<byte> message = request.PrepareSettingUploadRequest(settingData.BlockNumber, headItems);

                // debug with text 
                if (OnDebugTlv != null)
                {
                    DebugText("\nGönderilen paket:");
                    List<string> slMessage = UtilGMP.DebugMessage(message, message.Count * 2);
                    OnDebugTlv(slMessage);
                }

                int iRecv = DllOperations.Instance().SendRecv(message.ToArray(), MessageResponse, true);

                if (iRecv > 0)
                {
                    // debug with text 
                    if (OnDebugTlv != null)
                    {
                        List<byte> responseMessage = new List<byte>();
                        for (int i = 0; i < iRecv; i++)
                        {
                            responseMessage.Add(MessageResponse[i]);
                        }
                        DebugText("\nAlınan paket:");
                        List<string> slMessage = UtilGMP.DebugMessage(responseMessage, responseMessage.Count * 2);
                        OnDebugTlv(slMessage);
                    }

                    FCRResponse response = new FCRResponse();
                    // The parser fills the same SettingData on each pass, so blocks accumulate
                    // into the returned object.
                    fcrError = response.ParseSettingUpload(MessageResponse, iRecv, settingData);
                }
                else
                {
                    fcrError = FcrError.CommError;
                }
                sequenceNr++;
                if (fcrError == FcrError.None)
                {
                    DebugText(settingData.BlockNumber + " Nolu Paket Başarıyla Alındı");
                }
                else
                {
                    DebugError(fcrError);
                    break;
                }
                settingData.BlockNumber++;
            } while (settingData.BlockNumber <= settingData.BlockCount);
            // On failure the blocks received so far are still returned, with fcrError set.
            return settingData;
        }

        /// <summary>
        /// Excel tablo olarak tasarlanan ürünlerin yazar kasada gösterilmesi için kullanılan method
        /// </summary>
        /// <param name="products"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public FcrError SendBulk(List<CrProduct> products, int version)
        {
            FcrError retErr = FcrError.None;
            try
            {
                int iNumRecv = 0;

                bool bOldCr = false;

                FCRRequest request = new FCRRequest();

                if (FCRRequest.OldCrSaleMode)
                {
                    bOldCr = true; // true bu oldgu zaman Okc arayuzu kullanilmayacak
                }


                // All products go out as one bulk block numbered 1 to Count, not split into blocks
                // of 25.
                List<byte> productBlock = request.GetProductBlock(products, 1, products.Count, bOldCr);

                // Each InsertRange puts bytes at the front, so the final layout is the FF8A0A tag,
                // then the 3-byte BCD version, then the products.
                productBlock.InsertRange(0, UtilGMP.ConvertIntToBCD(version, CrLength.LEN_VERSION));
                productBlock.InsertRange(0, UtilGMP.HexToByteArray(ReqMsgToFCR.REQ_DOWNLOAD_PLU_FILE));

                // debug with text 
                if (OnDebugTlv != null)
                {
                    int dumpLen = productBlock.Count;
                    // Bulk data can be large, so only the first 100 bytes are dumped.
                    if (dumpLen > 100) dumpLen = 100;
                    List<string> slMessage = UtilGMP.DebugMessage(productBlock, dumpLen * 2);
                    OnDebugTlv(slMessage);
                }


                byte[] response = DllOperations.Instance().SendBulkData(productBlock.ToArray(), out iNumRecv, false);

                // For SendBulkData, a zero out-count is the success path, and the parser reads the
                // whole returned array. Any nonzero count is treated as a communication error.
                // This inverts the SendRecv convention.
                if (iNumRecv == 0)
                {
                    FCRResponse resp = new FCRResponse();
                    retErr = resp.ParseBulkResponse(response, response.Length);
                }
                else
                {
                    retErr = FcrError.CommError;
                }
            }
            catch (Exception)
            {
                retErr = FcrError.CommError;
                DebugText("Hata oluştu");
            }
            if (retErr == FcrError.None)
            {
                DebugText("İşlem Başarılı");
            }
            else
            {
                DebugError(retErr);
            }
            return retErr;
        }

        /// <summary>
        /// Kütüphane içinde text yazma methodu
        /// Hataları link oluşturmak için kullanılıyor
        /// </summary>
        /// <param name="strMsg"></param>
        private void DebugText(string strMsg)
        {
            if (this.OnDebugText != null)
            {
                this.OnDebugText(strMsg);
            }
        }

        public PairData GetLastPairInfo()
        {
            return DllOperations.Instance().GetLastPair();
        }

        /// <summary>
        /// Intentionally does nothing. Any exception routed here is dropped.
        /// </summary>
        internal static void OnException(Exception exception)
        {
            return;
        }

        /// <summary>
        /// TrySale 'de satırların POS' a yüklenmesi sırasında meydana gelen çeşitli hataların debug edilmesini sağlıyor
        /// </summary>
        /// <param name="fcrError"></param>
        private void DebugError(FcrError fcrError)
        {
            if (this.OnDebugText != null)
            {
                if (fcrError == FcrError.None)
                {
                    this.OnDebugText("İşlem Başarılı");
                }
                else
                {
                    this.OnDebugText("İşlem Başarısız: " + fcrError.ToString());
                }
            }
        }

        /// <summary>
        /// Kullanıcı açma kullanıcı kapatma 
        /// gibi islemleri sağlıyor.
        /// 
        /// </summary>
        /// <param name="userId">Kullanıcı ID Numarası</param>
        /// <param name="password">Kullanıcı Şifresi</param>
        /// <returns></returns>
        private FcrError ApplyCashierOps(int userId, String password)
        {
            FcrError retval = FcrError.None;
            byte[] MessageResponse = new byte[2048];

            FCRRequest request = new FCRRequest();
            request.Sequence = this.sequenceNr;
            request.SystemDate = DateTime.Now;

            List<byte> message = request.PrepareCashierOps(userId, password);
            // debug with text 
            if (OnDebugTlv != null)
            {
                List<string> slMessage = UtilGMP.DebugMessage(message, message.Count * 2);
                OnDebugTlv(slMessage);
            }

            int numRecv = DllOperations.Instance().SendRecv(message.ToArray(), MessageResponse, true);

            // alınan response FCRResponse'a ve oradanda arrayid'ye göre(cashier/cancel/saleend vs) response ID'lere dağıitlıyor
            if (numRecv > 0)
            {
                FCRResponse response = new FCRResponse(); // fiscal cashier response geliyor

               
                retval = response.ParseCashier(MessageResponse, numRecv);
            }
            else
            {
                retval = FcrError.CommError;
            }
            sequenceNr++;
            DebugError(retval);
            return retval;
        }

        public FcrError LogIn(int userId, String strPassword)
        {
            return ApplyCashierOps(userId, strPassword);
        }

        /// <summary>
        /// User id 0 with an empty password is the logout form of the same cashier command.
        /// </summary>
        public FcrError LogOut()
        {
            return ApplyCashierOps(0, "");
        }

        /// <summary>
        /// Fiş Mesajı atılması için kullanılan method
        /// </summary>
        /// <param name="slipInfo"></param>
        /// <returns></returns>
        public FcrError SendSlip(SlipInfo slipInfo)
        {
            FcrError retval = FcrError.None;
            byte[] MessageResponse = new byte[2048];

            FCRRequest request = new FCRRequest();
            request.Sequence = this.sequenceNr;
            request.SystemDate = DateTime.Now;

            List<byte> message = request.PrepareSlipMessage(slipInfo);


            // debug with text 
            if (OnDebugTlv != null)
            {
                List<string> slMessage = UtilGMP.DebugMessage(message, message.Count * 2);
                OnDebugTlv(slMessage);
            }

            int numRecv = DllOperations.Instance().SendRecv(message.ToArray(), MessageResponse, true);

            if (numRecv > 0)
            {
                FCRResponse response = new FCRResponse();
                retval = response.ParseSlipMsg(MessageResponse, numRecv);
            }
            else
            {
                retval = FcrError.CommError;
            }
            sequenceNr++;
            DebugError(retval);
            return retval;
        }

        /// <summary>
        /// POS'taki setting/varsayılan ayarların fabrika ayarına dönmeyi sağlıyor
        /// </summary>
        /// <param name="setValue"></param>
        /// <returns></returns>
        public FcrError RemoveSettings(int setValue)
        {
            FcrError retval = FcrError.None;
            byte[] MessageResponse = new byte[2048];

            FCRRequest request = new FCRRequest();
            request.Sequence = this.sequenceNr;
            request.SystemDate = DateTime.Now;

            List<byte> message = request.PrepareRemoveSettings(setValue);


            // debug with text 
            if (OnDebugTlv != null)
            {
                List<string> slMessage = UtilGMP.DebugMessage(message, message.Count * 2);
                OnDebugTlv(slMessage);
            }

            int numRecv = DllOperations.Instance().SendRecv(message.ToArray(), MessageResponse, true);

            if (numRecv > 0)
            {
                FCRResponse response = new FCRResponse();
                retval = response.ParseRemoveSettings(MessageResponse, numRecv);
            }
            else
            {
                retval = FcrError.CommError;
            }
            sequenceNr++;
            DebugError(retval);
            return retval;
        }

        /// <summary>
        ///  POS Yazar kasalarının ekranında görünecek firma logolarını POS'a yüklememizi sağlayan METHOD
        /// </summary>
        /// <param name="path"></param>
        public FcrError SendGraphicsLogo(String path)
        {
            FcrError retval = FcrError.None;
            byte[] MessageResponse = new byte[2048];
            // Read whole before sending. A missing file throws to the caller instead of returning
            // an FcrError.
            Byte[] logo = File.ReadAllBytes(path);
            int iOkcBlockNo = 1;

            // The logo is sent in 1024-byte blocks. For example, 2500 bytes give 2 plus 1 = 3
            // blocks. An empty file gives 0 blocks, but the do-while still sends block 1.
            int iOkcBlockCnt = (logo.Length / CrLength.BMP_BLOCK_SIZE) + ((logo.Length % CrLength.BMP_BLOCK_SIZE) > 0 ? 1 : 0);

            // The request object is built once; each block takes the current sequence number.
            FCRRequest request = new FCRRequest();
            request.SystemDate = DateTime.Now;

            do
            {
                request.Sequence = this.sequenceNr;
                List<byte> message = request.PrepareSendBitmap(iOkcBlockNo, iOkcBlockCnt, logo);
                // debug with text 
                if (OnDebugTlv != null)
                {
                    List<string> slMessage = UtilGMP.DebugMessage(message, message.Count * 2);
                    OnDebugTlv(slMessage);
                }


                int numRecv = DllOperations.Instance().SendRecv(message.ToArray(), MessageResponse, true);

                if (numRecv > 0)
                {
                    FCRResponse response = new FCRResponse();
                    retval = response.ParseBitmapResponse(MessageResponse, numRecv);
                }
                else
                {
                    retval = FcrError.CommError;
                }
                sequenceNr++;
                if (retval == FcrError.None)
                {
                    DebugText(iOkcBlockNo + " Nolu Paket Başarılı Yüklendi");
                    // A 500 ms pause after each accepted block before the next one is sent.
                    Thread.Sleep(500);
                }
                else
                {
                    DebugError(retval);
                    break;
                }

                iOkcBlockNo++;
            } while (iOkcBlockNo <= iOkcBlockCnt);

            return retval;
        }

        /// <summary>
        /// Yazar kasadaki Z raporu bilgilerini alır.
        /// </summary>
        /// <param name="zNumber">Z raporunun numarası</param>
        /// <returns></returns>
        public string GetTranFile(int zNumber)
        {
            string strRetval = "";

            FCRRequest request = new FCRRequest();
            request.Sequence = this.sequenceNr;
            request.SystemDate = DateTime.Now;

            List<byte> message = request.PrepareTranFileRequest(zNumber);


            // debug with text 
            if (OnDebugTlv != null)
            {
                List<string> slMessage = UtilGMP.DebugMessage(message, message.Count * 2);
                OnDebugTlv(slMessage);
            }

            int iNumRecv = 0;

            byte[] MessageResponse = DllOperations.Instance().SendBulkData(message.ToArray(), out iNumRecv, false);

            // Same inverted convention as SendBulk: a zero count means the returned bytes are the
            // file content, decoded with UtilGMP.DefaultEncoding.
            if (iNumRecv == 0)
            {
                strRetval = UtilGMP.DefaultEncoding.GetString(MessageResponse);
            }
            else
            {
                // On error the caller gets an empty string. The error only reaches the debug
                // output; with no reply at all it is a communication error.
                FCRResponse response = new FCRResponse();
                FcrError fcrErr = MessageResponse == null ? FcrError.CommError : response.ParseTranFileResponse(MessageResponse, MessageResponse.Length);
                DebugError(fcrErr);
            }
            sequenceNr++;
            return strRetval;
        }

        //  SetOldCrSale fonksiyonunun çalıştığı sektörerin satışlarda eski CR sistemine bush byte gönderdiğinden dolayı
        //  bu fonksiyon çalıştırılıp satış işlemi yapıldığında bu sorun çözülmektedir.
        // eski kayitli CR arayuzu halledilmeden, SetOldCrSale bush byte olarak calisiyor
      
        public void SetOldCrSale(bool oldCrSale)
        {
            // Static, so it applies to every CoreApi instance and to all later sale, settings and
            // bulk requests.
            FCRRequest.OldCrSaleMode = oldCrSale;
        }


        public BankResponse SendBankOpts(BankRequest bankOptions)
        {
            BankResponse retval = new BankResponse();

            FCRRequest request = new FCRRequest();
            request.Sequence = this.sequenceNr;
            request.SystemDate = DateTime.Now;


            byte[] MessageResponse = new byte[2048];

            List<byte> message = request.PrepareSendBankOperations(bankOptions);


            // debug with text 
            if (OnDebugTlv != null)
            {
                List<string> slMessage = UtilGMP.DebugMessage(message, message.Count * 2);
                OnDebugTlv(slMessage);
            }

            int numRecv = DllOperations.Instance().SendRecv(message.ToArray(), MessageResponse, true);

            if (numRecv > 0)   // response geldiðinde her bir mesaja göre tag'ler parser edilip SaleResult classýndan requeste göre okunuyor
            {
                FCRResponse response = new FCRResponse();

               
                retval = response.ParseBankOptions(MessageResponse, numRecv);

                if (retval.ResponseError == FcrError.None)
                {
                    // Stored for exactly one following TrySale, which injects it as the sale's
                    // ProvisionCode.
                    provisionCode = retval.ReferenceNr;
                }
            }
            else
            {
                retval.SetResponseError(FcrError.CommError);
            }
            DebugError(retval.ResponseError);
            sequenceNr++;
            return retval;
        }

        public ReturnReceiptResponse SendReturnReceipt(ReturnReceipt returnReceiptReq)
        {
            ReturnReceiptResponse response = new ReturnReceiptResponse();

            FCRRequest request = new FCRRequest();
            request.Sequence = this.sequenceNr;
            request.SystemDate = DateTime.Now;


            byte[] MessageResponse = new byte[2048];

            List<byte> message = request.PrepareSendReturnReceipt(returnReceiptReq);

            // debug with text 
            if (OnDebugTlv != null)
            {
                List<string> slMessage = UtilGMP.DebugMessage(message, message.Count * 2);
                OnDebugTlv(slMessage);
            }

            int numRecv = DllOperations.Instance().SendRecv(message.ToArray(), MessageResponse, true);

            if (numRecv > 0)   // response geldiðinde her bir mesaja göre tag'ler parser edilip SaleResult classýndan requeste göre okunuyor
            {
                FCRResponse fcrResponse = new FCRResponse();
                response = fcrResponse.ParseReturnReceipt(MessageResponse, numRecv);
            }
            else
            {
                response.SetResponseError(FcrError.CommError);
            }
            DebugError(response.ResponseError);
            sequenceNr++;
            return response;
        }

        public FcrError OpenDrawer()
        {
            FcrError fcrResponse = FcrError.None;
            byte[] MessageResponse = new byte[2048];

            List<byte> listMessage = new List<byte>();

            // Unlike KeyLock, this payload is the fixed pair 0x00 0x00.
            listMessage.Add(0x00);
            listMessage.Add(0x00);

            List<byte> bMessage = new List<byte>();
            // Unlike KeyLock, the sequence number is carried inside the command container here.
            bMessage.AddRange(UtilGMP.GetNumberInTLV(TransactDataTag.TAG_SEQUENCE, GMPConstants.LEN_SEQUENCE, sequenceNr));
            bMessage.AddRange(UtilGMP.GetDataInTLV(CrTag.TAG_DRAWER_OPERATIONS, listMessage)); // DATA pack (5-6bytes for tag) + rest

            List<byte> bRequest = new List<byte>();
            // combine 2
            bRequest.AddRange(UtilGMP.GetDataInTLV(ReqMsgToFCR.REQ_USER_LOGIN, bMessage));


            // debug with text 
            if (OnDebugTlv != null)
            {
                List<string> slMessage = UtilGMP.DebugMessage(bRequest, bRequest.Count * 2);
                OnDebugTlv(slMessage);
            }


            int iNumRecv = DllOperations.Instance().SendRecv(bRequest.ToArray(), MessageResponse, true);

            if (iNumRecv > 0)
            {
                try
                {
                    FCRResponse response = new FCRResponse();
                    fcrResponse = response.ParseOpenDrawer(MessageResponse, iNumRecv);
                }
                catch
                {
                    fcrResponse = FcrError.InvalidMessagePacket;
                }
            }
            else
            {
                fcrResponse = FcrError.CommError;
            }
            sequenceNr++;
            DebugError(fcrResponse);
            return fcrResponse;
        }

    }
}
