// Stand-in for the data-access library's access to the main window: finds a named element in it.
using System.Windows;

namespace daLib
{
    public static class MainForm
    {
        /// <summary>The element of the application's main window registered under name; null when there is none.</summary>
        public static T FindName<T>(string name) where T : class
        {
            return Application.Current.MainWindow.FindName(name) as T;
        }
    }
}
