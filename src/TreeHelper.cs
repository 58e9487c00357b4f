namespace PhoneLikeScrollControl
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Finds the element of a given type under a point.
    /// </summary>
    public static class TreeHelper
    {
        #region Public Methods
        /// <summary>
        /// Hit-tests reference at point (relative to reference) and walks up the visual tree from the element
        /// hit; returns the first T met, or null when the point is inside no T.
        /// </summary>
        public static T TryFindFromPoint<T>(UIElement reference, Point point) where T : DependencyObject
        {
            HitTestResult hitTestResult = VisualTreeHelper.HitTest(reference, point);
            DependencyObject element = hitTestResult != null ? hitTestResult.VisualHit : null;
            while (element != null && !(element is T))
                element = VisualTreeHelper.GetParent(element);

            return element as T;
        }
        #endregion Public Methods
    }
}
