/*
 * Hosts pages of tiles in a horizontally stacked scroll viewer and turns mouse drags into
 * scrolling, with coasting and snapping to whole pages. Assigning Blocks splits the items into
 * pages of sixteen, one BlockContainer each. The preview mouse handlers record a press over the
 * viewer and scroll while the mouse is captured. On release, a near-stationary press counts as a
 * click that expands a group tile, calls DoWork on an item control, or closes an open group. A 20
 * ms timer samples the drag speed while the mouse is captured and, after release, applies that
 * speed with friction, then eases the view to the nearest page edge. While ContainerViewState is
 * BlockExpanded, scrolling is suspended.
 */
namespace PhoneLikeScrollControl
{
    #region Usings
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation; 
    using System.Windows.Threading;
    #endregion Usings

    public partial class ScrollContainer : UserControl, IScrollContainer
    {
        #region Private Fields
        private static int blocksPerRow = 4;
        private static int blocksRows = 4;
        /// <summary>
        /// One page's worth of tiles.
        /// </summary>
        private static int blocksInBlocksContainer = ScrollContainer.blocksPerRow * ScrollContainer.blocksRows;
        /// <summary>
        /// A press must move at least this many pixels on one axis before the view scrolls.
        /// </summary>
        private static int PixelsToMoveToBeConsideredScroll = 5;
        /// <summary>
        /// A release less than this many pixels away on both axes counts as a click, so moves of 2
        /// to 4 pixels are neither a click nor a scroll.
        /// </summary>
        private static int PixelsToMoveToBeConsideredClick = 2;
        private Point scrollTarget;
        private Point scrollStartPoint;
        private Point scrollStartOffset;
        private Point previousPoint;
        /// <summary>
        /// Pointer movement per 20 ms tick, positive when dragging left or up, so it adds directly
        /// to the scroll offset.
        /// </summary>
        private Vector velocity;
        /// <summary>
        /// Fraction of the velocity kept each tick; the Friction property exposes one minus this.
        /// </summary>
        private double friction;
        private GroupedBlockControl groupedBlockControl = null;
        private ExpandedBlockControl expandedBlockControl = null;
        private List<BlockContainer> blockContainers = new List<BlockContainer>();
        private DispatcherTimer animationTimer = new DispatcherTimer();
        private List<BlockItemBase> blocks;
        private ViewState viewState;
        #endregion Private Fields

        #region Constructors
        /// <summary>
        /// The 20 ms timer drives both the inertia and the page snapping. It runs only while the control
        /// is loaded, so the timer never holds a control that is out of the visual tree.
        /// </summary>
        public ScrollContainer()
        {
            this.InitializeComponent();
            this.friction = 0.85;
            this.animationTimer.Interval = new TimeSpan(0, 0, 0, 0, 20);
            this.animationTimer.Tick += HandleAnimationTimerTick;
            this.Loaded += (sender, e) => this.animationTimer.Start();
            this.Unloaded += (sender, e) => this.animationTimer.Stop();
            this.ContainerViewState = ViewState.BlockCollapsed;
        }
        #endregion Constructors

        #region Private Methods
        private void CreateItems()
        {
            // The page count is rounded up: 20 items give 1.25, so 2 pages, the first with 16
            // items and the second with the last 4.
            int count = this.blocks.Count();
            decimal r = (decimal)count / ScrollContainer.blocksInBlocksContainer;
            int totalBlockContainers = (r % 1) > 0 ? (count / ScrollContainer.blocksInBlocksContainer) + 1 : (count / ScrollContainer.blocksInBlocksContainer);
            // The old pages are dropped and a new StackPanel replaces the viewer content, so
            // nothing from an earlier Blocks value remains.
            this.blockContainers.Clear();

            StackPanel stackPanel = new StackPanel() { Orientation = Orientation.Horizontal};
            stackPanel.Children.Clear();
            scroller.Content = stackPanel;

            for (int i = 0; i < totalBlockContainers; i++)
            {
                BlockContainer blockContainer = new BlockContainer(this);
                scroller.Content = stackPanel;
                List<BlockItemBase> blockItems;

                // The first branch takes a full page; the last page takes whatever is left, which
                // is a full 16 when the count divides evenly.
                if ((i + 1) * ScrollContainer.blocksInBlocksContainer < count)
                    blockItems = this.blocks.Skip(i * ScrollContainer.blocksInBlocksContainer)
                        .Take(ScrollContainer.blocksInBlocksContainer).ToList();
                else
                {
                    int countBeen = i * ScrollContainer.blocksInBlocksContainer;
                    int countLeft = count - countBeen;
                    blockItems = this.blocks.Skip(countBeen).Take(countLeft).ToList();
                }
                blockContainer.Blocks = blockItems;
                this.blockContainers.Add(blockContainer);
                stackPanel.Children.Add(blockContainer);
            }
        }

        /// <summary>
        /// This occurs every 20 milliseconds - if we arent moving then dont do anything.
        /// </summary>
        void HandleAnimationTimerTick(object sender, EventArgs e)
        {
            // Reads the default value from the design-mode property's metadata and does nothing
            // while it is true.
            bool isInDesignMode = (bool)DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty,
                typeof(FrameworkElement)).Metadata.DefaultValue;

            if (isInDesignMode)
                return;

            // While a group is open, the view neither coasts nor snaps.
            if (this.ContainerViewState == ViewState.BlockExpanded)
                return;

            // While the mouse is held, only the speed is sampled; OnPreviewMouseMove does the
            // actual scrolling.
            if (this.IsMouseCaptured)
            {
                Point point = Mouse.GetPosition(this);
                this.velocity = this.previousPoint - point;
                this.previousPoint = point;
            }
            else
            {
                // Coasting: with friction 0.85 a speed of 10 falls to 8.5, then about 7.2, and so
                // on, dropping to 1 or below after 15 ticks, about 300 ms.
                if (this.velocity.Length > 1)
                {
                    scroller.ScrollToHorizontalOffset(this.scrollTarget.X);
                    scroller.ScrollToVerticalOffset(this.scrollTarget.Y);
                    this.scrollTarget.X += this.velocity.X;
                    this.scrollTarget.Y += this.velocity.Y;
                    this.velocity *= this.friction;
                }
                else
                {
                    if ((int)this.ActualWidth == 0)
                        return;
                    // Check to see if were perfectly aligned, if so then quick return
                    int remainder = (int)scroller.HorizontalOffset % (int)this.ActualWidth;
                    if (remainder == 0)
                        return;
                    // Right, were here if aren't so calc distance to the next block and make sure weve always got 1 up
                    int blocksBeenShiftedRight = (int)scroller.HorizontalOffset / (int)this.ActualWidth;
                    // Picks the nearer page edge and moves a quarter of the remaining distance
                    // each tick: with width 400 and offset 650, the remainder 250 is over 200, so
                    // the target is 800 and the next offset is 650 + 150 / 4 = 687.5.
                    double targetOffset = remainder > this.ActualWidth / 2 ? (blocksBeenShiftedRight + 1) * this.ActualWidth 
                        : blocksBeenShiftedRight * this.ActualWidth;
                    scroller.ScrollToHorizontalOffset(scroller.HorizontalOffset + (targetOffset - scroller.HorizontalOffset) / 4d);
                }
            }
        }
        #endregion Private Methods

        #region Public Properties
        public ViewState ContainerViewState { get; set; }

        public static int BlocksPerRow
        {
            get
            {
                return ScrollContainer.blocksPerRow;
            }
        }

        public static int BlocksRows
        {
            get
            {
                return ScrollContainer.blocksRows;
            }
        }

        /// <summary>
        /// Exposed as one minus the kept fraction, and clamped on set to the range 0 to 1: setting
        /// 0.15 keeps 0.85 per tick, setting 1 or more keeps nothing, and setting 0 or less keeps
        /// all the speed, so coasting never slows.
        /// </summary>
        public double Friction
        {
            get
            {
                return 1d - this.friction;
            }

            set
            {
                this.friction = Math.Min(Math.Max(1d - value, 0d), 1d);
            }
        }

        public List<BlockItemBase> Blocks
        {
            get 
            { 
                return this.blocks; 
            }

            // Assigning rebuilds every page, and any open group is discarded with it, so the pages
            // scroll again.
            set 
            { 
                this.blocks = value;
                this.ContainerViewState = ViewState.BlockCollapsed;
                CreateItems();
            }
        }

        #region UI Events
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            if (this.scroller.IsMouseOver)
            {
                this.scrollStartPoint = e.GetPosition(this);
                this.scrollStartOffset.X = this.scroller.HorizontalOffset;
                this.scrollStartOffset.Y = this.scroller.VerticalOffset;
                // A drag too short to scroll leaves the view here, so coasting after it starts here too.
                this.scrollTarget = this.scrollStartOffset;
                this.Cursor = this.scroller.ExtentWidth > this.scroller.ViewportWidth ||
                              this.scroller.ExtentHeight > this.scroller.ViewportHeight ?
                              Cursors.ScrollAll : Cursors.Arrow;

                this.groupedBlockControl = TreeHelper.TryFindFromPoint<GroupedBlockControl>(this, scrollStartPoint);
                this.expandedBlockControl = TreeHelper.TryFindFromPoint<ExpandedBlockControl>(this, scrollStartPoint);

                // Capturing keeps move and up events coming here even when the pointer leaves the
                // control, and marks the drag for the timer.
                this.CaptureMouse();
            }

            base.OnPreviewMouseDown(e);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            if (this.IsMouseCaptured)
            {
                Point currentPoint = e.GetPosition(this);
                // The delta is start minus current, so dragging left by 100 pixels raises the
                // horizontal offset by 100 and the content follows the pointer.
                Point deltaPoint = new Point(scrollStartPoint.X - currentPoint.X, scrollStartPoint.Y - currentPoint.Y);

                // Only bother moving if Weve gone a reasonable distance from where we started
                // ive done this to avoid when a developer wants a tap to have an effect as well. At the moment
                // the slight drag that occurs with a mouseDown then a Mouse Up makes our mouse up function not fire.
                if (Math.Abs(deltaPoint.X) < ScrollContainer.PixelsToMoveToBeConsideredScroll 
                    && Math.Abs(deltaPoint.Y) < ScrollContainer.PixelsToMoveToBeConsideredScroll)
                    return;

                this.scrollTarget.X = this.scrollStartOffset.X + deltaPoint.X;
                this.scrollTarget.Y = this.scrollStartOffset.Y + deltaPoint.Y;
                // With a group open, the target still tracks the drag but the viewer is not moved.
                if (this.ContainerViewState == ViewState.BlockExpanded)
                    return;

                this.scroller.ScrollToHorizontalOffset(this.scrollTarget.X);
                this.scroller.ScrollToVerticalOffset(this.scrollTarget.Y);
            }

            base.OnPreviewMouseMove(e);
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            if (this.IsMouseCaptured)
            {
                this.Cursor = Cursors.Arrow;
                this.ReleaseMouseCapture();
            }

            Point currentPoint = e.GetPosition(this);
            Point deltaPoint = new Point(scrollStartPoint.X - currentPoint.X, scrollStartPoint.Y - currentPoint.Y);

            if (Math.Abs(deltaPoint.X) < ScrollContainer.PixelsToMoveToBeConsideredClick
                    && Math.Abs(deltaPoint.Y) < ScrollContainer.PixelsToMoveToBeConsideredClick)
            {
                switch (this.ContainerViewState)
                {
                    // Handle expanded grid, because grid are contained in blocks the blocks receives mouse up too - we dont want that
                    case ViewState.BlockExpanded:
                        // if user has clicked on empty space then close what were showing
                        if (this.expandedBlockControl == null)
                        {
                            // A click on empty space in an open view closes every page's groups
                            // and lets scrolling resume.
                            this.blockContainers.ForEach(x => x.CollapseAll());
                            this.ContainerViewState = ViewState.BlockCollapsed;
                            break;
                        }
                        else
                        {
                            // An item inside the open group has DoWork called; any other item
                            // control closes the view instead.
                            if (this.expandedBlockControl.IsPartOfGroup)
                                this.expandedBlockControl.DoWork();
                            else
                            {
                                this.blockContainers.ForEach(x => x.CollapseAll());
                                this.ContainerViewState = ViewState.BlockCollapsed;
                            }
                        }
                        break;
                    case ViewState.BlockCollapsed:
                        // With nothing open, a group tile expands and an item control has DoWork
                        // called; if both were found under the press, both act.
                        if (this.groupedBlockControl != null)
                            this.groupedBlockControl.ExpandItem();
                        if (this.expandedBlockControl != null)
                            this.expandedBlockControl.DoWork();
                        break;
                }
            }
            base.OnPreviewMouseUp(e);
        }
        #endregion UI Events
        #endregion Public Properties
    }
}
