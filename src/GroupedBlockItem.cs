namespace PhoneLikeScrollControl
{
    using System.Collections.Generic;

    /// <summary>
    /// A group of work items shown as one block; tapping it opens its items under its row.
    /// </summary>
    public class GroupedBlockItem : BlockItemBase
    {
        #region Private Fields
        private string blockName;
        #endregion Private Fields

        #region Constructors
        public GroupedBlockItem(string blockName, List<BlockWorkItem> blockItems)
        {
            this.blockName = blockName;
            this.BlockItems = blockItems;
        }
        #endregion Constructors

        #region Public Properties
        public List<BlockWorkItem> BlockItems { get; private set; }
        #endregion Public Properties

        #region Base Overrides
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
