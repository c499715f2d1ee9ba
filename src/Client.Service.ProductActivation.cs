/*
 * Wraps a generated web-service proxy (ActivationService) so callers work with client-side
 * activation types instead of the proxy's own types. Each public method passes its arguments
 * unchanged to the matching proxy call. Where the reply is a proxy type, a private Convert method
 * maps it field by field, or by enum cast. The proxy is created in a constructor, its endpoint and
 * network proxy can be changed through properties, and it is released by Dispose, after which the
 * client cannot be used.
 */
namespace Client.Service.ProductActivation
{
    #region Using Directives

    using System;
    using System.Net;

    using B3.ActivationCommonKit;
    using B3.CoreKit;

    #endregion

    /// <summary>
    /// Owns one proxy instance for its whole lifetime and implements the dispose pattern so that
    /// proxy can be released deterministically.
    /// </summary>
    public class ActivationServiceClient: Controller, IDisposable
    {
        /// <summary>
        /// Reads and writes the wrapped proxy's endpoint directly, so a new value applies to every
        /// call made after the assignment; it throws once Dispose has cleared mService.
        /// </summary>
        public string UrlSource 
        {
            get { return mService.Url; }
            set { mService.Url = value; }
        }

        /// <summary>
        /// Passes straight through to the proxy, letting callers route requests through an HTTP
        /// proxy or attach credentials before calling any service method.
        /// </summary>
        public IWebProxy Proxy
        {
            get { return mService.Proxy; }
            set { mService.Proxy = value; }
        }

        /// <summary>
        /// Points the proxy at a fixed built-in endpoint; UrlSource can redirect it afterwards.
        /// </summary>
        public ActivationServiceClient()
        {
            mService = new Service.ProductActivation.ActivationService();
            mService.Url = "https://activation.vendor.example/Service.ProductActivation/ActivationService.asmx";
        }

        /// <summary>
        /// The given URL is stored as is, with no validation, so a bad address only shows up when
        /// the first service call fails.
        /// </summary>
        public ActivationServiceClient(string urlSource)
        {
            mService = new Service.ProductActivation.ActivationService();
            mService.Url = urlSource;
        }

        #region IDisposable Members

        #region Fields

        /// <summary>
        /// Set only by an explicit Dispose, so a repeated Dispose call returns at once instead of
        /// disposing the proxy a second time.
        /// </summary>
        private bool mIsDisposed = false;

        /// <summary>
        /// The only link to the remote service; set to null on dispose, so every public method
        /// requires that Dispose has not been called.
        /// </summary>
        private Service.ProductActivation.ActivationService mService;
        #endregion

        #region Destructor

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~ActivationServiceClient()
        {
            Dispose(false);
        }

        #endregion

        #region Dispose method (To release managed memory)

        /// <summary>
        /// With disposing false, as from the finalizer, it does nothing: the proxy is a managed
        /// object that may already have been finalized, so touching it there is not allowed.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (mIsDisposed || !disposing)
            {
                return;
            }

            // Clearing the field after disposing it lets the proxy be collected and makes later
            // use fail fast with NullReferenceException.
            if (mService != null)
            {
                mService.Dispose();
                mService = null;
            }

            mIsDisposed = true;
        }

        #endregion

        /// <summary>
        /// Releases the resources used by this class.
        /// </summary>
        public void Dispose()
        {
            // Disposes first, then suppresses finalization, so the finalizer never runs a second,
            // redundant pass over an object already cleaned up.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members

        #region Private Methods

        private AppActivation ConvertAppActivation(Service.ProductActivation.AppActivation activation)
        {
            return new AppActivation(activation.ActivationCode,
                                     ConvertActivationStatus(activation.Status),
                                     activation.ExpiredDate,
                                     activation.WarnSubscriptionDaysLeft,
                                     activation.EvaluationOnlineActivationChecks);
        }

        /// <summary>
        /// A plain numeric cast: each proxy status maps to the client value with the same
        /// underlying number, so the two enums must keep identical values.
        /// </summary>
        private ActivationStatusCode ConvertActivationStatus(Service.ProductActivation.ActivationStatusCode activationStatus)
        {
            return (ActivationStatusCode) activationStatus;
        }

        private SessionRequest ConvertSessionRequest(Service.ProductActivation.SessionRequest request)
        {
            return new SessionRequest(request.SessionID, request.PingRate, request.PingTimeouts, request.Code);
        }

        /// <summary>
        /// A null reply is passed through as null, so callers of GetAllowedUsersCount must handle
        /// null.
        /// </summary>
        private PulseUserActivations ConvertPulseUsers(Service.ProductActivation.PulseUserActivations users)
        {
            if (users == null)
            {
                return null;
            }

            return new PulseUserActivations(users.ExternalUsersCount, users.InternalUsersCount);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Sends every identifying field to the service's ActivateProduct and returns the reply
        /// converted through ConvertAppActivation, status included.
        /// </summary>
        public AppActivation ActivateProduct(string licenseKey,
                                             string productCode,
                                             int productVersion,
                                             string machineID,
                                             string machineName,
                                             string machineDomain,
                                             string emailAddress,
                                             string userFirstName,
                                             string userLastName,
											 string ipAddress)
        {
            return ConvertAppActivation(mService.ActivateProduct(licenseKey, productCode, productVersion, machineID, machineName, machineDomain, emailAddress, userFirstName, userLastName, ipAddress));
        }

        /// <summary>
        /// Fire-and-forget from the caller's view: nothing is returned, so any failure reaches the
        /// caller only as an exception thrown by the proxy.
        /// </summary>
        public void ReleaseActivation(string licenseKey,
                                      string productCode,
                                      int productVersion,
                                      string machineID,
                                      string machineDomain)
        {
            mService.ReleaseActivation(licenseKey, productCode, productVersion, machineID, machineDomain);
        }

        /// <summary>
        /// The sessionID is expected to be the value handed out by RequestSession.
        /// </summary>
        public void ReleaseSession(string licenseKey,
                                   string productCode,
                                   int productVersion,
                                   string machineID,
                                   string machineDomain,
                                   int sessionID)
        {
            mService.ReleaseSession(licenseKey, productCode, productVersion, machineID, machineDomain, sessionID);
        }

        /// <summary>
        /// The returned SessionRequest carries the session ID, ping rate, ping timeouts and code
        /// reported by the service, which the caller uses for SessionPing and ReleaseSession.
        /// </summary>
        public SessionRequest RequestSession(string licenseKey,
                                             string productCode,
                                             int productVersion,
                                             string machineID,
                                             string machineDomain)
        {
            return ConvertSessionRequest(mService.RequestSession(licenseKey, productCode, productVersion, machineID, machineDomain));
        }

        /// <summary>
        /// Returns the service's boolean unchanged; this client adds no retry or timeout handling
        /// on top of the proxy's own.
        /// </summary>
        public bool SessionPing(string licenseKey,
                                string productCode,
                                int productVersion,
                                string machineID,
                                string machineDomain,
                                int sessionID)
        {
            return mService.SessionPing(licenseKey, productCode, productVersion, machineID, machineDomain, sessionID);
        }

        /// <summary>
        /// Same arguments and conversion as ActivateProduct except the IP address, which this call
        /// does not send.
        /// </summary>
        public AppActivation ValidateActivation(string licenseKey,
                                                string productCode,
                                                int productVersion,
                                                string machineID,
                                                string machineName,
                                                string machineDomain,
                                                string emailAddress,
                                                string userFirstName,
                                                string userLastName)
        {
            return ConvertAppActivation(mService.ValidateActivation(licenseKey, 
                                                                    productCode, 
                                                                    productVersion, 
                                                                    machineID, 
                                                                    machineName, 
                                                                    machineDomain, 
                                                                    emailAddress, 
                                                                    userFirstName, 
                                                                    userLastName));
        }

        /// <summary>
        /// All sixteen values are forwarded in the same order the proxy method declares them, so
        /// adding or reordering parameters here must match the proxy signature.
        /// </summary>
        public bool RegisterUser(string licenseKey,
                                 string productCode,
                                 int productVersion,
                                 string title,
                                 string firstName,
                                 string lastName,
                                 string middleInitial,
                                 string emailAddress,
                                 string address1,
                                 string address2,
                                 string city,
                                 string state,
                                 string zipCode,
                                 string country,
                                 string company,
                                 string phoneNumber)
        {
            return mService.RegisterUser(licenseKey,
                                         productCode,
                                         productVersion,
                                         title,
                                         firstName,
                                         lastName,
                                         middleInitial,
                                         emailAddress,
                                         address1,
                                         address2,
                                         city,
                                         state,
                                         zipCode,
                                         country,
                                         company,
                                         phoneNumber);
        }

        /// <summary>
        /// Returns null when the service replies with null; otherwise only the external and
        /// internal user counts are copied.
        /// </summary>
        public PulseUserActivations GetAllowedUsersCount(string licenseKey,
                                                         string productCode,
                                                         int productVersion)
        {
            return ConvertPulseUsers(mService.GetAllowedUsersCount(licenseKey, productCode, productVersion));
        }

        /// <summary>
        /// Reuses AppActivation as the result type, so the key's validity is read from its status
        /// and related fields like any activation reply.
        /// </summary>
        public AppActivation IsFeedbackServiceKeyValid(string licenseKey)
        {
            return ConvertAppActivation(mService.IsFeedbackServiceKeyValid(licenseKey));
        }

        #endregion
    }
}
