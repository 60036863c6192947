using System;
using System.IO;
using IntegrationCore;
using Xunit;

namespace NorvoDor.Tests
{
    [Collection("Register")]
    public class UnmanagedApiTests
    {
        private readonly RegisterFixture register;

        public UnmanagedApiTests(RegisterFixture register)
        {
            this.register = register;
        }

        [Fact]
        public void SampleSessionAnswersEachCommand()
        {
            foreach (string line in File.ReadAllLines("sample.txt"))
            {
                if (line.Length == 0 || line.StartsWith("#")) continue;
                // For example, "Pair <X/>" splits into the name "Pair" and the XML "<X/>". A line
                // without a space gives an empty XML string.
                int space = line.IndexOf(' ');
                string name = space < 0 ? line : line.Substring(0, space);
                // The server started on port 0, so the sample's fixed port is swapped for the real
                // one.
                string xml = space < 0 ? "" : line.Substring(space + 1).Replace("<Port>5001</Port>", "<Port>" + register.Server.Port + "</Port>");
                UnmanagedCmd cmd = (UnmanagedCmd)Enum.Parse(typeof(UnmanagedCmd), name);

                string answer = UnmanagedApi.OnUnmanagedCall((int)cmd, xml);

                Assert.StartsWith("<CrResponse><ErrorCode>None</ErrorCode>", answer);
                // LoadXml throws on a malformed answer, which fails the test.
                new System.Xml.XmlDocument().LoadXml(answer);
                if (cmd == UnmanagedCmd.Pair) Assert.Contains("<FiscalId>" + register.Server.FiscalId + "</FiscalId>", answer);
                if (cmd == UnmanagedCmd.GetSaleResult) Assert.Contains("<SaleAmount>7</SaleAmount>", answer);
                if (cmd == UnmanagedCmd.ZDetail) Assert.Contains("İÇECEK", answer);
            }
            register.Pair();
        }

        [Fact]
        public void UnreadableInputIsAFormatError()
        {
            Assert.Equal("<Error>Format Exception</Error>", UnmanagedApi.OnUnmanagedCall((int)UnmanagedCmd.Login, null));
        }
    }
}
