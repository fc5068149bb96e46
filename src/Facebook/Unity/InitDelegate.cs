namespace Facebook.Unity
{
    /// <summary>
    /// Delegate for initializing the Facebook SDK.
    /// </summary>
    public delegate void InitDelegate();
}
