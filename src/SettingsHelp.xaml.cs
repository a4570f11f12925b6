/*
 * A help window that opens its hyperlinks with the shell's default handler, by catching the routed
 * RequestNavigate event once at window level.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Diagnostics;

namespace Concord
{
    /// <summary>
    /// Interaction logic for SettingsHelp.xaml
    /// </summary>
    public partial class SettingsHelp : Window
    {
        public SettingsHelp()
        {
            InitializeComponent();
            // Hyperlink raises RequestNavigate as a bubbling event, so one handler on the window
            // covers every link in the XAML.
            this.AddHandler(Hyperlink.RequestNavigateEvent, new RoutedEventHandler(OnNavigationRequest));
        }

        private void hl_Click(object sender, RoutedEventArgs e)
        {

        }
        public void OnNavigationRequest(object sender, RoutedEventArgs e)
        {
            Hyperlink hl = e.OriginalSource as Hyperlink;
            if (hl != null) 
            {
                // Process.Start on a URI string passes it to the shell, which picks the associated
                // program.
                Process.Start(hl.NavigateUri.ToString());
            }

        }
    }
}
