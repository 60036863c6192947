using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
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

        /// <summary>
        /// This is the fixture's instance rather than a new one per test, so whatever a test leaves
        /// behind carries into the next test.
        /// </summary>
        private CoreApi Api { get { return register.Api; } }

        /// <summary>VAT 1 18 % and 2 8 %, section 1 İÇECEK (VAT 1) and 2 GIDA (VAT 2), cashiers 1 and 2.</summary>
        private static SettingData Settings()
        {
            SettingData s = new SettingData();
            // Rates are given as whole percents; the Z detail later reads VatRates[0] back as 18.
            s.VatGroups.Add(new CrVatGroup(1, 18));
            s.VatGroups.Add(new CrVatGroup(2, 8));
            s.Sections.Add(new CrSection(1, 1, "İÇECEK", 0));
            s.Sections.Add(new CrSection(2, 2, "GIDA", 0));
            s.Cashiers.Add(new CrCashier { Id = 1, Name = "KASİYER", Password = "1234" });
            s.Cashiers.Add(new CrCashier { Id = 2, Name = "AYŞE", Password = "5678" });
            return s;
        }

        /// <summary>
        /// Asserting here makes a failed download stop the test at this point, instead of showing
        /// up later as a wrong sale result.
        /// </summary>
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
            // Binding to port 0 gets a free port, and stopping the listener straight away leaves
            // nothing listening there, so the connect attempt is refused.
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
                // Pairing again in finally puts the fixture's connection back even if the
                // assertion above threw.
                register.Pair();
            }
            PairResult paired = Api.PairWithCr("127.0.0.1", register.Server.Port, false);
            Assert.Equal(0, paired.ErrorCode);
            Assert.Equal(register.Server.FiscalId, paired.FiscalId);
            Assert.Equal(register.Server.FiscalId, Api.GetLastPairInfo().FiscalId);
        }

        [Fact]
        public void SaleWithAReferenceUsedBeforeIsRefused()
        {
            Download(Settings());
            Assert.Equal(FcrError.None, Api.TrySale(Sale(2002, new TransactionItem(1, 3, 5.00m)), false).ResponseError);

            // The same reference with a different item is still refused, and the refusal reports
            // the reference back.
            ResultDetails reused = Api.TrySale(Sale(2002, new TransactionItem(1, 1, 1.00m)), false);
            Assert.Equal(FcrError.ReferenceNumberUsedBefore, reused.ResponseError);
            Assert.Equal(2002, reused.SaleRefNr);
        }

        [Fact]
        public void ZDetailReportsTheDayItsZReportClosed()
        {
            Download(Settings());
            // This first Z closes whatever earlier tests left in the open day, so the day checked
            // below holds only sale 2003.
            Assert.Equal(FcrError.None, Api.PrintZReport(new HeadBlock()));
            // The Z just printed is number before, so sale 2003 falls in day before + 1.
            int before = Api.GetFiscalReference().LastZNo;
            Assert.Equal(FcrError.None, Api.TrySale(Sale(2003, new TransactionItem(1, 2, 5.00m)), false).ResponseError);
            Assert.Equal(FcrError.None, Api.PrintZReport(new HeadBlock()));

            ZResponse z = Api.GetZDetail(0, new HeadBlock(), before + 1);
            Assert.Equal(FcrError.None, z.ResponseError);
            ZDetail d = z.ZBlock;
            Assert.Equal(before + 1, d.ZNo);
            // 2 × 5.00 = 10.00, and it all goes to section 1.
            Assert.Equal(10.00m, d.AllSaleAmount);
            Assert.Equal(1, d.FiscalReceiptEntry);
            Assert.Equal("İÇECEK", d.SectionNames[0].Trim());
            Assert.Equal(10.00m, d.SectionTotals[0]);
            Assert.Equal(18, d.VatRates[0]);
            // Section 1 carries 18 % VAT included in the price: 10.00 × 18 / 118 = 1.5254…, which
            // rounds to 1.53.
            Assert.Equal(1.53m, d.Vats[0]);

            // The earlier day's block still reads back under its own number after the later Z.
            Assert.Equal(before, Api.GetZDetail(0, new HeadBlock(), before).ZBlock.ZNo);
        }

        [Fact]
        public void SlipPrintsItsLinesInTheirStyles()
        {
            SlipInfo slip = new SlipInfo();
            slip.Lines.Add(new SlipLine("KALIN SATIR", LineStyle.Bold));
            slip.Lines.Add(new SlipLine("DÜZ SATIR", LineStyle.Normal));
            Assert.Equal(FcrError.None, Api.SendSlip(slip));

            // Slip lines go into the open day's transaction file, with Bold lines prefixed "[B] "
            // and Normal lines indented by two spaces.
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
                // A fixed seed keeps the logo bytes the same on every run.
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
        public void TransactionFileOfAZThatDoesNotExistIsRefused()
        {
            // A Z that has not opened yet gives an empty string, not an error.
            Assert.Equal("", Api.GetTranFile(OpenZ() + 1));

            // A register that no longer answers gives no reply at all.
            RegisterServer gone = new RegisterServer();
            gone.Start(0);
            try
            {
                Assert.Equal(0, Api.PairWithCr("127.0.0.1", gone.Port, false).ErrorCode);
                // The pairing succeeded, so stopping this server leaves the API paired to an
                // address that no longer answers.
                gone.Stop();
                Assert.Equal("", Api.GetTranFile(1));
            }
            finally
            {
                // Re-pairing returns the shared API to the fixture's server.
                register.Pair();
            }
        }

        [Fact]
        public void OldRegisterModeSaleCarriesRegisterNumber1111()
        {
            Download(Settings());
            List<string> tlv = new List<string>();
            TlvEventHandler log = lines => tlv.AddRange(lines);
            Api.OnDebugTlv += log;
            Api.SetOldCrSale(true);
            try
            {
                Api.TrySale(Sale(2011, new TransactionItem(1, 1, 1.00m)), false);
            }
            finally
            {
                // Both are undone so that later sales are neither sent in old mode nor logged into
                // this list.
                Api.SetOldCrSale(false);
                Api.OnDebugTlv -= log;
            }
            // DFE003, the register number, two BCD bytes.
            Assert.Contains("DF E0 03 02 11 11 ", string.Concat(tlv));
        }

        /// <summary>A register that takes the sale, then answers every result request "05", no such sale.</summary>
        [Fact]
        public void WaitingForTheResultEndsWhenTheRegisterKeepsRefusingIt()
        {
            TcpListener fake = new TcpListener(IPAddress.Loopback, 0);
            fake.Start();
            int answered = 0;
            // The first request (the sale) is answered "00" and every later one "05".
            // AcceptTcpClient throws once fake.Stop runs, and the empty catch then ends the
            // thread. IsBackground keeps the thread from holding the test process open.
            new Thread(() =>
            {
                try
                {
                    while (true)
                        using (TcpClient client = fake.AcceptTcpClient())
                        {
                            NetworkStream stream = client.GetStream();
                            stream.Read(new byte[2048], 0, 2048);
                            byte[] reply = FCRResponseTests.Reply(0xFF8E06, answered++ == 0 ? "00" : "05");
                            stream.Write(reply, 0, reply.Length);
                        }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
            // With this file present, the API sends to the address in it instead of the paired
            // register.
            File.WriteAllText("extdev_srv.cr", "127.0.0.1:" + ((IPEndPoint)fake.LocalEndpoint).Port);
            try
            {
                // Passing true makes TrySale wait for the sale result. Running it on a task lets
                // Wait(20000) fail the test instead of letting an endless wait block it.
                Task<ResultDetails> sale = Task.Run(() => Api.TrySale(Sale(2012, new TransactionItem(1, 1, 1.00m)), true));
                Assert.True(sale.Wait(20000));
                Assert.Equal(FcrError.SalesNotFound, sale.Result.ResponseError);
            }
            finally
            {
                File.Delete("extdev_srv.cr");
                fake.Stop();
            }
        }

        [Fact]
        public void BankOperationsProvisionCodeGoesIntoTheNextSale()
        {
            Download(Settings());
            // The bank operation's 25.00 is matched by the amount of sale 2006 below.
            BankResponse bank = Api.SendBankOpts(new BankRequest { OperationType = 6, AcquirerId = 1, Amount = 25.00m });
            Assert.Equal(FcrError.None, bank.ResponseError);
            Assert.Equal(12, bank.ReferenceNr.Length);

            Assert.Equal(FcrError.None, Api.TrySale(Sale(2006, new TransactionItem(1, 1, 25.00m)), false).ResponseError);
            Assert.Equal(FcrError.None, Api.TrySale(Sale(2007, new TransactionItem(1, 1, 1.00m)), false).ResponseError);

            // The register prints the provision code under the receipt line; only the first sale gets it.
            string file = Api.GetTranFile(OpenZ());
            // The transaction file shows the reference padded to six digits, with the provision
            // line directly under it.
            Assert.Contains("REF 002006\r\n  PROVIZYON " + bank.ReferenceNr, file);
            Assert.DoesNotContain("REF 002007\r\n  PROVIZYON", file);
        }

        [Fact]
        public void ReturnReceiptIsCheckedAgainstItsVat()
        {
            ReturnReceipt ret = new ReturnReceipt();
            ret.ReturnReceiptBlock = new ReturnReceiptBlock { TermSerialNo = register.Server.FiscalId, ZNo = 1, ReceiptNo = 1, EruNo = 1 };
            ret.ReceiptAmount = 11.80m;
            // A VAT equal to the whole 11.80 fits no rate; at 18 % the VAT in 11.80 would be 1.80.
            ret.ReceiptVat = 11.80m;
            Assert.Equal(FcrError.InvalidVatRate, Api.SendReturnReceipt(ret).ResponseError);
        }

        [Fact]
        public void SimulatorFileSendsStraightToItsAddress()
        {
            // The simulator has its own fiscal ID, so getting that ID back shows the request went
            // to the file's address and not to the paired register.
            RegisterServer simulator = new RegisterServer("SM 20000002");
            simulator.Start(0);
            try
            {
                File.WriteAllText("extdev_srv.cr", "127.0.0.1:" + simulator.Port);
                Assert.Equal("SM 20000002", Api.GetFiscalReference().FiscalId);
            }
            finally
            {
                // The file is deleted first so that later calls go back to the pairing.
                File.Delete("extdev_srv.cr");
                simulator.Stop();
            }
        }
    }
}
