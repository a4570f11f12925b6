/*
 * Runs the organise, add, maintenance and popup behaviour of the main window. Event handlers read
 * check boxes and buttons, store the chosen subgroup and filter text in the shared uiOps object,
 * and rebuild lists through updateLists or updateOrgLists. Subgroup buttons come in fixed triples,
 * and one subgroup name sets both their captions and which one is highlighted. Database cleaning
 * removes dtPrograms entries whose file or folder is gone, writes the table to XML and lists the
 * removed items in a sorted popup, while backup writes dtPrograms and dtSettings to a backup
 * folder. The popups work in pairs: opening one hides btnCloseSetup and btnHelp, calls
 * runAnimation and dims ProgBorder to half opacity, and its close handler undoes these and calls
 * resetAnimation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Concord
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : System.Windows.Window
    {
        /// <summary>
        /// Sets chkStartup from whether a shortcut named Concord.lnk exists in the current user's
        /// Startup folder, so the box shows the real state at each call rather than a stored
        /// setting. If the lookup throws, the exception is swallowed and the box keeps whatever
        /// value it had.
        /// </summary>
        void checkStartupStatus()
        {
            string user_startup = Environment.GetFolderPath(Environment.SpecialFolder.Startup);

            try
            {
                if (System.IO.File.Exists(user_startup + @"\Concord.lnk"))
                {
                    chkStartup.IsChecked = true;
                }
                else
                {
                    chkStartup.IsChecked = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The minimise and exit hover handlers swap the background between two named resources in
        /// pairs. SetResourceReference keeps a live link to the resource, so changing the resource
        /// later also changes the button.
        /// </summary>
        private void btnMinimize_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnMinimize.SetResourceReference(System.Windows.Controls.Control.BackgroundProperty, "minButtonBlue1");
        }

        private void btnMinimize_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnMinimize.SetResourceReference(System.Windows.Controls.Control.BackgroundProperty, "minButtonBlue");
        }

        private void btnExit_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnExit.SetResourceReference(System.Windows.Controls.Control.BackgroundProperty, "exitButtonRed1");
        }

        private void btnExit_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnExit.SetResourceReference(System.Windows.Controls.Control.BackgroundProperty, "exitButtonRed");
        }

        /// <summary>
        /// Prefills the add-record fields from addRec according to the flags in filetype. The three
        /// tests are not exclusive. A link, with isLink true and isExe and isURL false, first gets
        /// programName, and then the third test replaces it with the file name.
        /// </summary>
        void getAddRecordFileType()
        {
            //if file type is application
            if (filetype.isExe == true || filetype.isLink==true)
            {
                txtProgName.Text = addRec.programName;
            }

            if (filetype.isURL == true)
            {
                string siteName = addRec.fileLocation;

                if (siteName.StartsWith("http://www."))
                {
                    try
                    {
                        siteName = siteName.Substring(11, siteName.Length - 11);
                    }
                    catch (Exception)
                    {
                    }
                }
                if (siteName.Contains("http://"))
                {
                    try
                    {
                        siteName = siteName.Substring(7, siteName.Length - 7);
                    }
                    catch (Exception)
                    {
                    }
                }

                txtProgName.Text = siteName;
            }

            // Matches every entry that is neither an exe nor a URL, links and documents included.
            // The shown name becomes the file name without its extension, so a location ending in
            // "\Tools\Editor.lnk" gives "Editor".
            if (filetype.isExe==false && filetype.isURL==false)
            {
               txtProgName.Text = Path.GetFileNameWithoutExtension(addRec.fileLocation);
            }

            txtProgVersion.Text = addRec.fileVersion;
            // The description starts as a copy of whichever name was chosen above.
            txtProgDescription.Text = txtProgName.Text;
        }

        /// <summary>
        /// Closes the database error popup and restores ProgBorder to full opacity. Unlike the
        /// other close handlers, it leaves the animation and the setup and help buttons untouched.
        /// </summary>
        private void btnCloseDatabaseErrorPopup_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popupDatabaseError.IsOpen = false;
            ProgBorder.Opacity = 1.0;
        }

        /// <summary>
        /// Sets the captions of the three organise buttons to the triple that contains subGroup.
        /// Any member of a triple gives the same captions, so "Hobby" sets "Games", "Hobby" and
        /// "Home". A name outside every triple matches no case and leaves the captions as they
        /// were.
        /// </summary>
        void setOrgButtonContent(string subGroup)
        {
            switch (subGroup)
            {
                case "Audio":
                case "Photo":
                case "Video":

                    btnGrp_1.Content = "Audio";
                    btnGrp_2.Content = "Photo";
                    btnGrp_3.Content = "Video";
                    break;

                case "Draw":
                case "Edit":
                case "Graphics":

                    btnGrp_1.Content = "Draw";
                    btnGrp_2.Content = "Edit";
                    btnGrp_3.Content = "Graphics";
                    break;

                case "Games":
                case "Hobby":
                case "Home":

                    btnGrp_1.Content = "Games";
                    btnGrp_2.Content = "Hobby";
                    btnGrp_3.Content = "Home";
                    break;

                case "Fav A to M":
                case "Fav N to Z":
                case "Internet":

                    btnGrp_1.Content = "Fav A to M";
                    btnGrp_2.Content = "Fav N to Z";
                    btnGrp_3.Content = "Internet";
                    break;

                case "Documents":
                case "Folders":
                case "Programs":

                    btnGrp_1.Content = "Documents";
                    btnGrp_2.Content = "Folders";
                    btnGrp_3.Content = "Programs";
                    break;

                case "File":
                case "Security":
                case "System":

                    btnGrp_1.Content = "File";
                    btnGrp_2.Content = "Security";
                    btnGrp_3.Content = "System";
                    break;
            }
        }

        /// <summary>
        /// Highlights the button at subGrp's position within its triple with myBrush and gives the
        /// other two myBrush1. It relies on the same triples and order as setOrgButtonContent. For
        /// example, "Security" is second in its triple, so btnGrp_2 gets myBrush.
        /// </summary>
        void setOrgButtonColour(string subGrp)
        {
            BrushConverter myConverter = new BrushConverter();
            // Both brushes are built fresh on each call from colour strings: this one from a hex
            // ARGB value, the next one from the scRGB "sc#" form with alpha first.
            Brush myBrush = (Brush)myConverter.ConvertFrom("#ff98fb98");

            BrushConverter myConverter1 = new BrushConverter();
            Brush myBrush1 = (Brush)myConverter1.ConvertFrom("sc#1, 0.4, 0.75, 0.9");

            switch (subGrp)
            {
                case "Audio":
                case "Draw":
                case "Games":
                case "Fav A to M":
                case "Documents":
                case "File":

                    btnGrp_1.Background = myBrush;
                    btnGrp_2.Background = myBrush1;
                    btnGrp_3.Background = myBrush1;
                    break;

                case "Photo":
                case "Edit":
                case "Hobby":
                case "Fav N to Z":
                case "Folders":
                case "Security":

                    btnGrp_1.Background = myBrush1;
                    btnGrp_2.Background = myBrush;
                    btnGrp_3.Background = myBrush1;
                    break;

                case "Video":
                case "Graphics":
                case "Home":
                case "Internet":
                case "Programs":
                case "System":

                    btnGrp_1.Background = myBrush1;
                    btnGrp_2.Background = myBrush1;
                    btnGrp_3.Background = myBrush;
                    break;

                // An unknown name sets only btnGrp_1 and leaves the other two backgrounds
                // unchanged.
                default:
                    btnGrp_1.Background = myBrush;
                    break;
            }
        }//SetOrgButtonColour

        /// <summary>
        /// Closes the delete popup and reverses the state set when it opened: group icons and
        /// buttons are enabled again, setup and help are shown, the animation is reset and
        /// ProgBorder is made opaque.
        /// </summary>
        private void btnCloseDeletePopup_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popupDelete.IsOpen = false;
            enableMainGrpIconsAndButtons();
            btnCloseSetup.Visibility = System.Windows.Visibility.Visible;
            btnHelp.Visibility = System.Windows.Visibility.Visible;
            resetAnimation();
            ProgBorder.Opacity = 1.0;
        }

        /// <summary>
        /// Checking either filter box moves keyboard focus into its text box, so typing can start
        /// at once.
        /// </summary>
        private void chkFilter_Checked(object sender, RoutedEventArgs e)
        {
            txtFilter.Focus();
        }

        private void chkOrgFilter_Checked(object sender, RoutedEventArgs e)
        {
            txtOrgFilter.Focus();
        }

        /// <summary>
        /// Switches the main page in and out of filter mode. The text box is cleared first, so an
        /// old filter does not carry into the new mode.
        /// </summary>
        private void chkFilter_Click(object sender, RoutedEventArgs e)
        {
            txtFilter.Text = string.Empty;
            txtFilter.Focus();
            if (chkMainFilter.IsChecked == true && chkMainFilter.IsChecked != null)
            {
                // With filtering on, the group icons are disabled and the lists are rebuilt with
                // an empty subgroup name in place of uiOps.subGroup.
                disableMainGrpIconsAndButtons();

                updateLists("");
                hideAllGroups();
            }
            else
            {
                // Turning the filter off rebuilds from the stored uiOps.subGroup, so the subgroup
                // chosen before filtering is kept.
                enableMainGrpIconsAndButtons();
                updateLists(uiOps.subGroup);
            }
        }

        /// <summary>
        /// Organise page version of the filter toggle. Filter on hides the three subgroup buttons,
        /// shows txtOrgProgName and rebuilds with an empty subgroup. Filter off reverses each step
        /// and rebuilds from uiOps.subGroup.
        /// </summary>
        private void chkOrgFilter_Click(object sender, RoutedEventArgs e)
        {
            txtOrgFilter.Text = string.Empty;
            txtOrgFilter.Focus();
            if (chkOrgFilter.IsChecked == true && chkOrgFilter.IsChecked != null)
            {
                btnGrp_1.Visibility = System.Windows.Visibility.Hidden;
                btnGrp_2.Visibility = System.Windows.Visibility.Hidden;
                btnGrp_3.Visibility = System.Windows.Visibility.Hidden;
                disableMainGrpIconsAndButtons();
                txtOrgProgName.Visibility = System.Windows.Visibility.Visible;

                updateOrgLists("");
            }
            else
            {
                btnGrp_1.Visibility = System.Windows.Visibility.Visible;
                btnGrp_2.Visibility = System.Windows.Visibility.Visible;
                btnGrp_3.Visibility = System.Windows.Visibility.Visible;
                enableMainGrpIconsAndButtons();
                txtOrgProgName.Visibility = System.Windows.Visibility.Hidden;
                updateOrgLists(uiOps.subGroup);
            }
        }//End chkOrgFilter_Click

        /// <summary>
        /// Double-clicking clears the filter text. Clearing it raises the box's TextChanged event.
        /// </summary>
        private void txtFilter_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            txtFilter.Text = string.Empty;
        }//End txtFilter_MouseDoubleClick

        /// <summary>
        /// Clearing raises txtOrgFilter_TextChanged, which stores the empty filter and rebuilds the
        /// organise lists.
        /// </summary>
        private void txtOrgFilter_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //<clear filter text box>

            txtOrgFilter.Text = string.Empty;
        }

        /// <summary>
        /// Clicking the label clears the organise filter in the same way as double-clicking the
        /// box, so the lists are rebuilt through TextChanged.
        /// </summary>
        private void lblOrgFilter_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            txtOrgFilter.Text = string.Empty;
        }

        /// <summary>
        /// chkMainMouse decides whether a click selects the subgroup. When it is unchecked, the
        /// click only records uiOps.orgSubGroup and leaves the lists and colours alone.
        /// </summary>
        private void btnSubGrp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string sub = string.Empty;
            Button btn = (Button)sender;
            sub = btn.Content.ToString();

            if (chkMainMouse.IsChecked == false)
            {
                uiOps.orgSubGroup = sub;
            }

            // On a nullable bool, != false is true for both the checked and the indeterminate
            // (null) state, so either one selects the subgroup.
            if (chkMainMouse.IsChecked != false)
            {
                // resetButtonBackgroundColour runs before setButtonParam paints the clicked
                // button, so the new highlight is applied last.
                resetButtonBackgroundColour();

                //create and set & call set button colour
                BrushConverter myConverter = new BrushConverter();
                Brush myBrush = (Brush)myConverter.ConvertFrom("#19d122");
                // Both subgroup fields are set, so the organise page follows the selection made
                // here.
                uiOps.subGroup = sub;
                uiOps.orgSubGroup = sub;
                setButtonParam(btn, sub, myBrush);

                txtFilter.Focus();
            }
        }//End btnSubGrp_Click

        /// <summary>
        /// Both uiOps fields are set before the chkOrgMouse test. Even with the mouse option off, a
        /// click changes the subgroup that later filter and ranking rebuilds use; only the
        /// highlight and the immediate rebuild are skipped.
        /// </summary>
        private void btnOrgSubGrp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string sub = string.Empty;
            Button btn = (Button)sender;
            sub = btn.Content.ToString();

            uiOps.subGroup = sub;
            uiOps.orgSubGroup = sub;

            if (chkOrgMouse.IsChecked == false)
            {
                uiOps.orgSubGroup = sub;
                return;
            }

            BrushConverter myConverter = new BrushConverter();
            Brush myBrush = (Brush)myConverter.ConvertFrom("#19d122");
            resetButtonBackgroundColour();
            setOrgButtonParam(btn, sub, myBrush);
        }//End btnOrgSubGrp_Click

        /// <summary>
        /// Maps a subgroup name to its list rebuild. Each known name paints btn with br and calls
        /// updateLists with that same name. The default case paints nothing and falls back to
        /// "Audio", so an unexpected caption shows the Audio list.
        /// </summary>
        void setButtonParam(Button btn, string sub, Brush br)
        {
            switch (sub)
            {
                case "Audio":
                    btn.Background = br;
                    updateLists("Audio");
                    break;

                case "Photo":
                    btn.Background = br;
                    updateLists("Photo");
                    break;

                case "Video":
                    btn.Background = br;
                    updateLists("Video");
                    break;

                case "Graphics":
                    btn.Background = br;
                    updateLists("Graphics");
                    break;

                case "Draw":
                    btn.Background = br;
                    updateLists("Draw");
                    break;

                case "Edit":
                    btn.Background = br;
                    updateLists("Edit");
                    break;

                case "Games":
                    btn.Background = br;
                    updateLists("Games");
                    break;

                case "Hobby":
                    btn.Background = br;
                    updateLists("Hobby");
                    break;

                case "Home":
                    btn.Background = br;
                    updateLists("Home");
                    break;

                case "Fav A to M":
                    btn.Background = br;
                    updateLists("Fav A to M");
                    break;

                case "Fav N to Z":
                    btn.Background = br;
                    updateLists("Fav N to Z");
                    break;

                case "Internet":
                    btn.Background = br;
                    updateLists("Internet");
                    break;

                case "Documents":
                    btn.Background = br;
                    updateLists("Documents");
                    break;

                case "Folders":
                    btn.Background = br;
                    updateLists("Folders");
                    break;

                case "Programs":
                    btn.Background = br;
                    updateLists("Programs");
                    break;

                case "File":
                    btn.Background = br;
                    updateLists("File");
                    break;

                case "Security":
                    btn.Background = br;
                    updateLists("Security");
                    break;

                case "System":
                    btn.Background = br;
                    updateLists("System");
                    break;

                default:
                    updateLists("Audio");
                    break;
            }//end switch
        }//End setButtonParam

        /// <summary>
        /// Organise page counterpart of setButtonParam. It paints the button and calls
        /// updateOrgLists, with the same "Audio" fallback and no painting for unknown names.
        /// </summary>
        void setOrgButtonParam(Button btn, string sub, Brush br)
        {
            switch (sub)
            {
                case "Audio":
                    btn.Background = br;
                    updateOrgLists("Audio");
                    break;

                case "Photo":
                    btn.Background = br;
                    updateOrgLists("Photo");
                    break;

                case "Video":
                    btn.Background = br;
                    updateOrgLists("Video");
                    break;

                case "Graphics":
                    btn.Background = br;
                    updateOrgLists("Graphics");
                    break;

                case "Draw":
                    btn.Background = br;
                    updateOrgLists("Draw");
                    break;

                case "Edit":
                    btn.Background = br;
                    updateOrgLists("Edit");
                    break;

                case "Games":
                    btn.Background = br;
                    updateOrgLists("Games");
                    break;

                case "Hobby":
                    btn.Background = br;
                    updateOrgLists("Hobby");
                    break;

                case "Home":
                    btn.Background = br;
                    updateOrgLists("Home");
                    break;

                case "Fav A to M":
                    btn.Background = br;
                    updateOrgLists("Fav A to M");
                    break;

                case "Fav N to Z":
                    btn.Background = br;
                    updateOrgLists("Fav N to Z");
                    break;

                case "Internet":
                    btn.Background = br;
                    updateOrgLists("Internet");
                    break;

                case "Documents":
                    btn.Background = br;
                    updateOrgLists("Documents");
                    break;

                case "Folders":
                    btn.Background = br;
                    updateOrgLists("Folders");
                    break;

                case "Programs":
                    btn.Background = br;
                    updateOrgLists("Programs");
                    break;

                case "File":
                    btn.Background = br;
                    updateOrgLists("File");
                    break;

                case "Security":
                    btn.Background = br;
                    updateOrgLists("Security");
                    break;

                case "System":
                    btn.Background = br;
                    updateOrgLists("System");
                    break;

                default:
                    updateOrgLists("Audio");
                    break;
            }//end switch
        }//End setOrgButtonParam

        /// <summary>
        /// F1 opens Help as an owned 350 by 350 window centred on this one. Show is used rather
        /// than ShowDialog, so each press opens another window and the main window stays usable. As
        /// an owned window, it minimises and closes with its owner.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                Help newWindow = new Help();
                newWindow.Owner = this;
                newWindow.Height = 350;
                newWindow.Width = 350;
                newWindow.ShowInTaskbar = false;
                newWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                newWindow.Show();
            }
        }//End F1

        /// <summary>
        /// Opens SettingsHelp the same way as the F1 help: owned, centred, kept off the taskbar,
        /// and modeless.
        /// </summary>
        private void btnViewSettingsHelp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SettingsHelp newWindow = new SettingsHelp();
            newWindow.Owner = this;
            newWindow.Height = 350;
            newWindow.Width = 350;
            newWindow.ShowInTaskbar = false;
            newWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            newWindow.Show();

        }

        /// <summary>
        /// Rebuilds from uiOps.orgSubGroup rather than uiOps.subGroup. The two can differ after a
        /// main-page click with chkMainMouse unchecked, which sets only orgSubGroup.
        /// </summary>
        private void chkOrgSubGrp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            updateOrgLists(uiOps.orgSubGroup);
        }

        /// <summary>
        /// Assigns a brush directly rather than a resource reference, unlike the minimise and exit
        /// hover handlers.
        /// </summary>
        private void btnDelete_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnDelete.Background = System.Windows.Media.Brushes.LightCoral;
        }

        /// <summary>
        /// Only opens the warning popup, with the usual dimming and disabled group icons. No data
        /// changes here.
        /// </summary>
        private void btnCleanDB_Click(object sender, System.Windows.RoutedEventArgs e)
        {
           popupDBWarning.IsOpen = true;
           disableMainGrpIconsAndButtons();
           btnCloseSetup.Visibility = System.Windows.Visibility.Hidden;
           btnHelp.Visibility = System.Windows.Visibility.Hidden;
           runAnimation();
           ProgBorder.Opacity = 0.5;
        }//end btnCleanDB_Click

        /// <summary>
        /// Removes program entries whose target no longer exists, saves the table and reports what
        /// went. Matching rows are collected first and removed in a second loop, because removing
        /// from dtPrograms.Rows while a foreach walks it throws InvalidOperationException.
        /// </summary>
        void deleteInvalidItems()
        {
            // The report table puts FileLocation in the "Icon" column and the name in "Program".
            // showDatabaseCleanInfo sorts on "Program".
            DataTable dtItemsToDelete = new DataTable();
            dtItemsToDelete.Columns.Add("Icon", typeof(string));
            dtItemsToDelete.Columns.Add("Program", typeof(string));

            string prgName = string.Empty;
            string fileLocation = string.Empty;
            int count = 0;
            bool hasExtension;
            List<DataRow> lstDeletedRows = new List<DataRow>();

            foreach (DataRow row in dtPrograms.Rows)
            {
                fileLocation = string.Empty;

                //get file path from each row
                prgName = row["ProgName"].ToString();
                fileLocation = row["FileLocation"].ToString();

                // The two tests below split on this flag, so they are exclusive and each row is
                // listed at most once. As a result, count always equals the number of rows in
                // dtItemsToDelete.
                hasExtension = Path.HasExtension(fileLocation);

                //if the path has an extension and the file doesn't exist
                //and the row doesn't contain http://
                if (hasExtension == true && File.Exists(fileLocation) == false && fileLocation.Contains("www") == false && fileLocation.Contains("http") == false)
                {
                    dtItemsToDelete.Rows.Add(fileLocation, prgName);
                    lstDeletedRows.Add(row);
                    count++;
                }

                //if the path has no extension and the dir doesn't exist and the row doesn't contain http://
                if (hasExtension == false && Directory.Exists(fileLocation) == false && fileLocation.Contains("www") == false && fileLocation.Contains("http") == false)
                {
                    dtItemsToDelete.Rows.Add(fileLocation, prgName);
                    lstDeletedRows.Add(row);
                    count++;
                }

            }//end foreach

            //at this point we have a list of datatable rows to be removed from the dtPrograms datatable
            foreach (DataRow row in lstDeletedRows)
            {
                try
                {
                    // A failed Remove is swallowed and the loop continues with the rest. The row
                    // was already counted, so it still appears in the report.
                    dtPrograms.Rows.Remove(row);
                }
                catch (Exception)
                {
                }
            }//end foreach

            //save data set back to xml file
            dtPrograms.TableName = "Data";
            // The table name becomes the element name in the XML, and the file at this fixed path
            // is overwritten. The write is not in a try block, so if it throws, the report popup
            // is not shown.
            dtPrograms.WriteXml(@"C:\ConcordXML\Database\Concord.xml");            
            
            showDatabaseCleanInfo(count, dtItemsToDelete);
            
        }//end deleteInvalidItems

        /// <summary>
        /// Each file is written in its own try block, so a failed programs backup still lets the
        /// settings backup run. The popup says whether both were written, and each write replaces
        /// the previous backup file.
        /// </summary>
        private void btnBackupDB_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            bool backedUp = true;

            try
            {
                // Uses the same table name as deleteInvalidItems, so the backup has the same
                // element names as the main database file.
                dtPrograms.TableName = "Data";
                dtPrograms.WriteXml(@"C:\ConcordXML\Backup\Data\Concord.xml");
            }
            catch (Exception)
            {
                backedUp = false;
            }

            try
            {
                dtSettings.TableName = "Settings";
                dtSettings.WriteXml(@"C:\ConcordXML\Backup\Data\Settings.xml");
            }
            catch (Exception)
            {
                backedUp = false;
            }

            // The message depends only on the combined flag, so one failure gives the same text as
            // two.
            tbBackupDB.Text = backedUp ? @"Your database and settings have been backed up to C:\ConcordXML\Backup\Data." : @"The backup to C:\ConcordXML\Backup\Data could not be written.";

            showBackupDBPopup();
            
            
        }//end btnBackupDB_Click

        /// <summary>
        /// Opens the backup popup with the usual dimming. Unlike the clean and delete popups, it
        /// leaves the group icons enabled.
        /// </summary>
        void showBackupDBPopup()
        {
            popupBackupDB.IsOpen = true;
            btnCloseSetup.Visibility = System.Windows.Visibility.Hidden;
            btnHelp.Visibility = System.Windows.Visibility.Hidden;
            runAnimation();
            ProgBorder.Opacity = 0.5;
        }

        private void btnCloseBackupPopup_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popupBackupDB.IsOpen = false;
            btnCloseSetup.Visibility = System.Windows.Visibility.Visible;
            btnHelp.Visibility = System.Windows.Visibility.Visible;
            resetAnimation();
            ProgBorder.Opacity = 1.0;
        }

        /// <summary>
        /// Builds the cleaning report. Setting Text to empty clears the inlines from any earlier
        /// run before new ones are added. With 1 the text reads a bold "1" and " item has been
        /// removed.", with 3 a bold "3" and " items have been removed.", and with 0 the no-items
        /// sentence. A negative count matches none of the cases and leaves the text empty.
        /// </summary>
        void showDatabaseCleanInfo(int num, DataTable dt)
         {
             popupCleanDB.IsOpen = true;
             tbClean1.Text = string.Empty;

             if (num == 1)
             {
                 tbClean1.Inlines.Add(new Bold(new Run(num.ToString())));
                 tbClean1.Inlines.Add(new Run(" item has been removed."));
             }

             if (num > 1)
             {
                 tbClean1.Inlines.Add(new Bold(new Run(num.ToString())));
                 tbClean1.Inlines.Add(new Run(" items have been removed."));
             }
             
             if (num == 0)
             {
                 tbClean1.Inlines.Add(new Run("There were no items to be removed."));
             }

             // The list is shown only when something was removed. The DataView has no row filter
             // and sorts on "Program", so names appear in alphabetical order. Any error is
             // swallowed and leaves the list hidden.
             if (num > 0)
             {
                 try
                 {
                     DataView dv = new DataView(dt);
                     dv.RowFilter = "";
                     dv.Sort = "Program";

                     lstCleanup.ItemsSource = dv;
                     lstCleanup.Visibility = System.Windows.Visibility.Visible;
                 }
                 catch (Exception)
                 {
                 }
             }

             btnCloseSetup.Visibility = System.Windows.Visibility.Hidden;
             btnHelp.Visibility = System.Windows.Visibility.Hidden;       
             ProgBorder.Opacity = 0.5;
             runAnimation();

         }

        /// <summary>
        /// Collapsing lstCleanup on close keeps an old list from showing under a later report that
        /// removed nothing.
        /// </summary>
        private void btnCloseCleanDBPopup_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popupCleanDB.IsOpen = false;
            btnCloseSetup.Visibility = System.Windows.Visibility.Visible;
            btnHelp.Visibility = System.Windows.Visibility.Visible;
            lstCleanup.Visibility = System.Windows.Visibility.Collapsed;
            resetAnimation();
            ProgBorder.Opacity = 1.0;
        }

        /// <summary>
        /// Puts the view/edit editor back to its starting state: help hidden, Update disabled and
        /// grey, the delete combo back to its first item with a black label, the change label
        /// collapsed and the border width set to 260.
        /// </summary>
        private void btnCloseViewEditPopup_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popupViewEdit.IsOpen = false;
            borderViewEditHelp.Visibility = System.Windows.Visibility.Hidden;
            resetAnimation();
            // Group icons are enabled only when the organise filter is off, matching the state
            // chkOrgFilter_Click sets.
            if (chkOrgFilter.IsChecked == true && chkOrgFilter.IsChecked != null)
            {
                disableMainGrpIconsAndButtons();
            }
            else
            {
                enableMainGrpIconsAndButtons();
            }
            btnCloseSetup.Visibility = System.Windows.Visibility.Visible;
            btnHelp.Visibility = System.Windows.Visibility.Visible;
            btnUpdateRecord.IsEnabled = false;
            btnUpdateRecord.Foreground = System.Windows.Media.Brushes.Gray;
            lblComboDelete.Foreground = System.Windows.Media.Brushes.Black;
            cboDelete.SelectedIndex = 0;
            lblChangeRecord.Visibility = System.Windows.Visibility.Collapsed;
            imgPropertiesHelp.Visibility = System.Windows.Visibility.Visible;

            borderViewEdit.Width = 260;

            ProgBorder.Opacity = 1.0;

        }

        /// <summary>
        /// Re-enables the six group icons one by one, then restores opacity and resets the
        /// animation.
        /// </summary>
        private void btnCloseValidationPopup_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popupRecordValidation.IsOpen = false;
            imgMG1Icon.IsEnabled = true;
            imgMG2Icon.IsEnabled = true;
            imgMG3Icon.IsEnabled = true;
            imgMG4Icon.IsEnabled = true;
            imgMG5Icon.IsEnabled = true;
            imgMG6Icon.IsEnabled = true;
            ProgBorder.Opacity = 1.0;
            resetAnimation();
        }

        /// <summary>
        /// A ranking change rebuilds the main lists: with an empty subgroup when the filter is on,
        /// otherwise with the stored subgroup.
        /// </summary>
        private void chkRanking_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            if (chkMainFilter.IsChecked == true && chkMainFilter.IsChecked != null)
            {
                updateLists("");
            }
            else
            {
                updateLists(uiOps.subGroup);
            }
        }//End chkRanking

        /// <summary>
        /// Detaches lstGrpVisible from its old source before the rebuild, then chooses the subgroup
        /// the same way as chkRanking_Click.
        /// </summary>
        private void chkOrgRanking_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            lstGrpVisible.ItemsSource = null;

            if (chkOrgFilter.IsChecked == true && chkOrgFilter.IsChecked != null)
            {
                updateOrgLists("");
            }
            else
            {
                updateOrgLists(uiOps.subGroup);
            }
        }

        /// <summary>
        /// Every keystroke stores the text, quotes doubled for the RowFilter literal, and rebuilds
        /// the organise lists for the current subgroup.
        /// </summary>
        private void txtOrgFilter_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            uiOps.orgFilterText = txtOrgFilter.Text.Replace("'", "''");
            updateOrgLists(uiOps.subGroup);
        }

        /// <summary>
        /// The six mouse-leave handlers all play the same "shrinkStoryboard" resource on whichever
        /// Image raised the event. FindResource throws if the key is missing.
        /// </summary>
        private void imgMG4Icon_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Storyboard shrinkStoryboard = (Storyboard)this.FindResource("shrinkStoryboard");
            Image sendingImage = sender as Image;
            sendingImage.BeginStoryboard(shrinkStoryboard);
        }//end shrink mini icon

        private void imgMG5Icon_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {

            Storyboard shrinkStoryboard = (Storyboard)this.FindResource("shrinkStoryboard");
            Image sendingImage = sender as Image;
            sendingImage.BeginStoryboard(shrinkStoryboard);
        }//end shrink mini icon

        private void imgMG6Icon_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {

            Storyboard shrinkStoryboard = (Storyboard)this.FindResource("shrinkStoryboard");
            Image sendingImage = sender as Image;
            sendingImage.BeginStoryboard(shrinkStoryboard);
        }//end shrink mini icon

        private void imgMG1Icon_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Storyboard shrinkStoryboard = (Storyboard)this.FindResource("shrinkStoryboard");
            Image sendingImage = sender as Image;
            sendingImage.BeginStoryboard(shrinkStoryboard);
        }//end shrink mini icon

        private void imgMG2Icon_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Storyboard shrinkStoryboard = (Storyboard)this.FindResource("shrinkStoryboard");
            Image sendingImage = sender as Image;
            sendingImage.BeginStoryboard(shrinkStoryboard);
        }//end shrink mini icon

        private void imgMG3Icon_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Storyboard shrinkStoryboard = (Storyboard)this.FindResource("shrinkStoryboard");
            Image sendingImage = sender as Image;
            sendingImage.BeginStoryboard(shrinkStoryboard);
        }//end shrink mini icon

        /// <summary>
        /// Stops _tmr only if it is running, but always sets Run enabled and Stop disabled. Calling
        /// it with the timer already stopped still leaves the buttons consistent.
        /// </summary>
        void stopTimer()
        {
            if (_tmr.IsEnabled == true)
            {
                _tmr.Stop();
            }
            btnRun.IsEnabled = true;
            btnRun.Foreground = System.Windows.Media.Brushes.Black;
            btnStop.IsEnabled = false;
            btnStop.Foreground = System.Windows.Media.Brushes.Gray;
        }

        /// <summary>
        /// The IsLoaded guard skips selection changes raised during startup. SelectionChanged is a
        /// routed event that bubbles up from selectors inside the tabs, such as combo boxes, so
        /// this handler also runs for those and repeats the work for the current tab. The add,
        /// system and settings tabs stop the timer and disable the icons, while the personal tab
        /// only disables the icons.
        /// </summary>
        private void tabControl1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (tabControl1.IsLoaded)
            {
                TabItem item = tabControl1.SelectedItem as TabItem;

                if (item.Name == "tbOrg")
                {
                    // While the view/edit popup is open, switching to this tab changes nothing, so
                    // the icon state set for the popup stays in place.
                    if (popupViewEdit.IsOpen == false)
                    {
                        stopTimer();

                        if (chkOrgFilter.IsChecked == false)
                        {
                            enableMainGrpIconsAndButtons();
                        }
                        else
                        {
                            disableMainGrpIconsAndButtons();
                        }
                        txtOrgFilter.Focus();
                    }                    
                }

                if (item.Name == "tbAdd")
                {
                   
                    if (tbAdd.IsVisible == true)
                    {
                        stopTimer();
                        disableMainGrpIconsAndButtons();
                    }
                }

                if (item.Name == "tbSys")
                {
                    
                    if (tbSys.IsVisible == true)
                    {
                        stopTimer();
                        disableMainGrpIconsAndButtons();
                    }
                }

                if (item.Name == "tbSettings")
                {
                   
                    if (tbSettings.IsVisible == true)
                    {
                        stopTimer();
                        disableMainGrpIconsAndButtons();
                    }
                }

                if (item.Name == "tbPersonal")
                {
                    if (tbPersonal.IsVisible == true)
                    {
                        disableMainGrpIconsAndButtons();
                    }
                }                
            }
        }

        private void txtOrgFilter_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            txtOrgFilter.Focus();
        }

        /// <summary>
        /// Closing the subgroup drop-down enables Update and shows the main group that matches the
        /// chosen subgroup.
        /// </summary>
        private void cboShowSG_DropDownClosed(object sender, EventArgs e)
        {
            string newMG = string.Empty;
            string newSG = string.Empty;

            btnUpdateRecord.IsEnabled = true;
            btnUpdateRecord.Foreground = System.Windows.Media.Brushes.Black;

            ComboBoxItem combosel = cboShowSG.SelectedItem as ComboBoxItem;
            newSG = combosel.Content.ToString();

            // getGroupNameFromSubGrp gives the main group of the chosen subgroup.
            newMG = getGroupNameFromSubGrp(newSG);

            txtShowMG.Text = newMG;
        }

        /// <summary>
        /// The name may be up to 25 characters. At 25 the text is black and Update is enabled. At
        /// 26 the text turns red and Update is disabled until the name is shortened.
        /// </summary>
        private void txtViewEditName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            string textBoxName = string.Empty;
            TextBox txtBox = (TextBox)sender;
            textBoxName = txtBox.Name;

            if (textBoxName == "txtViewEditName")
            {
                if (txtViewEditName.Text.Length <= 25)
                {
                    txtViewEditName.Foreground = System.Windows.Media.Brushes.Black;
                    btnUpdateRecord.IsEnabled = true;
                    btnUpdateRecord.Foreground = System.Windows.Media.Brushes.Black;
                }

                if (txtViewEditName.Text.Length > 25)
                {
                    txtViewEditName.Foreground = System.Windows.Media.Brushes.Red;
                    btnUpdateRecord.IsEnabled = false;
                    btnUpdateRecord.Foreground = System.Windows.Media.Brushes.Gray;
                }
            }//end txtName
        }//end txtViewEditName_TextChanged

        /// <summary>
        /// Same rule as the name box with a 200-character limit: 200 is accepted, and 201 turns the
        /// text red and disables Update.
        /// </summary>
        private void txtViewEditDescription_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            string textBoxName = string.Empty;
            TextBox txtBox = (TextBox)sender;
            textBoxName = txtBox.Name;

            if (textBoxName == "txtViewEditDescription")
            {
                if (txtViewEditDescription.Text.Length <= 200)
                {
                    txtViewEditDescription.Foreground = System.Windows.Media.Brushes.Black;
                    btnUpdateRecord.IsEnabled = true;
                    btnUpdateRecord.Foreground = System.Windows.Media.Brushes.Black;
                }

                if (txtViewEditDescription.Text.Length > 200)
                {
                    btnUpdateRecord.IsEnabled = false;
                    btnUpdateRecord.Foreground = System.Windows.Media.Brushes.Gray;
                    txtViewEditDescription.Foreground = System.Windows.Media.Brushes.Red;
                }
            }//end txtDescription
        }//end txtViewEditDescription_TextChanged

        /// <summary>
        /// Keeps only digits and control characters, then trims leading zeros when more than one
        /// character is left. "1a2" becomes "12" and "007" becomes "7". A single "0" stays, but
        /// "00" trims to empty.
        /// </summary>
        private void txtShowCount_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            System.Windows.Controls.TextBox txtBox = sender as System.Windows.Controls.TextBox;
            int start = txtBox.SelectionStart;
            string newText = string.Empty;

            foreach (char c in txtBox.Text.ToCharArray())
            {
                if (char.IsDigit(c) || char.IsControl(c))
                {
                    newText = newText + c;
                }
            }

            if (newText.Length > 1)
            {
                if (newText.StartsWith("0"))
                {
                    newText = newText.TrimStart('0');
                }
            }

            // Assigning Text can raise this handler again. That pass finds only digits and leaves
            // the text as it is.
            txtBox.Text = newText;
            // The caret goes back to its old position, clamped to the new length. Typing "a" after
            // "12" leaves the caret at 3, and the text is now 2 long, so the caret goes to 2.
            txtBox.SelectionStart = start <= txtBox.Text.Length ? start : txtBox.Text.Length;

            // Any edit to the count enables Update.
            if (btnUpdateRecord.IsEnabled == false)
            {
                btnUpdateRecord.IsEnabled = true;
                btnUpdateRecord.Foreground = System.Windows.Media.Brushes.Black;
            }
        }//End txtShowCount_TextChanged

        /// <summary>
        /// Choosing a visibility only enables Update. The value itself is read elsewhere.
        /// </summary>
        private void cboVisibility_DropDownClosed(object sender, EventArgs e)
        {
            btnUpdateRecord.IsEnabled = true;
            btnUpdateRecord.Foreground = System.Windows.Media.Brushes.Black;

        }

        /// <summary>
        /// "Yes" turns the label red, shows the delete warning and enables Update. Any other choice
        /// sets the label back to black and disables Update, even if other fields were changed.
        /// </summary>
        private void cboDelete_DropDownClosed(object sender, EventArgs e)
        {
            if (cboDelete.Text == "Yes")
            {
                lblComboDelete.Foreground = System.Windows.Media.Brushes.Red;
                showDeleteWarning();
                btnUpdateRecord.IsEnabled = true;
                btnUpdateRecord.Foreground = System.Windows.Media.Brushes.Black;
            }
            else
            {
                lblComboDelete.Foreground = System.Windows.Media.Brushes.Black;
                btnUpdateRecord.IsEnabled = false;
                btnUpdateRecord.Foreground = System.Windows.Media.Brushes.Gray;
            }//end if
        }

        /// <summary>
        /// Does the same as stopTimer, but calls _tmr.Stop without checking IsEnabled. It also
        /// unlocks the duration slider, shows the duration panel and hides the slide caption.
        /// </summary>
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            sliderDuration.IsEnabled = true;
            _tmr.Stop();
            btnRun.IsEnabled = true;
            btnRun.Foreground = System.Windows.Media.Brushes.Black;
            btnStop.IsEnabled = false;
            btnStop.Foreground = System.Windows.Media.Brushes.Gray;
            stkDuration.Visibility = System.Windows.Visibility.Visible;
            txtSlideCaption.Visibility = System.Windows.Visibility.Collapsed;
        }

    }
}
