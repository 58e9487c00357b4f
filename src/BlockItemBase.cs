/*
 * Abstract base for the scroll control's items; each exposes only a block name.
 */
namespace PhoneLikeScrollControl
{
    public abstract class BlockItemBase
    {
        public abstract string BlockName { get; }
    }
}
