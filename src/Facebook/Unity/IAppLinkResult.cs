namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Result interface for FB.GetAppLink API.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Gets the link data represented as a dictionary, created by
        /// https://developers.facebook.com/docs/android/reference/com.facebook.applinks.AppLinkData#public-methods
        /// or
        /// https://developers.facebook.com/docs/reference/ios/current/class/FBSDKAppLinkResolver/#public-methods
        /// </summary>
        /// <value>The URL.</value>
        string Url { get; }

        /// <summary>
        /// Gets the target URL.
        /// </summary>
        /// <value>The target URL.</value>
        string TargetUrl { get; }

        /// <summary>
        /// Gets the referral information.
        /// </summary>
        /// <value>The referral information.</value>
        string Ref { get; }

        /// <summary>
        /// Gets the extras.
        /// </summary>
        /// <value>The extras.</value>
        IDictionary<string, object> Extras { get; }
    }
}
