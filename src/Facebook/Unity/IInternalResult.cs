namespace Facebook.Unity
{
    /// <summary>
    /// Result interface for FB.Mobile.RefreshCurrentAccessToken API.
    /// </summary>
    internal interface IInternalResult : IResult
    {
        /// <summary>
        /// Gets the callback ID.
        /// </summary>
        /// <value>The callback identifier.</value>
        string CallbackId { get; }
    }
}
