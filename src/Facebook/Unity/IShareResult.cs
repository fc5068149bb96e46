namespace Facebook.Unity
{
    /// <summary>
    /// Result interface for FB.ShareLink API.
    /// </summary>
    public interface IShareResult : IResult
    {
        /// <summary>
        /// Gets the ID of the newly created Facebook Post.
        /// </summary>
        /// <value>The post identifier.</value>
        string PostId { get; }
    }
}
