/*
 * Holds one clickable item for the scroll control: its name, its image and the callback to run
 * when it is clicked, all fixed at construction.
 */
namespace PhoneLikeScrollControl
{
    using System;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Work item that each block contains - provides meta details about this work item such as name image and work to be done when 
    /// this work item is clicked.
    /// </summary>
    public class BlockWorkItem : BlockItemBase
    {
        #region Private Fields
        private string blockName;
        #endregion Private Fields

        #region Constructors
        /// <summary>
        /// Rejects a null or empty name, a null callback and a null image with
        /// InvalidOperationException, so every item that gets built has all three set.
        /// </summary>
        public BlockWorkItem(string blockName, Action<BlockWorkItem> blockWorkItemClickedWork, BitmapImage image)
        {
            if (String.IsNullOrEmpty(blockName))
                throw new InvalidOperationException("BlockWorkItem can only be created with a non empty blockName");

            if (blockWorkItemClickedWork == null)
                throw new InvalidOperationException("BlockWorkItem can only be created with a non empty blockWorkItemClickedWork");

            if (image == null)
                throw new InvalidOperationException("BlockWorkItem can only be created with a non empty image");
            
            this.blockName = blockName;
            this.Image = image;
            this.BlockWorkItemClickedWork = blockWorkItemClickedWork;
        }
        #endregion Constructors

        #region Public Properties
        /// <summary>
        /// Takes the item itself as its argument; the private setter keeps it fixed after
        /// construction.
        /// </summary>
        public Action<BlockWorkItem> BlockWorkItemClickedWork { get; private set; }
        public BitmapImage Image { get; private set; }
        #endregion Public Properties

        #region Base Overrides
        /// <summary>
        /// Returns the name checked in the constructor, so it is never null or empty.
        /// </summary>
        public override string BlockName
        {
            get
            {
                return this.blockName;
            }
        } 
        #endregion
    }
}
