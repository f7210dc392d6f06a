// Stands in for the Fluent ribbon library: the window that hosts a ribbon.
using System.Windows;

namespace Fluent
{
    public class RibbonWindow : Window
    {
    }
}
