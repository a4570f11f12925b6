/*
 * Handles the launcher window's run, edit, delete, drag-drop and settings actions over the
 * in-memory tables dtPrograms and dtSettings. Each change to a program row finds the DataRow by
 * its FileLocation, edits it, commits with AcceptChanges, writes the whole table back to its XML
 * file, and then refreshes the lists for the affected subgroup through loadDataBase, updateLists
 * and updateOrgLists. Launching raises the clicked row's Ranking and starts the file through the
 * shell; if Start throws, an error popup names the file. Opening a popup goes with disabling the
 * main group icons, hiding the close and help buttons and dimming ProgBorder, and
 * btnCloseOrgStartErrorPopup_Click and the delete paths undo this. uiOps carries state between
 * handlers: the dragged file path and program name, the current subgroup, the filter text and the
 * folder for the show-folder button.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;
using System.Data;
using System.Management;
using System.Diagnostics.Eventing.Reader;
using IWshRuntimeLibrary;

namespace Concord
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        // Window Methods

        #region Add Programs

        private void resetSearchMessages()
        {
            // Returns the add-program panel to its starting state: search off, results hidden, the
            // drop area shown empty with its instructions, and the form cleared.
            btnSearch.IsEnabled = false;
            btnSearch.Foreground = System.Windows.Media.Brushes.Gray;

            tbResults.Visibility = System.Windows.Visibility.Collapsed;
            tbInDBInfo.Visibility = System.Windows.Visibility.Collapsed;
            btnClear.IsEnabled = true;
            tbNotInDB.Foreground = System.Windows.Media.Brushes.Black;
            lstFileDrop.ItemsSource = null;
            borderDrop.Visibility = System.Windows.Visibility.Visible;
            lstFileDrop.Visibility = System.Windows.Visibility.Visible;
            tbDrop.Visibility = System.Windows.Visibility.Visible;
            tbDrop.Text = "Drag items and Drop them here. Items already in your database will be displayed in this box. If any items are not in your database you can click the View Items button to view them.";

            // Unchecks all 18 subgroup radio buttons (six main groups with three subgroups each),
            // so a new entry starts with no subgroup chosen.
            rbMg1Sub1.IsChecked = false;
            rbMg1Sub2.IsChecked = false;
            rbMg1Sub3.IsChecked = false;
            rbMg2Sub1.IsChecked = false;
            rbMg2Sub2.IsChecked = false;
            rbMg2Sub3.IsChecked = false;
            rbMg3Sub1.IsChecked = false;
            rbMg3Sub2.IsChecked = false;
            rbMg3Sub3.IsChecked = false;
            rbMg4Sub1.IsChecked = false;
            rbMg4Sub2.IsChecked = false;
            rbMg4Sub3.IsChecked = false;
            rbMg5Sub1.IsChecked = false;
            rbMg5Sub2.IsChecked = false;
            rbMg5Sub3.IsChecked = false;
            rbMg6Sub1.IsChecked = false;
            rbMg6Sub2.IsChecked = false;
            rbMg6Sub3.IsChecked = false;
            txtProgName.Text = String.Empty;
            txtProgVersion.Text = String.Empty;
            txtProgDescription.Text = String.Empty;
            // The add button stays disabled and grey until the form is filled in again.
            btnAddRecord.IsEnabled = false;
            btnAddRecord.Foreground = System.Windows.Media.Brushes.Gray;
            resetBorderColour(txtProgName);
            resetBorderColour(txtProgVersion);
        }

        #endregion

        #region Launch / Run programs

        /// <summary>
        /// Starts the program the user clicked in the main list. Clicks that miss an item give null
        /// data and do nothing.
        /// </summary>
        private void lstPrograms_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Get the source ListBox
            ListBox listBox = (ListBox)sender;

            // Get the click point
            System.Windows.Point point = e.GetPosition(listBox);

            // Use helper method to get object at click point
            object data = GetObjectDataFromPoint(listBox, point);

            // These stay empty unless the click hit a row.
            string filePath = string.Empty;
            string workPath = string.Empty;
            string program = string.Empty;

            if (data != null)
            {
                // read and save ranking
                filePath = (data as DataRowView).Row["FileLocation"].ToString();
                // The new Ranking is the value DataAccess.getLastRanking returns for this path
                // plus one, so a value of 7 is saved as 8.
                int lastRank = DataAccess.getLastRanking(filePath, dtPrograms);

                // Escape single inverted commas, which can cause an error when searching for the program to update.
                if (filePath.Contains("'"))
                    filePath = filePath.Replace("'", "''");
                // Indexing [0] below expects the Select to match at least one row for this path.
                DataRow[] rowsProgs = dtPrograms.Select("FileLocation = '" + filePath + "'");

                rowsProgs[0]["Ranking"] = lastRank + 1;
                // AcceptChanges commits the edit so the table is written with its current values.
                dtPrograms.AcceptChanges();
                dtPrograms.WriteXml("C:\\ConcordXML\\Database\\Concord.xml");

                // These are derived from the escaped path, so they can also contain doubled
                // quotes, which the steps below turn back into single ones before the file is
                // started.
                workPath = FileInfo.GetDirectoryName(filePath);
                program = FileInfo.getFileNameWithExtension(filePath);

                // Undoing the escape matters because the shell needs the real path; for example
                // O''Brien.doc becomes O'Brien.doc again.
                if (filePath.Contains("''"))
                    filePath = filePath.Replace("''", "'");

                if (workPath.Contains("''"))
                    workPath = workPath.Replace("''", "'");

                if (program.Contains("''"))
                    program = program.Replace("''", "'");

                // Errors from starting the file are handled inside runProgram, which shows the
                // start-error popup.
                runProgram(workPath, filePath, program);
            }
        }

        /// <summary>
        /// Works like lstPrograms_MouseUp for the organise page's list, but also refreshes that
        /// list for the clicked row's subgroup after launching.
        /// </summary>
        private void lstOrgPrograms_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Get the source ListBox
            ListBox listBox = (ListBox)sender;

            // Get the click point
            System.Windows.Point point = e.GetPosition(listBox);

            // Use helper method to get object at click point
            object data = GetObjectDataFromPoint(listBox, point);

            string org = string.Empty;
            string filePath = string.Empty;
            string workPath = string.Empty;
            string program = string.Empty;

            if (data != null)
            {
                // read and save ranking 
                org = (data as DataRowView).Row["ProgSubGroup"].ToString();
                filePath = (data as DataRowView).Row["FileLocation"].ToString();
                int lastRank = DataAccess.getLastRanking(filePath, dtPrograms);

                // Escape single inverted commas, which can cause an error when searching for the program to update.
                if (filePath.Contains("'"))
                    filePath = filePath.Replace("'", "''");
                // Indexing [0] expects a row with this escaped path to exist.
                DataRow[] rowsProgs = dtPrograms.Select("FileLocation = '" + filePath + "'");
                rowsProgs[0]["Ranking"] = lastRank + 1;

                dtPrograms.AcceptChanges();
                dtPrograms.WriteXml("C:\\ConcordXML\\Database\\Concord.xml");

                workPath = FileInfo.GetDirectoryName(filePath);
                program = FileInfo.getFileNameWithExtension(filePath);

                // to remove escaped single inverted commas, to prevent incorrect mapping when running the file
                if (filePath.Contains("''"))
                    filePath = filePath.Replace("''", "'");
                if (workPath.Contains("''"))
                    workPath = workPath.Replace("''", "'");
                if (program.Contains("''"))
                    program = program.Replace("''", "'");

                // Page parameters are set before the launch, so they are in place even when the
                // launch fails and the organise error popup opens.
                setOrganisePageParameters();
                runOrgProgram(workPath, filePath, program);

                // Refreshes the organise list so the new ranking shows.
                updateOrgLists(org);
            }
        }

        /// <summary>
        /// Same launch as runProgram, but a failure opens the organise page's error popup instead.
        /// </summary>
        private void runOrgProgram(string workPath, string filePath, string program)
        {
            // this method is used to start the file through a Process object so it is 
            // known if the file has been started or not and the error messages can show if not.
            Process pFile = new Process();
            pFile.StartInfo.FileName = filePath;
            pFile.StartInfo.WorkingDirectory = workPath;
            // Shell execution lets documents and shortcuts open with their associated program, not
            // only executables.
            pFile.StartInfo.UseShellExecute = true;
            try
            {
                pFile.Start();
            }
            catch (Exception ex)
            {
                // The exception itself is not shown; the popup builds its own message from the
                // folder and file name.
                showOrgStartError(workPath, program);
            }
            // Dispose releases the Process object only; a program that has started keeps running.
            pFile.Dispose();
        }

        private void showOrgStartError(string workPath, string program)
        {
            // Setting Text to empty clears the Inlines added last time, so messages from earlier
            // failures do not pile up.
            tbOrgStartError1.Text = string.Empty;
            tbOrgStartError2.Text = string.Empty;
            // The show-folder controls start hidden and are shown only when the folder exists.
            lblOrgShowFolder.Visibility = Visibility.Collapsed;
            btnOrgShowFolder.Visibility = Visibility.Collapsed;

            tbOrgStartError1.Inlines.Add(new Run("Unable to start "));
            tbOrgStartError1.Inlines.Add(new Bold(new Run(program)));

            // A missing folder gets one message; an existing folder means the file itself could
            // not be opened.
            if (!Directory.Exists(workPath))
            {
                tbOrgStartError2.TextWrapping = TextWrapping.Wrap;
                tbOrgStartError2.Text = "The folder (" + workPath + ") does not exist.";
            }
            else
            {
                lblOrgShowFolder.Visibility = Visibility.Visible;
                btnOrgShowFolder.Visibility = Visibility.Visible;
                tbOrgStartError2.TextWrapping = TextWrapping.Wrap;
                tbOrgStartError2.Text = "The folder (" + workPath + ") exists but the file may have been renamed or deleted or does not have a default program to open it.";
                // Stored for btnOrgShowFolder_Click, which opens this folder.
                uiOps.workPath = workPath;
            }

            // The rest of the window is disabled and dimmed while the popup is open;
            // btnCloseOrgStartErrorPopup_Click undoes each of these steps.
            disableMainGrpIconsAndButtons();
            btnCloseSetup.Visibility = Visibility.Hidden;
            btnHelp.Visibility = Visibility.Hidden;
            runAnimation();
            ProgBorder.Opacity = 0.5;

            // Show the popup
            orgStartErrorPopup.IsOpen = true;
        }

        /// <summary>
        /// Closes the organise start-error popup and reverses exactly what showOrgStartError did:
        /// icons enabled, close and help buttons shown, animation reset, full opacity.
        /// </summary>
        private void btnCloseOrgStartErrorPopup_Click(object sender, RoutedEventArgs e)
        {
            orgStartErrorPopup.IsOpen = false;
            enableMainGrpIconsAndButtons();
            btnCloseSetup.Visibility = Visibility.Visible;
            btnHelp.Visibility = Visibility.Visible;
            resetAnimation();
            ProgBorder.Opacity = 1;
        }

        /// <summary>
        /// Opens the folder saved by the last organise start error in a maximized window.
        /// </summary>
        private void btnOrgShowFolder_Click(object sender, RoutedEventArgs e)
        {
            string workPath = string.Empty;
            // This is only set when the error popup found an existing folder, and only then is the
            // button visible.
            workPath = uiOps.workPath;

            Process pFile = new Process();
            pFile.StartInfo.FileName = workPath;
            pFile.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
            try
            {
                // Any failure to open the folder is ignored and the popup stays open.
                pFile.Start();
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Starts a file from the main list through the shell with its folder as working directory;
        /// on failure shows the main start-error popup.
        /// </summary>
        private void runProgram(string workPath, string filePath, string program)
        {
            Process pFile = new Process();
            pFile.StartInfo.FileName = filePath; 
            pFile.StartInfo.WorkingDirectory = workPath; 
            pFile.StartInfo.UseShellExecute = true;

            try
            {
                pFile.Start();
            }
            catch (Exception ex)
            {
                showStartError(workPath, program);
            }
            // Releases the Process object; the started program is not affected.
            pFile.Dispose();
        }

        /// <summary>
        /// Main-list version of showOrgStartError. It also hides the programs, filter, minimize and
        /// exit controls and all group canvases, and uses no animation.
        /// </summary>
        private void showStartError(string workPath, string program)
        {
            // Clearing Text also removes earlier Inlines, so old messages do not build up.
            tbStartError1.Text = string.Empty;
            tbStartError2.Text = string.Empty;
            lblShowFolder.Visibility = Visibility.Collapsed;
            btnShowFolder.Visibility = Visibility.Collapsed;

            tbStartError1.Inlines.Add(new Run("Unable to start "));
            tbStartError1.Inlines.Add(new Bold(new Run(program)));

            if (!Directory.Exists(workPath))
            {
                tbStartError2.TextWrapping = TextWrapping.Wrap;
                tbStartError2.Text = "The folder (" + workPath + ") does not exist.";
            }
            else
            {
                lblShowFolder.Visibility = Visibility.Visible;
                btnShowFolder.Visibility = Visibility.Visible;
                tbStartError2.TextWrapping = TextWrapping.Wrap;
                tbStartError2.Text = "The folder (" + workPath + ") exists but the file may have been renamed or deleted or does not have a default program to open it.";
                // Saved for the show-folder button of this popup.
                uiOps.workPath = workPath;
            }

            // These stay hidden behind the popup while it is open.
            borderPrograms.Visibility = Visibility.Hidden;
            borderFilter.Visibility = Visibility.Hidden;
            btnMinimize.Visibility = Visibility.Hidden;
            btnExit.Visibility = Visibility.Hidden;

            disableMainGrpIconsAndButtons();
            hideAllGroups();
            ProgBorder.Opacity = 0.5;

            // Show the popup
            popupStartErrorPopup.IsOpen = true;
        }

        #endregion

        #region Edit software

        /// <summary>
        /// Opens the view-details popup over a freshly reset add panel, with the tabs locked and
        /// the list scrolled to its first item.
        /// </summary>
        private void btnViewFiles_Click(object sender, RoutedEventArgs e)
        {
            resetSearchMessages();
            btnCloseSetup.Visibility = Visibility.Hidden;
            btnHelp.Visibility = Visibility.Hidden;
            // Disables the four main tabs and switches to the tab at index 1.
            disableAllTabs();

            borderSearch.Visibility = Visibility.Hidden;

            scrollBorderAdd.ScrollToTop();
            borderAdd.Visibility = Visibility.Visible;

            // Scrolling to item 0 is skipped when the list is empty, since Items[0] would not
            // exist.
            if (lvViewDetails.Items.Count > 0)
            {
                lvViewDetails.ScrollIntoView(lvViewDetails.Items[0]);
            }

            popupViewDetails.IsOpen = true;
        }

        #endregion 

        #region Organise

        // Methods to enable / disable tabs
        private void enableAllTabs()
        {
            // Only the four named tabs are changed; other tabs keep their state.
            foreach (TabItem tab in tabControl1.Items)
            {
                if (tab.Name == "tbOrg" || tab.Name == "tbSys" || tab.Name == "tbSettings" || tab.Name == "tbPersonal")
                {
                    tab.IsEnabled = true;
                    tab.Foreground = System.Windows.Media.Brushes.Black;
                }
            }
        }

        /// <summary>
        /// Greys out and disables the same four named tabs enableAllTabs turns back on.
        /// </summary>
        private void disableAllTabs()
        {
            foreach (TabItem tab in tabControl1.Items)
            {
                if (tab.Name == "tbOrg" || tab.Name == "tbSys" || tab.Name == "tbSettings" || tab.Name == "tbPersonal")
                {
                    tab.IsEnabled = false;
                    tab.Foreground = System.Windows.Media.Brushes.Gray;
                }
            }

            // Moves the selection to the second tab (index 1), so a disabled tab does not stay
            // selected.
            tabControl1.SelectedIndex = 1;
        }

        // RadioButton Checked events
        private void rbSubGroup_Checked(object sender, RoutedEventArgs e)
        {
            // Scrolls the add panel to the bottom when a subgroup radio button is checked.
            scrollBorderAdd.ScrollToBottom();
        }

        #endregion

        #region ViewEdit

        /// <summary>
        /// Saves the view/edit form to the program row found by its path, or deletes that row when
        /// the delete combo is set to anything other than "No".
        /// </summary>
        private void btnUpdateRecord_Click(object sender, RoutedEventArgs e)
        {
            string filePath = string.Empty;
            imgPropertiesHelp.Visibility = Visibility.Hidden;

            string programName = string.Empty;
            string programDescription = string.Empty;
            string newSubGroup = string.Empty;
            string newGroup = string.Empty;

            int IsVisible = 0;
            int ranking = 0;
            string delete = string.Empty;

            delete = cboDelete.Text;

            filePath = txtShowPath.Text;
            programName = txtViewEditName.Text;
            programDescription = txtViewEditDescription.Text;
            newSubGroup = cboShowSG.Text;
            newGroup = txtShowMG.Text;

            // Only the exact text "Visible" stores 1; any other text stores 0.
            if (cboVisibility.Text == "Visible")
            {
                IsVisible = 1;
            }
            else
            {
                IsVisible = 0;
            }

            try
            {
                // Text that is not a whole number, such as "abc" or an empty box, gives a ranking
                // of 0; "12" gives 12.
                ranking = Convert.ToInt32(txtShowCount.Text);
            }
            catch (Exception ex)
            {
                ranking = 0;
            }

            // Check not too big
            if (programName.Length > 25)
                programName = programName.Substring(0, 25);
            // Check not too big
            if (programDescription.Length > 200)
                programDescription = programDescription.Substring(0, 200);

            // Only update if not set to Delete
            if (delete == "No")
            {
                // Escape single inverted commas, which can cause an error when searching for the program to update.
                if (filePath.Contains("'"))
                    filePath = filePath.Replace("'", "''");
                // Indexing [0] expects a row with this path to exist.
                DataRow[] rowsProgs = dtPrograms.Select("FileLocation = '" + filePath + "'");
                rowsProgs[0]["ProgName"] = programName;
                rowsProgs[0]["FileDescription"] = programDescription;
                rowsProgs[0]["ProgSubGroup"] = newSubGroup;
                rowsProgs[0]["ProgGroup"] = newGroup;
                rowsProgs[0]["Visible"] = IsVisible;
                rowsProgs[0]["Ranking"] = ranking;

                dtPrograms.AcceptChanges();
                dtPrograms.WriteXml("C:\\ConcordXML\\Database\\Concord.xml");

                lblComboDelete.Foreground = System.Windows.Media.Brushes.Black;
                // Index 0 of the delete combo is its starting choice, so the next edit starts from
                // it.
                cboDelete.SelectedIndex = 0;
                btnUpdateRecord.Foreground = System.Windows.Media.Brushes.Gray;
                btnUpdateRecord.Visibility = Visibility.Collapsed;
                lblChangeRecord.Visibility = Visibility.Visible;

                // All three lists are reloaded for the new subgroup, so a program moved to another
                // subgroup shows there.
                loadDataBase(newSubGroup);
                updateLists(newSubGroup);
                updateOrgLists(newSubGroup);
                // Returning here keeps an updated row from reaching the delete call below.
                return;
            }

            deleteViewRecord(filePath, newSubGroup);
        }

        /// <summary>
        /// Removes the first row whose FileLocation equals filepath exactly, saves, refreshes the
        /// lists for subGrp and closes the view/edit popup.
        /// </summary>
        private void deleteViewRecord(string filepath, string subGrp)
        {

            int RowNumber = 0;
            // Linear scan; only the first matching row is deleted.
            for (int i = 0; i < dtPrograms.Rows.Count; i++)
            {
                if (dtPrograms.Rows[i]["FileLocation"].ToString() == filepath)
                {
                    RowNumber = i;
                    break;
                }
            }

            try
            {
                // Delete only marks the row; AcceptChanges removes it from Rows before the table
                // is written.
                dtPrograms.Rows[RowNumber].Delete();
                dtPrograms.AcceptChanges();
                dtPrograms.WriteXml("C:\\ConcordXML\\Database\\Concord.xml");
            }
            catch (Exception ex) { }

            loadDataBase(subGrp);
            updateLists(subGrp);
            updateOrgLists(subGrp);

            lblComboDelete.Foreground = System.Windows.Media.Brushes.Black;
            cboDelete.SelectedIndex = 0;
            btnUpdateRecord.IsEnabled = false;
            btnUpdateRecord.Foreground = System.Windows.Media.Brushes.Gray;

            resetButtonBackgroundColour();
            setOrgButtonColour(subGrp);

            resetAnimation();
            // With the organise filter checked the main group icons stay disabled; otherwise they
            // are enabled again.
            if (chkOrgFilter.IsChecked == true)
                disableMainGrpIconsAndButtons();
            else
                enableMainGrpIconsAndButtons();
            btnCloseSetup.Visibility = Visibility.Visible;
            btnHelp.Visibility = Visibility.Visible;
            ProgBorder.Opacity = 1;

            popupViewEdit.IsOpen = false;
        }

        #endregion

        #region Launch

        /// <summary>
        /// Moves the dragged program into the subgroup named by this button's caption, makes it
        /// visible and saves. The path and name come from uiOps.
        /// </summary>
        private void btnGrp_1_Drop(object sender, DragEventArgs e)
        {
            string filePath = string.Empty;
            string name = string.Empty;
            string grpText = string.Empty;
            string subGrpName = string.Empty;
            int isVisible = 1;

            filePath = uiOps.filePath;
            name = uiOps.progName;

            // Hides every group canvas and shelf button first, so the drop closes the open group.
            hideAllGroups();

            subGrpName = btnGrp_1.Content.ToString();
            // The main group is looked up from the subgroup caption, so the row's group and
            // subgroup always match.
            grpText = getGroupNameFromSubGrp(subGrpName);

            // The path is used as it is in the filter, and [0] expects a row with this path.
            DataRow[] rowsProgs = dtPrograms.Select("FileLocation = '" + filePath + "'");
            rowsProgs[0]["ProgName"] = name;
            rowsProgs[0]["ProgGroup"] = grpText;
            rowsProgs[0]["ProgSubGroup"] = subGrpName;
            // Dropping a program on a shelf always makes it visible (1).
            rowsProgs[0]["Visible"] = isVisible;

            dtPrograms.AcceptChanges();
            dtPrograms.WriteXml("C:\\ConcordXML\\Database\\Concord.xml");

            resetButtonBackgroundColour();
            setOrgButtonColour(subGrpName);
            // Reloads for the target subgroup, so the program shows in its new place.
            loadDataBase(subGrpName);
        }

        /// <summary>
        /// Same as btnGrp_1_Drop, but the target subgroup is btnGrp_2's caption.
        /// </summary>
        private void btnGrp_2_Drop(object sender, DragEventArgs e)
        {
            string filePath = string.Empty;
            string name = string.Empty;
            string grpText = string.Empty;
            string subGrpName = string.Empty;
            int isVisible = 1;

            filePath = uiOps.filePath;
            name = uiOps.progName;

            hideAllGroups();

            subGrpName = btnGrp_2.Content.ToString();
            grpText = getGroupNameFromSubGrp(subGrpName);

            DataRow[] rowsProgs = dtPrograms.Select("FileLocation = '" + filePath + "'");
            rowsProgs[0]["ProgName"] = name;
            rowsProgs[0]["ProgGroup"] = grpText;
            rowsProgs[0]["ProgSubGroup"] = subGrpName;
            rowsProgs[0]["Visible"] = isVisible;

            dtPrograms.AcceptChanges();
            dtPrograms.WriteXml("C:\\ConcordXML\\Database\\Concord.xml");

            resetButtonBackgroundColour();
            setOrgButtonColour(subGrpName);
            loadDataBase(subGrpName);
        }

        /// <summary>
        /// Same as btnGrp_1_Drop, but the target subgroup is btnGrp_3's caption.
        /// </summary>
        private void btnGrp_3_Drop(object sender, DragEventArgs e)
        {
            string filePath = string.Empty;
            string name = string.Empty;
            string grpText = string.Empty;
            string subGrpName = string.Empty;
            int isVisible = 1;

            filePath = uiOps.filePath;
            name = uiOps.progName;

            hideAllGroups();

            subGrpName = btnGrp_3.Content.ToString();
            grpText = getGroupNameFromSubGrp(subGrpName);

            DataRow[] rowsProgs = dtPrograms.Select("FileLocation = '" + filePath + "'");
            rowsProgs[0]["ProgName"] = name;
            rowsProgs[0]["ProgGroup"] = grpText;
            rowsProgs[0]["ProgSubGroup"] = subGrpName;
            rowsProgs[0]["Visible"] = isVisible;

            dtPrograms.AcceptChanges();
            dtPrograms.WriteXml("C:\\ConcordXML\\Database\\Concord.xml");

            resetButtonBackgroundColour();
            setOrgButtonColour(subGrpName);
            loadDataBase(subGrpName);
        }

        /// <summary>
        /// Hides all six group canvases and their 18 subgroup buttons, three per group.
        /// </summary>
        private void hideAllGroups()
        {
            // Walls
            canvasGrp1.Visibility = Visibility.Hidden;
            canvasGrp2.Visibility = Visibility.Hidden;
            canvasGrp3.Visibility = Visibility.Hidden;
            canvasGrp4.Visibility = Visibility.Hidden;
            canvasGrp5.Visibility = Visibility.Hidden;
            canvasGrp6.Visibility = Visibility.Hidden;

            // Shelves
            btnMG1Sub1.Visibility = Visibility.Hidden;
            btnMG1Sub2.Visibility = Visibility.Hidden;
            btnMG1Sub3.Visibility = Visibility.Hidden;

            btnMG2Sub3.Visibility = Visibility.Hidden;
            btnMG2Sub1.Visibility = Visibility.Hidden;
            btnMG2Sub2.Visibility = Visibility.Hidden;

            btnMG3Sub3.Visibility = Visibility.Hidden;
            btnMG3Sub1.Visibility = Visibility.Hidden;
            btnMG3Sub2.Visibility = Visibility.Hidden;

            btnMG4Sub3.Visibility = Visibility.Hidden;
            btnMG4Sub1.Visibility = Visibility.Hidden;
            btnMG4Sub2.Visibility = Visibility.Hidden;

            btnMG5Sub3.Visibility = Visibility.Hidden;
            btnMG5Sub1.Visibility = Visibility.Hidden;
            btnMG5Sub2.Visibility = Visibility.Hidden;

            btnMG6Sub1.Visibility = Visibility.Hidden;
            btnMG6Sub2.Visibility = Visibility.Hidden;
            btnMG6Sub3.Visibility = Visibility.Hidden;
        }



        #endregion

        #region Delete

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Runs the delete for the program held in uiOps.
            deleteRecord();
        }

        /// <summary>
        /// Only when exactly one program row is left, it swaps the view/edit popup for the warning
        /// that the last program cannot be deleted, and locks the rest of the window.
        /// </summary>
        private void showDeleteWarning()
        {
            if (dtPrograms.Rows.Count == 1)
            {
                popupViewEdit.IsOpen = false;
                popupDeleteWarning.IsOpen = true;
                disableMainGrpIconsAndButtons();
                btnCloseSetup.Visibility = Visibility.Hidden;
                btnHelp.Visibility = Visibility.Hidden;
                runAnimation();
                ProgBorder.Opacity = 0.5;
            }
        }

        /// <summary>
        /// Deletes the program whose path is in uiOps.filePath, unless it is the only row, then
        /// saves and refreshes everything for uiOps.subGroup.
        /// </summary>
        private void deleteRecord()
        {
            string filePath = string.Empty;
            string subGroup = string.Empty;
            int RowNumber = 0;

            filePath = uiOps.filePath;

            // Doubled quotes are turned back into single ones, so O''Brien.doc matches the stored
            // O'Brien.doc.
            if (filePath.Contains("''"))
                filePath = filePath.Replace("''", "'");

            subGroup = uiOps.subGroup;

            // Finds the first row whose stored FileLocation equals the path exactly.
            for (int i = 0; i < dtPrograms.Rows.Count; i++)
            {
                if (dtPrograms.Rows[i]["FileLocation"].ToString() == filePath)
                {
                    RowNumber = i;
                    break;
                }
            }

            // Must leave at least one file in the database.
            if (dtPrograms.Rows.Count > 1)
                dtPrograms.Rows[RowNumber].Delete();

            // The table is committed and written even when nothing was deleted.
            dtPrograms.AcceptChanges();
            dtPrograms.WriteXml("C:\\ConcordXML\\Database\\Concord.xml");

            // Closes the confirmation popup and restores the window that imgDeleteRecord_Drop
            // locked.
            popupDelete.IsOpen = false;
            enableMainGrpIconsAndButtons();
            btnCloseSetup.Visibility = Visibility.Visible;
            btnHelp.Visibility = Visibility.Visible;
            ProgBorder.Opacity = 1;
            resetAnimation();

            loadDataBase(subGroup);
            updateLists(subGroup);
            updateOrgLists(subGroup);

            resetButtonBackgroundColour();
            setOrgButtonColour(subGroup);
        }

        /// <summary>
        /// Deleting by dragging onto the delete image: a single remaining row only gets a warning;
        /// otherwise it deletes at once or asks first, depending on the delete-confirmation
        /// checkbox.
        /// </summary>
        private void imgDeleteRecord_Drop(object sender, DragEventArgs e)
        {
            //get program name
            string name = string.Empty;
            name = uiOps.progName;
            // Clearing Text removes the name from any earlier drop before the new bold name is
            // added.
            tbDeleteRecord.Text = string.Empty;
            tbDeleteRecord.TextWrapping = TextWrapping.NoWrap;

            tbDeleteRecord.Inlines.Add(new Bold(new Run(name)));

            // With one row left, no delete is offered and only the warning popup opens.
            if (dtPrograms.Rows.Count == 1)
            {
                popupImgDeleteWarning.IsOpen = true;
                disableMainGrpIconsAndButtons();
                btnCloseSetup.Visibility = Visibility.Hidden;
                btnHelp.Visibility = Visibility.Hidden;
                runAnimation();
                ProgBorder.Opacity = 0.5;
            }

            // An empty table matches neither branch, and the drop does nothing more.
            if (dtPrograms.Rows.Count > 1)
            {
                if (chkDelMessage.IsChecked == true)
                {
                    // The confirmation popup opens; deleteRecord then runs through the popup's
                    // delete button.
                    popupDelete.IsOpen = true;
                    disableMainGrpIconsAndButtons();
                    btnCloseSetup.Visibility = Visibility.Hidden;
                    btnHelp.Visibility = Visibility.Hidden;
                    runAnimation();
                    ProgBorder.Opacity = 0.5;
                }
                else
                {
                    // With confirmation turned off, the program is deleted straight away.
                    deleteRecord();
                }
            }
        }

        #endregion

        #region Filter

        private void txtFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The filter text is stored before the refresh, so updateLists for the current
            // subgroup uses the new text. Quotes are doubled so it stays one RowFilter literal.
            uiOps.filterText = txtFilter.Text.Replace("'", "''");
            updateLists(uiOps.subGroup);
        }

        #endregion

        #region Menu bar

        /// <summary>
        /// Opens a 350 by 350 help window owned by this one and centred on it. Show returns at
        /// once, so the main window stays usable.
        /// </summary>
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            Help newWindow = new Help();
            newWindow.Owner = this;
            newWindow.Height = 350;
            newWindow.Width = 350;
            // Being owned, the help window has no taskbar entry of its own.
            newWindow.ShowInTaskbar = false;
            newWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            newWindow.Show();
        }

        #endregion

        #region Settings

        /// <summary>
        /// Copies the settings controls into the existing settings row for the fixed user ID and
        /// saves Settings to its XML file.
        /// </summary>
        private void btnSaveSettings_Click(object sender, RoutedEventArgs e)
        {
            string userID = string.Empty;
            string mainGroup = string.Empty;
            string subGroup = string.Empty;
            int showAll = 0;
            int mouseover = 0;
            int mouseclick = 0;
            int delConfirm = 0;
            int lnkKeep = 0;
            int delLnk = 0;
            int ranking = 0;

            userID = "Jordan";

            // The main-group item's content must be a StackPanel whose second child (index 1) is
            // the TextBlock holding the group name.
            ComboBoxItem typeItem = cboMain.SelectedItem as ComboBoxItem;
            StackPanel s = typeItem.Content as StackPanel;
            TextBlock t = s.Children[1] as TextBlock;
            mainGroup = t.Text;

            subGroup = cboSub.Text;

            // Each checkbox or radio button is saved as 1 when checked and 0 otherwise.
            if (chkShowAll.IsChecked == true)
            {
                showAll = 1;
            }
            else
            {
                showAll = 0;
            }

            if (rbRanking.IsChecked == true)
            {
                ranking = 1;
            }
            else
            {
                ranking = 0;
            }

            if (rdoMouseOver.IsChecked == true)
            {
                mouseover = 1;
            }
            else
            {
                mouseover = 0;
            }

            if (rdoMouseClick.IsChecked == true)
            {
                mouseclick = 1;
            }
            else
            {
                mouseclick = 0;
            }

            if (chkDelMessage.IsChecked == true)
            {
                delConfirm = 1;
            }
            else
            {
                delConfirm = 0;
            }

            // Keep and backup are exclusive: keep gives LnkKeep 1 and LnkBackup 0, backup gives
            // the reverse, and with neither checked both stay 0.
            if (rbKeepLnk.IsChecked == true)
            {
                lnkKeep = 1;
                delLnk = 0;
            }

            if (rbBackupLnk.IsChecked == true)
            {
                delLnk = 1;
                lnkKeep = 0;
            }

            // Expects the settings row of "Jordan", the user getStartUpInfo reads, to exist
            // already; the row is updated in place, never added.
            DataRow[] rowSettings = dtSettings.Select("UserID = '" + userID + "'");
            rowSettings[0]["UserID"] = userID;
            rowSettings[0]["MainGroup"] = mainGroup;
            rowSettings[0]["SubGroup"] = subGroup;
            rowSettings[0]["ShowAll"] = showAll;
            rowSettings[0]["Ranking"] = ranking;
            rowSettings[0]["MouseOver"] = mouseover;
            rowSettings[0]["MouseClick"] = mouseclick;
            rowSettings[0]["DelConfirm"] = delConfirm;
            rowSettings[0]["LnkKeep"] = lnkKeep;
            rowSettings[0]["LnkBackup"] = delLnk;

            dtSettings.AcceptChanges();
            dtSettings.WriteXml("C:\\ConcordXML\\Database\\Settings.xml");

            // Shows a summary of the saved values, and the storyboard plays after it.
            showSettingsPopupInfo(mainGroup, cboSub.Text, showAll, ranking, mouseover, mouseclick, delConfirm, lnkKeep, delLnk);
            myStoryboard.Begin(this);
        }

        #endregion  
    }
}
