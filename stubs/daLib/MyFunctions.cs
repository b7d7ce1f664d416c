// Stand-in for the data-access library's helpers: finding a control inside another one's visual tree.
using System.Windows;
using System.Windows.Media;

namespace daLib
{
    public static class MyFunctions
    {
        /// <summary>The first element of type T below obj, depth first; null when there is none.</summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                T found = child as T ?? FindVisualChild<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
