namespace PhoneLikeScrollControl
{
    /// <summary>
    /// What a page needs of the scroll container that holds it.
    /// </summary>
    public interface IScrollContainer
    {
        ViewState ContainerViewState { get; set; }
    }
}
