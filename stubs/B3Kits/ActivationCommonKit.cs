// Replacement for the maker's B3.ActivationCommonKit, which no registry serves: the types that
// ActivationServiceClient hands to its callers, built in the order its Convert methods pass.
namespace B3.ActivationCommonKit
{
    #region Using Directives

    using System;

    #endregion

    public enum ActivationStatusCode
    {
        Valid,
        Invalid
    }

    public class AppActivation
    {
        public AppActivation(string activationCode,
                             ActivationStatusCode status,
                             DateTime expiredDate,
                             int warnSubscriptionDaysLeft,
                             int evaluationOnlineActivationChecks)
        {
            ActivationCode = activationCode;
            Status = status;
            ExpiredDate = expiredDate;
            WarnSubscriptionDaysLeft = warnSubscriptionDaysLeft;
            EvaluationOnlineActivationChecks = evaluationOnlineActivationChecks;
        }

        public string ActivationCode { get; }

        public ActivationStatusCode Status { get; }

        public DateTime ExpiredDate { get; }

        public int WarnSubscriptionDaysLeft { get; }

        public int EvaluationOnlineActivationChecks { get; }
    }

    public class SessionRequest
    {
        public SessionRequest(int sessionID, int pingRate, int pingTimeouts, int code)
        {
            SessionID = sessionID;
            PingRate = pingRate;
            PingTimeouts = pingTimeouts;
            Code = code;
        }

        public int SessionID { get; }

        public int PingRate { get; }

        public int PingTimeouts { get; }

        public int Code { get; }
    }

    public class PulseUserActivations
    {
        public PulseUserActivations(int externalUsersCount, int internalUsersCount)
        {
            ExternalUsersCount = externalUsersCount;
            InternalUsersCount = internalUsersCount;
        }

        public int ExternalUsersCount { get; }

        public int InternalUsersCount { get; }
    }
}
