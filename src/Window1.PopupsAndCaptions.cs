/*
 * Handles the popup dialogs, captions and small helpers of the main window. Opening a popup dims
 * ProgBorder to half opacity, hides the close and help buttons and calls runAnimation, which fades
 * tabControl1 out. Each close handler reverses this with resetAnimation and full opacity. Both
 * animation methods replace the shared myStoryboard field, so btnSettingsPopup_Click can stop the
 * current fade before starting the reverse one. The caption methods give radio buttons, combo
 * items and buttons fixed group names, and fillSubGroupCombo refills cboSub to match a main group
 * name. Other handlers reset ranking counts in dtPrograms, colour over-long text, and load system
 * information lists from SysInfo.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace Concord
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {

        // --------------------------- COMMON CODE -----------------------
        private void showSettingsPopupInfo(string main, string sub, int showAll, int rank,
            int mOver, int mClick, int delConfirm, int lnkKeep, int lnkBackup)
        {
            // Builds the saved-settings summary popup from seven flag values. Each flag is turned
            // into "Yes" or "No" by YesNo and shown after a label, green and bold for Yes, red for
            // No, before the popup opens over the faded tabs.
            string showMg; string rankMg; string mOverMg;
            string mClickMg; string DeleteMg; string lnkKeepMg; string lnkBackupMg;

            showMg = YesNo(showAll);
            rankMg = YesNo(rank);
            mOverMg = YesNo(mOver);
            mClickMg = YesNo(mClick);
            DeleteMg = YesNo(delConfirm);
            lnkKeepMg = YesNo(lnkKeep);
            lnkBackupMg = YesNo(lnkBackup);

            // Assigning Text replaces the TextBlock's existing inlines, so calling this method
            // again starts from empty blocks and does not append to the runs from an earlier call.
            tbHeader1.Text = string.Empty; tbSettings1.Text = string.Empty; tbSettings2.Text = string.Empty;
            tbHeader2.Text = string.Empty; tbSettings4.Text = string.Empty; tbSettings5.Text = string.Empty;
            tbHeader3.Text = string.Empty; tbSettings6.Text = string.Empty; tbSettings7.Text = string.Empty;
            tbHeader4.Text = string.Empty; tbSettings8.Text = string.Empty; tbHeader5.Text = string.Empty;
            tbSettings9.Text = string.Empty; tbSettings10.Text = string.Empty;

            tbHeader1.Inlines.Add(new Bold(new Run("Start Up")));

            // The label stays in normal weight and only the group name is bold, which is why each
            // line is built from two separate Run objects.
            Run run1 = new Run("Main Group: ");
            Run run2 = new Run(main);
            run2.FontWeight = FontWeights.Bold;
            tbSettings1.Inlines.Add(run1);
            tbSettings1.Inlines.Add(run2);

            Run run3 = new Run("Sub Group: ");
            Run run4 = new Run(sub);
            run4.FontWeight = FontWeights.Bold;
            tbSettings2.Inlines.Add(run3);
            tbSettings2.Inlines.Add(run4);

            tbHeader2.Inlines.Add(new Bold(new Run("Item Display")));

            Run run7 = new Run("Show all items on Launch Panel: ");
            Run run8 = new Run(showMg);
            // The colour is chosen from the converted string rather than the raw int, so any flag
            // value of 1 or more shows green and 0 or below shows red.
            if (showMg == "Yes")
            {
                run8.Foreground = Brushes.Green; run8.FontWeight = FontWeights.Bold;
            }
            else
            {
                run8.Foreground = Brushes.Red;
            }
            tbSettings4.Inlines.Add(run7); tbSettings4.Inlines.Add(run8);

            Run run9 = new Run("Sort Launch items by most often used: ");
            Run run10 = new Run(rankMg);
            if (rankMg == "Yes")
            {
                run10.Foreground = Brushes.Green; run10.FontWeight = FontWeights.Bold;
            }
            else
            {
                run10.Foreground = Brushes.Red;
            }
            tbSettings5.Inlines.Add(run9); tbSettings5.Inlines.Add(run10);

            tbHeader3.Inlines.Add(new Bold(new Run("Mouse Mode")));
            Run run11 = new Run("Mouse Over: ");
            Run run12 = new Run(mOverMg);
            if (mOverMg == "Yes")
            {
                run12.Foreground = Brushes.Green; run12.FontWeight = FontWeights.Bold;
            }
            else
            {
                run12.Foreground = Brushes.Red;
            }
            tbSettings6.Inlines.Add(run11); tbSettings6.Inlines.Add(run12);

            Run run13 = new Run("Mouse Click: ");
            Run run14 = new Run(mClickMg);
            if (mClickMg == "Yes")
            {
                run14.Foreground = Brushes.Green; run14.FontWeight = FontWeights.Bold;
            }
            else
            {
                run14.Foreground = Brushes.Red;
            }
            tbSettings7.Inlines.Add(run13); tbSettings7.Inlines.Add(run14);

            tbHeader4.Inlines.Add(new Bold(new Run("Delete Item")));
            Run run15 = new Run("Confirm delete: ");
            Run run16 = new Run(DeleteMg);
            if (DeleteMg == "Yes")
            {
                run16.Foreground = Brushes.Green; run16.FontWeight = FontWeights.Bold;
            }
            else
            {
                run16.Foreground = Brushes.Red;
            }
            tbSettings8.Inlines.Add(run15); tbSettings8.Inlines.Add(run16);

            tbHeader5.Inlines.Add(new Bold(new Run("Desktop Icons")));
            Run run17 = new Run("Leave icon on the Desktop: ");
            Run run18 = new Run(lnkKeepMg);
            if (lnkKeepMg == "Yes")
            {
                run18.Foreground = Brushes.Green; run18.FontWeight = FontWeights.Bold;
            }
            else
            {
                run18.Foreground = Brushes.Red;
            }
            tbSettings9.Inlines.Add(run17); tbSettings9.Inlines.Add(run18);

            Run run19 = new Run("Backup icon and remove from Desktop: ");
            Run run20 = new Run(lnkBackupMg);
            if (lnkBackupMg == "Yes")
            {
                run20.Foreground = Brushes.Green; run20.FontWeight = FontWeights.Bold;
            }
            else
            {
                run20.Foreground = Brushes.Red;
            }
            tbSettings10.Inlines.Add(run19); tbSettings10.Inlines.Add(run20);

            // Order of the closing steps: the popup opens and the main group controls are disabled
            // first, then the window chrome is dimmed and the tab fade starts. The matching close
            // handler undoes each of these steps.
            popupSaveSettings.IsOpen = true; disableMainGrpIconsAndButtons();
            btnCloseSetup.Visibility = Visibility.Hidden; btnHelp.Visibility = Visibility.Hidden;
            ProgBorder.Opacity = 0.5; runAnimation();
        } // end of showSettingsPopupInfo

        /// <summary>
        /// Fades tabControl1 from fully visible to invisible over one second. The animation targets
        /// the control by its Name, and Begin(this) resolves that name against this window, so the
        /// control must keep a registered name. With the default fill behaviour the opacity stays
        /// at 0 after the fade until resetAnimation starts a new storyboard.
        /// </summary>
        private void runAnimation()
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.From = 1.0; animation.To = 0.0;
            animation.Duration = new Duration(TimeSpan.FromSeconds(1));
            // Storing the storyboard in the shared field lets btnSettingsPopup_Click call Stop on
            // the fade currently running.
            myStoryboard = new Storyboard();
            myStoryboard.Children.Add(animation);
            Storyboard.SetTargetName(animation, tabControl1.Name);
            Storyboard.SetTargetProperty(animation, new PropertyPath(Border.OpacityProperty));
            myStoryboard.Begin(this);
        } // end of runAnimation

        /// <summary>
        /// Reverse of runAnimation: brings tabControl1 back from 0 to full opacity over one second.
        /// It creates a new storyboard in myStoryboard, so only the latest fade can be stopped
        /// through that field.
        /// </summary>
        private void resetAnimation()
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.From = 0.0; animation.To = 1.0;
            animation.Duration = new Duration(TimeSpan.FromSeconds(1));
            myStoryboard = new Storyboard();
            myStoryboard.Children.Add(animation);
            Storyboard.SetTargetName(animation, tabControl1.Name);
            Storyboard.SetTargetProperty(animation, new PropertyPath(Border.OpacityProperty));
            myStoryboard.Begin(this);
        } // end of resetAnimation

        /// <summary>
        /// Converts a stored setting flag to display text: 1, 2 or any larger value gives "Yes"; 0
        /// and negative values give "No".
        /// </summary>
        private static String YesNo(int num)
        {
            if (num >= 1)
            {
                return "Yes";
            } // end of if
            else
            {
                return "No";
            } // end of else statement
        } // end of YesNo method

        /// <summary>
        /// Closes the add-record popup and returns to the view the user came from. With no
        /// ItemsSource on lvViewDetails, the user came from the setup tabs, so the tabs and chrome
        /// buttons are restored. Otherwise the view-details popup is shown again.
        /// </summary>
        private void btnCloseAddRecordPopup_Click(object sender, RoutedEventArgs e)
        {
            popupAddRecord.IsOpen = false;
            if (lvViewDetails.ItemsSource == null)
            {
                enableAllTabs(); btnCloseSetup.Visibility = Visibility.Visible;
                btnHelp.Visibility = Visibility.Visible;
            } // end of if
            else
            {
                popupViewDetails.IsOpen = true;
            } // end of else
            resetAnimation(); ProgBorder.Opacity = 1.0;
            
            // The entered name, version, selected groups and all three file-type flags are
            // cleared, so the next add starts with no leftover type from this one.
            txtProgName.Text = string.Empty; txtProgVersion.Text = string.Empty;
            addRec.clearGroups(); filetype.isExe = false; filetype.isURL = false; filetype.isLink = false;
            // When the details list holds no items, the add panel is hidden and scrolled back to
            // the top. The search panel and its messages are restored instead, so the user is back
            // at the point of picking a new item.
            if (lvViewDetails.Items.Count == 0)
            {
                borderAdd.Visibility = Visibility.Hidden; scrollBorderAdd.ScrollToTop();
                borderSearch.Visibility = Visibility.Visible; borderDrop.BorderThickness = new Thickness(1, 1, 1, 1);
                addRec.clearGroups(); filetype.isExe = false;
                filetype.isURL = false; filetype.isLink = false;
                enableSearchControls(); resetSearchMessages();
            } // end of if
        } // end of btnCloseAddRecordPopup_Click

        /// <summary>
        /// Sets the Ranking usage count to zero for every program in the chosen sub group, or for
        /// all programs when "All" is picked. The table is then saved and a confirmation popup
        /// opens.
        /// </summary>
        private void btnResetSubGroupCount_Click(object sender, RoutedEventArgs e)
        {
            string rSub = string.Empty; rSub = cboSubReset.Text;
            DataView dvReset = new DataView(dtPrograms);
            // Single quotes are doubled because the RowFilter expression wraps the value in
            // quotes. For example, "Fav A to M" gives ProgSubGroup = 'Fav A to M', and a name such
            // as Bob's becomes 'Bob''s'. An empty filter for "All" lets the view include every
            // row.
            if (rSub != "All") { dvReset.RowFilter = "ProgSubGroup = '" + (rSub ?? string.Empty).Replace("'", "''") + "'"; }
            else { dvReset.RowFilter = ""; }
            if ((dvReset.Count > 0))
            {
                // Writing through the DataRowView changes the underlying rows of dtPrograms, so
                // the table itself carries the zeroed counts.
                foreach (DataRowView resetRow in dvReset) { resetRow["Ranking"] = 0; }
            } // end of if
            // AcceptChanges commits the edits before the whole table is written back to the XML
            // file at its fixed path.
            dtPrograms.AcceptChanges(); dtPrograms.WriteXml(@"C:\ConcordXML\Database\Concord.xml");
            tbResetSub1.Text = string.Empty; tbResetSub2.Text = string.Empty;
            // The wording differs by case: for "All" the message reads "The count for All Concord
            // Sub Groups has been set to zero", otherwise it names the single sub group in bold.
            if (rSub == "All")
            {
                tbResetSub1.Inlines.Add(new Run("The count for ")); tbResetSub1.Inlines.Add(new Bold(new Run(cboSubReset.Text)));
                tbResetSub1.Inlines.Add(new Run(" Concord Sub Groups"));
                tbResetSub2.Text = " has been set to zero.";
            } // end of if
            else
            {
                tbResetSub1.Inlines.Add(new Run("The count for Concord Sub Group ")); tbResetSub1.Inlines.Add(new Bold(new Run(cboSubReset.Text)));
                tbResetSub2.Text = " has been set to zero.";
            } // end of else
            popupResetSubGroup.IsOpen = true;
            btnCloseSetup.Visibility = Visibility.Hidden; btnHelp.Visibility = Visibility.Hidden;
            runAnimation(); ProgBorder.Opacity = 0.5;
        } // end of btnResetSubGroupCount_Click

        /// <summary>
        /// Scrolls the add panel to the bottom so the newly expanded description box is in view,
        /// then puts the caret in it.
        /// </summary>
        private void expandDescription_Expanded(object sender, RoutedEventArgs e)
        {
            scrollBorderAdd.ScrollToBottom(); txtProgDescription.Focus();
        } // end of expandDescription_Expanded

        /// <summary>
        /// Closes the modify popup. The main group controls are re-enabled unless the special
        /// modify/delete filter is checked, in which case they stay disabled. The edit fields are
        /// then cleared and the update button disabled, so no stale text can be saved.
        /// </summary>
        private void btnCloseChangeRecordPopup_Click(object sender, RoutedEventArgs e)
        {
            popupViewEdit.IsOpen = false; resetAnimation();
            // IsChecked is a nullable bool; the comparison with true is already false for null, so
            // the null check adds no further case.
            if ((chkOrgFilter.IsChecked == true) && (chkOrgFilter.IsChecked != null))
            {
                disableMainGrpIconsAndButtons();    // Special Filter (Modify/Delete) has been selected.
            }
            else
            {
                enableMainGrpIconsAndButtons();
            }
            btnCloseSetup.Visibility = Visibility.Visible; btnHelp.Visibility = Visibility.Visible;
            ProgBorder.Opacity = 1.0; txtViewEditName.Text = string.Empty; txtViewEditDescription.Text = string.Empty;
            btnUpdateRecord.IsEnabled = false;
        } // end of btnCloseChangeRecordPopup_Click

        /// <summary>
        /// Closes the start-error popup and restores the normal main view: the program and filter
        /// panels, the minimise and exit buttons, the main group controls and the sub group held in
        /// uiOps.subGroup.
        /// </summary>
        private void btnCloseStartErrorPopup_Click(object sender, RoutedEventArgs e)
        {
            popupStartErrorPopup.IsOpen = false; borderPrograms.Visibility = Visibility.Visible;
            borderFilter.Visibility = Visibility.Visible; btnMinimize.Visibility = Visibility.Visible;
            btnExit.Visibility = Visibility.Visible;
            enableMainGrpIconsAndButtons(); showGroup(uiOps.subGroup); ProgBorder.Opacity = 1.0;
        } // end of btnCloseStartErrorPopup_Click

        /// <summary>
        /// Restores the main view just as the start-error close button does, then tries to open the
        /// path held in uiOps.workPath in a maximised window.
        /// </summary>
        private void btnShowFolder_Click(object sender, RoutedEventArgs e)
        {
            string pPath = string.Empty; pPath = uiOps.workPath;
            var process = new System.Diagnostics.Process();
            process.StartInfo.FileName = pPath;
            process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized;
            // The view is restored before Process.Start runs. Because the catch is empty, a path
            // that cannot be opened still leaves the main view visible, and no error is shown.
            try
            {
                popupStartErrorPopup.IsOpen = false;
                borderPrograms.Visibility = Visibility.Visible;
                borderFilter.Visibility = Visibility.Visible;
                btnMinimize.Visibility = Visibility.Visible;
                btnExit.Visibility = Visibility.Visible;
                enableMainGrpIconsAndButtons();
                showGroup(uiOps.subGroup);
                ProgBorder.Opacity = 1.0;
                process.Start();
            }
            catch (Exception)
            {

            }
        }// end of btnShowFolder_Click

        /// <summary>
        /// Turns a byte count into a short size string using 1024-based units. The largest unit
        /// whose threshold is reached is used, and the value is rounded to at most two decimals by
        /// the format. For example, 1100 bytes gives 1.07421875, shown as "1.07 KB". 1536 gives
        /// "1.5 KB", and exactly 1048576 gives "1 MB".
        /// </summary>
        public static string GetFileSize(long Bytes)
        {
            if (Bytes >= 1073741824) // Size is GB
            {
                decimal GBytes = decimal.Divide(Bytes, 1073741824);
                // The "##.##" pattern drops trailing zeros, so a whole quotient prints with no
                // decimal point. More integer digits than two are still printed in full, as with
                // 1500 GB.
                return String.Format("{0:##.##} GB", GBytes);
            }
            else if (Bytes >= 1048576) // Size is MB
            {
                decimal MBytes = decimal.Divide(Bytes, 1048576);
                return String.Format("{0:##.##} MB", MBytes);
            }
            else if (Bytes >= 1024) // Size is K
            {
                decimal KBytes = decimal.Divide(Bytes, 1024);
                return String.Format("{0:##.##} KB", KBytes);
            }

            else if (Bytes > 0 & Bytes < 1024) // Size is bytes
            {
                decimal Bytesize = Bytes;
                return String.Format("{0:##.##} Bytes", Bytesize);
            }
            else
            {
                return "0 Bytes";
            }
        } // end of GetFileSize

        /// <summary>
        /// Closes the reset confirmation popup and brings back the close and help buttons and the
        /// faded tabs.
        /// </summary>
        private void btnCloseResetPopup_Click(object sender, RoutedEventArgs e)
        {
            popupResetSubGroup.IsOpen = false;
            btnCloseSetup.Visibility = Visibility.Visible; btnHelp.Visibility = Visibility.Visible;
            resetAnimation(); ProgBorder.Opacity = 1.0;
        } // end of btnCloseResetPopup_Click

        /// <summary>
        /// Closes the saved-settings popup. The running storyboard is stopped first, and then the
        /// reverse fade brings the tabs back to full opacity.
        /// </summary>
        private void btnSettingsPopup_Click(object sender, RoutedEventArgs e)
        {
            myStoryboard.Stop(this); btnCloseSetup.Visibility = Visibility.Visible;
            btnHelp.Visibility = Visibility.Visible; resetAnimation();
            ProgBorder.Opacity = 1.0; popupSaveSettings.IsOpen = false;
        } // end of btnSettingsPopup_Click

        /// <summary>
        /// Scrolls the add panel to the bottom so the expanded sub group section is visible.
        /// </summary>
        private void expSubGroup_Expanded(object sender, RoutedEventArgs e)
        {
            scrollBorderAdd.ScrollToBottom();
        } // end of expSubGroup_Expanded

        /// <summary>
        /// Keeps the newly expanded database options section in view.
        /// </summary>
        private void expandDatabaseOptions_Expanded(object sender, RoutedEventArgs e)
        {
            scrollSettings.ScrollToEnd();
        } // end of expandDatabaseOptions_Expanded

        /// <summary>
        /// Keeps the newly expanded about section in view.
        /// </summary>
        private void expandSettingsAbout_Expanded(object sender, RoutedEventArgs e)
        {
            scrollSettings.ScrollToEnd();
        } // end of expandSettingsAbout_Expanded

        /// <summary>
        /// Reads the chosen main group name and refills the sub group combo to match. It relies on
        /// the selected item being a ComboBoxItem whose content is a StackPanel with a TextBlock
        /// holding the group name as its second child.
        /// </summary>
        private void cboMain_DropDownClosed(object sender, EventArgs e)
        {
            string mainGrp = string.Empty;
            ComboBoxItem cbItem = cboMain.SelectedItem as ComboBoxItem;
            StackPanel sPanel = cbItem.Content as StackPanel;
            TextBlock textProp = sPanel.Children[1] as TextBlock;
            mainGrp = textProp.Text;
            fillSubGroupCombo(mainGrp);
        }// end of cboMain_DropDownClosed

        /// <summary>
        /// Captions for the eighteen sub group radio buttons: rbMgNSubM is sub group M of main
        /// group N, six main groups with three subs each.
        /// </summary>
        private void setRadioButtonText()
        {
            rbMg1Sub1.Content = "Audio"; rbMg1Sub2.Content = "Photo"; rbMg1Sub3.Content = "Video";
            rbMg2Sub1.Content = "Draw"; rbMg2Sub2.Content = "Edit"; rbMg2Sub3.Content = "Graphics";
            rbMg3Sub1.Content = "Games"; rbMg3Sub2.Content = "Hobby"; rbMg3Sub3.Content = "Home";
            rbMg4Sub1.Content = "Fav A to M"; rbMg4Sub2.Content = "Fav N to Z"; rbMg4Sub3.Content = "Internet";
            rbMg5Sub1.Content = "Documents"; rbMg5Sub2.Content = "Folders"; rbMg5Sub3.Content = "Programs";
            rbMg6Sub1.Content = "File"; rbMg6Sub2.Content = "Security"; rbMg6Sub3.Content = "System";
        } // end of setRadioButtonText

        /// <summary>
        /// Gives the add-record group labels, the main group combo text and the sub group items of
        /// the show and reset combos their fixed names. The same six main groups and eighteen sub
        /// groups are used throughout.
        /// </summary>
        private void setComboText()
        {
            lblAddGrp1.Content = "Multimedia"; lblAddGrp2.Content = "Graphics"; lblAddGrp3.Content = "Home";
            lblAddGrp4.Content = "Internet"; lblAddGrp5.Content = "Office"; lblAddGrp6.Content = "System";
            // Only the three Multimedia items of cboSub get captions here; cboSub is later filled
            // by fillSubGroupCombo instead.
            cboSub_mg1sub1.Content = "Audio"; cboSub_mg1sub2.Content = "Photo"; cboSub_mg1sub3.Content = "Video";
            cboMain_tb1.Text = "Multimedia"; cboMain_tb2.Text = "Graphics";
            cboMain_tb3.Text = "Home"; cboMain_tb4.Text = "Internet";
            cboMain_tb5.Text = "Office"; cboMain_tb6.Text = "System";

            cboShowSG_mg1sub1.Content = "Audio"; cboShowSG_mg1sub2.Content = "Photo"; cboShowSG_mg1sub3.Content = "Video";
            cboShowSG_mg2sub1.Content = "Draw"; cboShowSG_mg2sub2.Content = "Edit"; cboShowSG_mg2sub3.Content = "Graphics";
            cboShowSG_mg3sub1.Content = "Games"; cboShowSG_mg3sub2.Content = "Hobby"; cboShowSG_mg3sub3.Content = "Home";
            cboShowSG_mg4sub1.Content = "Fav A to M"; cboShowSG_mg4sub2.Content = "Fav N to Z"; cboShowSG_mg4sub3.Content = "Internet";
            cboShowSG_mg5sub1.Content = "Documents"; cboShowSG_mg5sub2.Content = "Folders"; cboShowSG_mg5sub3.Content = "Programs";
            cboShowSG_mg6sub1.Content = "File"; cboShowSG_mg6sub2.Content = "Security"; cboShowSG_mg6sub3.Content = "System";
            cboSubReset_mg1sub1.Content = "Audio"; cboSubReset_mg1sub2.Content = "Photo"; cboSubReset_mg1sub3.Content = "Video";
            cboSubReset_mg2sub1.Content = "Draw"; cboSubReset_mg2sub2.Content = "Edit"; cboSubReset_mg2sub3.Content = "Graphics";
            cboSubReset_mg3sub1.Content = "Games"; cboSubReset_mg3sub2.Content = "Hobby"; cboSubReset_mg3sub3.Content = "Home";
            cboSubReset_mg4sub1.Content = "Fav A to M"; cboSubReset_mg4sub2.Content = "Fav N to Z"; cboSubReset_mg4sub3.Content = "Internet";
            cboSubReset_mg5sub1.Content = "Documents"; cboSubReset_mg5sub2.Content = "Folders"; cboSubReset_mg5sub3.Content = "Programs";
            cboSubReset_mg6sub1.Content = "File"; cboSubReset_mg6sub2.Content = "Security"; cboSubReset_mg6sub3.Content = "System";
        } // end of setComboText

        /// <summary>
        /// Replaces the contents of cboSub with the three sub groups of the given main group and
        /// selects the first one. A name matching none of the six groups leaves the combo as it
        /// was.
        /// </summary>
        private void fillSubGroupCombo(string group)
        {
            try
            {
                if (group == "Multimedia")
                {
                    cboSub.Items.Clear(); cboSub.Items.Add("Audio"); cboSub.Items.Add("Photo");
                    cboSub.Items.Add("Video"); cboSub.SelectedIndex = 0;
                } // end of if
                if (group == "Graphics")
                {
                    // The list order here puts "Graphics" first, so it becomes the default
                    // selection; Internet below likewise defaults to "Internet".
                    cboSub.Items.Clear(); cboSub.Items.Add("Graphics"); cboSub.Items.Add("Draw");
                    cboSub.Items.Add("Edit"); cboSub.SelectedIndex = 0;
                } // end of if
                if (group == "Home")
                {
                    cboSub.Items.Clear(); cboSub.Items.Add("Games"); cboSub.Items.Add("Hobby");
                    cboSub.Items.Add("Home"); cboSub.SelectedIndex = 0;
                } // end of if
                if (group == "Internet")
                {
                    cboSub.Items.Clear(); cboSub.Items.Add("Internet"); cboSub.Items.Add("Fav A to M");
                    cboSub.Items.Add("Fav N to Z"); cboSub.SelectedIndex = 0;
                } // end of if
                if (group == "Office")
                {
                    cboSub.Items.Clear(); cboSub.Items.Add("Documents"); cboSub.Items.Add("Folders");
                    cboSub.Items.Add("Programs"); cboSub.SelectedIndex = 0;
                } // end of if
                if (group == "System")
                {
                    cboSub.Items.Clear(); cboSub.Items.Add("File"); cboSub.Items.Add("Security");
                    cboSub.Items.Add("System"); cboSub.SelectedIndex = 0;
                } // end of if
            }
            catch (Exception)
            {

            }
        } // end of fillSubGroupCombo

        /// <summary>
        /// Colours the description red once it passes 200 characters, and black at 200 or fewer.
        /// For example, a length of 201 turns red.
        /// </summary>
        private void txtProgDescription_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtProgDescription.Text.Length <= 200) { txtProgDescription.Foreground = Brushes.Black; }
            if (txtProgDescription.Text.Length > 200) { txtProgDescription.Foreground = Brushes.Red; }
        } // end of txtProgDescription_TextChanged

        /// <summary>
        /// Marks the program name red when it is longer than 25 characters. At 25 or fewer the text
        /// turns black and resetBorderColour is called on the box.
        /// </summary>
        private void txtProgName_TextChanged(object sender, TextChangedEventArgs e)
        {
            string ctrlName = string.Empty;
            TextBox ctrl = (TextBox)sender;
            ctrlName = ctrl.Name;

            // The check on the sender's name makes the handler act only for txtProgName, even if
            // it is attached to other text boxes.
            if (ctrlName == "txtProgName")
            {
                if (txtProgName.Text.Length > 25)
                {
                    txtProgName.Foreground = Brushes.Red;
                }
                else
                {
                    txtProgName.Foreground = Brushes.Black;
                    resetBorderColour(txtProgName);
                }
            }
        } // end of txtProgName_TextChanged

        /// <summary>
        /// Same 25-character rule for the version box, without the border reset that the name box
        /// gets.
        /// </summary>
        private void txtProgVersion_TextChanged(object sender, TextChangedEventArgs e)
        {
            string ctrlName = string.Empty;
            TextBox ctrl = (TextBox)sender;
            ctrlName = ctrl.Name;

            if (ctrlName == "txtProgVersion")
            {
                if (txtProgVersion.Text.Length > 25)
                {
                    txtProgVersion.Foreground = Brushes.Red;
                }
                else
                {
                    txtProgVersion.Foreground = Brushes.Black;
                }
            }
        } // end of txtProgVersion_TextChanged

        /// <summary>
        /// Loads each system information category from SysInfo and shows it in its list box. Each
        /// category is handled the same way: the old list is cleared, replaced by the list SysInfo
        /// returns, bound as ItemsSource and made visible.
        /// </summary>
        private void getSystemInformation()
        {
            lstPCBios.Clear();
            // The field is pointed at the new list returned by SysInfo, so the earlier Clear only
            // empties the previous list object.
            lstPCBios = SysInfo.getBIOSInfo();
            lbPCBios.ItemsSource = lstPCBios;
            lbPCBios.Visibility = Visibility.Visible;

            lstPCSys.Clear();
            lstPCSys = SysInfo.getPCSys();
            lbPCSys.ItemsSource = lstPCSys;
            lbPCSys.Visibility = Visibility.Visible;

            lstFixedDisks.Clear();
            lstFixedDisks = SysInfo.getFixedDisks();
            lbFixedDisks.ItemsSource = lstFixedDisks;
            lbFixedDisks.Visibility = Visibility.Visible;

            lstRemDisks.Clear();
            lstRemDisks = SysInfo.getRemDisks();
            lbRemDisks.ItemsSource = lstRemDisks;
            lbRemDisks.Visibility = Visibility.Visible;

            lstPCVideo.Clear();
            lstPCVideo = SysInfo.getPCVideo();
            lbPCVideo.ItemsSource = lstPCVideo;
            lbPCVideo.Visibility = Visibility.Visible;

            lstPCModem.Clear();
            lstPCModem = SysInfo.getModemInfo();
            lbPCModem.ItemsSource = lstPCModem;
            lbPCModem.Visibility = Visibility.Visible;

            lstPCNetwork.Clear();
            lstPCNetwork = SysInfo.getNetworkInfo();
            lbPCNetwork.ItemsSource = lstPCNetwork;
            lbPCNetwork.Visibility = Visibility.Visible;

            lstOpSys.Clear();
            // The operating system list gets one extra entry after the SysInfo results, "Service
            // Pack: " followed by the text from GetServicePack.
            string servPack = string.Empty;
            lstOpSys = SysInfo.getOpSys();
            servPack = GetServicePack();
            lstOpSys.Add("Service Pack: " + servPack);
            lbOpSys.ItemsSource = lstOpSys;
            lbOpSys.Visibility = Visibility.Visible;

            lstPCPrinters.Clear();
            lstPCPrinters = SysInfo.getPCPrinters();
            lbPCPrinters.ItemsSource = lstPCPrinters;
            lbPCPrinters.Visibility = Visibility.Visible;

            lstPCProcessor.Clear();
            lstPCProcessor = SysInfo.getProcessorInfo();
            lbPCProcessor.ItemsSource = lstPCProcessor;
            lbPCProcessor.Visibility = Visibility.Visible;

            lstPCSound.Clear();
            lstPCSound = SysInfo.getPCSound();
            lbPCSound.ItemsSource = lstPCSound;
            lbPCSound.Visibility = Visibility.Visible;

            lstPCTimeZone.Clear();
            lstPCTimeZone = SysInfo.getTimeZone();
            lbPCTimeZone.ItemsSource = lstPCTimeZone;
            lbPCTimeZone.Visibility = Visibility.Visible;

        } // end of getSystemInformation

        // USED BY BUTTONS IN THE SHOW PANEL
        private void setButtonText()
        {

            // Captions for the eighteen show-panel sub group buttons, matching the radio button
            // and combo names used elsewhere in this class.
            btnMG1Sub1.Content = "Audio"; btnMG1Sub2.Content = "Photo"; btnMG1Sub3.Content = "Video";
            btnMG2Sub1.Content = "Draw"; btnMG2Sub2.Content = "Edit"; btnMG2Sub3.Content = "Graphics";
            btnMG3Sub1.Content = "Games"; btnMG3Sub2.Content = "Hobby"; btnMG3Sub3.Content = "Home";
            btnMG4Sub1.Content = "Fav A to M"; btnMG4Sub2.Content = "Fav N to Z"; btnMG4Sub3.Content = "Internet";
            btnMG5Sub1.Content = "Documents"; btnMG5Sub2.Content = "Folders"; btnMG5Sub3.Content = "Programs";
            btnMG6Sub1.Content = "File"; btnMG6Sub2.Content = "Security"; btnMG6Sub3.Content = "System";

        } // end of setButtonText

        /// <summary>
        /// Switches the setup button to the hover background. SetResourceReference looks the brush
        /// up by resource key rather than copying a brush, so the key must exist in the window's
        /// resources.
        /// </summary>
        private void btnSetup_MouseEnter(object sender, MouseEventArgs e)
        {
            btnSetup.SetResourceReference(Control.BackgroundProperty, "greenBackground2");
        } // end of btnSetup_MouseEnter

        private void btnSetup_MouseLeave(object sender, MouseEventArgs e)
        {
            // Puts back the normal background resource when the pointer leaves the button.
            btnSetup.SetResourceReference(Control.BackgroundProperty, "greenBackground");
        }// end of btnSetup_MouseLeave

        private void btnSetup_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A mouse press on the setup button opens the organise page through
            // setOrganisePageParameters.
            setOrganisePageParameters();
        }
        // ------------------------------------------------------------

    } // end of Window1 class
} // end of Concord namespace
