using System;
using IntegrationCore;
using RegisterStandIn;
using Xunit;

namespace NorvoDor.Tests
{
    /// <summary>
    /// The register stand-in on a free local port, and a CoreApi paired with it through the native
    /// stand-in, as the program does it.
    /// </summary>
    public class RegisterFixture : IDisposable
    {
        public RegisterServer Server { get; private set; }
        public CoreApi Api { get; private set; }

        public RegisterFixture()
        {
            Server = new RegisterServer();
            Server.Start(0);
            Pair();
        }

        /// <summary>
        /// Pairs a new CoreApi; other tests (the quick start, the program's start) replace the shared one.
        /// </summary>
        public CoreApi Pair()
        {
            Api = CoreApi.CreateInstance("VA123456", "VendorName", "ModelY");
            PairResult pair = Api.PairWithCr("127.0.0.1", Server.Port, false);
            Assert.Equal(0, pair.ErrorCode);
            Assert.Same(Api, CoreApi.GetInstance());
            return Api;
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("Register")]
    public class RegisterCollection : ICollectionFixture<RegisterFixture>
    {
    }
}
