namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Result interface for FB.AppRequest API.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets the request ID of the App Request sent.
        /// </summary>
        /// <value>The request ID.</value>
        string RequestID { get; }

        /// <summary>
        /// Gets the list of user Ids to whom this request was sent.
        /// </summary>
        /// <value>The list of users IDs to whom this request was sent.</value>
        IEnumerable<string> To { get; }
    }
}
