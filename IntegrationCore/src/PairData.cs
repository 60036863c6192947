using System;

namespace IntegrationCore
{
    //Pair data which is containing information about remote terminal
    public class PairData
    {
        /// <summary>
        /// A plain holder with no validation: any string or port number is stored as given.
        /// </summary>
        private String fiscalId;
        private int port;
        private String deviceIp;

        /// <summary>
        /// Fiscal id of the terminal to used in authorization of terminal. This field is not used for passive pairing.
        /// </summary>
        public String FiscalId
        {
            get { return fiscalId; }
            set { fiscalId = value; }
        }

        /// <summary>
        /// Tcp port of the terminal.
        /// </summary>
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

	    /// <summary>
        /// Device ip of the terminal. This field is not used for passive pairing
        /// </summary>
        public String DeviceIp
        {
            get { return deviceIp; }
            set { deviceIp = value; }
        }
    }
}
