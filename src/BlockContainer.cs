namespace PhoneLikeScrollControl
{
    #region Usings
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    #endregion Usings

    /// <summary>
    /// One page of the scroll container: its blocks in rows of ScrollContainer.BlocksPerRow, and the open panel
    /// of a group's items under that group's row.
    /// </summary>
    public partial class BlockContainer : UserControl, IBlockContainer
    {
        #region Private Fields
        /// <summary>
        /// The page slides for as long as the panel's own storyboards run.
        /// </summary>
        private static TimeSpan offsetAnimationLength = TimeSpan.FromSeconds(0.3);
        private IScrollContainer scrollContainer;
        private List<BlockItemBase> blocks;
        private ExpandedBlocksContainer expandedBlocksContainer = null;
        private DoubleAnimationUsingKeyFrames expandAnimation;
        private DoubleAnimationUsingKeyFrames collapseAnimation;
        #endregion Private Fields

        #region Constructors
        /// <summary>
        /// The page is always as wide as its scroll container, whose snapping takes that width as one page.
        /// The transparent background lets a press on empty space reach the scroll container.
        /// </summary>
        public BlockContainer(IScrollContainer scrollContainer)
        {
            this.scrollContainer = scrollContainer;
            this.InitializeComponent();
            this.SetBinding(FrameworkElement.WidthProperty, new Binding("ActualWidth") { Source = scrollContainer });
        }
        #endregion Constructors

        #region Public Properties
        public List<BlockItemBase> Blocks
        {
            get
            {
                return this.blocks;
            }

            set
            {
                this.blocks = value;
                this.CreateItems();
            }
        }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Opens the group's items in a panel straight under its row, so the rows below move down.
        /// </summary>
        public void ExpandAndShowBlocks(GroupedBlockControl groupedBlockControl)
        {
            ExpandedBlocksContainer openingContainer = new ExpandedBlocksContainer(this, groupedBlockControl.Row + 1,
                groupedBlockControl.Row);
            openingContainer.GroupedBlockItem = groupedBlockControl.GroupedBlockItem;
            openingContainer.ColumnBeingShown = groupedBlockControl.Column + 1;
            openingContainer.HideCompleted += this.HandleExpandedBlocksContainerHideCompleted;

            // A panel still closing may stand above the row, so the row is looked up rather than counted.
            int rowIndex = this.rowsStack.Children.IndexOf((UIElement)groupedBlockControl.Parent);
            this.rowsStack.Children.Insert(rowIndex + 1, openingContainer);
            this.expandedBlocksContainer = openingContainer;
            this.scrollContainer.ContainerViewState = ViewState.BlockExpanded;
            openingContainer.Show();
        }

        /// <summary>
        /// Closes this page's open group, if any.
        /// </summary>
        public void CollapseAll()
        {
            if (this.expandedBlocksContainer == null)
                return;

            this.expandedBlocksContainer.Hide();
            this.expandedBlocksContainer = null;
        }

        public void SetUpExpandAnimation(List<double> yOffSets)
        {
            this.expandAnimation = BlockContainer.CreateOffsetAnimation(yOffSets);
        }

        public void SetupCollapseAnimation(List<double> yOffSets)
        {
            this.collapseAnimation = BlockContainer.CreateOffsetAnimation(yOffSets);
        }

        public void StartExpandAnimation()
        {
            this.pageOffset.BeginAnimation(TranslateTransform.YProperty, this.expandAnimation);
        }

        public void StartCollapseAnimation()
        {
            this.pageOffset.BeginAnimation(TranslateTransform.YProperty, this.collapseAnimation);
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Lays the blocks out left to right, a new row every ScrollContainer.BlocksPerRow blocks; rows and
        /// columns count from 0.
        /// </summary>
        private void CreateItems()
        {
            this.rowsStack.Children.Clear();
            StackPanel row = null;
            for (int i = 0; i < this.blocks.Count; i++)
            {
                int rowNumber = i / ScrollContainer.BlocksPerRow;
                int columnNumber = i % ScrollContainer.BlocksPerRow;
                if (columnNumber == 0)
                {
                    row = new StackPanel() { Orientation = Orientation.Horizontal };
                    this.rowsStack.Children.Add(row);
                }

                GroupedBlockItem groupedBlockItem = this.blocks[i] as GroupedBlockItem;
                if (groupedBlockItem != null)
                    row.Children.Add(new GroupedBlockControl(this, groupedBlockItem, rowNumber, columnNumber));
                else
                    row.Children.Add(new ExpandedBlockControl((BlockWorkItem)this.blocks[i], false, true));
            }
        }

        /// <summary>
        /// One key frame an offset, spread evenly so that the last falls at the end of the slide.
        /// </summary>
        private static DoubleAnimationUsingKeyFrames CreateOffsetAnimation(List<double> yOffSets)
        {
            DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
            for (int i = 0; i < yOffSets.Count; i++)
            {
                TimeSpan keyTime = TimeSpan.FromTicks(BlockContainer.offsetAnimationLength.Ticks * (i + 1) / yOffSets.Count);
                animation.KeyFrames.Add(new EasingDoubleKeyFrame(yOffSets[i], KeyTime.FromTimeSpan(keyTime)));
            }

            return animation;
        }

        private void HandleExpandedBlocksContainerHideCompleted(object sender, EventArgs e)
        {
            this.rowsStack.Children.Remove((UIElement)sender);
        }
        #endregion Private Methods
    }
}
