namespace PhoneLikeScrollControl
{
    using System.Collections.Generic;

    /// <summary>
    /// A page as its grouped blocks and their open panel see it: it opens a group's items and slides itself
    /// so that they fit.
    /// </summary>
    public interface IBlockContainer
    {
        void ExpandAndShowBlocks(GroupedBlockControl groupedBlockControl);

        /// <summary>
        /// The vertical offsets the page passes through while a panel opens, the last at the end of the opening.
        /// </summary>
        void SetUpExpandAnimation(List<double> yOffSets);

        /// <summary>
        /// The vertical offsets the page passes through while a panel closes, the last at the end of the closing.
        /// </summary>
        void SetupCollapseAnimation(List<double> yOffSets);

        void StartExpandAnimation();

        void StartCollapseAnimation();
    }
}
