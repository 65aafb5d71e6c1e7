/*
 * Shows a new Studio window at startup unless a main window already exists.
 */
using System.Windows;

namespace Mythos;

public partial class App : Application
{
    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        if (MainWindow is null) new Studio().Show();
    }
}
