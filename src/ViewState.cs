namespace PhoneLikeScrollControl
{
    /// <summary>
    /// Whether a group's items are open on a page; while they are, the pages do not scroll.
    /// </summary>
    public enum ViewState
    {
        BlockCollapsed,
        BlockExpanded
    }
}
