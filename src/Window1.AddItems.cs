/*
 * Adds items to the program list by drag and drop and through the add-record form. Dropping files,
 * shortcuts, folders or web addresses sorts each one into a table of items already in dtPrograms
 * or a table of new ones, and these feed two list views; flags set on drag-enter in uiOps decide
 * whether the drop is read as files or as text. Pressing add validates the form, fills addRec from
 * the text boxes and radio buttons, appends a row to dtPrograms and writes it to an XML file, then
 * removes the item from its list and may back up and delete the dropped desktop shortcut.
 * uiOps.isExternalDragDrop is set on drop and cleared on cancel or when the new-items list
 * empties. It silences the group-icon drag handlers and picks which view removal edits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using WshShell = IWshRuntimeLibrary;

namespace Concord
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        #region Events

        /// <summary>
        /// Handles dragging onto the group 3 icon: it resets the button colours and refreshes that
        /// group's list. It does nothing while an external drop is being processed.
        /// </summary>
        private void image3_DragEnter(object sender, DragEventArgs e)
        {
            // isExternalDragDrop is set by lstFileDrop_Drop and stays true until the new-items
            // list is emptied or the add is cancelled, so the icons ignore drags during that time.
            if (uiOps.isExternalDragDrop)
            {
                return;
            }

            resetButtonBackgroundColour();
            updateGrp3List();
        }

        /// <summary>
        /// Works the same way as image3_DragEnter, but for group 4.
        /// </summary>
        private void image4_DragEnter(object sender, DragEventArgs e)
        {
            if (uiOps.isExternalDragDrop)
            {
                return;
            }

            resetButtonBackgroundColour();
            updateGrp4List();
        }

        /// <summary>
        /// Works the same way as image3_DragEnter, but for group 5.
        /// </summary>
        private void image5_DragEnter(object sender, DragEventArgs e)
        {
            if (uiOps.isExternalDragDrop)
            {
                return;
            }

            resetButtonBackgroundColour();
            updateGrp5List();
        }

        /// <summary>
        /// Works the same way as image3_DragEnter, but for group 6.
        /// </summary>
        private void image6_DragEnter(object sender, DragEventArgs e)
        {
            if (uiOps.isExternalDragDrop)
            {
                return;
            }

            resetButtonBackgroundColour();
            updateGrp6List();
        }

        /// <summary>
        /// Puts the drop border back to its idle look (grey, 1 pixel) when the drag leaves without
        /// dropping.
        /// </summary>
        private void lstFileDrop_DragLeave(object sender, DragEventArgs e)
        {

            borderDrop.BorderBrush = new SolidColorBrush(Colors.Gray);
            borderDrop.BorderThickness = new Thickness(1, 1, 1, 1);

        }

        /// <summary>
        /// Highlights the drop area and decides, before the drop happens, how lstFileDrop_Drop will
        /// read the data. Shell file drops count as files, and any other payload counts as a URL
        /// drop.
        /// </summary>
        private void lstFileDrop_DragEnter(object sender, DragEventArgs e)
        {
            // Hides the hint text. Nothing here makes it visible again.
            tbDrop.Visibility = System.Windows.Visibility.Collapsed;
            borderDrop.BorderBrush = new SolidColorBrush(Colors.LimeGreen);
            borderDrop.BorderThickness = new Thickness(3, 3, 3, 3);

            // All three flags are cleared first, so no flag from an earlier drag carries over into
            // this one.
            uiOps.isFile = false;
            uiOps.isFileDrop = false;
            uiOps.isURLDrop = false;

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                uiOps.isFile = true;
                uiOps.isFileDrop = true;
                e.Effects = DragDropEffects.Copy;
            }

            // This is the exact opposite of the test above, so every drag sets one of the two drop
            // kinds. Any payload that is not a file list, even plain text, is marked as a URL
            // drop, and the drop handler then filters it by its content.
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                uiOps.isFile = false;
                uiOps.isURLDrop = true;
                e.Effects = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Looks up the stored program name for a file location in dt. It returns an empty string
        /// when there is no match. When several rows match, the last one wins, because the loop
        /// overwrites the value on each row.
        /// </summary>
        private static string getProgName(string filepath, DataTable dt)
        {
            string progName = string.Empty;
            DataView view = new DataView(dt);

            // Single quotes are doubled so the path can sit inside the quoted RowFilter literal.
            // For example, C:\Bob's\a.exe becomes C:\Bob''s\a.exe and the filter expression stays
            // valid.
            if (filepath.Contains("'"))
            {
                filepath = filepath.Replace("'", "''");
            }

            view.RowFilter = "FileLocation = '" + filepath + "'";

            foreach (DataRowView row in view)
            {
                progName = row["ProgName"].ToString();
            }

            return progName;
        }

        /// <summary>
        /// Same lookup as getProgName, but it reads ProgSubGroup. It also returns empty when there
        /// is no match, and the last matching row wins.
        /// </summary>
        private static string getSubGroup(string filepath, DataTable dt)
        {
            string subGroup = string.Empty;
            DataView view = new DataView(dt);

            if (filepath.Contains("'"))
            {
                filepath = filepath.Replace("'", "''");
            }

            view.RowFilter = "FileLocation = '" + filepath + "'";

            foreach (DataRowView row in view)
            {
                subGroup = row["ProgSubGroup"].ToString();
            }

            return subGroup;
        }

        /// <summary>
        /// Sorts every dropped item into indb (already in dtPrograms) or notIndb (new), shows both
        /// lists, and reports the counts. The kind of drop is taken from the flags that
        /// lstFileDrop_DragEnter set.
        /// </summary>
        private void lstFileDrop_Drop(object sender, DragEventArgs e)
        {
            borderDrop.BorderBrush = new SolidColorBrush(Colors.Gray);
            borderDrop.BorderThickness = new Thickness(1, 1, 1, 1);
            // Marks an external drop as being in progress. This turns off the group-icon drag
            // handlers and tells removeItemFromListView to work on dvNotIn.
            uiOps.isExternalDragDrop = true;

            // Both tables share one column layout: Icon, Program, Version, Location, FileName,
            // SubGroup. Every Rows.Add below passes values in that order, with the path used as
            // both Icon and Location.
            DataTable notIndb = new DataTable();
            notIndb.Columns.Add("Icon", typeof(string));
            notIndb.Columns.Add("Program", typeof(string));
            notIndb.Columns.Add("Version", typeof(string));
            notIndb.Columns.Add("Location", typeof(string));
            notIndb.Columns.Add("FileName", typeof(string));
            notIndb.Columns.Add("SubGroup", typeof(string));

            DataTable indb = new DataTable();
            indb.Columns.Add("Icon", typeof(string));
            indb.Columns.Add("Program", typeof(string));
            indb.Columns.Add("Version", typeof(string));
            indb.Columns.Add("Location", typeof(string));
            indb.Columns.Add("FileName", typeof(string));
            indb.Columns.Add("SubGroup", typeof(string));

            string filePath = string.Empty;
            string fileVersion = string.Empty;
            string fileDesc = string.Empty;
            string fileMiscData = string.Empty;
            string progName = string.Empty;
            string subGroup = string.Empty;
            int InDbCount = 0;
            int notInDbCount = 0;
            int filesCount = 0;
            bool isInDb = false;

            // ********************************************************************
            // Determine if URL dragged and dropped
            // ********************************************************************
            if (uiOps.isURLDrop)
            {
                // A URL drop always counts as one item, even when the text is rejected below. In
                // that case the total is 1 and both lists are empty.
                filesCount = 1;
                string fileUrl = string.Empty;

                // A drop with no text gives null, which is rejected like any other text.
                fileUrl = e.Data.GetData(typeof(string)) as string ?? string.Empty;
                if ((fileUrl.ToUpper().Contains("WWW")) || (fileUrl.ToUpper().Contains("HTTP")))
                {
                    filePath = fileUrl;
                    fileMiscData = "URL";
                    filetype.isURL = true;

                    isInDb = DataAccess.checkIfItemExists(filePath, dtPrograms);
                    if (isInDb) { InDbCount++; }
                    if (!isInDb) { notInDbCount++; }

                    fileVersion = "Unknown";
                    // For a URL, the address itself is used as the description and, when it is not
                    // already stored, as the program name.
                    fileDesc = filePath;

                    if (isInDb)
                    {
                        progName = getProgName(filePath, dtPrograms);
                        subGroup = getSubGroup(filePath, dtPrograms);

                        indb.Rows.Add(filePath, progName, fileVersion, filePath, fileDesc, subGroup);
                    }
                    else
                    {
                        progName = filePath;
                        notIndb.Rows.Add(filePath, progName, fileVersion, filePath, fileDesc, subGroup);
                    }
                }
            }

            if (uiOps.isFileDrop)
            {
                // This path runs only when DragEnter saw a FileDrop, so the data is the shell's
                // array of full paths.
                string[] filepaths = (string[])e.Data.GetData(DataFormats.FileDrop);

                if (filepaths.Length > 0)
                {
                    filesCount = filepaths.Length;

                    for (int i = 0; i < filepaths.Length; i++)
                    {
                        // Every per-item value is cleared on each pass, so a value such as
                        // subGroup from the previous item does not leak into this one's row.
                        filePath = string.Empty;
                        fileVersion = string.Empty;
                        fileDesc = string.Empty;
                        fileMiscData = string.Empty;
                        progName = string.Empty;
                        subGroup = string.Empty;

                        // ********************************************************************
                        // Determine if file dragged and dropped
                        // ********************************************************************
                        if (uiOps.isFile)
                        {
                            fileMiscData = System.IO.Path.GetExtension(filepaths[i]);
                            filePath = filepaths[i];

                            // A path with no extension is treated as a folder. "Folder" matches no
                            // case label, so it goes to the default branch.
                            if (fileMiscData == "")
                            {
                                fileMiscData = "Folder";
                            }

                            // The extension is upper-cased so that .exe, .EXE and .Exe all reach
                            // the same case.
                            switch (fileMiscData.ToUpper())
                            {
                                case ".EXE":
                                    filetype.isExe = true;
                                    fileDesc = FileInfo.getFileNameWithExtension(filePath);
                                    // The version is read from the file itself. Program name and
                                    // sub group come from dtPrograms if the path is already
                                    // stored; otherwise the name is the file name without
                                    // extension.
                                    isInDb = DataAccess.checkIfItemExists(filePath, dtPrograms);
                                    fileVersion = FileInfo.getFileVersion(filePath);
                                    fileDesc = FileInfo.getFileNameWithExtension(filePath);

                                    if (isInDb)
                                    {
                                        progName = getProgName(filePath, dtPrograms);
                                        subGroup = getSubGroup(filePath, dtPrograms);
                                        indb.Rows.Add(filePath, progName, fileVersion, filePath, fileDesc, subGroup);
                                    }
                                    else
                                    {
                                        progName = System.IO.Path.GetFileNameWithoutExtension(filePath);
                                        notIndb.Rows.Add(filePath, progName, fileVersion, filePath, fileDesc, subGroup);
                                    }

                                    break;

                                // A shortcut is resolved to its target, and the target, not the
                                // .lnk file, is what gets looked up and stored. The shortcut's own
                                // path and name are kept in addRec so the file can be removed
                                // later.
                                case ".LNK":

                                    string strApplicationName = string.Empty;
                                    string strFullName = string.Empty;
                                    string lnkPath = string.Empty;
                                    int firstChar = 0;
                                    int lastChar = 0;

                                    filetype.isLink = true;
                                    WshShell.IWshShell linkShell = new WshShell.WshShellClass();
                                    WshShell.IWshShortcut shortCut;

                                    // CreateShortcut on an existing .lnk path loads that
                                    // shortcut's properties, so TargetPath gives the file it
                                    // points to.
                                    shortCut = linkShell.CreateShortcut(filepaths[i]) as WshShell.IWshShortcut;

                                    filePath = shortCut.TargetPath;
                                    strFullName = shortCut.FullName;

                                    // Store for removal
                                    addRec.fullName = strFullName;
                                    addRec.lnkFilePath = shortCut.TargetPath;

                                    lnkPath = filepaths[i];
                                    // Takes the file name after the last backslash. For example,
                                    // C:\Links\Tool.lnk gives a start index of 9 and a length of
                                    // 17 - 10 = 7, which yields "Tool.lnk". With no backslash,
                                    // LastIndexOf returns -1 and the whole string is used.
                                    firstChar = lnkPath.LastIndexOf("\\");
                                    lastChar = lnkPath.Length;

                                    try
                                    {
                                        strApplicationName = lnkPath.Substring(firstChar + 1, lastChar - (firstChar + 1));

                                        // Store for removal
                                        addRec.lnkFileName = strApplicationName;
                                    }

                                    catch (Exception)
                                    {
                                    }

                                    isInDb = DataAccess.checkIfItemExists(filePath, dtPrograms);
                                    fileVersion = FileInfo.getFileVersion(filePath);
                                    // The shortcut's own file name, not the target's name, becomes
                                    // the description shown for the item.
                                    fileDesc = strApplicationName;

                                    if (isInDb)
                                    {
                                        if (shortCut != null)
                                        {
                                            progName = getProgName(filePath, dtPrograms);
                                            subGroup = getSubGroup(filePath, dtPrograms);

                                            indb.Rows.Add(filePath, progName, fileVersion, filePath, fileDesc, subGroup);
                                        }
                                    }
                                    else
                                    {
                                        if (shortCut != null)
                                        {
                                            progName = System.IO.Path.GetFileNameWithoutExtension(filePath);
                                            notIndb.Rows.Add(filePath, progName, fileVersion, filePath, fileDesc, subGroup);
                                        }
                                    }

                                    break;
                                // Folders, documents and Internet shortcut files all come here.
                                // The version is always "Unknown", and the description is the file
                                // name.
                                default:

                                    isInDb = DataAccess.checkIfItemExists(filePath, dtPrograms);

                                    fileVersion = "Unknown";
                                    fileDesc = FileInfo.getFileNameWithExtension(filePath);

                                    if (isInDb)
                                    {
                                        // A stored .url file keeps its full path as the program
                                        // name and takes no sub group from the table, unlike the
                                        // other stored items.
                                        if (filePath.ToUpper().Contains(".URL"))
                                        {
                                            progName = filePath;
                                        }
                                        else
                                        {
                                            progName = getProgName(filePath, dtPrograms);
                                            subGroup = getSubGroup(filePath, dtPrograms);
                                        }

                                        indb.Rows.Add(filePath, progName, fileVersion, filePath, fileDesc, subGroup);
                                    }
                                    else
                                    {
                                        progName = System.IO.Path.GetFileNameWithoutExtension(filePath);
                                        notIndb.Rows.Add(filePath, progName, fileVersion, filePath, fileDesc, subGroup);
                                    }

                                    break;
                            } // switch
                        }

                        // isInDb is set in every switch branch, so this count reflects the current
                        // item only. Each dropped path adds exactly one to one of the two counts.
                        if (isInDb) { InDbCount++; }
                        if (!isInDb) { notInDbCount++; }

                    } // for
                }
            }

            // ********************************************************************
            // Create the two ListViews for both in the database and not in the database
            // ********************************************************************

            createInDatabaseList(indb);
            // The stored items go to lstFileDrop and the new items to lvViewDetails. Only the
            // new-items view is kept in a field, so that removeItemFromListView can edit it later.
            createNotInDatabaseList(notIndb);

            // ********************************************************************
            // Update the Search feedback messages
            // ********************************************************************

            updateFilesFoundCount(filesCount, InDbCount);

        }

        /// <summary>
        /// Binds the already-stored items to lstFileDrop, sorted by the Program column.
        /// </summary>
        private void createInDatabaseList(DataTable dtInDB)
        {
            // The old source is detached before the new view is bound.
            lstFileDrop.ItemsSource = null;

            DataView viewin = new DataView(dtInDB);
            viewin.RowFilter = "";
            viewin.Sort = "Program";

            lstFileDrop.ItemsSource = viewin;
        }

        /// <summary>
        /// Binds the new items to lvViewDetails, sorted by Program. The view is kept in dvNotIn,
        /// which removeItemFromListView replaces after each item is added.
        /// </summary>
        private void createNotInDatabaseList(DataTable dtNotInDB)
        {
            dvNotIn = new DataView(dtNotInDB);
            dvNotIn.RowFilter = "";
            dvNotIn.Sort = "Program";

            lvViewDetails.ItemsSource = dvNotIn;
        }

        /// <summary>
        /// Clears the drop-kind flags, so the next drop is classified again from scratch in
        /// DragEnter.
        /// </summary>
        private void enableSearchControls()
        {
            uiOps.isFile = false;
            uiOps.isFileDrop = false;
            uiOps.isURLDrop = false;
        }

        #endregion
        #region Highlight unfilled entries in red

        private void setWarningBorderColour(System.Windows.Controls.Control ctrl)
        {
            ctrl.BorderBrush = new SolidColorBrush(Colors.Red);
        }

        /// <summary>
        /// Puts a control's border back to 1 pixel with the colour given by the hex string, after a
        /// warning has turned it red.
        /// </summary>
        private void resetBorderColour(System.Windows.Controls.Control ctrl)
        {
            BrushConverter bc = new BrushConverter();
            Brush br = (Brush)bc.ConvertFrom("#FF7F9DB9");
            ctrl.BorderBrush = br;
            ctrl.BorderThickness = new Thickness(1, 1, 1, 1);
        }

        #endregion
        #region Button Click Events

        /// <summary>
        /// Resets the drop border, turns search back on, clears the drop flags and resets the
        /// search messages.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            borderDrop.BorderBrush = new SolidColorBrush(Colors.Gray);
            borderDrop.BorderThickness = new Thickness(1, 1, 1, 1);

            btnSearch.IsEnabled = true;
            enableSearchControls();
            resetSearchMessages();
        }

        /// <summary>
        /// Runs the add steps in order. Parameters must be read before the row is built. The list
        /// item is removed using the current selection, and the message and group reload then use
        /// the addRec and uiOps.subGroup values filled in earlier.
        /// </summary>
        private void btnAddRecord_Click(object sender, RoutedEventArgs e)
        {
            if (validateAddRecordForm())
            {
                getAddRecordParameters();

                addParamToDataTable();

                removeItemFromListView();

                popupViewDetails.IsOpen = false;

                showAddRecordMessage();

                // Reloads the group that the item was just added to, since getAddRecordParameters
                // set uiOps.subGroup.
                loadDataBase(uiOps.subGroup);
            }
        }

        /// <summary>
        /// Returns true only if the name is 1 to 25 characters long and a radio button in
        /// grdSubGroups is checked. When either is missing, it opens the validation popup with a
        /// message for the case and dims the program border.
        /// </summary>
        private bool validateAddRecordForm()
        {
            bool name = false;
            bool sub = false;

            // The length limit includes both ends. For example, 25 characters passes, while 0 or
            // 26 fails.
            name = (txtProgName.Text.Length > 0) && (txtProgName.Text.Length <= 25);

            for (int i = 0; i < grdSubGroups.Children.Count; i++)
            {
                // The check compares the exact runtime type name, so only plain RadioButton
                // children are counted.
                if (grdSubGroups.Children[i].GetType().Name == "RadioButton")
                {
                    System.Windows.Controls.RadioButton rb = (System.Windows.Controls.RadioButton)grdSubGroups.Children[i];
                    if (rb.IsChecked == true)
                    {
                        sub = true;
                    }
                }
            }

            // The message is cleared first, so a passing form leaves no stale text behind. At most
            // one of the three branches below can match.
            tbValRecord1.Text = string.Empty;

            if (!name)
            {
                if (!sub)
                {
                    tbValRecord1.Text = "Please enter a name for the Item and select a Sub Group.";
                    popupRecordValidation.IsOpen = true;
                    imgMG1Icon.IsEnabled = false;
                    imgMG2Icon.IsEnabled = false;
                    imgMG3Icon.IsEnabled = false;
                    imgMG4Icon.IsEnabled = false;
                    imgMG5Icon.IsEnabled = false;
                    imgMG6Icon.IsEnabled = false;
                    runAnimation();
                    ProgBorder.Opacity = 0.5;
                }
            }

            if (name)
            {
                if (!sub)
                {
                    tbValRecord1.Text = "Please select a Sub Group.";
                    popupRecordValidation.IsOpen = true;
                    imgMG1Icon.IsEnabled = false;
                    imgMG2Icon.IsEnabled = false;
                    imgMG3Icon.IsEnabled = false;
                    imgMG4Icon.IsEnabled = false;
                    imgMG5Icon.IsEnabled = false;
                    imgMG6Icon.IsEnabled = false;
                    runAnimation();
                    ProgBorder.Opacity = 0.5;
                }
            }

            // When only the name is missing, the group icons are left enabled, unlike the two
            // cases where the sub group is missing.
            if (!name)
            {
                if (sub)
                {
                    tbValRecord1.Text = "Please enter a name for the Item.";
                    popupRecordValidation.IsOpen = true;
                    runAnimation();
                    ProgBorder.Opacity = 0.5;
                }
            }

            return name && sub;
        }

        /// <summary>
        /// Appends one row to dtPrograms from addRec and uiOps.subGroup, using the ID from
        /// DataAccess.getLastID, and then saves the whole table to the XML file.
        /// </summary>
        private void addParamToDataTable()
        {
            int ID = DataAccess.getLastID(dtPrograms);

            DataRow dr = dtPrograms.NewRow();

            // If the table has no columns yet, addProgramsDataBaseColumns creates the schema
            // before the same fields are filled in.
            if (dtPrograms.Columns.Count > 0)
            {
                dr["ID"] = ID;
                dr["ProgName"] = addRec.programName;
                dr["ProgGroup"] = addRec.strMainGroup;
                dr["ProgSubGroup"] = uiOps.subGroup;
                dr["FileLocation"] = addRec.fileLocation;
                dr["FileVersion"] = addRec.fileVersion;
                dr["FileDescription"] = addRec.programDescription;
                dr["Visible"] = addRec.intActive;
                dr["Ranking"] = addRec.intRanking;

                dtPrograms.Rows.Add(dr);
            }
            else
            {
                addProgramsDataBaseColumns();

                dr["ID"] = ID;
                dr["ProgName"] = addRec.programName;
                dr["ProgGroup"] = addRec.strMainGroup;
                dr["ProgSubGroup"] = uiOps.subGroup;
                dr["FileLocation"] = addRec.fileLocation;
                dr["FileVersion"] = addRec.fileVersion;
                dr["FileDescription"] = addRec.programDescription;
                dr["Visible"] = addRec.intActive;
                dr["Ranking"] = addRec.intRanking;

                dtPrograms.Rows.Add(dr);
            }

            // DataTable.WriteXml needs a table name, so one is set before writing. The name also
            // becomes the row element name in the file.
            dtPrograms.TableName = "Data";
            // The whole table is written to this fixed path each time, replacing the file's
            // previous contents.
            dtPrograms.WriteXml("C:\\ConcordXML\\Database\\Concord.xml");

            scrollBorderAdd.ScrollToTop();
        }

        /// <summary>
        /// Removes the selected row from whichever view is showing: dvSelect for internal use,
        /// dvNotIn after an external drop. It does this by copying the view to a table, deleting
        /// the row and binding a new view in its place.
        /// </summary>
        private void removeItemFromListView()
        {
            DataTable ListTable = new DataTable();
            DataView newDataList = new DataView();

            int index = lvViewDetails.SelectedIndex;

            try
            {
                if (!uiOps.isExternalDragDrop)
                {
                    // ToTable copies the rows in the view's sort order, so the selected index from
                    // the list view points to the same row in the copy.
                    ListTable = dvSelect.ToTable();

                    if (ListTable.Rows.Count > 0)
                    {
                        // A SelectedIndex of -1 (nothing selected) or out of range throws here.
                        // The catch below then unbinds the list.
                        ListTable.Rows[index].Delete();
                        ListTable.AcceptChanges();
                    }

                    newDataList = new DataView(ListTable);
                    dvSelect = newDataList;
                }
                else
                {
                    ListTable = dvNotIn.ToTable();

                    if (ListTable.Rows.Count > 0)
                    {
                        ListTable.Rows[index].Delete();
                        ListTable.AcceptChanges();
                    }

                    newDataList = new DataView(ListTable);
                    dvNotIn = newDataList;
                }

                // When the last new item has been added, the external drop is over, so the flag is
                // cleared and the group-icon drag handlers work again.
                if (newDataList.Count == 0)
                {
                    uiOps.isExternalDragDrop = false;
                    lvViewDetails.ItemsSource = null;
                }
                else
                {
                    lvViewDetails.ItemsSource = newDataList;
                }
            }
            catch (Exception)
            {
                lvViewDetails.ItemsSource = null;
            }
        }

        /// <summary>
        /// Builds the four-line confirmation popup from addRec and uiOps.subGroup, then removes the
        /// dropped shortcut if it is the item that was just added.
        /// </summary>
        private void showAddRecordMessage()
        {
            string vis = string.Empty;

            // getAddRecordParameters always sets intActive to 1, so after an add the message reads
            // "be visible".
            if (addRec.intActive == 1)
            {
                vis = "be visible";
            }
            else
            {
                vis = "not be visible";
            }

            // Setting Text to empty also clears any Inlines left from an earlier message, so the
            // runs added below do not pile up.
            tbAddRecord1.Text = string.Empty;
            tbAddRecord2.Text = string.Empty;
            tbAddRecord3.Text = string.Empty;
            tbAddRecord4.Text = string.Empty;

            tbAddRecord1.TextWrapping = TextWrapping.NoWrap;
            tbAddRecord1.Inlines.Add(new Bold(new Run(addRec.programName)));
            tbAddRecord1.Inlines.Add(new Run(" has been added to your database."));

            tbAddRecord2.TextWrapping = TextWrapping.NoWrap;
            tbAddRecord2.Inlines.Add(new Run("Main Group is "));
            tbAddRecord2.Inlines.Add(new Bold(new Run(addRec.strMainGroup)));

            tbAddRecord3.TextWrapping = TextWrapping.NoWrap;
            tbAddRecord3.Inlines.Add(new Run("Sub Group is "));
            tbAddRecord3.Inlines.Add(new Bold(new Run(uiOps.subGroup)));

            tbAddRecord4.TextWrapping = TextWrapping.NoWrap;
            tbAddRecord4.Inlines.Add(new Bold(new Run(addRec.programName)));
            tbAddRecord4.Inlines.Add(new Run(" will "));
            tbAddRecord4.Inlines.Add(new Bold(new Run(vis)));
            tbAddRecord4.Inlines.Add(new Run(" on the Launch Panel."));

            popupAddRecord.IsOpen = true;
            ProgBorder.Opacity = 0.5;
            runAnimation();

            // filetype.isLink stays set by any shortcut in the drop until Cancel clears it, so the
            // removal runs only when the added item is the stored shortcut's target.
            if (filetype.isLink && addRec.fileLocation == addRec.lnkFilePath)
            {
                removeDesktopLinkFile();
            }
        }

        /// <summary>
        /// Copies the form into addRec and uiOps.subGroup. It also sets a fixed ranking of 0 and
        /// visibility of 1.
        /// </summary>
        private void getAddRecordParameters()
        {
            //
            //  Program Name
            //
            addRec.programName = txtProgName.Text;

            //
            //  Program Version
            //
            if (txtProgVersion.Text != string.Empty)
            {
                addRec.fileVersion = txtProgVersion.Text;
            }
            else
            {
                addRec.fileVersion = "Unknown";
            }

            if (addRec.fileVersion.Contains(","))
            {
                addRec.fileVersion = addRec.fileVersion.Replace(",", ".");
            }

            //
            //  Program Description
            //
            addRec.programDescription = txtProgDescription.Text;

            //
            //  Main Group
            //
            if (rbMg1Sub1.IsChecked == true) { uiOps.subGroup = "Audio"; }
            // The checks run in order, so if more than one button were checked, the later
            // assignment would win for both the sub group and the main group.
            if (rbMg1Sub2.IsChecked == true) { uiOps.subGroup = "Photo"; }
            if (rbMg1Sub3.IsChecked == true) { uiOps.subGroup = "Video"; }

            if ((rbMg1Sub1.IsChecked == true) || (rbMg1Sub2.IsChecked == true) || (rbMg1Sub3.IsChecked == true))
            {
                addRec.strMainGroup = "Multimedia";
            }

            // In this group Sub3 is checked first, so it maps to the name Graphics, and Sub1 and
            // Sub2 map to Draw and Edit. The same order applies in groups 3 to 5.
            if (rbMg2Sub3.IsChecked == true) { uiOps.subGroup = "Graphics"; }
            if (rbMg2Sub1.IsChecked == true) { uiOps.subGroup = "Draw"; }
            if (rbMg2Sub2.IsChecked == true) { uiOps.subGroup = "Edit"; }

            if ((rbMg2Sub3.IsChecked == true) || (rbMg2Sub1.IsChecked == true) || (rbMg2Sub2.IsChecked == true))
            {
                addRec.strMainGroup = "Graphics";
            }

            if (rbMg3Sub3.IsChecked == true) { uiOps.subGroup = "Home"; }
            if (rbMg3Sub1.IsChecked == true) { uiOps.subGroup = "Games"; }
            if (rbMg3Sub2.IsChecked == true) { uiOps.subGroup = "Hobby"; }

            if ((rbMg3Sub3.IsChecked == true) || (rbMg3Sub1.IsChecked == true) || (rbMg3Sub2.IsChecked == true))
            {
                addRec.strMainGroup = "Home";
            }

            if (rbMg4Sub3.IsChecked == true) { uiOps.subGroup = "Internet"; }
            if (rbMg4Sub1.IsChecked == true) { uiOps.subGroup = "Fav A to M"; }
            if (rbMg4Sub2.IsChecked == true) { uiOps.subGroup = "Fav N to Z"; }

            if ((rbMg4Sub3.IsChecked == true) || (rbMg4Sub1.IsChecked == true) || (rbMg4Sub2.IsChecked == true))
            {
                addRec.strMainGroup = "Internet";
            }

            if (rbMg5Sub3.IsChecked == true) { uiOps.subGroup = "Programs"; }
            if (rbMg5Sub1.IsChecked == true) { uiOps.subGroup = "Documents"; }
            if (rbMg5Sub2.IsChecked == true) { uiOps.subGroup = "Folders"; }

            if ((rbMg5Sub3.IsChecked == true) || (rbMg5Sub1.IsChecked == true) || (rbMg5Sub2.IsChecked == true))
            {
                addRec.strMainGroup = "Office";
            }

            if (rbMg6Sub1.IsChecked == true) { uiOps.subGroup = "File"; }
            if (rbMg6Sub2.IsChecked == true) { uiOps.subGroup = "Security"; }
            if (rbMg6Sub3.IsChecked == true) { uiOps.subGroup = "System"; }

            if ((rbMg6Sub1.IsChecked == true) || (rbMg6Sub2.IsChecked == true) || (rbMg6Sub3.IsChecked == true))
            {
                addRec.strMainGroup = "System";
            }

            //
            //  Ranking and Visible
            //
            addRec.intRanking = 0;
            addRec.intActive = 1;
        }

        /// <summary>
        /// Runs only when rbBackupLnk is checked. It moves the shortcut stored in addRec into the
        /// backup links folder, replacing any earlier backup with the same name, and deletes the
        /// shortcut if it is still there afterwards.
        /// </summary>
        private void removeDesktopLinkFile()
        {
            string oldFileName = addRec.fullName;
            string newFileName = "C:\\ConcordXML\\Backup\\Links\\" + addRec.lnkFileName;

            if (rbBackupLnk.IsChecked == true)
            {
                // When the shortcut is already gone, no move is tried, and the final existence
                // check below also finds nothing to delete.
                if (File.Exists(oldFileName))
                {
                    if (!File.Exists(newFileName))
                    {
                        try
                        {
                            File.Move(addRec.fullName, "C:\\ConcordXML\\Backup\\Links\\" + addRec.lnkFileName);
                        }
                        // A shortcut that could not be backed up is kept.
                        catch (Exception) { return; }
                    }
                    else
                    {
                        try
                        {
                            // An earlier backup with the same file name is deleted first, so the
                            // move does not fail because the destination exists.
                            File.Delete("C:\\ConcordXML\\Backup\\Links\\" + addRec.lnkFileName);
                            File.Move(addRec.fullName, "C:\\ConcordXML\\Backup\\Links\\" + addRec.lnkFileName);
                        }
                        catch (Exception) { return; }
                    }
                }

                // After a successful move the shortcut is gone and this is skipped. A failed move
                // returns above, so the shortcut is never deleted without a backup.
                if (File.Exists(addRec.fullName))
                {
                    try
                    {
                        File.Delete(addRec.fullName);
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Makes the six main-group icons usable and fully opaque again. It reverses
        /// disableMainGrpIconsAndButtons, which sets them to 0.3 opacity.
        /// </summary>
        private void enableMainGrpIconsAndButtons()
        {
            imgMG1Icon.IsEnabled = true;
            imgMG2Icon.IsEnabled = true;
            imgMG3Icon.IsEnabled = true;
            imgMG4Icon.IsEnabled = true;
            imgMG5Icon.IsEnabled = true;
            imgMG6Icon.IsEnabled = true;
            imgMG1Icon.Opacity = 1.0;
            imgMG2Icon.Opacity = 1.0;
            imgMG3Icon.Opacity = 1.0;
            imgMG4Icon.Opacity = 1.0;
            imgMG5Icon.Opacity = 1.0;
            imgMG6Icon.Opacity = 1.0;
        }

        private void disableMainGrpIconsAndButtons()
        {
            imgMG1Icon.IsEnabled = false;
            imgMG2Icon.IsEnabled = false;
            imgMG3Icon.IsEnabled = false;
            imgMG4Icon.IsEnabled = false;
            imgMG5Icon.IsEnabled = false;
            imgMG6Icon.IsEnabled = false;
            imgMG1Icon.Opacity = 0.3;
            imgMG2Icon.Opacity = 0.3;
            imgMG3Icon.Opacity = 0.3;
            imgMG4Icon.Opacity = 0.3;
            imgMG5Icon.Opacity = 0.3;
            imgMG6Icon.Opacity = 0.3;
        }

        /// <summary>
        /// Leaves the add panel and goes back to search. It clears the external-drop flag, the
        /// description, the addRec groups and the file-type flags, including isLink, which
        /// showAddRecordMessage checks.
        /// </summary>
        private void btnCancelAdd_Click(object sender, RoutedEventArgs e)
        {
            uiOps.isExternalDragDrop = false;

            btnCloseSetup.Visibility = Visibility.Visible;
            btnHelp.Visibility = Visibility.Visible;

            enableAllTabs();
            borderAdd.Visibility = Visibility.Hidden;
            scrollBorderAdd.ScrollToTop();
            borderSearch.Visibility = Visibility.Visible;
            borderDrop.BorderThickness = new Thickness(1, 1, 1, 1);

            txtProgDescription.Text = string.Empty;
            addRec.clearGroups();

            filetype.isExe = false;
            filetype.isURL = false;
            // This is where isLink is cleared, so a shortcut drop keeps the removal check active
            // until the user cancels.
            filetype.isLink = false;

            enableSearchControls();
            resetSearchMessages();
        }

        /// <summary>
        /// Only resets the search messages. It leaves the flags and panels as they are.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            resetSearchMessages();
        }

        #endregion
    }
}
