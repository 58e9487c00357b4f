/*
 * Shows the items of one group as an animated panel inside a page of tiles, sized to fit its rows.
 * Assigning GroupedBlockItem sizes the panel, builds an empty grid, and prepares the open
 * animation along with the vertical offsets handed to the owning IBlockContainer. Show starts both
 * the owner's expand animation and the local storyboard, and the item controls are created and
 * ShowCompleted raised only when that storyboard completes. Hide reverses this: the panel is
 * collapsed and HideCompleted raised only once the hide storyboard completes.
 */
namespace PhoneLikeScrollControl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for ExpandedBlocksContainer.xaml
    /// </summary>
    public partial class ExpandedBlocksContainer : UserControl
    {
        #region Private Fields
        /// <summary>
        /// This is 30 just cos thats the number that seems to work.
        /// </summary>
        private static int labelHeight = 30;
        private GroupedBlockItem groupedBlockItem;
        private bool isExpanded = false;
        private Storyboard showStory, hideStory;
        private IBlockContainer blockContainer;
        /// <summary>
        /// One-based column of the tile that was expanded; it places the pointer polygon under that
        /// column.
        /// </summary>
        private int columnBeingShown = 1;
        /// <summary>
        /// Extra vertical adjustment added when the panel is shifted up, indexed by
        /// AdjustedRowNumber - 1; the four entries cover rows 1 to 4.
        /// </summary>
        private List<double> fiddleFactors = new List<double>();
        #endregion Private Fields

        #region Constructors

        public ExpandedBlocksContainer(IBlockContainer blockContainer,
            int adjustedRowNumber,
            int rowNumber)
        {
            this.InitializeComponent();
            this.RowNumber = rowNumber;
            this.AdjustedRowNumber = adjustedRowNumber;
            this.blockContainer = blockContainer;
            // Both storyboards come from the control's resources, so InitializeComponent must have
            // run first; CreateAnimations later edits the show storyboard's key frame.
            this.showStory = this.Resources["OnShow"] as Storyboard;
            this.hideStory = this.Resources["OnHide"] as Storyboard;
            this.RefreshForColumnChange();

            this.canv.Height = ExpandedBlocksContainer.labelHeight;

            this.fiddleFactors.Add(15);
            this.fiddleFactors.Add(15);
            this.fiddleFactors.Add(-10);
            this.fiddleFactors.Add(-30);
        }
        #endregion Constructors

        #region Public Properties

        public int RowNumber { get; private set; }
        public int AdjustedRowNumber { get; private set;}

        public int ColumnBeingShown
        {
            get
            {
                return this.columnBeingShown;
            }
            set
            {
                this.columnBeingShown = value;
                this.RefreshForColumnChange();
            }
        }

        /// <summary>
        /// Becomes true only when the show storyboard completes and false only when the hide
        /// storyboard completes, so during either animation it still reports the previous state.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }
        }

        public GroupedBlockItem GroupedBlockItem
        {
            get
            {
                return this.groupedBlockItem;
            }
            set
            {
                // These three calls must stay in this order: CreateAnimations reads the Height set
                // by AdjustHeightForItems and, through WillFitInCurrentSpace, the row count built
                // by SetupGrid.
                this.groupedBlockItem = value;
                this.AdjustHeightForItems();
                this.SetupGrid();
                this.CreateAnimations();
            }
        }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Makes the panel and its border visible before starting both animations; items are not
        /// created until the storyboard completes.
        /// </summary>
        public void Show()
        {
            this.Visibility = Visibility.Visible;
            this.bord.Visibility = Visibility.Visible;
            this.blockContainer.StartExpandAnimation();
            this.showStory.Begin();
        }

        /// <summary>
        /// Hides the pointer polygon immediately, but the border and the panel stay visible until
        /// OnHideCompleted runs, so the hide storyboard can play out.
        /// </summary>
        public void Hide()
        {
            this.polygon.Visibility = Visibility.Collapsed;
            this.blockContainer.StartCollapseAnimation();
            this.hideStory.Begin();
        }

        public event EventHandler<EventArgs> ShowCompleted;
        public event EventHandler<EventArgs> HideCompleted;

        protected virtual void OnShowCompleted(EventArgs e)
        {
            this.polygon.Visibility = Visibility.Visible;
            this.CreateItems();
            if (this.ShowCompleted != null)
            {
                this.ShowCompleted(this, e);
            }
        }

        protected virtual void OnHideCompleted(EventArgs e)
        {
            this.bord.Visibility = Visibility.Collapsed;
            this.Visibility = Visibility.Collapsed;
            if (this.HideCompleted != null)
            {
                this.HideCompleted(this, e);
            }
        }

         #region Event Handlers
        private void OnShowStoryboard_Completed(object sender, EventArgs e)
        {
            this.isExpanded = true;
            this.OnShowCompleted(e);
        }
        private void OnHideStoryboard_Completed(object sender, EventArgs e)
        {
            this.isExpanded = false;
            this.OnHideCompleted(e);
        }
        #endregion Event Handlers
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Centres the polygon on the shown column: with a tile width of 70, column 1 gives 70 - 35
        /// = 35 pixels and column 2 gives 140 - 35 = 105.
        /// </summary>
        private void RefreshForColumnChange()
        {
            int margin = (int)(ColumnBeingShown * GroupedBlockControl.OverallWidth -
                GroupedBlockControl.OverallWidth / 2);
            this.polygon.Margin = new Thickness(margin, 0, 0, 0); 
        }

        
        /// <summary>
        /// Rounds the row count up, then adds the label strip and the tile margin's bottom: 9 items
        /// at 4 per row give 2.25, so 3 rows, and a height of 3 * 70 + 30 + 5 = 245. With no items
        /// the height is 35.
        /// </summary>
        private void AdjustHeightForItems()
        {
            int count = this.groupedBlockItem.BlockItems.Count();
            decimal r = (decimal)count / ScrollContainer.BlocksPerRow;
            int totalGroupsRows = (r % 1) > 0 ? (count / ScrollContainer.BlocksPerRow) + 1 : (count / ScrollContainer.BlocksPerRow);
            this.Height = (totalGroupsRows * GroupedBlockControl.OverallHeight) 
                + ExpandedBlocksContainer.labelHeight + GroupedBlockControl.BlockMargin.Bottom;
        }

        /// <summary>
        /// Writes the computed panel height into the second key frame of the show storyboard's
        /// first animation, so the panel opens to exactly that height, then sends the owner the
        /// expand and collapse offsets.
        /// </summary>
        private void CreateAnimations()
        {
            DoubleAnimationUsingKeyFrames doubleAnimationUsingKeyFrames = this.showStory.Children[0] as DoubleAnimationUsingKeyFrames;
            EasingDoubleKeyFrame containerOpenTargetHeight = doubleAnimationUsingKeyFrames.KeyFrames[1] as EasingDoubleKeyFrame;
            containerOpenTargetHeight.Value = this.Height;
            CreateExpandedOffSetsForContainer(this.Height);
            CreateCollapsedOffSetsForContainer(this.Height);
        }

        /// <summary>
        /// Compares the panel's bottom, counted in tile rows from AdjustedRowNumber plus the label
        /// strip, with the height of four tile rows: AdjustedRowNumber 2 with 3 rows gives 5 * 70 +
        /// 30 = 380, which is not below 280, so it does not fit.
        /// </summary>
        private bool WillFitInCurrentSpace
        {
            get
            {
                double currentHeightForBlocks = (this.AdjustedRowNumber + this.blocksContainerGrid.RowDefinitions.Count)
                    * GroupedBlockControl.OverallHeight;
                currentHeightForBlocks += ExpandedBlocksContainer.labelHeight;
                double totalSpaceForBlocks = ScrollContainer.BlocksRows * GroupedBlockControl.OverallHeight;
                return currentHeightForBlocks < totalSpaceForBlocks;
            }
        }

        /// <summary>
        /// Creates the list of offsets required so that the current grouped control is displayed.
        /// Calls into the owner, to wherwe the offsets will need to be setup.
        /// </summary>
        /// <param name="height"></param>
        private void CreateExpandedOffSetsForContainer(double height)
        {
            List<double> yOffSets = new List<double>();
            // Row 1 is never shifted; for other rows the panel moves up by the rows that overflow
            // the page, plus that row's fiddle factor.
            switch (this.AdjustedRowNumber)
            {
                case 1:
                    yOffSets.Add(0);
                    break;
                default:
                    if (!this.WillFitInCurrentSpace)
                    {
                        int containerBottomPosInGrid = this.AdjustedRowNumber + this.blocksContainerGrid.RowDefinitions.Count;
                        if (containerBottomPosInGrid >= ScrollContainer.BlocksRows)
                        {
                            // Example: AdjustedRowNumber 2 with 3 rows reaches row 5, one past 4,
                            // so the shift is -70 + 15 = -55.
                            int numberOfRowsToShiftUp = containerBottomPosInGrid - ScrollContainer.BlocksRows;
                            double shiftUpBy = numberOfRowsToShiftUp * GroupedBlockControl.OverallHeight * -1;
                            shiftUpBy = shiftUpBy + this.fiddleFactors[this.AdjustedRowNumber - 1];
                            
                            yOffSets.Add(shiftUpBy);
                        }
                        else
                            yOffSets.Add(0);
                    }
                    else
                        yOffSets.Add(0);
                    break;
            }
            blockContainer.SetUpExpandAnimation(yOffSets);
        }

        /// <summary>
        /// We dont need to know where the control is to close it, as it can be assumed it doesnt change
        /// </summary>
        /// <param name="height"></param>
        private void CreateCollapsedOffSetsForContainer(double height)
        {
            List<double> yOffSets = new List<double>();
            // Collapsing always returns to an offset of zero, wherever the panel was moved when it
            // opened.
            yOffSets.Add(0);
            blockContainer.SetupCollapseAnimation(yOffSets);
        }

        /// <summary>
        /// Rebuilds the grid from scratch, with one fixed 70-pixel row per needed row (using the
        /// same round-up as AdjustHeightForItems) and one auto-sized column per tile across.
        /// </summary>
        private void SetupGrid()
        {
            this.blocksContainerGrid.Children.Clear();
            this.blocksContainerGrid.RowDefinitions.Clear();
            this.blocksContainerGrid.ColumnDefinitions.Clear();
            int count = this.groupedBlockItem.BlockItems.Count();
            decimal r = (decimal)count / ScrollContainer.BlocksPerRow;
            int totalGroupsRows = (r % 1) > 0 ? (count / ScrollContainer.BlocksPerRow) + 1 : (count / ScrollContainer.BlocksPerRow);

            for (int i = 0; i < totalGroupsRows; i++)
            {
                this.blocksContainerGrid.RowDefinitions.Add(new RowDefinition() { 
                    Height = new GridLength(GroupedBlockControl.OverallHeight, GridUnitType.Pixel)});
            }

            for (int i = 0; i < ScrollContainer.BlocksPerRow; i++)
            {
               this.blocksContainerGrid.ColumnDefinitions.Add(new ColumnDefinition()
               {
                   Width = new GridLength(1, GridUnitType.Auto)
               });
            }
        }

        /// <summary>
        /// Fills the grid left to right and wraps after BlocksPerRow items, matching the row count
        /// computed in SetupGrid. The items of an earlier show are taken out first.
        /// </summary>
        private void CreateItems()
        {
            this.lblGroup.Content = this.groupedBlockItem.BlockName;
            this.blocksContainerGrid.Children.Clear();
            int cellRow = 0;
            int cellColumn = 0;
            // The foreach casts each element to BlockWorkItem, so any other BlockItemBase type in
            // the group throws InvalidCastException.
            foreach (BlockWorkItem blockWorkItem in this.groupedBlockItem.BlockItems)
            {
                ExpandedBlockControl expandedBlockControl = new ExpandedBlockControl(blockWorkItem, true, false);
                expandedBlockControl.SetValue(Grid.RowProperty, cellRow);
                expandedBlockControl.SetValue(Grid.ColumnProperty, cellColumn++);
                this.blocksContainerGrid.Children.Add(expandedBlockControl);
                // With 4 per row, the item after the fourth in a row starts at column 0 of the
                // next row.
                if (cellColumn == ScrollContainer.BlocksPerRow)
                {
                    cellRow++;
                    cellColumn = 0;
                }
            }
        }
        #endregion Private Methods
    }
}
