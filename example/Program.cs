namespace PhoneLikeScrollControl.Example
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// The library's example: a window with two pages of blocks, one of them a group of five.
    /// </summary>
    public static class Program
    {
        #region Public Methods
        [STAThread]
        public static void Main()
        {
            // The images' pack: URI needs the application, so it is created first.
            Application application = new Application();

            List<BlockWorkItem> groupItems = new List<BlockWorkItem>();
            for (int i = 1; i <= 5; i++)
                groupItems.Add(Program.CreateItem("Grouped " + i));

            // 20 blocks give a full page and a page of 4; the group stands in the third row of the first.
            List<BlockItemBase> blocks = new List<BlockItemBase>();
            for (int i = 1; i <= 20; i++)
                blocks.Add(i == 10 ? (BlockItemBase)new GroupedBlockItem("Group", groupItems) : Program.CreateItem("Item " + i));

            ScrollContainer scrollContainer = new ScrollContainer();
            scrollContainer.Width = ScrollContainer.BlocksPerRow * GroupedBlockControl.OverallWidth;
            scrollContainer.Height = ScrollContainer.BlocksRows * (GroupedBlockControl.OverallHeight + GroupedBlockControl.LabelHeight);
            scrollContainer.Blocks = blocks;

            Window window = new Window() { Title = "PhoneLikeScrollControl", SizeToContent = SizeToContent.WidthAndHeight };
            window.Content = scrollContainer;
            application.Run(window);
        }
        #endregion Public Methods

        #region Private Methods
        private static BlockWorkItem CreateItem(string blockName)
        {
            BitmapImage image = new BitmapImage(new Uri("pack://application:,,,/placeholder.png"));
            return new BlockWorkItem(blockName, item => MessageBox.Show(item.BlockName), image);
        }
        #endregion Private Methods
    }
}
