/*
 * Code-behind for the main window that restores a single user's saved settings into the window's
 * controls, loads the program database, switches between a compact main page and a larger organise
 * page with tabs, and reacts to clicks or mouse-overs on six group icons. At start-up,
 * getStartUpInfo reads the settings table, sets the option controls, selects the group combo boxes
 * and then calls loadDataBase. loadDataBase fills the shared dtPrograms table and refreshes both
 * the main and the organise lists. Both loaders fall back to a copy in the backup folder when
 * reading fails, and then open the shared error popup. The icon handlers and closeSetup share
 * uiOps.subGroup, uiOps.orgSubGroup and the state of chkMainMouse and chkMainFilter to decide
 * which group canvas and which list to show.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Data;
using System.IO;
using System.Management;

namespace Concord
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {              
        /// <summary>
        /// Read the saved Settings for UserName, Last used MainGroup, last used SubGroup
        /// Set the check boxes (Show All / MouseOver / MouseClick)
        /// Load the database the subgroup
        /// </summary>
        private void getStartUpInfo()
        {
            // Start from empty strings so that, when no settings row matches, the group names stay
            // empty and no group-specific work below is reached.
            string UserName = string.Empty;
            string MainGroupName = string.Empty;
            string SubGroupName = string.Empty;

            // Each option is read as an integer flag in which 1 means on; the fallback values used
            // when a column cannot be parsed differ per option, and they match the defaults
            // written by addProgramsSettingsColumns.
            int showall = 0;
            int rankItems = 0;
            int fcMouseOver = 0;
            int fcMouseClick = 0;
            int delConfirm = 0;
            int lnkKeep = 0;
            int lnkBackup = 0;
            
            // The settings table may hold several users, and this fixed name is the only key used
            // to choose a row, both in the filter below and in the default row created elsewhere.
            UserName = "Jordan";

            DataView dv = new DataView();
            
            try
            {
                // dtSettings is a field shared with addProgramsSettingsColumns, and its
                // DefaultView is filtered in place so that only rows for the user above remain
                // visible to dv.
                dtSettings = DataAccess.getConcordSettings();
                dv = dtSettings.DefaultView;
                // The filter compares UserID as a quoted string literal, so only rows whose UserID
                // text equals the name exactly pass.
                dv.RowFilter = "UserID = '" + UserName + "'";
                
            }
            catch (Exception exe)
            {
                // Recovery path: when reading the live settings file throws, the backup copy
                // overwrites the live file, and the load and filter are repeated against the
                // restored file.
                string strFile = @"C:\ConcordXML\Backup\Data\Settings.xml";
                string newFile = @"C:\ConcordXML\Database\Settings.xml";

                // If there is no backup, dv stays the empty DataView created above and the popup
                // is not shown. A second failure while reloading after the copy is not caught here
                // and goes to the caller.
                if (File.Exists(strFile))
                {
                    File.Copy(strFile, newFile, true);
                    dtSettings = DataAccess.getConcordSettings();
                    dv = dtSettings.DefaultView;
                    dv.RowFilter = "UserID = '" + UserName + "'";
                   
                    // The popup is opened only after the reload succeeds, so it is never shown for
                    // a backup that could not be read.
                    showSettingsError();
   
                }

            }
            // When no row survives the filter, none of the controls are touched and loadDataBase
            // is not called from here, so the program list stays unloaded.
            if (dv.Count > 0)
            {
                // If more than one row matches, each one overwrites the locals, so the last
                // matching row in view order wins.
                foreach (DataRowView drv in dv)
                {
                    UserName = drv["UserID"].ToString();
                    MainGroupName = drv["MainGroup"].ToString();
                    SubGroupName = drv["SubGroup"].ToString();

                    // Each column is parsed on its own so that one bad value only resets that
                    // option. For example, a DBNull cell gives "" from ToString,
                    // Convert.ToInt32("") throws FormatException, and showall falls back to 0.
                    try
                    {
                        showall = Convert.ToInt32(drv["ShowAll"].ToString());
                    }
                    catch (Exception ex)
                    {
                        showall = 0;
                    }
                    try
                    {
                        rankItems = Convert.ToInt32(drv["Ranking"].ToString());
                    }
                    catch (Exception ex)
                    {
                        rankItems = 0;
                    }
                    try
                    {
                        fcMouseOver = Convert.ToInt32(drv["MouseOver"].ToString());
                    }
                    catch (Exception ex)
                    {
                        // Here the fallback is 1, so a missing or unparsable MouseOver value turns
                        // mouse-over mode on.
                        fcMouseOver = 1;
                    }
                    try
                    {
                        fcMouseClick = Convert.ToInt32(drv["MouseClick"].ToString());
                    }
                    catch (Exception ex)
                    {
                        fcMouseClick = 0;
                    }
                    try
                    {
                        delConfirm = Convert.ToInt32(drv["DelConfirm"].ToString());
                    }
                    catch (Exception ex)
                    {
                        delConfirm = 1;
                    }
                    try
                    {
                        lnkKeep = Convert.ToInt32(drv["LnkKeep"].ToString());
                    }
                    catch (Exception ex)
                    {
                        lnkKeep = 0;
                    }
                    try
                    {
                        lnkBackup = Convert.ToInt32(drv["LnkBackup"].ToString());
                    }
                    catch (Exception ex)
                    {
                        lnkBackup = 1;
                    }
                }
                // Each flag drives a pair of controls, one on the organise page and one on the
                // main page, so that both pages start in agreement.
                if (showall == 1)
                {
                    chkShowAll.IsChecked = true;
                    chkMainFilter.IsChecked = true;
                }
                else
                {
                    chkShowAll.IsChecked = false;
                    chkMainFilter.IsChecked = false;
                }
                if (rankItems == 1)
                {
                    rbRanking.IsChecked = true;
                    chkMainRank.IsChecked = true;
                }
                else
                {
                    rbRanking.IsChecked = false;
                    chkMainRank.IsChecked = false;
                }
                // chkMainMouse is written again by the MouseClick block below, so after both
                // blocks its state follows fcMouseClick. For example, MouseOver = 1 with
                // MouseClick = 0 leaves it unchecked.
                if (fcMouseOver == 1)
                {
                    rdoMouseOver.IsChecked = true;
                    chkMainMouse.IsChecked = false;
                }
                else
                {
                    rdoMouseOver.IsChecked = false;
                    chkMainMouse.IsChecked = true;
                }
                if (fcMouseClick == 1)
                {
                    rdoMouseClick.IsChecked = true;
                    chkMainMouse.IsChecked = true;
                }
                else
                {
                    rdoMouseClick.IsChecked = false;
                    chkMainMouse.IsChecked = false;
                }
                if (delConfirm == 1)
                {
                    chkDelMessage.IsChecked = true;
                }
                else
                {
                    chkDelMessage.IsChecked = false;
                }

                // The two link options share one pair of radio buttons. If both flags are 1 the
                // LnkBackup block runs last and wins, and if both are 0 the radio buttons keep
                // their current state.
                if (lnkKeep == 1)
                {
                    rbBackupLnk.IsChecked = false;
                    rbKeepLnk.IsChecked = true;
                }
                if (lnkBackup == 1)
                {
                    rbBackupLnk.IsChecked = true;
                    rbKeepLnk.IsChecked = false;
                }

                // Stored before the combo boxes are changed, because closeSetup later uses
                // uiOps.subGroup to decide which list to restore in click mode.
                uiOps.subGroup = SubGroupName; 

                // combo box main
                if (MainGroupName == "Multimedia")
                {
                    cboMain.SelectedIndex = 0;
                }
                if (MainGroupName == "Graphics")
                {
                    cboMain.SelectedIndex = 1;
                }
                if (MainGroupName == "Home")
                {
                    cboMain.SelectedIndex = 2;
                }
                if (MainGroupName == "Internet")
                {
                    cboMain.SelectedIndex = 3;

                }
                if (MainGroupName == "Office")
                {
                    cboMain.SelectedIndex = 4;
                }
                if (MainGroupName == "System")
                {
                    cboMain.SelectedIndex = 5;
                }

                // The sub-group combo must be filled for the main group first; setting Text before
                // then would have no matching item to show.
                fillSubGroupCombo(MainGroupName);
                cboSub.Text = SubGroupName;

                setFirstRunButtonColour(SubGroupName);

                //Load the database
                loadDataBase(SubGroupName);
                
            }
        }

        /// <summary>
        /// Original startup buttons set to column 1 regardless.
        /// Set the Buttons 1-3 to match the current Main / Sub groups.
        /// </summary>
        /// <param name="subGrp"></param>
        private void setOrgStartupButtons(string subGrp)
        {
            // The main group is derived from the sub-group name, so one saved sub-group is enough
            // to find both the group and its button captions.
            string mainGrp = string.Empty;
            
            mainGrp = getGroupNameFromSubGrp(subGrp);

            // The captions are only relabelled while the organise page is showing; on the main
            // page this method does nothing.
            if (tabControl1.Visibility == System.Windows.Visibility.Visible)
            {
                // Each main group maps to three fixed sub-group captions, and the first caption is
                // always the one highlighted. For example, a sub-group in "Internet" gives "Fav A
                // to M", "Fav N to Z" and "Internet", with "Fav A to M" highlighted. An unknown
                // group leaves the buttons as they were.
                if (mainGrp == "Multimedia")
                {
                    btnGrp_1.Content = "Audio";
                    btnGrp_2.Content = "Photo";
                    btnGrp_3.Content = "Video";
                    setFirstRunButtonColour("Audio");

                }
                if (mainGrp == "Graphics")
                {
                    btnGrp_1.Content = "Draw";
                    btnGrp_2.Content = "Edit";
                    btnGrp_3.Content = "Graphics";
                    setFirstRunButtonColour("Draw");
                }

                if (mainGrp == "Home")
                {
                    btnGrp_1.Content = "Games";
                    btnGrp_2.Content = "Hobby";
                    btnGrp_3.Content = "Home";
                    setFirstRunButtonColour("Games");
                }
                if (mainGrp == "Internet")
                {
                    btnGrp_1.Content = "Fav A to M";
                    btnGrp_2.Content = "Fav N to Z";
                    btnGrp_3.Content = "Internet";
                    setFirstRunButtonColour("Fav A to M");

                }
                if (mainGrp == "Office")
                {
                    btnGrp_1.Content = "Documents";
                    btnGrp_2.Content = "Folders";
                    btnGrp_3.Content = "Programs";
                    setFirstRunButtonColour("Documents");
                }
                if (mainGrp == "System")
                {
                    btnGrp_1.Content = "File";
                    btnGrp_2.Content = "Security";
                    btnGrp_3.Content = "System";
                    setFirstRunButtonColour("File");
                }
            }
        }

        /// <summary>
        /// Minimizes all the windows
        /// </summary>
        private void minimizeAllWindows()
        {
            // Late-bound COM call: the Windows Shell.Application object is created from its ProgID
            // and its MinimizeAll method is invoked by reflection, which minimizes every top-level
            // window on the desktop, including this one.
            Type shellType = Type.GetTypeFromProgID("Shell.Application");
            object shell = Activator.CreateInstance(shellType);
            shellType.InvokeMember("MinimizeAll",
              System.Reflection.BindingFlags.InvokeMethod, null, shell, null);
        }

        /// <summary>
        /// Populate a datatable with the program data fields
        /// </summary>
        private void addProgramsDataBaseColumns()
        {
            // Defines the schema of dtPrograms. Visible and Ranking are integer columns, so
            // filters and sorts against them compare numbers, not text.
            dtPrograms.Columns.Add("ID", typeof(int));
            dtPrograms.Columns.Add("ProgName", typeof(string));
            dtPrograms.Columns.Add("ProgGroup", typeof(string));
            dtPrograms.Columns.Add("ProgSubGroup", typeof(string));
            dtPrograms.Columns.Add("FileLocation", typeof(string));
            dtPrograms.Columns.Add("FileVersion", typeof(string));
            dtPrograms.Columns.Add("FileDescription", typeof(string));
            dtPrograms.Columns.Add("Visible", typeof(int));
            dtPrograms.Columns.Add("Ranking", typeof(int));
        }

        /// <summary>
        /// Populate a datatable with the program user settings using hard coded values
        /// </summary>
        private void addProgramsSettingsColumns()
        {
            // The column names must match the ones read back in getStartUpInfo; a renamed column
            // there would make every value fall back to its default.
            dtSettings.Columns.Add("UserID", typeof(string));
            dtSettings.Columns.Add("MainGroup", typeof(string));
            dtSettings.Columns.Add("SubGroup", typeof(string));
            dtSettings.Columns.Add("ShowAll", typeof(int));
            dtSettings.Columns.Add("Ranking", typeof(int));
            dtSettings.Columns.Add("MouseOver", typeof(int));
            dtSettings.Columns.Add("MouseClick", typeof(int));
            dtSettings.Columns.Add("DelConfirm", typeof(int));
            dtSettings.Columns.Add("LnkBackup", typeof(int));
            dtSettings.Columns.Add("LnkKeep", typeof(int));
            

            // The table name becomes the element name for each row when WriteXml serialises the
            // table, so the reader has to expect "Settings".
            dtSettings.TableName = "Settings";

            // One default row for the fixed user, holding the same defaults that getStartUpInfo
            // falls back to: the Office group with Documents, mouse-over mode, delete confirmation
            // on and link backup on.
            DataRow dr1 = dtSettings.NewRow();
            dr1["UserID"] = "Jordan";
            dr1["MainGroup"] = "Office";
            dr1["SubGroup"] = "Documents";
            dr1["ShowAll"] = 0;
            dr1["Ranking"] = 0;
            dr1["MouseOver"] = 1;
            dr1["MouseClick"] = 0;
            dr1["DelConfirm"] = 1;
            dr1["LnkBackup"] = 1;
            dr1["LnkKeep"] = 0;
            
            dtSettings.Rows.Add(dr1);

            // The default row is written only when Settings.xml is missing, so saved settings are
            // never overwritten.
            string strFile = @"C:\ConcordXML\Database\Settings.xml";
            if (!File.Exists(strFile))
            {
                dtSettings.WriteXml(@"C:\ConcordXML\Database\Settings.xml"); 
            }
            
        }

        /// <summary>
        /// Either call read and load the database, or move copy from backup and call to load the database
        /// </summary>
        /// <param name="subGrp"></param>
        private void loadDataBase(string subGrp)
        {
            // Focus is moved to the main filter box before any list is rebuilt.
            txtFilter.Focus();

            // Group state in addRec is cleared before the table is reloaded, so it is rebuilt from
            // the new rows only.
            addRec.clearGroups();

            // The old rows are cleared first. If getConcordData throws before assigning,
            // dtPrograms is still this now-empty table, and the Rows.Count check in the catch
            // block then skips the list updates.
            dtPrograms.Clear();
            
            try
            {
                // The table returned by the data layer replaces the field, so the columns added by
                // addProgramsDataBaseColumns are only kept if that returned table has them.
                dtPrograms = DataAccess.getConcordData();

                if (dtPrograms.Rows.Count > 0)
                {
                    // Both the main list and the organise lists are refreshed for the same
                    // sub-group, so both pages show the same data after a load.
                    updateLists(subGrp);
                    updateOrgLists(subGrp);
                }
            }
            catch (Exception exe)
            {
                // Same recovery pattern as the settings file: overwrite the live Concord.xml with
                // the backup, read it again, and tell the user.
                string strFile = @"C:\ConcordXML\Backup\Data\Concord.xml";
                string newFile = @"C:\ConcordXML\Database\Concord.xml";

                if (File.Exists(strFile))
                {
                    File.Copy(strFile, newFile, true);
                    dtPrograms = DataAccess.getConcordData();
                    showDatabaseError();
                }
                // This check also runs when the backup was missing; in that case the table is the
                // cleared one from above with zero rows, so nothing is shown.
                if (dtPrograms.Rows.Count > 0)
                {
                    updateLists(subGrp);
                    updateOrgLists(subGrp);
                }
            }
        }

        /// <summary>
        /// Fills the three text blocks of the shared error popup for a failed program database
        /// load, then opens the popup over a dimmed window.
        /// </summary>
        private void showDatabaseError()
        {
            // Text is cleared first because the first line is built by adding inlines; without the
            // reset, each call would add another copy of the message to the last one.
            tbDatabaseError1.Text = string.Empty;
            tbDatabaseError2.Text = string.Empty;
            tbDatabaseError3.Text = string.Empty;

            // The path is shown as plain text and the file name in bold, by adding two separate
            // inlines to the same text block.
            tbDatabaseError1.Inlines.Add(new Run(@"Concord was unable to open C:\ConcordXML\Database\"));
            tbDatabaseError1.Inlines.Add(new Bold(new Run("Concord.xml")));
            tbDatabaseError1.TextWrapping = TextWrapping.Wrap;
            
            tbDatabaseError2.TextWrapping = TextWrapping.Wrap;
            tbDatabaseError2.Text = "The Database file (Concord.xml) may have been renamed, moved or deleted.";

            tbDatabaseError3.TextWrapping = TextWrapping.Wrap;
            tbDatabaseError3.Text = "Concord will continue now using the backup Data file.";
            
            // popup
            popupDatabaseError.IsOpen = true;
            // Lowering the opacity of the main border dims the window behind the popup. Nothing
            // here restores it, so whatever closes the popup has to set the opacity back.
            ProgBorder.Opacity = 0.5;
        }

        /// <summary>
        /// Shows the same popup as showDatabaseError, with the wording changed for the settings
        /// file. It is called from getStartUpInfo after settings were restored from the backup.
        /// </summary>
        private void showSettingsError()
        {
            tbDatabaseError1.Text = string.Empty;
            tbDatabaseError2.Text = string.Empty;
            tbDatabaseError2.Text = string.Empty;

            // The Inlines are added after the Text has been reset, so only one copy of the bold
            // file name appears.
            tbDatabaseError1.Inlines.Add(new Run(@"Unable to open C:\ConcordXML\Database\"));
            tbDatabaseError1.Inlines.Add(new Bold(new Run("Settings.xml")));
           
            tbDatabaseError2.TextWrapping = TextWrapping.Wrap;
            tbDatabaseError2.Text = "The Settings file (Settings.xml) may have been renamed, moved or deleted.";

            tbDatabaseError3.TextWrapping = TextWrapping.Wrap;
            tbDatabaseError3.Text = "Concord will continue now using the backup Settings file.";

            // popup
            popupDatabaseError.IsOpen = true;
            ProgBorder.Opacity = 0.5;
        }
        
        /// <summary>
        /// Set up the control items visibility and size for the Organisation page.
        /// After Main form or User changes
        /// </summary>
        private void setOrganisePageParameters()
        {
            // Switches the window to the organise layout: the main-page groups, lists and window
            // buttons are hidden and the tab control is shown. closeSetup reverses each of these
            // changes.
            hideAllGroups();
            borderPrograms.Visibility = System.Windows.Visibility.Hidden;
            borderFilter.Visibility = System.Windows.Visibility.Hidden;

            btnExit.Visibility = System.Windows.Visibility.Hidden;
            btnMinimize.Visibility = System.Windows.Visibility.Hidden;

            // The organise page needs a larger border than the main page; closeSetup sets the main
            // page size back to 350 by 400.
            ProgBorder.Width = 510;
            ProgBorder.Height = 440;

            tabControl1.Visibility = System.Windows.Visibility.Visible;
            stkOrgFilter.Visibility = Visibility.Visible;
            btnCloseSetup.Visibility = System.Windows.Visibility.Visible;
            btnHelp.Visibility = Visibility.Visible;
            borderDrop.Visibility = Visibility.Visible;

            txtOrgFilter.Focus();

            // Both organise lists are detached from their sources before updateOrgLists binds them
            // again, so rows from an earlier sub-group are not kept.
            lstGrpVisible.ItemsSource = null;
            lstGrpHidden.ItemsSource = null;

            // A remembered organise sub-group is only reused when its name is longer than one
            // character; otherwise "Programs" is shown and stored, so later calls and closeSetup
            // have a valid value.
            if (uiOps.orgSubGroup.Length > 1)
            {
                updateOrgLists(uiOps.orgSubGroup);
                showGroup(uiOps.orgSubGroup);
            }
            else
            {
                updateOrgLists("Programs");
                showGroup("Programs");
                uiOps.orgSubGroup = "Programs";
            }
        }

        /// <summary>
        /// Click events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void imgMG1Icon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Click mode applies only on the main page: when the mouse option is checked and the
            // tab control is hidden, a click shows this icon's canvas and hides the other five.
            if ((bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            {
                canvasGrp1.Visibility = System.Windows.Visibility.Visible;
                canvasGrp2.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp3.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp4.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp5.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp6.Visibility = System.Windows.Visibility.Hidden;

                showGrp1Buttons();
            }
            // Button highlighting is reset and the group list is refreshed on every click, even
            // when the canvas switch above was skipped, for example while the organise page is
            // open.
            resetButtonBackgroundColour();
            updateGrp1List();
        }

        /// <summary>
        /// Same as imgMG1Icon_MouseDown, for group 2.
        /// </summary>
        private void imgMG2Icon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if ((bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            {
                canvasGrp1.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp2.Visibility = System.Windows.Visibility.Visible;
                canvasGrp3.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp4.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp5.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp6.Visibility = System.Windows.Visibility.Hidden;

                showGrp2Buttons();
            }
            resetButtonBackgroundColour();
            updateGrp2List();
        }

        /// <summary>
        /// Same as imgMG1Icon_MouseDown, for group 3.
        /// </summary>
        private void imgMG3Icon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if ((bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            {
                canvasGrp1.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp2.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp3.Visibility = System.Windows.Visibility.Visible;
                canvasGrp4.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp5.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp6.Visibility = System.Windows.Visibility.Hidden;

                showGrp3Buttons();
            }

            resetButtonBackgroundColour();
            updateGrp3List();
        }

        /// <summary>
        /// Same as imgMG1Icon_MouseDown, for group 4.
        /// </summary>
        private void imgMG4Icon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if ((bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            {
                canvasGrp1.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp2.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp3.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp4.Visibility = System.Windows.Visibility.Visible;
                canvasGrp5.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp6.Visibility = System.Windows.Visibility.Hidden;

                showGrp4Buttons();
            }
            resetButtonBackgroundColour();
            updateGrp4List();
        }

        /// <summary>
        /// Same as imgMG1Icon_MouseDown, for group 5.
        /// </summary>
        private void imgMG5Icon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if ((bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            {
                canvasGrp1.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp2.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp3.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp4.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp5.Visibility = System.Windows.Visibility.Visible;
                canvasGrp6.Visibility = System.Windows.Visibility.Hidden;

                showGrp5Buttons();
            }
            resetButtonBackgroundColour();
            updateGrp5List();
        }

        /// <summary>
        /// Same as imgMG1Icon_MouseDown, for group 6.
        /// </summary>
        private void imgMG6Icon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if ((bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            {
                canvasGrp1.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp2.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp3.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp4.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp5.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp6.Visibility = System.Windows.Visibility.Visible;

                showGrp6Buttons();
            }
            resetButtonBackgroundColour();
            updateGrp6List();
        }

        //Mouse Over events
        private void image1_MouseEnter(object sender, MouseEventArgs e)
        {
            // The expand animation is started before any mode check, so the icon grows on every
            // hover whichever mode is active.
            Storyboard sb = this.FindResource("expandStoryboard") as Storyboard;
            Image img = sender as Image;
            img.BeginStoryboard(sb);
            
            // Returns early in click mode on the main page, so the MouseDown handler alone
            // switches groups there.
            if ((bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            { return; }
            
            // On the organise page, a checked chkOrgMouse also means click mode, so hovering
            // changes nothing beyond the animation.
            if ((bool)chkOrgMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Visible)
            { return; }

            // Hover mode on the main page: show only this group's canvas. hideAllGroups runs after
            // the canvas switch and before showGrp1Buttons, so only group 1's buttons are left
            // visible.
            if (!(bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            {
                canvasGrp1.Visibility = System.Windows.Visibility.Visible;
                canvasGrp2.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp3.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp4.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp5.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp6.Visibility = System.Windows.Visibility.Hidden;

                hideAllGroups();
                showGrp1Buttons();
            }
            // Reached in hover mode on either page. On the organise page with chkOrgMouse
            // unchecked, the canvas switch is skipped but the list is still refreshed.
            resetButtonBackgroundColour();
            updateGrp1List();

        }

        /// <summary>
        /// Same as image1_MouseEnter, for group 2.
        /// </summary>
        private void image2_MouseEnter(object sender, MouseEventArgs e)
        {
            Storyboard sb = this.FindResource("expandStoryboard") as Storyboard;
            Image img = sender as Image;
            img.BeginStoryboard(sb);

            if ((bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            { return; }

            if ((bool)chkOrgMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Visible)
            { return; }

            if (!(bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            {
                canvasGrp1.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp2.Visibility = System.Windows.Visibility.Visible;
                canvasGrp3.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp4.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp5.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp6.Visibility = System.Windows.Visibility.Hidden;

                hideAllGroups();
                showGrp2Buttons();
            }
            resetButtonBackgroundColour();
            updateGrp2List();
        }

        /// <summary>
        /// Same as image1_MouseEnter, for group 3.
        /// </summary>
        private void image3_MouseEnter(object sender, MouseEventArgs e)
        {
            Storyboard sb = this.FindResource("expandStoryboard") as Storyboard;
            Image img = sender as Image;
            img.BeginStoryboard(sb);

            if ((bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            { return; }

            if ((bool)chkOrgMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Visible)
            { return; }

            if (!(bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            {
                canvasGrp1.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp2.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp3.Visibility = System.Windows.Visibility.Visible;
                canvasGrp4.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp5.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp6.Visibility = System.Windows.Visibility.Hidden;

                hideAllGroups();
                showGrp3Buttons();
            }
            resetButtonBackgroundColour();
            updateGrp3List();
        }

        /// <summary>
        /// Same as image1_MouseEnter, for group 4.
        /// </summary>
        private void image4_MouseEnter(object sender, MouseEventArgs e)
        {
            Storyboard sb = this.FindResource("expandStoryboard") as Storyboard;
            Image img = sender as Image;
            img.BeginStoryboard(sb);

            if ((bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            { return; }

            if ((bool)chkOrgMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Visible)
            { return; }

            if (!(bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            {
                canvasGrp1.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp2.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp3.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp4.Visibility = System.Windows.Visibility.Visible;
                canvasGrp5.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp6.Visibility = System.Windows.Visibility.Hidden;

                hideAllGroups();
                showGrp4Buttons();
            }

            resetButtonBackgroundColour();
            updateGrp4List();
        }

        /// <summary>
        /// Same as image1_MouseEnter, for group 5.
        /// </summary>
        private void image5_MouseEnter(object sender, MouseEventArgs e)
        {
            Storyboard sb = this.FindResource("expandStoryboard") as Storyboard;
            Image img = sender as Image;
            img.BeginStoryboard(sb);

            if ((bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            { return; }

            if ((bool)chkOrgMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Visible)
            { return; }

            if (!(bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            {
                canvasGrp1.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp2.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp3.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp4.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp5.Visibility = System.Windows.Visibility.Visible;
                canvasGrp6.Visibility = System.Windows.Visibility.Hidden;

                hideAllGroups();
                showGrp5Buttons();
            }

            resetButtonBackgroundColour();
            updateGrp5List();
        }

        /// <summary>
        /// Same as image1_MouseEnter, for group 6.
        /// </summary>
        private void image6_MouseEnter(object sender, MouseEventArgs e)
        {
            Storyboard sb = this.FindResource("expandStoryboard") as Storyboard;
            Image img = sender as Image;
            img.BeginStoryboard(sb);

            if ((bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            { return; }

            if ((bool)chkOrgMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Visible)
            { return; }

            if (!(bool)chkMainMouse.IsChecked && tabControl1.Visibility == System.Windows.Visibility.Hidden)
            {
                canvasGrp1.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp2.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp3.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp4.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp5.Visibility = System.Windows.Visibility.Hidden;
                canvasGrp6.Visibility = System.Windows.Visibility.Visible;

                hideAllGroups();
                showGrp6Buttons();
            }

            resetButtonBackgroundColour();
            updateGrp6List();
        }
        
        /// <summary>
        /// On exit, the start-with-Windows option is applied by copying the program's shortcut into
        /// the user's Startup folder, or by deleting it from there when the option is off.
        /// </summary>
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            string startupFolder;
            startupFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Startup);
            try
            {
                if ((bool)chkStartup.IsChecked)
                {

                    // The true argument overwrites an existing shortcut of the same name, so
                    // choosing this option again on each exit does not fail.
                    File.Copy(@"C:\ConcordXML\Program\Concord.lnk", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Startup) + @"\Concord.lnk", true);
                }
                else
                {
                    // Deleting is guarded by an existence check, so exiting with the option off
                    // and no shortcut present does nothing.
                    if (File.Exists(startupFolder + @"\Concord.lnk"))
                    {
                        File.Delete(startupFolder + @"\Concord.lnk");
                    }

                }
            }
            catch (Exception exe) { }

            Close();
        }

        /// <summary>
        /// Minimizes every window on the desktop, not only this one; see minimizeAllWindows.
        /// </summary>
        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            minimizeAllWindows();
        }

        private void btnCloseSetup_Click(object sender, RoutedEventArgs e)
        {
            closeSetup();
        }

        /// <summary>
        /// Tidy screen and program variables before returning to main page layout
        /// </summary>
        private void closeSetup()
        {
            // The timer is stopped first, so it cannot act on the organise controls while they are
            // being hidden.
            stopTimer();
            //Filter Org Grid
            stkOrgFilter.Visibility = Visibility.Hidden;
            //Close Setup STK button
            btnCloseSetup.Visibility = Visibility.Hidden;
            btnHelp.Visibility = Visibility.Hidden;
            //Tab control
            tabControl1.Visibility = System.Windows.Visibility.Hidden;

            // Restores the main page size, the counterpart to the 510 by 440 size set in
            // setOrganisePageParameters.
            ProgBorder.Width = 350;
            ProgBorder.Height = 400;

            // With the main filter option on, the group icons and buttons are disabled, because
            // the main list then shows a filtered view rather than one group.
            if ((bool)chkMainFilter.IsChecked)
            {
                disableMainGrpIconsAndButtons();
            }
            else
            {
                enableMainGrpIconsAndButtons();
            }

            btnExit.Visibility = System.Windows.Visibility.Visible;
            btnMinimize.Visibility = System.Windows.Visibility.Visible;

            borderPrograms.Visibility = System.Windows.Visibility.Visible;
            borderFilter.Visibility = System.Windows.Visibility.Visible;

            // All three lists are detached so that the updateLists call chosen below starts from
            // an empty binding.
            lstGrpVisible.ItemsSource = null;
            lstGrpHidden.ItemsSource = null;
            lstPrograms.ItemsSource = null;

            // Group buttons are hidden, so no group's buttons stay visible until the user chooses
            // a group again.
            hideAllGroups();

            //Update lists to main page view
            if (!(bool)chkMainFilter.IsChecked && ((bool)chkMainMouse.IsChecked))
            {
                updateLists(uiOps.subGroup);
            }

            if ((bool)chkMainFilter.IsChecked)
            {
                // An empty sub-group name is passed when the filter option is on, rather than any
                // remembered group.
                updateLists("");
            }

            if (!(bool)chkMainFilter.IsChecked && !(bool)chkMainMouse.IsChecked)
            {
                // The same more-than-one-character test used in setOrganisePageParameters; an
                // empty name leaves the list unbound.
                if (uiOps.orgSubGroup.Length > 1)
                {
                    updateLists(uiOps.orgSubGroup);
                }
            }
        }
    }
}
