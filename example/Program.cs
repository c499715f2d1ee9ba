/*
 * Sends one request for each call of ActivationServiceClient to the service URL given on the
 * command line and prints what each call returns. Main reads four arguments and opens one client.
 * It then works through activation, validation, a session request, ping and release, activation
 * release, user registration, the user count and the feedback key check, in that order. The
 * session ID from RequestSession is passed to SessionPing and ReleaseSession. Print formats the
 * AppActivation that three of the calls return.
 */
namespace Example
{
    #region Using Directives

    using System;

    using B3.ActivationCommonKit;
    using Client.Service.ProductActivation;

    #endregion

    /// <summary>
    /// Calls each method of ActivationServiceClient once. Arguments: service URL, licence key,
    /// product code, product version.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // With fewer than four arguments, this line or the next throws
            // IndexOutOfRangeException before any request is sent.
            string key = args[1], product = args[2];
            // The version must be a plain integer: "7" parses, while "7.1" throws FormatException.
            int version = int.Parse(args[3]);
            // The machine name is passed both as the machine ID and as the machine name.
            string machineID = Environment.MachineName, machineName = Environment.MachineName, domain = Environment.UserDomainName;

            // The using block disposes the client after the last call, and also when any call
            // throws.
            using (ActivationServiceClient client = new ActivationServiceClient(args[0]))
            {
                Print("ActivateProduct", client.ActivateProduct(key, product, version, machineID, machineName, domain, "user@example.com", "Ann", "Lee", "127.0.0.1"));
                Print("ValidateActivation", client.ValidateActivation(key, product, version, machineID, machineName, domain, "user@example.com", "Ann", "Lee"));
                // The session ID returned here is passed to the ping and the release below, so
                // those two calls must come after this one.
                SessionRequest session = client.RequestSession(key, product, version, machineID, domain);
                Console.WriteLine("RequestSession: SessionID={0} PingRate={1} PingTimeouts={2} Code={3}", session.SessionID, session.PingRate, session.PingTimeouts, session.Code);
                Console.WriteLine("SessionPing: " + client.SessionPing(key, product, version, machineID, domain, session.SessionID));
                // The call's result is not used, so the next line prints fixed text once the call
                // returns without throwing.
                client.ReleaseSession(key, product, version, machineID, domain, session.SessionID);
                Console.WriteLine("ReleaseSession: released");
                client.ReleaseActivation(key, product, version, machineID, domain);
                Console.WriteLine("ReleaseActivation: released");
                Console.WriteLine("RegisterUser: " + client.RegisterUser(key, product, version, "Ms", "Ann", "Lee", "B", "user@example.com", "1 Main Street", "", "Springfield", "ST", "12345", "US", "Example Ltd", "555-0100"));
                PulseUserActivations users = client.GetAllowedUsersCount(key, product, version);
                Console.WriteLine("GetAllowedUsersCount: ExternalUsersCount={0} InternalUsersCount={1}", users.ExternalUsersCount, users.InternalUsersCount);
                Print("IsFeedbackServiceKeyValid", client.IsFeedbackServiceKeyValid(key));
            }
        }

        private static void Print(string call, AppActivation activation)
        {
            // The "s" format prints ExpiredDate in the sortable yyyy-MM-ddTHH:mm:ss pattern.
            Console.WriteLine("{0}: ActivationCode={1} Status={2} ExpiredDate={3:s} WarnSubscriptionDaysLeft={4} EvaluationOnlineActivationChecks={5}",
                              call, activation.ActivationCode, activation.Status, activation.ExpiredDate, activation.WarnSubscriptionDaysLeft, activation.EvaluationOnlineActivationChecks);
        }
    }
}
