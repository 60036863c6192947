using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using IntegrationCore;
using RegisterStandIn;
using Xunit;

namespace NorvoDor.Tests
{
    /// <summary>
    /// Each register command through CoreApi as the program calls it, against the register stand-in
    /// through the native stand-in. Sale references here are 2000 and up.
    /// </summary>
    [Collection("Register")]
    public class CoreApiTests
    {
        private readonly RegisterFixture register;

        public CoreApiTests(RegisterFixture register)
        {
            this.register = register;
        }

        private CoreApi Api { get { return register.Api; } }

        /// <summary>VAT 1 18 % and 2 8 %, section 1 İÇECEK (VAT 1) and 2 GIDA (VAT 2), cashiers 1 and 2.</summary>
        private static SettingData Settings(params CrProduct[] products)
        {
            SettingData s = new SettingData();
            s.VatGroups.Add(new CrVatGroup(1, 18));
            s.VatGroups.Add(new CrVatGroup(2, 8));
            s.Sections.Add(new CrSection(1, 1, "İÇECEK", 0));
            s.Sections.Add(new CrSection(2, 2, "GIDA", 0));
            s.Cashiers.Add(new CrCashier { Id = 1, Name = "KASİYER", Password = "1234" });
            s.Cashiers.Add(new CrCashier { Id = 2, Name = "AYŞE", Password = "5678" });
            s.Products.AddRange(products);
            return s;
        }

        private void Download(SettingData s)
        {
            Assert.Equal(FcrError.None, Api.TrySettingDownload(s));
        }

        private static SaleData Sale(int refNumber, params TransactionItem[] items)
        {
            SaleData sale = new SaleData { RefNumber = refNumber, SaleBlock = new SaleDetails() };
            foreach (TransactionItem item in items) sale.SaleBlock.AddTransactionItem(item);
            return sale;
        }

        /// <summary>The open day's Z number: the last closed one plus one.</summary>
        private int OpenZ()
        {
            return Api.GetFiscalReference().LastZNo + 1;
        }

        [Fact]
        public void PairingGivesTheFiscalIdAndAClosedPortIsRefused()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            try
            {
                PairResult refused = CoreApi.CreateInstance("VA123456", "VendorName", "ModelY").PairWithCr("127.0.0.1", closedPort, false);
                Assert.Equal(61, refused.ErrorCode);
            }
            finally
            {
                register.Pair();
            }
            PairResult paired = Api.PairWithCr("127.0.0.1", register.Server.Port, false);
            Assert.Equal(0, paired.ErrorCode);
            // The library keeps the 13-byte serial buffer's NUL padding in PairResult.FiscalId.
            Assert.Equal(register.Server.FiscalId, paired.FiscalId.TrimEnd('\0'));
            Assert.Equal(register.Server.FiscalId, Api.GetLastPairInfo().FiscalId);
        }

        [Fact]
        public void SaleResultHasTheTotalsComputedFromTheItems()
        {
            Download(Settings());
            TransactionItem food = new TransactionItem(2, 1, 10.80m);
            food.ItemAdjustment = new Adjustment(AdjustmentType.DiscountByPercent, 10);
            SaleData sale = Sale(2001, new TransactionItem(1, 2, 3.50m), food);

            ResultDetails accepted = Api.TrySale(sale, false);
            Assert.Equal(FcrError.None, accepted.ResponseError);
            Assert.Equal(2001, accepted.SaleRefNr);

            // 2 x 3.50 at 18 % and 10.80 less 10 % at 8 %: 7.00 + 9.72, VAT 1.07 + 0.72.
            ResultDetails result = Api.TrySaleResult(new HeadBlock(), 2001);
            Assert.Equal(FcrError.None, result.ResponseError);
            Assert.Equal(register.Server.FiscalId, result.FiscalId);
            Assert.Equal(16.72m, result.SaleAmount);
            Assert.Equal(1.79m, result.VatAmount);
            Assert.Equal(16.72m, result.CashPayment);
            Assert.True(result.DocNo > 0);
        }

        [Fact]
        public void SaleWaitingForItsResultThenItsReferenceReused()
        {
            Download(Settings());
            SaleData sale = Sale(2002, new TransactionItem(1, 3, 5.00m));
            sale.SaleBlock.AddBankPayment(new BankPayment(1, 1, 0, 0, 949, 6.00m));

            // CoreApi polls for the result with no limit, so a broken result would hang the run.
            Task<ResultDetails> waiting = Task.Run(() => Api.TrySale(sale, true));
            Assert.True(waiting.Wait(TimeSpan.FromSeconds(30)), "TrySale kept polling for the result");
            ResultDetails result = waiting.Result;
            Assert.Equal(FcrError.None, result.ResponseError);
            Assert.Equal(15.00m, result.SaleAmount);
            Assert.Equal(6.00m, result.CardTotalPayment);
            Assert.Equal(9.00m, result.CashPayment);
            Assert.Equal(6.00m, Assert.Single(result.BankPayments).Amount);

            ResultDetails reused = Api.TrySale(Sale(2002, new TransactionItem(1, 1, 1.00m)), false);
            Assert.Equal(FcrError.ReferenceNumberUsedBefore, reused.ResponseError);
            Assert.Equal(2002, reused.SaleRefNr);
        }

        [Fact]
        public void XReportThenZReportClosesTheDayThatZDetailReports()
        {
            Download(Settings());
            Assert.Equal(FcrError.None, Api.PrintZReport(new HeadBlock()));
            int before = Api.GetFiscalReference().LastZNo;
            Assert.Equal(FcrError.None, Api.TrySale(Sale(2003, new TransactionItem(1, 2, 5.00m)), false).ResponseError);

            Assert.Equal(FcrError.None, Api.PrintXReport(new HeadBlock()));
            Assert.Equal(before, Api.GetFiscalReference().LastZNo);
            Assert.Equal(FcrError.None, Api.PrintZReport(new HeadBlock()));
            Assert.Equal(before + 1, Api.GetFiscalReference().LastZNo);

            ZResponse z = Api.GetZDetail(0, new HeadBlock(), before + 1);
            Assert.Equal(FcrError.None, z.ResponseError);
            ZDetail d = z.ZBlock;
            Assert.Equal(before + 1, d.ZNo);
            Assert.Equal(10.00m, d.AllSaleAmount);
            Assert.Equal(1, d.FiscalReceiptEntry);
            Assert.Equal("İÇECEK", d.SectionNames[0].Trim());
            Assert.Equal(10.00m, d.SectionTotals[0]);
            Assert.Equal(18, d.VatRates[0]);
            Assert.Equal(1.53m, d.Vats[0]);

            Assert.Equal(before, Api.GetZDetail(0, new HeadBlock(), before).ZBlock.ZNo);
        }

        [Fact]
        public void FiscalReferenceGivesTheRegisterStateAndVersions()
        {
            SettingData s = Settings();
            s.HeadItems.ProductVersion = 7;
            s.HeadItems.SectionVersion = 8;
            s.HeadItems.VatGrpVersion = 9;
            Download(s);
            ResultDetails sale = Api.TrySale(Sale(2004, new TransactionItem(2, 1, 2.00m)), false);
            Assert.Equal(FcrError.None, sale.ResponseError);
            int docNo = Api.TrySaleResult(new HeadBlock(), 2004).DocNo;

            FiscalReference fr = Api.GetFiscalReference();
            Assert.Equal(register.Server.FiscalId, fr.FiscalId);
            Assert.Equal(2004, fr.SaleReferenceNr);
            Assert.Equal(docNo, fr.LastDocNo);
            Assert.Equal(7, fr.ProductVersion);
            Assert.Equal(8, fr.SectionVersion);
            Assert.Equal(9, fr.VatGrpVersion);
            Assert.Equal(3, fr.BankInfo.Count);
        }

        [Fact]
        public void SettingsDownloadOfMoreThan25ProductsComeBackOnUpload()
        {
            List<CrProduct> products = new List<CrProduct>();
            // 60 products: three download blocks, and more than one upload block.
            for (int plu = 2101; plu <= 2160; plu++)
                products.Add(new CrProduct(plu, "ÜRÜN " + plu, plu / 100m, 1 + plu % 2, "869" + plu));
            Download(Settings(products.ToArray()));

            FcrError error;
            SettingData back = Api.TrySettingUpload(out error, new HeadBlock());
            Assert.Equal(FcrError.None, error);
            foreach (CrProduct sent in products)
            {
                CrProduct got = back.Products.Find(p => p.PluNo == sent.PluNo);
                Assert.NotNull(got);
                Assert.Equal(sent.ProductName, got.ProductName);
                Assert.Equal(sent.Price, got.Price);
                Assert.Equal(sent.Section, got.Section);
                Assert.Equal(sent.Barcode, got.Barcode);
            }
            Assert.Contains(back.Sections, x => x.SectionId == 1 && x.Name == "İÇECEK" && x.VatGroup == 1);
            Assert.Contains(back.VatGroups, x => x.No == 2 && x.VatRate == 8);
            Assert.Contains(back.Cashiers, x => x.Id == 2 && x.Name == "AYŞE");
        }

        [Fact]
        public void BulkProductFileReplacesTheProducts()
        {
            Download(Settings(new CrProduct(2200, "ESKİ", 1.00m, 1, "2200")));
            List<CrProduct> products = new List<CrProduct>
            {
                new CrProduct(2201, "ELMA", 2.25m, 2, "2201"),
                new CrProduct(2202, "ARMUT", 3.10m, 2, "2202"),
                new CrProduct(2203, "SU", 0.75m, 1, "2203"),
            };
            Assert.Equal(FcrError.None, Api.SendBulk(products, 5));

            FcrError error;
            SettingData back = Api.TrySettingUpload(out error, new HeadBlock());
            Assert.Equal(FcrError.None, error);
            Assert.Equal(5, back.HeadItems.ProductVersion);
            Assert.Equal(new[] { "ELMA", "ARMUT", "SU" }, back.Products.ConvertAll(p => p.ProductName));
            Assert.Equal(new[] { 2.25m, 3.10m, 0.75m }, back.Products.ConvertAll(p => p.Price));
        }

        [Fact]
        public void RemoveSettingsClearsOnlyWhatItsMaskNames()
        {
            Download(Settings(new CrProduct(2300, "ÇAY", 4.00m, 1, "2300")));
            Assert.Equal(FcrError.None, Api.RemoveSettings((int)SettingItem.Product));

            FcrError error;
            SettingData back = Api.TrySettingUpload(out error, new HeadBlock());
            Assert.Equal(FcrError.None, error);
            Assert.Empty(back.Products);
            Assert.Equal(2, back.Sections.Count);
        }

        [Fact]
        public void LogInChecksThePasswordAndLogOutAnswers()
        {
            Download(Settings());
            Assert.Equal(FcrError.None, Api.LogIn(2, "5678"));
            Assert.Equal(FcrError.LoginLogoutFailed, Api.LogIn(2, "0000"));
            Assert.Equal(FcrError.None, Api.LogOut());
        }

        [Fact]
        public void SlipPrintsItsLinesInTheirStyles()
        {
            SlipInfo slip = new SlipInfo();
            slip.Lines.Add(new SlipLine("KALIN SATIR", LineStyle.Bold));
            slip.Lines.Add(new SlipLine("DÜZ SATIR", LineStyle.Normal));
            Assert.Equal(FcrError.None, Api.SendSlip(slip));

            string file = Api.GetTranFile(OpenZ());
            Assert.Contains("[B] KALIN SATIR", file);
            Assert.Contains("  DÜZ SATIR", file);
        }

        [Fact]
        public void LogoOfSeveralBlocksIsAccepted()
        {
            string path = Path.GetTempFileName();
            try
            {
                byte[] logo = new byte[2500];
                new Random(1).NextBytes(logo);
                File.WriteAllBytes(path, logo);
                Assert.Equal(FcrError.None, Api.SendGraphicsLogo(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void TransactionFileListsTheDaysReceipts()
        {
            Download(Settings());
            Assert.Equal(FcrError.None, Api.TrySale(Sale(2005, new TransactionItem(1, 4, 3.00m)), false).ResponseError);

            string file = Api.GetTranFile(OpenZ());
            Assert.Contains("ST 10000001", file);
            Assert.Contains("REF 002005", file);
            Assert.Contains("TOPLAM 12.00", file);
        }

        [Fact]
        public void BankOperationsProvisionCodeGoesIntoTheNextSale()
        {
            Download(Settings());
            BankResponse bank = Api.SendBankOpts(new BankRequest { OperationType = 6, AcquirerId = 1, Amount = 25.00m });
            Assert.Equal(FcrError.None, bank.ResponseError);
            Assert.Equal(12, bank.ReferenceNr.Length);

            Assert.Equal(FcrError.None, Api.TrySale(Sale(2006, new TransactionItem(1, 1, 25.00m)), false).ResponseError);
            Assert.Equal(FcrError.None, Api.TrySale(Sale(2007, new TransactionItem(1, 1, 1.00m)), false).ResponseError);

            // The register prints the provision code under the receipt line; only the first sale gets it.
            string file = Api.GetTranFile(OpenZ());
            Assert.Contains("REF 002006\r\n  PROVIZYON " + bank.ReferenceNr, file);
            Assert.DoesNotContain("REF 002007\r\n  PROVIZYON", file);
        }

        [Fact]
        public void ReturnReceiptIsCheckedAgainstItsVat()
        {
            ReturnReceipt ret = new ReturnReceipt();
            ret.ReturnReceiptBlock = new ReturnReceiptBlock { TermSerialNo = register.Server.FiscalId, ZNo = 1, ReceiptNo = 1, EruNo = 1 };
            ret.ReceiptAmount = 11.80m;
            ret.ReceiptVat = 1.80m;
            Assert.Equal(FcrError.None, Api.SendReturnReceipt(ret).ResponseError);

            ret.ReceiptVat = 11.80m;
            Assert.Equal(FcrError.InvalidVatRate, Api.SendReturnReceipt(ret).ResponseError);
        }

        [Fact]
        public void KeyLockLocksAndUnlocksTheKeyboard()
        {
            Assert.Equal(FcrError.None, Api.KeyLock(true));
            Assert.True(register.Server.KeyLocked);
            Assert.Equal(FcrError.None, Api.KeyLock(false));
            Assert.False(register.Server.KeyLocked);
        }

        [Fact]
        public void OpenDrawerIsCountedInTheDay()
        {
            int z = OpenZ();
            int before = Api.GetZDetail(0, new HeadBlock(), z).ZBlock.DrawerOpenEntry;
            Assert.Equal(FcrError.None, Api.OpenDrawer());
            Assert.Equal(before + 1, Api.GetZDetail(0, new HeadBlock(), z).ZBlock.DrawerOpenEntry);
        }

        [Fact]
        public void SimulatorFileSendsStraightToItsAddress()
        {
            RegisterServer simulator = new RegisterServer("SM 20000002");
            simulator.Start(0);
            try
            {
                File.WriteAllText("extdev_srv.cr", "127.0.0.1:" + simulator.Port);
                Assert.Equal("SM 20000002", Api.GetFiscalReference().FiscalId);
            }
            finally
            {
                File.Delete("extdev_srv.cr");
                simulator.Stop();
            }
        }
    }
}
