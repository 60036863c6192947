/*
 * Result objects filled from device replies: GetFiscalReference returns a FiscalReference, and the
 * X, Z and Z detail report calls return a ZResponse. PrintXReport and PrintZReport keep only its
 * error, while GetZDetail returns it whole. When serialization debugging is on, GetFiscalReference
 * writes its FiscalReference to XML, which is why the bank list has two properties.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace IntegrationCore
{
    public class FiscalReference
    {
        /// <summary>
        /// Cap on bank entries held through AddBankInfo.
        /// </summary>
        private const int MAXCNT_BANK_INFO = 16;

        private String fiscalId = "";
        private int zNo;
        private int docNo;
        private int vatGrpVersion;
        private int sectionVersion;
        private int productVersion;
        private int saleReferenceNr;

        private List<BankInfo> bankInfos = new List<BankInfo>();

        public String FiscalId
        {
            get { return fiscalId; }
            set { fiscalId = value; }
        }

        public int LastZNo
        {
            get { return zNo; }
            set { zNo = value; }
        }

        public int LastDocNo
        {
            get { return docNo; }
            set { docNo = value; }
        }

        public int VatGrpVersion
        {
            get { return vatGrpVersion; }
            set { vatGrpVersion = value; }
        }

        public int SectionVersion
        {
            get { return sectionVersion; }
            set { sectionVersion = value; }
        }

        public int ProductVersion
        {
            get { return productVersion; }
            set { productVersion = value; }
        }

        public int SaleReferenceNr
        {
            get { return saleReferenceNr; }
            set { saleReferenceNr = value; }
        }

        /// <summary>
        /// Excluded from XML; SerilizationBankInfo exposes the same list with a setter so the
        /// serializer can write it and rebuild it.
        /// </summary>
        [XmlIgnore]
        public List<BankInfo> BankInfo
        {
            get { return bankInfos; }
        }

        /// <summary>
        /// Adds the entry and returns 0 while fewer than 16 are held; at 16 it drops the entry and
        /// returns -1.
        /// </summary>
        public int AddBankInfo(BankInfo bankInfo)
        {
            if (bankInfos.Count < MAXCNT_BANK_INFO)
            {
                bankInfos.Add(bankInfo);
            }
            else
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Its setter replaces the whole list, so the 16-entry limit holds only for entries added
        /// through AddBankInfo.
        /// </summary>
        public List<BankInfo> SerilizationBankInfo
        {
            get { return bankInfos; }
            set { bankInfos = value; }
        }


    }
    public class ZResponse
    {
        private FcrError responseError;
        private ZDetail zBlock;
        private int waitingZCount;

        public FcrError ResponseError
        {
            get { return responseError; }
        }

        /// <summary>
        /// TryXZ sets CommError here when SendRecv returns no bytes; otherwise the parsed object is
        /// returned unchanged.
        /// </summary>
        internal void SetResponseError(FcrError error)
        {
            responseError = error;
        }

        public ZDetail ZBlock
        {
            get { return zBlock; }
            set { zBlock = value; }
        }
        internal void SetZBlock(ZDetail zDetail)
        {
            zBlock = zDetail;
        }

        public int WaitingZCount
        {
            get { return waitingZCount; }
        }

        internal void SetWaitingZCount(int count)
        {
            waitingZCount = count;
        }
    }
}
