namespace Facebook.Unity
{
    /// <summary>
    /// Delegate that receives the result of a Facebook API call.
    /// </summary>
    /// <typeparam name="T">The result type.</typeparam>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
