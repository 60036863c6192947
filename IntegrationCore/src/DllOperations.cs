/*
 * Wraps a native library that pairs with a device over TCP and exchanges messages with it, and
 * keeps the paired device's address and fiscal id in an XML file named after that id. One shared
 * instance holds the serial given by InitOkcSerial, and a static field caches the pair data.
 * PairWithCr pairs, fills the cache and writes the file. GetLastPair reloads the file when the
 * cache is empty or belongs to another serial, and GetCommParam turns the result into a COMPARAM
 * that SendRecv and SendBulkData pass to the native transmit calls. When a file named
 * extdev_srv.cr exists, SendRecv talks directly over a TcpClient to the host and port that file
 * names.
 */
using System;
using System.Text;
using i = System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Net.Sockets;
using System.Threading;


namespace IntegrationCore
{
    internal class DllOperations
    {
        private static DllOperations thisInstance = null;

        /// <summary>
        /// Creates the instance on the first call; every later call returns that same object.
        /// </summary>
        internal static DllOperations Instance()
        {
            if (thisInstance == null)
            {
                thisInstance = new DllOperations();
            }
            return thisInstance;
        }
    
        /// <summary>
        /// Static, so the cached pair is shared by all callers. GetLastPair clears and reloads it,
        /// and PairWithCr replaces it.
        /// </summary>
        private static PairData lastPairInfo = null;
        private const string dllPath = "extra/GMP3_DLL.dll";
        private const int DEFAULT_TIMEOUT = 30;
        /// <summary>
        /// Used both as the NetworkStream read timeout in SendRecvSim, in milliseconds, and as the
        /// COMPARAM timeout for bulk sends.
        /// </summary>
        private const int LONG_TIMEOUT = 2000;
        /// <summary>
        /// Suffix added after a serial with spaces removed, so serial "AB 12" maps to the file
        /// "AB12_pair.xml".
        /// </summary>
        private const string pairPath = "_pair.xml";
        private string okcSerial = "";
        private static string logPath = "log.txt";
        /// <summary>
        /// Sequential layout with Pack = 1 places the fields with no padding: a 16-character inline
        /// string, then 4, 1 and 4 bytes. An ip longer than 15 characters is cut short, because
        /// ByValTStr keeps room for the terminator.
        /// </summary>
        [i.StructLayout(i.LayoutKind.Sequential, Pack = 1)]
        public struct COMPARAM
        {
            [i.MarshalAs(i.UnmanagedType.ByValTStr, SizeConst = 16)]
            public String ip;

            [i.MarshalAs(i.UnmanagedType.I4)]
            public Int32 port;

            [i.MarshalAs(i.UnmanagedType.I1)]
            public byte commType;

            [i.MarshalAs(i.UnmanagedType.I4)]
            public Int32 timeout;
        }
        // Dynamic DLL methods

        [i.DllImport(dllPath, EntryPoint = "SetTerminalInfo")]
        public static extern int SetTerminalInfo(string serialNumber, string strEcrVendorName, string model);

        /// <summary>
        /// The native side fills szSerialNo, so the caller must supply a large enough buffer;
        /// PairWithCr passes 13 bytes.
        /// </summary>
        [i.DllImport(dllPath, EntryPoint = "Server_PairDevice", CharSet = i.CharSet.Ansi)]
        public static extern int Server_PairDevice([i.Out()] byte[] szSerialNo, ref COMPARAM comParam);

        [i.DllImport(dllPath, EntryPoint = "Client_PairDevice", CharSet = i.CharSet.Ansi)]
        public static extern int Client_PairDevice([i.Out()] byte[] szSerialNo, ref COMPARAM comParam);

        [i.DllImport(dllPath, EntryPoint = "Server_Receive", CharSet = i.CharSet.Ansi)]
        public static extern int Server_Receive(string szSerialNo, ref COMPARAM comParam, [i.Out()] byte[] rcvBuf, [i.Out()] short[] rcvLen, byte bEnc);

        [i.DllImport(dllPath, EntryPoint = "Server_Send", CharSet = i.CharSet.Ansi)]
        public static extern int Server_Send(string szSerialNo, ref COMPARAM comParam, byte[] sendBuf, int sendLen, byte bEnc);

        [i.DllImport(dllPath, EntryPoint = "Client_TransmitMsgClear", CharSet = i.CharSet.Ansi)]
        public static extern int Client_TransmitMsgClear(string szSerialNo, ref COMPARAM comParam, byte[] sendBuf, int sendLen, [i.Out()] byte[] recvBuf, [i.Out()] short[] rcvLen);

        [i.DllImport(dllPath, EntryPoint = "Client_TransmitMsg", CharSet = i.CharSet.Ansi)]
        public static extern int Client_TransmitMsg(string szSerialNo, ref COMPARAM comParam, byte[] sendBuf, int sendLen, [i.Out()] byte[] recvBuf, [i.Out()] short[] rcvLen);

        /// <summary>
        /// The reply buffer is allocated by the library and returned through recvBuf, so it has to
        /// be released with DLL_FreeMem after copying.
        /// </summary>
        [i.DllImport(dllPath, EntryPoint = "Client_SendData", CharSet = i.CharSet.Ansi)]
        public unsafe static extern int Client_SendData(string szSerialNo, ref COMPARAM comParam, byte[] sendBuf, int sendLen, byte** recvBuf, [i.Out()] int[] rcvLen, byte bEnc);

        [i.DllImport(dllPath, EntryPoint = "Disconnect", CharSet = i.CharSet.Ansi)]
        public static extern int Disconnect(int iCommType);

        [i.DllImport(dllPath, EntryPoint = "GetErrorCode", CharSet = i.CharSet.Ansi)]
        public static extern int GetErrorCode();

        [i.DllImport(dllPath, EntryPoint = "DLL_FreeMem", CharSet = i.CharSet.Ansi)]
        public unsafe static extern int DLL_FreeMem(byte* bBlock);

        internal void InitTerminalInfo(string vendorSerial, string vendorName, string vendorModel)
        {
            // The native return value is discarded.
            SetTerminalInfo(vendorSerial, vendorName, vendorModel);
        }

        internal void InitOkcSerial(string okcSerial)
        {
            this.okcSerial = okcSerial;
        }

        internal PairData GetLastPair()
        {

            // Drops the cached pair when it was made for a different serial, comparing against the
            // fiscal id with its spaces removed.
            if ((lastPairInfo != null) && (okcSerial != lastPairInfo.FiscalId.Replace(" ", "")))
            {
                lastPairInfo = null;
            }

            if (lastPairInfo == null)
            {
                StreamReader inFile = null;
                try
                {
                    // Any failure here, such as a missing file or bad XML, is swallowed and leaves
                    // lastPairInfo null, which callers treat as "not paired".
                    inFile = new StreamReader(okcSerial + pairPath);
                    XmlSerializer xs = new XmlSerializer(typeof(PairData));
                    lastPairInfo = (PairData)xs.Deserialize(XmlReader.Create(inFile, XmlSer.SafeReaderSettings()));
                }
                catch
                {
                }
                finally
                {
                    if (inFile != null)
                    {
                        inFile.Close();
                    }
                }
            }
            return lastPairInfo;
        }


        internal PairResult PairWithCr(String ip, int port, bool olderGmp)
        {
            var rslt = new PairResult();
            COMPARAM comParam = new COMPARAM();
            // commType 1 together with ip and port; GetCommParam uses 255 as its marker for "no
            // pair".
            comParam.commType = 1;
            comParam.ip = ip;
            comParam.port = port;
            comParam.timeout = DEFAULT_TIMEOUT;

            var szVarSerNo = new byte[13];
            // olderGmp selects the Server_ pairing entry point, otherwise the Client_ one; both
            // fill the same serial buffer.
            if (olderGmp)
            {
                rslt.ErrorCode = Server_PairDevice(szVarSerNo, ref comParam);
            }
            else
            {
                rslt.ErrorCode = Client_PairDevice(szVarSerNo, ref comParam);
            }

            if (rslt.ErrorCode != 0)
            {
                // On failure the library's own error code replaces the return value and keeps its
                // sign, unlike SendRecv, which makes it negative.
                rslt.ErrorCode = GetErrorCode();
            }
            else
            {
                // Unused buffer bytes stay zero, so trimming NULs leaves only the serial the
                // device sent.
                rslt.FiscalId = Encoding.ASCII.GetString(szVarSerNo).TrimEnd(new char[] { '\0' });
                // The cache is updated before the file is written, so this process uses the new
                // pair even if the write below fails.
                lastPairInfo = new PairData();
                lastPairInfo.DeviceIp = ip;
                lastPairInfo.Port = port;
                lastPairInfo.FiscalId = rslt.FiscalId;
                StreamWriter streamWriter = null;
                try
                {
                    //Append serial number to XML to make distinction of pair files for mutliple virtual OKCs
                    string filePath = lastPairInfo.FiscalId.Replace(" ", "") + pairPath;
                    // The name matches what GetLastPair opens when okcSerial equals this fiscal id
                    // without spaces. Write errors are ignored.
                    streamWriter = new StreamWriter(filePath);
                    XmlSerializer xs = new XmlSerializer(typeof(PairData));
                    xs.Serialize(streamWriter, lastPairInfo);
                }
                catch
                {
                }
                finally
                {
                    if (streamWriter != null)
                    {
                        streamWriter.Close();
                    }
                }
            }
            return rslt;
        }

        internal int SendRecvSim(byte[] sendData, byte[] recvData)
        {
            int rslt = 0;
            TcpClient tcp = null;
            NetworkStream stream = null;
            try
            {
                // The file is expected to hold "host:port". A missing port or a non-numeric one
                // throws and makes the result -1.
                string text = System.IO.File.ReadAllText("extdev_srv.cr");
                string[] args = text.Split(new char[] { ':' });
                string ip = args[0];
                int port = Convert.ToInt32(args[1]);
                tcp = new TcpClient(ip, port);

                stream = tcp.GetStream();
                stream.Write(sendData, 0, sendData.Length);
                stream.Flush();

                // Polls every 100 ms for up to 50 seconds (500 checks). If no data arrives it
                // still goes on to the read, which then waits at most LONG_TIMEOUT and throws on
                // timeout.
                int timeout = 50 * 1000;
                do
                {
                    Thread.Sleep(100);
                    if (stream.DataAvailable)
                    {
                        break;
                    }
                    timeout -= 100;
                } while (timeout > 0);

                stream.ReadTimeout = LONG_TIMEOUT;

                // A single Read returns however many bytes are available, up to recvData.Length,
                // so a longer reply can come back partial. 0 means the peer closed the connection.
                rslt = stream.Read(recvData, 0, recvData.Length);
            }
            catch
            {
                rslt = -1;
            }
            // Cleanup runs after both success and failure; close errors are ignored so they cannot
            // change rslt.
            try
            {
                if (stream != null)
                {
                    stream.Close();
                }
                if (tcp != null)
                {
                    tcp.Close();
                }
            }
            catch
            {
            }
            return rslt;
        }

        COMPARAM GetCommParam()
        {
            COMPARAM comParam = new COMPARAM();
            // GetLastPair also refreshes the static lastPairInfo that the next lines read from.
            if (GetLastPair() == null)
            {
                comParam.commType = 255;
            }
            else
            {
                comParam.commType = 1;
                comParam.ip = lastPairInfo.DeviceIp;
                comParam.port = lastPairInfo.Port;
                comParam.timeout = DEFAULT_TIMEOUT;
            }
            return comParam;
        }

        internal int SendRecv(byte[] sendData, byte[] recvData, bool encrypted)
        {
            int retCode = 0;
            // The native call writes the received length into element 0 only.
            short[] rcvLen = new short[5];

            //if simulator
            if (System.IO.File.Exists("extdev_srv.cr"))
            {
                return SendRecvSim(sendData, recvData);
            }

            COMPARAM comParam = GetCommParam();
            if (255 == comParam.commType)
            {
                return -1;
            }

            if (encrypted)
            {
                retCode = Client_TransmitMsg(lastPairInfo.FiscalId, ref comParam, sendData, sendData.Length, recvData, rcvLen);
            }
            else
            {
                retCode = Client_TransmitMsgClear(lastPairInfo.FiscalId, ref comParam, sendData, sendData.Length, recvData, rcvLen);
            }

            // Failures are turned negative so a caller can tell them from lengths. For example,
            // error 7 becomes -7, while a successful 120-byte reply returns 120.
            if (retCode != 0)
            {
                retCode = GetErrorCode();
                if (retCode > 0)
                {
                    retCode *= -1;
                }
            }

            if (retCode == 0)
            {
                retCode = rcvLen[0];
            }

            return retCode;
        }

        unsafe internal byte[] SendBulkData(byte[] sendData, out int errorCode, bool encrypted)
        {
            COMPARAM comParam = GetCommParam();
            byte* recvData = null;
            byte[] retVal = null;
            // The native call reports the reply size in element 0.
            int[] rcvLen = new int[3];
            errorCode = 0;
            try
            {
                if (comParam.commType == 255)
                {
                    errorCode = -1;
                    return retVal;
                }

                // Bulk transfers get the longer timeout instead of DEFAULT_TIMEOUT.
                comParam.timeout = LONG_TIMEOUT;
                errorCode = Client_SendData(lastPairInfo.FiscalId, ref comParam, sendData, sendData.Length, &recvData, rcvLen, (byte)(encrypted ? 1 : 0));
                // The reply is copied and freed whenever a length was reported, even if the call
                // also returned an error.
                if (rcvLen[0] != 0)
                {
                    int size = rcvLen[0];
                    retVal = new byte[size];
                    for (int index = 0; index < size; index++)
                    {
                        retVal[index] = *(recvData + index);
                    }
                    DLL_FreeMem(recvData);
                }
                // The error code is passed on with its original sign, unlike SendRecv.
                if (errorCode != 0)
                {
                    errorCode = GetErrorCode();
                }

            }
            catch
            {
                // A native call that throws is a failure too, never success with no data.
                errorCode = -1;
            }


            // Null when there is no pair, no reply data, or an exception; errorCode tells these
            // cases apart.
            return retVal;
        }

        public static void Log(String strLog)
        {
            // Writes day.month.year hours:minutes, then the message, ending in a bare '\n'.
            String str = String.Format("{0:dd.MM.yyyy HH:mm} {1}\n", DateTime.Now, strLog);
            File.AppendAllText(logPath, str);
        }
    }


    /// <summary>
    /// ErrorCode is 0 on success with FiscalId set. Otherwise it holds the library error code and
    /// FiscalId stays null.
    /// </summary>
    public class PairResult
    {
        private int errorCode;
        private string fiscalId;

        public int ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }

        public string FiscalId
        {
            get { return fiscalId; }
            set { fiscalId = value; }
        }
    }

    /// <summary>
    /// The field initializers act as defaults, so XmlSerializer keeps these values for any element
    /// missing from the input.
    /// </summary>
    public class HeadBlock
    {
        private int merchantCode = 12345678;

        public int MerchantCode
        {
            get { return merchantCode; }
            set { merchantCode = value; }
        }
        private int terminalCode = 87654321;

        public int TerminalCode
        {
            get { return terminalCode; }
            set { terminalCode = value; }
        }
        private int registerNr = 1;

        public int RegisterNumber
        {
            get { return registerNr; }
            set { registerNr = value; }
        }
        private int productVersion = 1;

        public int ProductVersion
        {
            get { return productVersion; }
            set { productVersion = value; }
        }
        private int sectionVersion = 1;

        public int SectionVersion
        {
            get { return sectionVersion; }
            set { sectionVersion = value; }
        }
        private int vatGrpVersion = 1;

        public int VatGrpVersion
        {
            get { return vatGrpVersion; }
            set { vatGrpVersion = value; }
        }
    }

    class XmlSer
    {
        /// <summary>
        /// DtdProcessing.Ignore skips DTDs, and a null XmlResolver stops the reader from fetching
        /// any external resource.
        /// </summary>
        static internal XmlReaderSettings SafeReaderSettings()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            return settings;
        }

        /// <summary>
        /// Returns 0 once Serialize finishes; returns -1 if creating the serializer, opening the
        /// file or serializing throws.
        /// </summary>
        static internal int SerializeToXml(string path, Type loadType, object item)
        {
            StreamWriter streamWriter = null;
            int rslt = -1;
            try
            {
                XmlSerializer xs = new XmlSerializer(loadType);
                streamWriter = new StreamWriter(path);
                xs.Serialize(streamWriter, item);
                rslt = 0;
            }
            catch
            {
            }
            finally
            {
                if (streamWriter != null)
                {
                    streamWriter.Close();
                }
            }
            return rslt;
        }

        /// <summary>
        /// Returns the deserialized object, which the caller must cast to loadType, or null on any
        /// exception.
        /// </summary>
        static internal Object LoadFromXml(string path, Type loadType)
        {
            StreamReader inFile = null;
            Object rslt = null;
            try
            {
                XmlSerializer xs = new XmlSerializer(loadType);
                inFile = new StreamReader(path);
                rslt = xs.Deserialize(XmlReader.Create(inFile, SafeReaderSettings()));
            }
            catch
            {
            }
            finally
            {
                if (inFile != null)
                {
                    inFile.Close();
                }
            }
            return rslt;

        }
    }
  

}
