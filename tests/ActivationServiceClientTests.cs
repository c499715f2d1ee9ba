namespace Client.Service.ProductActivation.Tests
{
    #region Using Directives

    using System.Net;
    using System.Net.Sockets;

    using B3.ActivationCommonKit;
    using Xunit;

    using Service = ActivationService.Program;

    #endregion

    /// <summary>
    /// Runs ActivationServiceClient against the refusing activation-service stand-in, started
    /// in-process on a free port of 127.0.0.1.
    /// </summary>
    public class ActivationServiceClientTests
    {
        /// <summary>
        /// As a static readonly field, this is set once, on the class's first use, so the service
        /// starts only one time.
        /// </summary>
        private static readonly string mUrl = StartService();

        private static string StartService()
        {
            // Port 0 lets the operating system choose a free port, which is read back from
            // LocalEndpoint.
            TcpListener port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string prefix = "http://127.0.0.1:" + ((IPEndPoint) port.LocalEndpoint).Port + "/";
            // The TcpListener is stopped before HttpListener starts, so the port is not still held
            // when HttpListener binds it.
            port.Stop();
            Service.Start(prefix);
            return prefix + "Service.ProductActivation/ActivationService.asmx";
        }

        [Fact]
        public void ActivateValidateAndFeedbackKeyComeBackInvalid()
        {
            using (ActivationServiceClient client = new ActivationServiceClient(mUrl))
            {
                AppActivation activation = client.ActivateProduct("KEY-1", "PROD", 7, "M1", "host", "domain", "a@b.c", "Ann", "Lee", "127.0.0.1");
                Assert.Equal(ActivationStatusCode.Invalid, activation.Status);
                Assert.Contains("<licenseKey>KEY-1</licenseKey>", Service.LastRequest);
                // The integer version 7 travels as the text of its own element.
                Assert.Contains("<productVersion>7</productVersion>", Service.LastRequest);

                Assert.Equal(ActivationStatusCode.Invalid, client.ValidateActivation("KEY-2", "PROD", 7, "M1", "host", "domain", "a@b.c", "Ann", "Lee").Status);
                Assert.Contains("<licenseKey>KEY-2</licenseKey>", Service.LastRequest);

                Assert.Equal(ActivationStatusCode.Invalid, client.IsFeedbackServiceKeyValid("KEY-3").Status);
                // Matching the opening tag, its namespace and the first parameter together shows
                // that licenseKey is the first element inside the operation element.
                Assert.Contains("<IsFeedbackServiceKeyValid xmlns=\"http://tempuri.org/\"><licenseKey>KEY-3</licenseKey>", Service.LastRequest);
            }
        }

        [Fact]
        public void SessionIsRefusedAndReleased()
        {
            using (ActivationServiceClient client = new ActivationServiceClient(mUrl))
            {
                SessionRequest session = client.RequestSession("KEY", "PROD", 7, "M1", "domain");
                Assert.Equal(0, session.SessionID);
                Assert.False(client.SessionPing("KEY", "PROD", 7, "M1", "domain", session.SessionID));
                // 42 is not the ID the server returned, so the assertion below shows the client
                // sends the sessionID argument as given.
                client.ReleaseSession("KEY", "PROD", 7, "M1", "domain", 42);
                Assert.Contains("<sessionID>42</sessionID>", Service.LastRequest);
            }
        }

        [Fact]
        public void ReleaseActivationSendsTheKey()
        {
            using (ActivationServiceClient client = new ActivationServiceClient(mUrl))
            {
                client.ReleaseActivation("KEY-R", "PROD", 7, "M1", "domain");
                Assert.Contains("<ReleaseActivation xmlns=\"http://tempuri.org/\"><licenseKey>KEY-R</licenseKey>", Service.LastRequest);
            }
        }

        [Fact]
        public void RegisterUserIsRefused()
        {
            using (ActivationServiceClient client = new ActivationServiceClient(mUrl))
            {
                Assert.False(client.RegisterUser("KEY", "PROD", 7, "Ms", "Ann", "Lee", "B", "a@b.c", "1 Road", "", "Town", "ST", "12345", "UK", "Co", "555"));
                // This shows that the last argument of RegisterUser is sent as phoneNumber.
                Assert.Contains("<phoneNumber>555</phoneNumber>", Service.LastRequest);
            }
        }

        [Fact]
        public void AllowedUsersCountIsAnObjectWithZeroCounts()
        {
            using (ActivationServiceClient client = new ActivationServiceClient(mUrl))
            {
                PulseUserActivations users = client.GetAllowedUsersCount("KEY", "PROD", 7);
                Assert.NotNull(users);
                Assert.Equal(0, users.ExternalUsersCount);
                Assert.Equal(0, users.InternalUsersCount);
            }
        }

        [Fact]
        public void DefaultClientReachesTheServiceOnceUrlSourceIsSet()
        {
            using (ActivationServiceClient client = new ActivationServiceClient())
            {
                client.UrlSource = mUrl;
                Assert.Equal(ActivationStatusCode.Invalid, client.IsFeedbackServiceKeyValid("KEY-D").Status);
                Assert.Contains("KEY-D", Service.LastRequest);
            }
        }

        [Fact]
        public void DisposeTwiceIsHarmless()
        {
            ActivationServiceClient client = new ActivationServiceClient(mUrl);
            client.Dispose();
            // The test passes only if this second Dispose does not throw.
            client.Dispose();
        }
    }
}
