using System.Windows;

namespace SLATE_Migration_Tool
{
    public partial class App : Application
    {
    }
}
