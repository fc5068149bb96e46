namespace Facebook.Unity
{
    /// <summary>
    /// Facebook Open Graph action type.
    /// </summary>
    public enum OGActionType
    {
        /// <summary>
        /// Send public static OG action type.
        /// </summary>
        SEND,

        /// <summary>
        /// Asks public static OG action type.
        /// </summary>
        ASKFOR,

        /// <summary>
        /// Turn public static OG action type.
        /// </summary>
        TURN
    }
}
