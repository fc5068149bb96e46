namespace Facebook.Unity
{
    /// <summary>
    /// This delegate can be used to get notified when hide unity happens. Use
    /// FB.Mobile.SetHideUnityDelegate to register your delegate.
    /// </summary>
    public delegate void HideUnityDelegate(bool isUnityShown);
}
