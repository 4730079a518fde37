// Stand-in for Telerik.Windows.Controls: only the visual tree extension the page calls.
namespace Telerik.Windows.Controls
{
    using System.Windows;
    using System.Windows.Media;

    public static class ParentOfTypeExtensions
    {
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var parent = VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
