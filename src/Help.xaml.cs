/*
 * Code-behind for the help window that opens its hyperlinks through Process.Start.
 */
using System.Diagnostics;
using System.Windows.Controls;

namespace Concord
{
    /// <summary>
    /// Interaction logic for Help.xaml
    /// </summary>
    public partial class Help : System.Windows.Window
    {
        public Help()
        {
            InitializeComponent();
            // Registering at the window catches RequestNavigate as it bubbles up from any
            // Hyperlink in the content, so individual links need no handler.
            this.AddHandler(System.Windows.Documents.Hyperlink.RequestNavigateEvent, new System.Windows.RoutedEventHandler(this.OnNavigationRequest));
        }

        private void hl_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        public void OnNavigationRequest(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Documents.Hyperlink hl = e.OriginalSource as System.Windows.Documents.Hyperlink;

            if (hl != null)
            {
                Process.Start(hl.NavigateUri.ToString());
            }
        }
    }
}
