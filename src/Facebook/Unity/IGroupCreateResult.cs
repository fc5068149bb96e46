namespace Facebook.Unity
{
    /// <summary>
    /// Result interface for FB.Canvas.GroupCreate API.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        /// <summary>
        /// Gets the new Group's ID.
        /// </summary>
        string GroupId { get; }
    }
}
