/*
 * Keeps one shared set of vendor and terminal settings, stored as XML at a relative path that
 * resolves against the current working directory. Instance creates the shared object on its first
 * call and fills it through Load. If loading fails, it sets defaults and writes them with Save.
 * Load and Save return 0 on success and -1 on any exception. XmlSerializer reads and writes the
 * public properties, so each field needs a public getter and setter.
 */
using System.IO;
using System.Xml.Serialization;

namespace NorvoDor
{
    public class VendorInfo
    {
        private const string XML_PATH = "VendorInfo.xml";
        private string extDevSerial = "";
        private string vendorName = "";
        private string extDevModel = "";
        private string terminalCode = "";
        private string merchantCode = "";
        private int cashierCode = 1;

        private static VendorInfo thisInstance = null;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the objects it
        /// deserializes.
        /// </summary>
        public VendorInfo()
        {
        }

        public string ExtDevSerial
        {
            get
            {
                return extDevSerial;
            }
            set
            {
                extDevSerial = value;
            }
        }

        public string VendorName
        {
            get
            {
                return vendorName;
            }
            set
            {
                vendorName = value;
            }
        }

        public string ExtDevModel
        {
            get
            {
                return extDevModel;
            }
            set
            {
                extDevModel = value;
            }
        }

        public string TerminalCode
        {
            get
            {
                return terminalCode;
            }
            set
            {
                terminalCode = value;
            }
        }

        public string MerchantCode
        {
            get
            {
                return merchantCode;
            }
            set
            {
                merchantCode = value;
            }
        }

        public int CashierCode
        {
            get
            {
                return cashierCode;
            }
            set
            {
                cashierCode = value;
            }
        }

        /// <summary>
        /// Later calls return the same object without rereading the file, so setter changes stay in
        /// memory until Save is called.
        /// </summary>
        public static VendorInfo Instance()
        {
            if( thisInstance == null )
            {
                thisInstance = new VendorInfo();
                int ret = thisInstance.Load();
                // -1 covers a missing file, malformed XML and a null result alike, and any of
                // these replaces all six values with the defaults below. Save's result is ignored:
                // if writing fails, the defaults exist only in memory and the next start tries
                // again.
                if( ret == -1 )
                {
                    thisInstance.VendorName = "Alrelix - Test";
                    thisInstance.ExtDevSerial = "12345678";
                    thisInstance.ExtDevModel = "Test - 001";
                    thisInstance.TerminalCode = "11223344";
                    thisInstance.MerchantCode = "23984563";
                    thisInstance.CashierCode = 1;
                    thisInstance.Save();
                }
            }
            return thisInstance;
        }

        /// <summary>
        /// Deserialize returns a new object, so its fields are copied into this one. On failure,
        /// ret stays -1 and the fields are left unchanged.
        /// </summary>
        private int Load()
        {
            StreamReader reader = null;
            VendorInfo vendorInfo = null;
            int ret = -1;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(VendorInfo));
                reader = new StreamReader(XML_PATH);
                vendorInfo = (VendorInfo)serializer.Deserialize(reader);
                if( vendorInfo != null )
                {
                    this.vendorName = vendorInfo.vendorName;
                    this.extDevModel = vendorInfo.extDevModel;
                    this.extDevSerial = vendorInfo.extDevSerial;
                    this.merchantCode = vendorInfo.merchantCode;
                    this.terminalCode = vendorInfo.terminalCode;
                    this.cashierCode = vendorInfo.cashierCode;
                    ret = 0;
                }
            }
            catch
            {
            }
            finally
            {
                // reader stays null when the StreamReader constructor threw, for example on a
                // missing file.
                if( reader != null )
                {
                    reader.Close();
                }
            }

            return ret;
        }

        /// <summary>
        /// Overwrites the file with every public property of this object.
        /// </summary>
        public int Save()
        {
            StreamWriter writer = null;
            int ret = -1;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(VendorInfo));
                writer = new StreamWriter(XML_PATH);
                serializer.Serialize(writer, this);
                ret = 0;
            }
            catch
            {
            }
            finally
            {
                if( writer != null )
                {
                    writer.Close();
                }
            }

            return ret;
        }

    }
}
