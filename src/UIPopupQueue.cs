namespace MyUIComic
{
    /// <summary>
    /// The back-key priorities of the screens; a higher one wins.
    /// </summary>
    public enum UIPopupQueue
    {
        Options = GameManager.BACKFNC_PRIORITY_SETTING,
    }
}
