namespace Facebook.Unity
{
    /// <summary>
    /// Result interface for FB.LogInWith[ReadPermissions/PublishPermissions] API.
    /// </summary>
    public interface ILoginResult : IResult
    {
        /// <summary>
        /// Gets the access token.
        /// </summary>
        /// <value>The access token.</value>
        AccessToken AccessToken { get; }
    }
}
