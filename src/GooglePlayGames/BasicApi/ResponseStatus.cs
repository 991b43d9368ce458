namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Status code.
    /// </summary>
    public enum ResponseStatus
    {
        /// <summary>
        /// Positive codes are successes and negative codes are failures, which StatusIsSuccess
        /// relies on. New codes must keep to that sign rule.
        /// </summary>
        Left = 2,

        /// <summary>
        /// Mirroring Status.SUCCESS and request is executed as expected.
        /// </summary>
        Success = 1,

        /// <summary>
        /// Mirroring Status.SUCCESS_CACHE and request is executed as expected with stale data 
        /// received from cache.
        /// </summary>
        SuccessWithStaleData = 2,

        /// <summary>
        /// Generic timeout.
        /// State of the request might be undefined.
        /// </summary>
        Timeout = -3,

        /// <summary>
        /// Unsuccessful user authentication. Current user and player are both null.
        /// </summary>
        NotAuthorized = -4,

        /// <summary>
        /// There is no zero member, so default(ResponseStatus) matches no name and is not a
        /// success.
        /// </summary>
        VersionUpdateRequired = -6,

        /// <summary>
        /// Internal error. 
        /// Generic error response for when something does not go right. 
        /// Check logs for further information.
        /// </summary>
        InternalError = -8,

        LicenseCheckFailed = -9,

        /// <summary>
        /// Asynchronous tasks' error.
        /// 
        /// For example, AcceptInvitation, AcceptFromInbox and LoadMatch log the web response error here.
        /// </summary>
        AsyncError = -11,
    }

}
