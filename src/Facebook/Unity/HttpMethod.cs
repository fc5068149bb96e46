namespace Facebook.Unity
{
    /// <summary>
    /// HTTP method as defined in this site: http://www.w3.org/Protocols/rfc2616/rfc2616-sec9.html
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// GET public static HttpMethod.
        /// </summary>
        GET,

        /// <summary>
        /// POST public static HttpMethod.
        /// </summary>
        POST,

        /// <summary>
        /// DELETE public static HttpMethod.
        /// </summary>
        DELETE
    }
}
