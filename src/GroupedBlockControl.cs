/*
 * Draws one group as a small square tile: a shortened group name above a 3 by 3 grid of item
 * images. The static constructor derives the tile size from the cell size, margin and label
 * height, and the static properties share these measures with ExpandedBlocksContainer's layout.
 * Each instance builds its label, grid and images once in its constructor and, on request, asks
 * its owning IBlockContainer to expand it.
 */
namespace PhoneLikeScrollControl
{
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows;

    public partial class GroupedBlockControl : UserControl
    {
        #region Private Fields
        /// <summary>
        /// Max blocks that can appear in a grouped block
        /// </summary>
        private static int blocksPerGroup = 9;
        private static int blocksPerGroupedRow = 3;
        private static int blocksPerGroupedColumn = 3;
        /// <summary>
        /// How big each small block is in the cell
        /// </summary>
        private static Size blockSize = new Size(20, 20);
        /// <summary>
        /// Set only by the static constructor: 70 wide by 90 high with the current constants.
        /// </summary>
        private static Size overallSize;
        /// <summary>
        /// This is the height that should be allocated on top of a blocks height in order to 
        /// acomodate the display of a blocks items
        /// </summary>
        private static int labelHeight = 20;
        /// <summary>
        /// How much spacing we need between each cell in the grouped block
        /// </summary>
        private static Thickness blockMargin = new Thickness(5);

        private int rowPositionInParent;
        private int columnPositionInParent;
        private IBlockContainer blockContainer = null;
        GroupedBlockItem groupedBlockItem = null;
        #endregion Private Fields

        #region Constructors
        /// <summary>
        /// Stores the owner, item and position before InitializeComponent, then builds the label,
        /// grid and images; those three steps need the XAML elements, so they come last.
        /// </summary>
        public GroupedBlockControl(IBlockContainer blockContainer, GroupedBlockItem groupedBlockItem, int rowPositionInParent,
            int columnPositionInParent)
        {
            this.blockContainer = blockContainer;
            this.groupedBlockItem = groupedBlockItem;
            this.rowPositionInParent = rowPositionInParent;
            this.columnPositionInParent = columnPositionInParent;
            this.InitializeComponent();

            this.Width = GroupedBlockControl.overallSize.Width;
            this.Height = GroupedBlockControl.overallSize.Height;

            this.bord.Margin = GroupedBlockControl.blockMargin;
            // The border fills the tile minus its margin on both sides: 70 - 10 = 60. Its height
            // is also taken from the width, so the border is 60 by 60, and with its margins it
            // uses 70 of the 90 pixels of height.
            this.bord.Width = GroupedBlockControl.overallSize.Width - (GroupedBlockControl.blockMargin.Left + GroupedBlockControl.blockMargin.Right);
            this.bord.Height = GroupedBlockControl.overallSize.Width - (GroupedBlockControl.blockMargin.Top + GroupedBlockControl.blockMargin.Bottom);
            CreateLabels();
            SetupGrid();
            CreateItems();
        }
        #endregion Constructors
        #region Public Static Properties

        /// <summary>
        /// Static field initializers run before this body, so the constants are already set: width
        /// = 3 * 20 + 2 * 5 = 70, and the height adds the 20-pixel label to give 90. The cell
        /// height is used in place of the cell width, which is equal.
        /// </summary>
        static GroupedBlockControl()
        {
            double width = (GroupedBlockControl.blocksPerGroupedRow * GroupedBlockControl.blockSize.Height)
                + (2 * GroupedBlockControl.blockMargin.Left);
            double height = width + GroupedBlockControl.labelHeight;
            GroupedBlockControl.overallSize = new Size(width, height);
        }

        private void CreateLabels()
        {
            // Names longer than 8 characters are cut to their first 4 plus two dots, so a
            // 9-character name becomes 4 characters and two dots, while an 8-character name is
            // shown whole.
            string groupName = this.groupedBlockItem.BlockName.Length > 8 ?
                this.groupedBlockItem.BlockName.Substring(0, 4) + ".." : this.groupedBlockItem.BlockName;
            this.lblGroup.Content = groupName;
        }
        
        /// <summary>
        /// Builds a 3 by 3 grid of equal star-sized cells, so the cells share the grid's space
        /// evenly.
        /// </summary>
        private void SetupGrid()
        {
            this.blocksGrid.Children.Clear();
            this.blocksGrid.RowDefinitions.Clear();
            this.blocksGrid.ColumnDefinitions.Clear();

            for (int i = 0; i < GroupedBlockControl.blocksPerGroupedRow; i++)
            {
                this.blocksGrid.RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(1, GridUnitType.Star)
                });
            }

            for (int i = 0; i < GroupedBlockControl.blocksPerGroupedColumn; i++)
            {
                this.blocksGrid.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });
            }
        }

        /// <summary>
        /// Places images left to right, three per row. The column counter wraps at 3, and the row
        /// counter goes up when a row fills and then wraps at 3, so a tenth item lands back in cell
        /// 0,0 on top of the first.
        /// </summary>
        private void CreateItems()
        {
            int cellRow = 0;
            int cellColumn = 0;
            foreach (BlockWorkItem workItem in this.groupedBlockItem.BlockItems)
            {
                if (cellRow == GroupedBlockControl.blocksPerGroupedRow)
                    cellRow = 0;
                if (cellColumn == GroupedBlockControl.blocksPerGroupedColumn)
                    cellColumn = 0;

                Border border = new Border();
                border.CornerRadius = new CornerRadius(3);
                border.Margin = new Thickness(3);
                border.Background = Brushes.White; 
                border.SetValue(Grid.RowProperty, cellRow);
                border.SetValue(Grid.ColumnProperty, cellColumn++);
                this.blocksGrid.Children.Add(border);

                Image image = new Image();
                image.Source = workItem.Image;
                image.Margin = new Thickness(1);
                border.Child = image;

                if (cellColumn == GroupedBlockControl.blocksPerGroupedColumn)
                    cellRow++;

            }
        }
        #endregion Public Static Properties

        #region Public Methods
        /// <summary>
        /// Passes this tile itself, whose Row, Column and GroupedBlockItem properties expose its
        /// place and contents.
        /// </summary>
        public void ExpandItem()
        {
            this.blockContainer.ExpandAndShowBlocks(this);
        }
        #endregion Public Methods
        #region Public Properties

        public static int BlocksPerGroup
        {
            get
            {
                return GroupedBlockControl.blocksPerGroup;
            }
        }

        public static int BlocksPerGroupedRow
        {
            get
            {
                return GroupedBlockControl.blocksPerGroupedRow;
            }
        }

        public static int BlocksPerGroupedColumn
        {
            get
            {
                return GroupedBlockControl.blocksPerGroupedColumn;
            }
        }

        public static double OverallWidth
        {
            get
            {
                return GroupedBlockControl.overallSize.Width;
            }
        }

        /// <summary>
        /// Leaves out the label strip: 90 - 20 = 70, the square part of the tile, which is the row
        /// height the expanded panel uses.
        /// </summary>
        public static double OverallHeight
        {
            get
            {
                return GroupedBlockControl.overallSize.Height - GroupedBlockControl.labelHeight;
            }
        }

        public static Thickness BlockMargin
        {
            get
            {
                return GroupedBlockControl.blockMargin;
            }
        }

        /// <summary>
        /// The position passed in by the creator, never changed afterwards.
        /// </summary>
        public int Row
        {
            get
            {
                return this.rowPositionInParent;
            }
        }

        public int Column
        {
            get
            {
                return this.columnPositionInParent;
            }
        }

        public GroupedBlockItem GroupedBlockItem
        {
            get
            {
                return this.groupedBlockItem;
            }
        }

        public static double LabelHeight
        {
            get
            {
                return labelHeight;
            }
        }
        #endregion Public Properties
    }
}
