/*
 * Custom entry point: shows a splash image, then loads App.xaml and runs the app.
 */
using System;
using System.Windows;

namespace Concord
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        [STAThread]
        public static void Main()
        {
            SplashScreen splashScreen = new SplashScreen("images/bh1.png");
            // Passing true makes the splash close on its own once the app has loaded.
            splashScreen.Show(true);
            
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
