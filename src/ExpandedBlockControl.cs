namespace PhoneLikeScrollControl
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// One work item drawn as a block, on a page or among an open group's items.
    /// </summary>
    public partial class ExpandedBlockControl : UserControl
    {
        #region Private Fields
        private BlockWorkItem blockWorkItem;
        private bool isPartOfGroup;
        #endregion Private Fields

        #region Constructors
        /// <summary>
        /// Sized like a grouped block: 70 wide, 70 high, and 20 more when the label shows.
        /// </summary>
        public ExpandedBlockControl(BlockWorkItem blockWorkItem, bool isPartOfGroup, bool showLabel)
        {
            this.blockWorkItem = blockWorkItem;
            this.isPartOfGroup = isPartOfGroup;
            this.InitializeComponent();

            this.Width = GroupedBlockControl.OverallWidth;
            this.Height = showLabel ? GroupedBlockControl.OverallHeight + GroupedBlockControl.LabelHeight
                : GroupedBlockControl.OverallHeight;

            this.bord.Margin = GroupedBlockControl.BlockMargin;
            this.bord.Width = GroupedBlockControl.OverallWidth - (GroupedBlockControl.BlockMargin.Left + GroupedBlockControl.BlockMargin.Right);
            this.bord.Height = GroupedBlockControl.OverallHeight - (GroupedBlockControl.BlockMargin.Top + GroupedBlockControl.BlockMargin.Bottom);
            this.image.Source = blockWorkItem.Image;

            if (showLabel)
                this.lblName.Content = blockWorkItem.BlockName;
            else
                this.lblName.Visibility = Visibility.Collapsed;
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// Runs the item's work with the item itself.
        /// </summary>
        public void DoWork()
        {
            this.blockWorkItem.BlockWorkItemClickedWork(this.blockWorkItem);
        }
        #endregion Public Methods

        #region Public Properties
        /// <summary>
        /// True for the items of an open group: a tap runs them rather than closing the group.
        /// </summary>
        public bool IsPartOfGroup
        {
            get
            {
                return this.isPartOfGroup;
            }
        }
        #endregion Public Properties
    }
}
