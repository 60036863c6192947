// Stand-in for the fiscal cash register: a TCP server on 127.0.0.1 answering the pairing and every
// request message the IntegrationCore library sends, one exchange per connection.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RegisterStandIn
{
    /// <summary>
    /// The register. Each connection carries one request (read whole: 3-byte id + BER length, or for
    /// the bulk product file FF8A0A its version, count and records) and gets one reply, after which
    /// the server closes the connection. Replies are flat TLVs: DF8208 sequence, DF8209 date,
    /// DF820A time, DF820D response code, then the command's data. A reply to a bulk request
    /// (FF8A03, FF8A0A) starts with one status byte for the native stand-in: 0, or the response
    /// code when the request is refused. State lives in memory.
    /// Rules worth knowing: cashier log-in needs a cashier held from a settings download with the
    /// same password (no cashiers held means 35); log-out (id 0, empty password) always answers 00;
    /// a Z number of 0 means the last closed Z (or the open day when none is closed).
    /// </summary>
    public class RegisterServer
    {
        private const string DefaultFiscalId = "ST 10000001";

        private readonly object stateLock = new object();
        private readonly string fiscalId;
        private TcpListener listener;
        private Thread acceptThread;
        private volatile bool running;

        private readonly SettingsStore store = new SettingsStore();
        private Day day = new Day { ZNo = 1 };
        private readonly List<Day> closedDays = new List<Day>();
        private decimal grossTotal, grossVat;
        private int loggedCashier, bankRefCounter;
        private bool keyLocked;
        /// <summary>Acquirer ids and names the register reports in the fiscal reference.</summary>
        private static readonly KeyValuePair<int, string>[] Banks =
        {
            new KeyValuePair<int, string>(1, "BANKA 1"),
            new KeyValuePair<int, string>(2, "BANKA 2"),
            new KeyValuePair<int, string>(3, "BANKA 3"),
        };

        public RegisterServer() : this(DefaultFiscalId) { }

        /// <param name="fiscalId">11 characters, e.g. "ST 10000001"</param>
        public RegisterServer(string fiscalId)
        {
            this.fiscalId = fiscalId;
        }

        public string FiscalId { get { return fiscalId; } }

        /// <summary>The port listened on; with Start(0) the one the system chose.</summary>
        public int Port { get; private set; }

        public bool KeyLocked { get { lock (stateLock) return keyLocked; } }

        /// <summary>Number of the last closed Z report (0 before the first Z).</summary>
        public int LastZNo { get { lock (stateLock) return closedDays.Count; } }

        /// <summary>Cashier logged in, 0 when none.</summary>
        public int LoggedCashier { get { lock (stateLock) return loggedCashier; } }

        public int ProductCount { get { lock (stateLock) return store.Products.Count; } }

        /// <summary>Starts listening on 127.0.0.1:port (0 picks a free port) and returns at once.</summary>
        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "RegisterStandIn" };
            acceptThread.Start();
        }

        public void Stop()
        {
            running = false;
            try { listener.Stop(); } catch { }
            if (acceptThread != null) acceptThread.Join(2000);
        }

        private void AcceptLoop()
        {
            while (running)
            {
                Socket s;
                try { s = listener.AcceptSocket(); }
                catch { if (!running) return; continue; }
                Thread t = new Thread(() => Serve(s)) { IsBackground = true };
                t.Start();
            }
        }

        private void Serve(Socket s)
        {
            try
            {
                s.NoDelay = true;
                s.ReceiveTimeout = 10000;
                byte[] request = ReadRequest(s);
                byte[] reply = request.Length >= 3 ? Process(request) : null;
                if (reply != null && reply.Length > 0) s.Send(reply);
                s.Shutdown(SocketShutdown.Send);
                // Let the client read and close first, so the reply is not cut by a reset.
                s.ReceiveTimeout = 2000;
                byte[] sink = new byte[4096];
                while (s.Receive(sink) > 0) { }
            }
            catch { }
            finally
            {
                try { s.Close(); } catch { }
            }
        }

        private static byte[] ReadRequest(Socket s)
        {
            List<byte> buf = new List<byte>();
            byte[] tmp = new byte[65536];
            Func<int, bool> read = n =>
            {
                while (n > 0)
                {
                    int got;
                    try { got = s.Receive(tmp, Math.Min(n, tmp.Length), SocketFlags.None); }
                    catch (SocketException) { return false; }
                    if (got <= 0) return false;
                    for (int i = 0; i < got; i++) buf.Add(tmp[i]);
                    n -= got;
                }
                return true;
            };
            if (!read(3)) return buf.ToArray();
            if (buf[0] == 0xFF && buf[1] == 0x8A && buf[2] == 0x0A)
            {
                // Bulk product file: no length field; 3 BCD version, 3 BCD count, then the records.
                if (!read(6)) return buf.ToArray();
                int count = (int)Wire.ReadBcd(buf.ToArray(), 6, 3);
                for (int i = 0; i < count; i++)
                {
                    if (!read(18)) break;
                    int nameLen = (int)Wire.ReadBcd(new[] { buf[buf.Count - 1] }, 0, 1);
                    if (nameLen < 2) nameLen = 11;
                    if (!read(nameLen + 6)) break;
                }
                return buf.ToArray();
            }
            if (!read(1)) return buf.ToArray();
            int first = buf[3], len = first;
            if (first >= 0x81 && first <= 0x83)
            {
                if (!read(first & 0x7F)) return buf.ToArray();
                len = 0;
                for (int i = 4; i < buf.Count; i++) len = (len << 8) | buf[i];
            }
            else if (first >= 0x80) return buf.ToArray();
            read(len);
            return buf.ToArray();
        }

        /// <summary>Answers one whole request; null when it gives no reply.</summary>
        private byte[] Process(byte[] request)
        {
            lock (stateLock)
            {
                if (request == null || request.Length < 3) return null;
                int id = (request[0] << 16) | (request[1] << 8) | request[2];
                int replyId = (id & 0xFFFF00) == 0xFF8A00 ? id + 0x0400 : 0xFF8E00 | (id & 0xFF);
                if (id == 0xFF8A01) return Pairing();
                if (id == 0xFF8A0A) return Reply(0xFF8E62, null, store.Bulk(request, request.Length), null);
                Message m;
                try { m = Message.Parse(request, request.Length); }
                catch (Exception) { return Reply(replyId, null, "96", null); }

                bool keyLock = id == 0xFF8A02 && m.Has(0xDFE04E);
                if (!keyLock && !m.Has(0xDF8208)) return Reply(replyId, m, "01", null);
                List<byte> data = new List<byte>();
                string code;
                try
                {
                    switch (id)
                    {
                        case 0xFF8A05: code = FiscalReference(data); break;
                        case 0xFF8A02: code = keyLock ? KeyLock(m) : store.Download(m); break;
                        case 0xFF8A06: code = m.Has(0xDFE02A) ? Sale(m, data) : SaleResult(m, data); break;
                        case 0xFF8A08: code = Report(m, data); break;
                        case 0xFF8A09: code = Upload(m, data); break;
                        case 0xFF8A0C: code = m.Has(0xDFE030) ? Drawer() : m.Has(0xDFE05B) ? Cashier(m) : "09"; break;
                        case 0xFF8A0D: code = Slip(m); break;
                        case 0xFF8A0E: code = Remove(m); break;
                        case 0xFF8A0F: code = Logo(m); break;
                        case 0xFF8A03: return TransactionFile(m, replyId);
                        case 0xFF8A11: code = Bank(m, data); break;
                        case 0xFF8A12: code = ReturnReceipt(m); break;
                        default: code = "96"; break;
                    }
                }
                catch (SaleCalculator.SaleException e) { code = e.Code; }
                catch (Exception) { code = "96"; data.Clear(); }
                return Reply(replyId, m, code, data);
            }
        }

        private byte[] Pairing()
        {
            List<byte> body = new List<byte>();
            Wire.TlvText(body, 0xDF8204, fiscalId);
            List<byte> o = new List<byte>();
            Wire.Tlv(o, 0xFF8E01, body);
            return o.ToArray();
        }

        private static byte[] Reply(int replyId, Message m, string code, List<byte> data)
        {
            DateTime now = DateTime.Now;
            List<byte> body = new List<byte>();
            Wire.TlvBcd(body, 0xDF8208, 3, m != null ? m.Number(0xDF8208, 0) : 0);
            Wire.TlvBcd(body, 0xDF8209, 3, (now.Year % 100) * 10000 + now.Month * 100 + now.Day);
            Wire.TlvBcd(body, 0xDF820A, 3, now.Hour * 10000 + now.Minute * 100 + now.Second);
            Wire.TlvText(body, 0xDF820D, code);
            if (data != null) body.AddRange(data);
            List<byte> o = new List<byte>();
            Wire.Tlv(o, replyId, body);
            if (replyId == 0xFF8E03 || replyId == 0xFF8E62) o.Insert(0, byte.Parse(code));
            return o.ToArray();
        }

        private string FiscalReference(List<byte> data)
        {
            List<byte> block = new List<byte>(Wire.Fixed(fiscalId, 11));
            block.AddRange(Wire.Bcd(closedDays.Count, 2));
            block.AddRange(Wire.Bcd(day.DocNo, 3));
            Wire.Tlv(data, 0xDFE007, block);
            Wire.TlvBcd(data, 0xDFE006, 3, store.VatVersion);
            Wire.TlvBcd(data, 0xDFE005, 3, store.SectionVersion);
            Wire.TlvBcd(data, 0xDFE004, 3, store.ProductVersion);
            Wire.TlvBcd(data, 0xDFE008, 3, day.LastRef);
            List<byte> banks = new List<byte>(Wire.Bcd(Banks.Length, 1));
            foreach (var b in Banks) { banks.AddRange(Wire.Bcd(b.Key, 2)); banks.AddRange(Wire.Fixed(b.Value, 24, 0x20)); }
            Wire.Tlv(data, 0xDFE026, banks);
            return "00";
        }

        private string KeyLock(Message m)
        {
            byte[] v = m.Get(0xDFE04E);
            keyLocked = v.Length > 0 && v[v.Length - 1] != 0;
            return "00";
        }

        /// <summary>
        /// A sale (FF8A06 with DFE02A). Parameters DFE02E: second byte bit 0 set = cancel the receipt.
        /// A cancel records no sale; its reference then answers the result request with zero totals.
        /// A provision code (DFE025, from a bank operation) is printed under the receipt's line.
        /// </summary>
        private string Sale(Message m, List<byte> data)
        {
            if (!m.Has(0xDFE008)) return "15";
            int refNr = (int)m.Number(0xDFE008, 0);
            if (refNr == 0) return "16";
            if (day.Sales.ContainsKey(refNr))
            {
                Wire.TlvBcd(data, 0xDFE008, 3, day.LastRef);
                return "06";
            }
            Wire.TlvBcd(data, 0xDFE008, 3, refNr);
            byte[] p = m.Get(0xDFE02E);
            bool cancel = p != null && p.Length > 0 && (p[p.Length - 1] & 0x01) != 0;
            byte[] service = m.Get(0xDFE02D);
            decimal serviceAmount = service != null && service.Length >= 6 ? Wire.ReadAmount(service, 0, 6) : 0;
            DateTime now = DateTime.Now;
            SaleRecord r;
            if (cancel)
            {
                decimal voided = 0;
                try { voided = SaleCalculator.Compute(m.Get(0xDFE02A), serviceAmount, store).Total; }
                catch (Exception) { }
                r = new SaleRecord { ZNo = day.ZNo, DocNo = day.DocNo, EkuNo = day.EkuNo, When = now, Voided = voided };
                day.Cancels[refNr] = r;
                day.Line(string.Format("FIS IPTAL REF {0:D6} TUTAR {1}", refNr, SaleCalculator.Fmt(voided)));
            }
            else
            {
                r = SaleCalculator.Compute(m.Get(0xDFE02A), serviceAmount, store);
                day.DocNo++;
                r.ZNo = day.ZNo; r.DocNo = day.DocNo; r.EkuNo = day.EkuNo; r.When = now;
                r.Invoice = m.Has(0xDFE02C); r.Service = service != null;
                day.Sales[refNr] = r;
                day.Cancels.Remove(refNr);
                day.LastRef = refNr;
                grossTotal += r.Total; grossVat += r.Vat;
                if (loggedCashier >= 1 && loggedCashier <= 4) day.CashierTotals[loggedCashier - 1] += r.Total;
                string kind = r.Invoice ? " FATURA" : r.Service ? " HIZMET" : m.Has(0xDFE060) ? " TAX FREE" : m.Has(0xDFE031) ? " AVANS" : "";
                day.Line(string.Format("FIS {0:D4} REF {1:D6}{2}", r.DocNo, refNr, kind));
                byte[] provision = m.Get(0xDFE025);
                if (provision != null) day.Lines.Add("  PROVIZYON " + Wire.ReadText(provision, 0, provision.Length));
                foreach (string l in r.Lines) day.Lines.Add(l);
                byte[] msg = m.Get(0xDFE02B);
                for (int i = 0; msg != null && i + 48 <= msg.Length; i += 48)
                {
                    string t = Wire.ReadText(msg, i, 48);
                    if (t.Length > 0) day.Lines.Add("  " + t);
                }
            }
            AddResult(r, data);
            return "00";
        }

        private void AddResult(SaleRecord r, List<byte> data)
        {
            Wire.Tlv(data, 0xDFE02A, SaleCalculator.ResultBlock(r, fiscalId));
            if (r.Exchanges.Count > 0) Wire.Tlv(data, 0xDFE04C, SaleCalculator.IdAmountBlock(r.Exchanges));
            if (r.Others.Count > 0) Wire.Tlv(data, 0xDFE05E, SaleCalculator.IdAmountBlock(r.Others));
        }

        /// <summary>Sale result by reference: the open day first, then closed days, newest first.</summary>
        private string SaleResult(Message m, List<byte> data)
        {
            if (!m.Has(0xDFE008)) return "15";
            int refNr = (int)m.Number(0xDFE008, 0);
            Wire.TlvBcd(data, 0xDFE008, 3, refNr);
            SaleRecord r = Find(day, refNr);
            for (int i = closedDays.Count - 1; r == null && i >= 0; i--) r = Find(closedDays[i], refNr);
            if (r == null) return "05";
            AddResult(r, data);
            return "00";
        }

        private static SaleRecord Find(Day d, int refNr)
        {
            SaleRecord r;
            if (d.Sales.TryGetValue(refNr, out r)) return r;
            return d.Cancels.TryGetValue(refNr, out r) ? r : null;
        }

        /// <summary>DFE02E second byte: 1 X report, 2 Z report, 0 Z detail of DF820B (0 = last).</summary>
        private string Report(Message m, List<byte> data)
        {
            byte[] p = m.Get(0xDFE02E);
            if (p == null || p.Length == 0) return "09";
            int type = p[p.Length - 1];
            DateTime now = DateTime.Now;
            if (type == 1)
            {
                day.Line("X RAPORU");
                return "00";
            }
            if (type == 2)
            {
                day.Line(string.Format("Z RAPORU Z NO {0:D4}", day.ZNo));
                day.Closed = now;
                day.ClosedDetail = BuildDetail(day, now);
                closedDays.Add(day);
                day = new Day { ZNo = day.ZNo + 1, EkuNo = day.EkuNo };
                return "00";
            }
            if (type != 0) return "09";
            Day d = FindDay((int)m.Number(0xDF820B, 0));
            if (d == null) return "45";
            Wire.Tlv(data, 0xDFE03A, d.ClosedDetail ?? BuildDetail(d, now));
            return "00";
        }

        private byte[] BuildDetail(Day d, DateTime at)
        {
            return ZDetailBuilder.Build(d, store, at, grossTotal, grossVat);
        }

        /// <summary>0 is the last closed Z (the open day when none is closed); the open day by its number.</summary>
        private Day FindDay(int z)
        {
            if (z == 0) return closedDays.Count > 0 ? closedDays[closedDays.Count - 1] : day;
            if (z == day.ZNo) return day;
            return closedDays.Find(d => d.ZNo == z);
        }

        private string Upload(Message m, List<byte> data)
        {
            if (!m.Has(0xDFE01A)) return "11";
            int nr = (int)m.Number(0xDFE01A, 0);
            List<List<byte>> blocks = store.UploadBlocks();
            if (nr < 1 || nr > blocks.Count) return "43";
            Wire.TlvBcd(data, 0xDFE019, 2, blocks.Count);
            Wire.TlvBcd(data, 0xDFE01A, 2, nr);
            Wire.TlvBcd(data, 0xDFE004, 3, store.ProductVersion);
            Wire.TlvBcd(data, 0xDFE005, 3, store.SectionVersion);
            Wire.TlvBcd(data, 0xDFE006, 3, store.VatVersion);
            data.AddRange(blocks[nr - 1]);
            return "00";
        }

        private string Drawer()
        {
            day.DrawerOpens++;
            day.Line("CEKMECE ACILDI");
            return "00";
        }

        /// <summary>DFE05B: cashier no 2 BCD + password 10. Id 0 with an empty password logs out.</summary>
        private string Cashier(Message m)
        {
            byte[] v = m.Get(0xDFE05B);
            if (v.Length < 2) return "20";
            int id = Wire.ReadInt(v, 0, 2);
            string password = Wire.ReadText(v, 2, v.Length - 2);
            if (id == 0 && password.Length == 0)
            {
                if (loggedCashier != 0) day.Line(string.Format("KASIYER CIKIS {0:D4}", loggedCashier));
                loggedCashier = 0;
                return "00";
            }
            Cashier c = store.Cashiers.Find(x => x.Id == id);
            if (c == null || c.Password != password) return "35";
            loggedCashier = id;
            day.Line(string.Format("KASIYER GIRIS {0:D4} {1}", id, c.Name));
            return "00";
        }

        /// <summary>One DFE05C per line: style byte (6 normal, 9 bold) then the text.</summary>
        private string Slip(Message m)
        {
            List<byte[]> lines = m.All(0xDFE05C);
            if (lines.Count == 0) return "36";
            day.Slips++;
            day.Line("BILGI FISI");
            foreach (byte[] l in lines)
                if (l.Length > 0) day.Lines.Add((l[0] == 9 ? "  [B] " : "  ") + Wire.ReadText(l, 1, l.Length - 1));
            return "00";
        }

        /// <summary>DFE02E: the SettingItem mask, big-endian binary.</summary>
        private string Remove(Message m)
        {
            byte[] v = m.Get(0xDFE02E);
            if (v == null) return "09";
            long mask = 0;
            foreach (byte b in v) mask = (mask << 8) | b;
            store.Remove(mask);
            return "00";
        }

        private string Logo(Message m)
        {
            if (!m.Has(0xDFE019)) return "10";
            if (!m.Has(0xDFE01A)) return "11";
            int count = (int)m.Number(0xDFE019, 0), nr = (int)m.Number(0xDFE01A, 0);
            if (count > 0 && (nr < 1 || nr > count)) return "43";
            return "00";
        }

        /// <summary>The lines of a Z as cp1254 text (bulk reply, status 0, no TLV); an FF8E03 reply with 45 when there is no such Z.</summary>
        private byte[] TransactionFile(Message m, int replyId)
        {
            Day d = FindDay((int)m.Number(0xDF820B, 0));
            if (d == null) return Reply(replyId, m, "45", null);
            List<string> text = new List<string>();
            text.Add(string.Format("{0}  Z NO {1:D4}  EKU NO {2:D4}", fiscalId, d.ZNo, d.EkuNo));
            text.Add(d.Closed.HasValue ? "KAPANIS " + d.Closed.Value.ToString("dd.MM.yyyy HH:mm:ss") : "ACIK GUN");
            text.AddRange(d.Lines);
            List<byte> o = new List<byte> { 0 };
            o.AddRange(Wire.Text.GetBytes(string.Join("\r\n", text) + "\r\n"));
            return o.ToArray();
        }

        /// <summary>
        /// Bank operation: op 1..7. Void (2) needs a known acquirer, batch and STAN; refund (4) and
        /// pre-authorisation close (7) a reference and an amount; others an amount. Hands out a
        /// 12-digit reference (date YYMMDD + counter).
        /// </summary>
        private string Bank(Message m, List<byte> data)
        {
            if (!m.Has(0xDFE021)) return "09";
            int op = (int)m.Number(0xDFE021, 0), acq = (int)m.Number(0xDFE024, 0);
            long batch = m.Number(0xDFE023, 0), stan = m.Number(0xDFE022, 0);
            byte[] refBytes = m.Get(0xDFE025);
            string reference = refBytes == null ? "" : Wire.ReadText(refBytes, 0, refBytes.Length).Trim();
            decimal amount = m.Has(0xDFE027) ? Wire.ReadAmount(m.Get(0xDFE027), 0, m.Get(0xDFE027).Length) : 0;
            if (op < 1 || op > 7) return "47";
            bool known = Array.Exists(Banks, b => b.Key == acq);
            if (op == 2)
            {
                if (!known) return "46";
                if (batch == 0) return "49";
                if (stan == 0) return "48";
            }
            else
            {
                if (acq != 0 && !known) return "46";
                if ((op == 4 || op == 7) && reference.Length == 0) return "51";
                if (amount <= 0) return "37";
            }
            bankRefCounter++;
            string newRef = DateTime.Now.ToString("yyMMdd") + (bankRefCounter % 1000000).ToString("D6");
            Wire.TlvText(data, 0xDFE025, newRef);
            day.Line(string.Format("BANKA ISLEM {0} BANKA {1} TUTAR {2} REF {3}", op, acq, SaleCalculator.Fmt(amount), newRef));
            return "00";
        }

        /// <summary>Return receipt: the amount must exceed its VAT (else 32 InvalidVatRate).</summary>
        private string ReturnReceipt(Message m)
        {
            byte[] b = m.Get(0xDFE029);
            if (b == null || b.Length < 18) return "09";
            decimal amount = m.Has(0xDFE027) ? Wire.ReadAmount(m.Get(0xDFE027), 0, 6) : 0;
            decimal vat = m.Has(0xDFE028) ? Wire.ReadAmount(m.Get(0xDFE028), 0, 6) : 0;
            if (amount <= vat) return "32";
            day.Line(string.Format("IADE FISI {0} Z {1} FIS {2} EKU {3} TUTAR {4} KDV {5}", Wire.ReadText(b, 0, 11),
                Wire.ReadInt(b, 11, 2), Wire.ReadInt(b, 13, 3), Wire.ReadInt(b, 16, 2), SaleCalculator.Fmt(amount), SaleCalculator.Fmt(vat)));
            return "00";
        }
    }
}
