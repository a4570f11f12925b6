/*
 * Drives the window's group navigation, list views and drag-and-drop of program entries held in
 * the dtPrograms table. Sub-group names such as Audio or Games are the common key:
 * getGroupNameFromSubGrp maps each to one of six main groups, getIndexFromSubGrp maps each to a
 * combo-box position, and showGroup picks the matching canvas and labels the three btnGrp buttons.
 * updateLists and updateOrgLists build DataView filters on ProgSubGroup, Visible and the filter
 * texts, then bind them to the list boxes. A drag starts in MouseDownHandler, which copies the
 * row's fields into uiOps. It ends in DropHandler, which reads them back, edits the matching row,
 * saves the table as XML and refreshes the lists.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using IWshRuntimeLibrary;
using System.Management;

namespace Concord
{
    public partial class Window1 : Window
    {
        #region Dragdrop Functions

        /// <summary>
        /// Each case lists the three sub-groups of one main group, so any of them gives the same
        /// three captions on btnGrp_1 to btnGrp_3 and the same canvas; only the highlighted button
        /// differs. The canvas buttons are shown only while tabControl1 is hidden. A name that
        /// matches no case changes nothing. The colour reset runs before the highlight calls
        /// because setFirstRunButtonColour only paints buttons and never clears an earlier
        /// highlight.
        /// </summary>
        private void showGroup(string subGrp)
        {
            switch (subGrp)
            {
                case "Audio":
                case "Photo":
                case "Video":

                    if (tabControl1.Visibility == Visibility.Hidden)
                    {
                        showGrp1Buttons();
                    }
                    btnGrp_1.Content = "Audio";
                    btnGrp_2.Content = "Photo";
                    btnGrp_3.Content = "Video";
                    resetButtonBackgroundColour();
                    setFirstRunButtonColour(subGrp);
                    setOrgButtonColour(subGrp);
                    break;

                case "Graphics":
                case "Draw":
                case "Edit":

                    if (tabControl1.Visibility == Visibility.Hidden)
                    {
                        showGrp2Buttons();
                    }
                    btnGrp_1.Content = "Draw";
                    btnGrp_2.Content = "Edit";
                    btnGrp_3.Content = "Graphics";
                    resetButtonBackgroundColour();
                    setFirstRunButtonColour(subGrp);
                    setOrgButtonColour(subGrp);
                    break;

                case "Games":
                case "Hobby":
                case "Home":
                    if (tabControl1.Visibility == Visibility.Hidden)
                    {
                        showGrp3Buttons();
                    }
                    btnGrp_1.Content = "Games";
                    btnGrp_2.Content = "Hobby";
                    btnGrp_3.Content = "Home";
                    resetButtonBackgroundColour();
                    setFirstRunButtonColour(subGrp);
                    setOrgButtonColour(subGrp);
                    break;

                case "Fav A to M":
                case "Fav N to Z":
                case "Internet":
                    if (tabControl1.Visibility == Visibility.Hidden)
                    {
                        showGrp4Buttons();
                    }
                    btnGrp_1.Content = "Fav A to M";
                    btnGrp_2.Content = "Fav N to Z";
                    btnGrp_3.Content = "Internet";
                    resetButtonBackgroundColour();
                    setFirstRunButtonColour(subGrp);
                    setOrgButtonColour(subGrp);
                    break;

                case "Documents":
                case "Folders":
                case "Programs":
                    if (tabControl1.Visibility == Visibility.Hidden)
                    {
                        showGrp5Buttons();
                    }
                    btnGrp_1.Content = "Documents";
                    btnGrp_2.Content = "Folders";
                    btnGrp_3.Content = "Programs";
                    resetButtonBackgroundColour();
                    setFirstRunButtonColour(subGrp);
                    setOrgButtonColour(subGrp);
                    break;

                case "File":
                case "Security":
                case "System":
                    if (tabControl1.Visibility == Visibility.Hidden)
                    {
                        showGrp6Buttons();
                    }
                    btnGrp_1.Content = "File";
                    btnGrp_2.Content = "Security";
                    btnGrp_3.Content = "System";
                    resetButtonBackgroundColour();
                    setFirstRunButtonColour(subGrp);
                    setOrgButtonColour(subGrp);
                    break;

            }
        }

        /// <summary>
        /// Shows the first group's canvas together with its three sub-group buttons;
        /// showGrp2Buttons to showGrp6Buttons do the same for their own canvases. None of these
        /// methods hides another canvas, so a canvas shown earlier stays visible.
        /// </summary>
        private void showGrp1Buttons()
        {

            canvasGrp1.Visibility = Visibility.Visible;
            btnMG1Sub1.Visibility = Visibility.Visible;
            btnMG1Sub2.Visibility = Visibility.Visible;
            btnMG1Sub3.Visibility = Visibility.Visible;
        }

        private void showGrp2Buttons()
        {
            canvasGrp2.Visibility = Visibility.Visible;

            btnMG2Sub3.Visibility = Visibility.Visible;
            btnMG2Sub1.Visibility = Visibility.Visible;
            btnMG2Sub2.Visibility = Visibility.Visible;
        }

        private void showGrp3Buttons()
        {
            canvasGrp3.Visibility = Visibility.Visible;

            btnMG3Sub3.Visibility = Visibility.Visible;
            btnMG3Sub1.Visibility = Visibility.Visible;
            btnMG3Sub2.Visibility = Visibility.Visible;
        }

        private void showGrp4Buttons()
        {
            canvasGrp4.Visibility = Visibility.Visible;

            btnMG4Sub3.Visibility = Visibility.Visible;
            btnMG4Sub1.Visibility = Visibility.Visible;
            btnMG4Sub2.Visibility = Visibility.Visible;
        }

        private void showGrp5Buttons()
        {
            canvasGrp5.Visibility = Visibility.Visible;

            btnMG5Sub3.Visibility = Visibility.Visible;
            btnMG5Sub1.Visibility = Visibility.Visible;
            btnMG5Sub2.Visibility = Visibility.Visible;
        }

        private void showGrp6Buttons()
        {
            canvasGrp6.Visibility = Visibility.Visible;

            btnMG6Sub1.Visibility = Visibility.Visible;
            btnMG6Sub2.Visibility = Visibility.Visible;
            btnMG6Sub3.Visibility = Visibility.Visible;

        }



        /// <summary>
        /// Asks Windows for its version data through GetVersionEx and returns the service pack text
        /// held in szCSDVersion. When that text is empty, a fixed message is returned instead.
        /// </summary>
        public static string GetServicePack()
        {
            OSVERSIONINFO osVersionInfo = new OSVERSIONINFO();

            // dwOSVersionInfoSize must hold the marshalled size of the struct before the call,
            // because GetVersionEx reads it to tell which structure layout it was given.
            osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFO));

            GetVersionEx(ref osVersionInfo);

            if (osVersionInfo.szCSDVersion == "")
            {
                return "No Service Pack Installed";
            }
            else
            {
                return osVersionInfo.szCSDVersion;
            }

        }

        /// <summary>
        /// total is the number of items found and inDB how many of them are already stored. Both
        /// counts and the hint texts are shown in the results border.
        /// </summary>
        private void updateFilesFoundCount(int total, int inDB)
        {
            // The results border and its text block are made visible on every call, even when
            // total is 0.
            borderResults.Visibility = Visibility.Visible;
            tbResults.Visibility = Visibility.Visible;

            // notInDB is negative when inDB exceeds total. In that case no text block below
            // matches and the count fields keep their earlier text.
            int notInDB = 0;

            notInDB = total - inDB;

            // Red marks that some found items are still missing from the database. A difference of
            // zero or less gives black.
            if (notInDB > 0)
            {
                tbNotInDB.Foreground = Brushes.Red;
            }
            else
            {
                tbNotInDB.Foreground = Brushes.Black;
            }

            // These blocks are not exclusive, so several can run in one call and a later one
            // overwrites tbInDBInfo. For example, total 3 and inDB 1 first shows Found 3, In 1,
            // Not in 2, then also runs the total > inDB block, which enables Search. Total 1 and
            // inDB 0 fills the counts here and sets tbDrop further down.
            if (total == 0 && inDB == 0)
            {
                tbFound.Text = "0";
                tbInDB.Text = "0";
                tbNotInDB.Text = "0";
            }

            if (total == 1 && inDB == 0)
            {
                tbFound.Text = "1";
                tbInDB.Text = "0";
                tbNotInDB.Text = "1";
            }

            if (total == 1 && inDB == 1)
            {
                tbFound.Text = "1";
                tbInDB.Text = "1";
                tbNotInDB.Text = "0";
                tbInDBInfo.Text = "The item is already in your database.";
                tbInDBInfo.Visibility = Visibility.Visible;
            }

            // Several items and none stored: both counts come from total, and tbDrop gets the
            // plural hint. The single-item tbDrop block at the end never applies here, since total
            // exceeds 1.
            if (total > 1 && inDB == 0)
            {
                tbFound.Text = total.ToString();
                tbInDB.Text = "0";
                tbNotInDB.Text = total.ToString();
                tbDrop.Text = "The items are not in your database. Click the View Items button to add an item.";
                tbDrop.Visibility = Visibility.Visible;
            }

            // Some of several items are stored. The two inner blocks differ only in how tbNotInDB
            // is written: total 5 and inDB 4 writes 1, while total 5 and inDB 2 writes 3. When
            // inDB equals total, neither inner block runs and the next block handles that case.
            if (total > 1 && inDB > 0)
            {
                if ((total - inDB) == 1)
                {
                    tbFound.Text = total.ToString();
                    tbInDB.Text = inDB.ToString();
                    tbNotInDB.Text = "1";
                    tbInDBInfo.Text = "The item(s) in the list are already in your database. Click the Show button to view the item on the Launch Panel or click the View Items button to add an item.";
                    tbInDBInfo.Visibility = Visibility.Visible;
                }

                if ((total - inDB) > 1)
                {
                    tbFound.Text = total.ToString();
                    tbInDB.Text = inDB.ToString();
                    tbNotInDB.Text = (total - inDB).ToString();
                    tbInDBInfo.Text = "The item(s) in the list are already in your database. Click the Show button to view the item on the Launch Panel or click the View Items button to add an item.";
                    tbInDBInfo.Visibility = Visibility.Visible;
                }
            }

            // All of several items are stored, so tbNotInDB becomes 0. Search is left as it was,
            // because the total > inDB block below does not run.
            if (total > 1 && total == inDB)
            {
                tbFound.Text = total.ToString();
                tbInDB.Text = inDB.ToString();
                tbNotInDB.Text = (total - inDB).ToString();
                tbInDBInfo.Text = "The items are already in your database.";
                tbInDBInfo.Visibility = Visibility.Visible;
            }

            // Search is enabled only when some found item is not yet stored. This method never
            // disables it, so an earlier enable stays in effect.
            if (total > inDB)
            {
                btnSearch.IsEnabled = true;
                btnSearch.Foreground = Brushes.Black;

                if (inDB > 0)
                {
                    tbInDBInfo.Text = "The item(s) in the list are already in your database. Click the Show button to view the item on the Launch Panel or click the View Items button to add an item.";
                    tbInDBInfo.Visibility = Visibility.Visible;
                }
            }

            // For total 1 and inDB 0 this single-item hint is the only change to tbDrop.
            // tbInDBInfo is not touched, because the inDB > 0 test above fails.
            if (total == 1 && inDB == 0)
            {
                tbDrop.Text = "The item is not in your database. Click the View Items button to add the item.";
                tbDrop.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Fills the description and path boxes from the values MouseDownHandler stored in uiOps.
        /// </summary>
        private void showItemInformation()
        {
            txtViewEditDescription.Text = uiOps.progDescription;
            // MouseDownHandler doubled each single quote for DropHandler; the box shows the raw path.
            txtShowPath.Text = uiOps.filePath.Replace("''", "'");

        }


        /// <summary>
        /// Resolves the row under the mouse and reads its ProgSubGroup into a local variable.
        /// Nothing outside the method is changed.
        /// </summary>
        private void MouseEnterHandler(object sender, MouseEventArgs e)
        {
            string subGroup = string.Empty;
            ListBox lb = (ListBox)sender;
            object data = GetObjectDataFromListBoxPoint(lb, e.GetPosition(lb));

            if (data != null)
            {
                subGroup = (data as DataRowView).Row["ProgSubGroup"].ToString();

            }
        }



        /// <summary>
        /// In view/edit mode this also opens the edit popup for the item. While rbStart is checked
        /// the method returns at once, so no drag begins and uiOps keeps its earlier values.
        /// DoDragDrop blocks until the drop finishes, so a drop handled in this window sees
        /// isInternalDragDrop still set to true.
        /// </summary>
        private void MouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            if ((bool)rbStart.IsChecked)
            {
                return;
            }

            uiOps.isInternalDragDrop = true;
            ListBox listBox = (ListBox)sender;
            //to keep a reference to the list box that is the source of this drag
            dragSource = listBox;

            // Null when the press was not on an item, for example on empty space below the last
            // row. In that case no fields are read and no drag starts.
            object data = GetObjectDataFromListBoxPoint(listBox, e.GetPosition(listBox));

            if (data != null)
            {
                uiOps.progName = (data as DataRowView).Row["ProgName"].ToString();
                uiOps.progGroup = (data as DataRowView).Row["ProgGroup"].ToString();
                uiOps.subGroup = (data as DataRowView).Row["ProgSubGroup"].ToString();
                uiOps.filePath = (data as DataRowView).Row["FileLocation"].ToString();
                uiOps.progVersion = (data as DataRowView).Row["FileVersion"].ToString();
                uiOps.progDescription = (data as DataRowView).Row["FileDescription"].ToString();

                // Single quotes are doubled so the path can sit inside the quoted literal of the
                // DataTable.Select expression in DropHandler. For example, C:\it's\a.exe is stored
                // as C:\it''s\a.exe. showItemInformation undoes this before display.
                if (uiOps.filePath.Contains("'"))
                {
                    uiOps.filePath = uiOps.filePath.Replace("'", "''");
                }

                string name = string.Empty;
                int subGroupIndex = 0;
                int visible = 0;

                // The boxes are cleared before refilling. The main-group name and the combo index
                // both come from the sub-group, through getGroupNameFromSubGrp and
                // getIndexFromSubGrp.
                txtViewEditName.Text = string.Empty;
                txtViewEditDescription.Text = string.Empty;
                txtShowVer.Text = string.Empty;
                txtShowMG.Text = string.Empty;
                txtShowCount.Text = string.Empty;

                txtViewEditName.Text = uiOps.progName;
                txtViewEditDescription.Text = uiOps.progDescription;
                txtShowVer.Text = uiOps.progVersion;
                name = getGroupNameFromSubGrp(uiOps.subGroup);
                txtShowMG.Text = name;
                subGroupIndex = getIndexFromSubGrp(uiOps.subGroup);
                cboShowSG.SelectedIndex = subGroupIndex;
                txtShowCount.Text = (data as DataRowView).Row["Ranking"].ToString();

                // A Visible value of 1 selects cboVisibility index 0. Any other value, such as 0,
                // selects index 1.
                visible = Convert.ToInt32((data as DataRowView).Row["Visible"]);
                if (visible == 1)
                {
                    cboVisibility.SelectedIndex = 0;
                }
                else
                {
                    cboVisibility.SelectedIndex = 1;
                }

                // Update starts disabled for each newly picked item. In view/edit mode it is also
                // shown greyed.
                btnUpdateRecord.IsEnabled = false;

                // In view/edit mode the popup opens before the drag begins. The main icons are
                // disabled, the close and help buttons hidden, and ProgBorder dimmed to half
                // opacity.
                if ((bool)rbViewEdit.IsChecked)
                {
                    btnUpdateRecord.Foreground = Brushes.Gray;
                    btnUpdateRecord.Visibility = Visibility.Visible;
                    popupViewEdit.IsOpen = true;
                    runAnimation();
                    disableMainGrpIconsAndButtons();
                    btnCloseSetup.Visibility = Visibility.Hidden;
                    btnHelp.Visibility = Visibility.Hidden;
                    ProgBorder.Opacity = 0.5;
                }

                DragDrop.DoDragDrop(listBox, data, DragDropEffects.Move);
                //to clean up our little hack from earlier
                uiOps.isInternalDragDrop = false;

            }

            // This also runs when no item was hit. The boxes then show whatever uiOps held from
            // the previous pick.
            if ((bool)rbViewEdit.IsChecked)
            {
                showItemInformation();
            }
        }

        /// <summary>
        /// Moves the dragged program into the list box it was dropped on. A box whose name contains
        /// Visible gives the row Visible 1, and any other box gives 0. Name and path come from
        /// uiOps as MouseDownHandler set them. The sub-group comes from the dropped DataRowView
        /// when one is present, and otherwise from uiOps.subGroup.
        /// </summary>
        private void DropHandler(object sender, DragEventArgs e)
        {
            string filePath = string.Empty;
            string name = string.Empty;
            string subgrpName = string.Empty;
            string grpName = string.Empty;
            int visible = 1;

            #region Drop
            ListBox listBox = (ListBox)sender;

            object data = e.Data.GetData(typeof(DataRowView));
            filePath = uiOps.filePath;
            name = uiOps.progName;
            subgrpName = uiOps.subGroup;

            if (data != null)
            {
                subgrpName = (data as DataRowView).Row["ProgSubGroup"].ToString();
            }

            grpName = getGroupNameFromSubGrp(subgrpName);

            if (listBox.Name.Contains("Visible"))
            {
                visible = 1;
            }
            else
            {
                visible = 0;
            }

            // Select uses DataTable expression syntax, where a quote inside a string literal is
            // written twice; this is why filePath arrives with its quotes already doubled. Only
            // the first matching row is edited.
            DataRow[] foundEl = dtPrograms.Select("FileLocation = '" + filePath + "'");

            foundEl[0]["ProgName"] = name;
            foundEl[0]["ProgGroup"] = grpName;
            foundEl[0]["ProgSubGroup"] = subgrpName;
            foundEl[0]["Visible"] = visible;
            // AcceptChanges commits the edits in the table before it is written to its fixed XML
            // file.
            dtPrograms.AcceptChanges();
            dtPrograms.WriteXml("C:\\ConcordXML\\Database\\Concord.xml");

            // The three refresh calls take the row's sub-group, so the views are rebuilt for the
            // group the item now belongs to.
            loadDataBase(subgrpName);
            updateLists(subgrpName);
            updateOrgLists(subgrpName);
            #endregion
        }


        /// <summary>
        /// Maps a point inside the list box to the data item of the ListBoxItem under it. Hit
        /// testing returns the innermost element, such as a text element in the item template. The
        /// loop therefore climbs the visual tree until ItemContainerGenerator recognises a
        /// container. Reaching the list box itself, or hitting no element at all, yields null.
        /// </summary>
        private static object GetObjectDataFromPoint(ListBox source, Point point)
        {

            UIElement element = source.InputHitTest(point) as UIElement;

            if (element != null)
            {

                object data = DependencyProperty.UnsetValue;

                while (data == DependencyProperty.UnsetValue)
                {

                    // ItemFromContainer returns DependencyProperty.UnsetValue for any element that
                    // is not an item container of this list box.
                    data = source.ItemContainerGenerator.ItemFromContainer(element);



                    if (data == DependencyProperty.UnsetValue)
                    {

                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }



                    // The check comes after the step up. Once the parent reached is the list box,
                    // the search stops before asking the generator about the list box itself.
                    if (element == source)
                    {

                        return null;
                    }
                }



                if (data != DependencyProperty.UnsetValue)
                {

                    return data;
                }
            }



            return null;
        }

        /// <summary>
        /// Same hit-test walk as GetObjectDataFromPoint. MouseEnterHandler and MouseDownHandler
        /// call this one.
        /// </summary>
        private static object GetObjectDataFromListBoxPoint(ListBox source, Point point)
        {
            UIElement element = source.InputHitTest(point) as UIElement;

            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    data = source.ItemContainerGenerator.ItemFromContainer(element);

                    if (data == DependencyProperty.UnsetValue)
                    {
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }

                    if (element == source)
                    {
                        return null;
                    }
                }

                if (data != DependencyProperty.UnsetValue)
                {
                    return data;
                }
            }

            return null;
        }
        #endregion


        #region Mouse Over Functions

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Returns the button to the shared default background, the same scRGB value that
        /// resetButtonBackgroundColour uses.
        /// </summary>
        private void button_MouseLeave(object sender, MouseEventArgs e)
        {

            Button btn = (Button)sender;
            BrushConverter bc = new BrushConverter();
            Brush br = (Brush)bc.ConvertFrom("sc#1, 0.4, 0.75, 0.9");
            btn.Background = br;
        }
        #endregion

        #region MainGroup And SubGroup Buttons

        /// <summary>
        /// Hovering a sub-group button selects it, unless chkMainMouse is checked, in which case
        /// hovering does nothing. The selection is the button's caption. It is stored in
        /// uiOps.subGroup before setButtonParam receives the highlight brush. All buttons are reset
        /// first so that no earlier highlight remains.
        /// </summary>
        private void btnSubGroup_MouseEnter(object sender, MouseEventArgs e)
        {
            string grp = string.Empty;
            Button sub = (Button)sender;
            grp = sub.Content.ToString();

            if ((bool)chkMainMouse.IsChecked)
            {
                return;
            }

            uiOps.subGroup = grp;
            BrushConverter bc = new BrushConverter();
            Brush br = (Brush)bc.ConvertFrom("#19d122");
            resetButtonBackgroundColour();
            setButtonParam(sub, grp, br);

        }

        /// <summary>
        /// Stores the clicked button's caption as the organise sub-group. The lists are not
        /// refreshed here.
        /// </summary>
        private void orgSubGrp_Click(object sender, RoutedEventArgs e)
        {
            string subGroup = string.Empty;
            Button btn = (Button)sender;
            subGroup = btn.Content.ToString();
            uiOps.orgSubGroup = subGroup;

        }
        /// <summary>
        /// Organise-side counterpart of btnSubGroup_MouseEnter: chkOrgMouse turns hover off. Unlike
        /// the main handler, this one does not write uiOps.subGroup.
        /// </summary>
        private void btnOrgSubGroup_MouseEnter(object sender, MouseEventArgs e)
        {
            string grp = string.Empty;
            Button sub = (Button)sender;
            grp = sub.Content.ToString();

            if ((bool)chkOrgMouse.IsChecked)
            {
                return;
            }

            BrushConverter bc = new BrushConverter();
            Brush br = (Brush)bc.ConvertFrom("#19d122");
            resetButtonBackgroundColour();
            setOrgButtonParam(sub, grp, br);

        }

        /// <summary>
        /// Paints the three btnGrp buttons and all eighteen sub-group buttons with one default
        /// brush. Callers apply their highlight after this call.
        /// </summary>
        private void resetButtonBackgroundColour()
        {
            BrushConverter bc = new BrushConverter();
            Brush br = (Brush)bc.ConvertFrom("sc#1, 0.4, 0.75, 0.9");
            btnGrp_1.Background = br;
            btnGrp_2.Background = br;
            btnGrp_3.Background = br;

            btnMG1Sub1.Background = br;
            btnMG1Sub2.Background = br;
            btnMG1Sub3.Background = br;

            btnMG2Sub3.Background = br;
            btnMG2Sub1.Background = br;
            btnMG2Sub2.Background = br;

            btnMG3Sub3.Background = br;
            btnMG3Sub1.Background = br;
            btnMG3Sub2.Background = br;

            btnMG4Sub3.Background = br;
            btnMG4Sub1.Background = br;
            btnMG4Sub2.Background = br;

            btnMG5Sub3.Background = br;
            btnMG5Sub1.Background = br;
            btnMG5Sub2.Background = br;

            btnMG6Sub1.Background = br;
            btnMG6Sub2.Background = br;
            btnMG6Sub3.Background = br;

        }
        #endregion

        #region Show All Lists
        /// <summary>
        /// Rebinds lstPrograms to a fresh DataView over dtPrograms. With chkMainFilter unchecked,
        /// the view keeps visible rows of subGrp whose name contains uiOps.filterText. With it
        /// checked, the view searches every row by name alone, across groups and hidden rows.
        /// ItemsSource is cleared first, so an empty table leaves the list empty and skips the
        /// rest.
        /// </summary>
        private void updateLists(string subGrp)
        {
            DataView dvPrograms = new DataView(dtPrograms);
            string name = string.Empty;

            lstPrograms.ItemsSource = null;

            if (dtPrograms.Rows.Count > 0)
            {
                if (chkMainFilter.IsChecked == false)
                {
                    try
                    {
                        // LIKE with % on both sides matches the filter text anywhere in ProgName,
                        // so an empty filter text matches every name. If the expression fails to
                        // parse, setting RowFilter throws, and the catch leaves the view without a
                        // filter.
                        dvPrograms.RowFilter = "ProgSubGroup = '" + subGrp + "' AND Visible = 1 AND ProgName LIKE '%" + uiOps.filterText + "%'";
                    }
                    catch (Exception)
                    {


                    }
                    
                }
                else
                {
                    try
                    {
                        dvPrograms.RowFilter = "ProgName LIKE '%" + uiOps.filterText + "%'";
                        dvPrograms.Sort = "ProgName";
                    }
                    catch (Exception)
                    {


                    }
                    
                }

                // The rank setting replaces any sort set above. Ranked lists put the highest
                // Ranking first and break ties by name.
                if ((bool)chkMainRank.IsChecked)
                {
                    dvPrograms.Sort = "Ranking DESC, ProgName ASC";
                }
                else
                {
                    try
                    {
                        dvPrograms.Sort = "ProgName";
                    }
                    catch (Exception)
                    {
                        
                        
                    }
                    

                }

                // More than ten rows shows the vertical scroll bar. The horizontal one stays
                // hidden either way.
                if (dvPrograms.Count > 10)
                {
                    lstPrograms.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Visible);
                    lstPrograms.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
                }
                else
                {
                    lstPrograms.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
                    lstPrograms.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
                }

                lstPrograms.ItemsSource = dvPrograms;

                //Make the appropriate group visible
                name = getGroupNameFromSubGrp(subGrp);
                // Group canvases are touched only while tabControl1 is hidden. A filtered search
                // spans all groups, so it disables the main icons and hides every group rather
                // than showing one. The checks use main-group names: for example, Audio gives
                // Multimedia and therefore canvasGrp1.
                if (tabControl1.Visibility == Visibility.Hidden)
                {
                    if (chkMainFilter.IsChecked == false)
                    {
                        if (name == "Multimedia")
                        {
                            canvasGrp1.Visibility = Visibility.Visible;
                        }
                        if (name == "Graphics")
                        {
                            canvasGrp2.Visibility = Visibility.Visible;
                        }
                        if (name == "Home")
                        {
                            canvasGrp3.Visibility = Visibility.Visible;
                        }
                        if (name == "Internet")
                        {
                            canvasGrp4.Visibility = Visibility.Visible;
                        }
                        if (name == "Office")
                        {
                            canvasGrp5.Visibility = Visibility.Visible;
                        }
                        if (name == "System")
                        {
                            canvasGrp6.Visibility = Visibility.Visible;
                        }

                        showGroup(subGrp);

                    }
                    else
                    {
                        disableMainGrpIconsAndButtons();
                        hideAllGroups();
                    }
                }



            }
        }

        /// <summary>
        /// Maps a sub-group to a cboShowSG position. Positions come in blocks of four, one block
        /// per main group: Audio, Photo and Video give 0 to 2, Draw gives 4, Games gives 8, and
        /// System gives 22. Indices 3, 7, 11, 15 and 19 are never returned. An unknown name falls
        /// back to 0, the same index as Audio.
        /// </summary>
        public static int getIndexFromSubGrp(string subGrpName)
        {
            int retVal = 0;

            switch (subGrpName)
            {
                case "Audio":
                    retVal = 0;
                    break;
                case "Photo":
                    retVal = 1;
                    break;

                case "Video":
                    retVal = 2;
                    break;

                case "Draw":
                    retVal = 4;
                    break;
                case "Edit":
                    retVal = 5;
                    break;

                case "Graphics":
                    retVal = 6;
                    break;

                case "Games":
                    retVal = 8;
                    break;
                case "Hobby":
                    retVal = 9;
                    break;

                case "Home":
                    retVal = 10;
                    break;

                case "Fav A to M":
                    retVal = 12;
                    break;
                case "Fav N to Z":
                    retVal = 13;
                    break;

                case "Internet":
                    retVal = 14;
                    break;

                case "Documents":
                    retVal = 16;
                    break;
                case "Folders":
                    retVal = 17;
                    break;

                case "Programs":
                    retVal = 18;
                    break;

                case "File":
                    retVal = 20;
                    break;
                case "Security":
                    retVal = 21;
                    break;

                case "System":
                    retVal = 22;
                    break;

                default:
                    retVal = 0;
                    break;

            }

            return retVal;
        }

        /// <summary>
        /// Uses the same three-per-group split as showGroup. Graphics, Home, Internet and System
        /// are each both a sub-group and the main group they map to. Unknown names give an empty
        /// string.
        /// </summary>
        public static string getGroupNameFromSubGrp(string subGrpName)
        {
            string retVal = string.Empty;

            switch (subGrpName)
            {
                case "Audio":
                case "Photo":
                case "Video":
                    retVal = "Multimedia";
                    break;

                case "Draw":
                case "Edit":
                case "Graphics":
                    retVal = "Graphics";
                    break;

                case "Games":
                case "Hobby":
                case "Home":
                    retVal = "Home";
                    break;

                case "Fav A to M":
                case "Fav N to Z":
                case "Internet":
                    retVal = "Internet";
                    break;

                case "Documents":
                case "Folders":
                case "Programs":
                    retVal = "Office";
                    break;

                case "File":
                case "Security":
                case "System":
                    retVal = "System";
                    break;

                default:
                    retVal = string.Empty;
                    break;

            }

            return retVal;
        }
        #endregion

        #region Show Organise lists
        /// <summary>
        /// Rebinds the organise screen's two lists to views over dtPrograms, filtered by Visible
        /// and by uiOps.orgFilterText. The clearing happens inside the row-count check, so an empty
        /// table leaves both lists bound as they were.
        /// </summary>
        private void updateOrgLists(string subGrp)
        {
            DataView dvVisible = new DataView(dtPrograms);
            DataView dvHidden = new DataView(dtPrograms);

            string name = string.Empty;

            if (dtPrograms.Rows.Count > 0)
            {
                lstGrpHidden.ItemsSource = null;
                lstGrpVisible.ItemsSource = null;

                if (chkOrgFilter.IsChecked == false)
                {
                    try
                    {
                        // dvHidden feeds the hidden list (Visible = 0) and dvVisible the visible
                        // list (Visible = 1). Both are limited to subGrp unless chkOrgFilter is
                        // checked.
                        dvHidden.RowFilter = "ProgSubGroup = '" + subGrp + "' AND Visible = 0 AND ProgName LIKE '%" + uiOps.orgFilterText + "%'";

                        dvVisible.RowFilter = "ProgSubGroup = '" + subGrp + "' AND Visible = 1 AND ProgName LIKE '%" + uiOps.orgFilterText + "%'";
                    }
                    catch (Exception)
                    {
                        
                        
                    }
                    
                }
                else
                {
                    try
                    {
                        dvHidden.RowFilter = "Visible = 0 AND ProgName LIKE '%" + uiOps.orgFilterText + "%'";

                        dvVisible.RowFilter = "Visible = 1 AND ProgName LIKE '%" + uiOps.orgFilterText + "%'";
                    }
                    catch (Exception)
                    {
                        
                        
                    }
                    
                }

                // Both views share one sort order, chosen by chkOrgRank.
                if ((bool)chkOrgRank.IsChecked)
                {
                    dvHidden.Sort = "Ranking DESC, ProgName ASC";
                    dvVisible.Sort = "Ranking DESC, ProgName ASC";
                }
                else
                {
                    dvHidden.Sort = "ProgName";
                    dvVisible.Sort = "ProgName";
                }

                // The three mode radio buttons are shown only when at least one row appears in
                // either list.
                if (dvHidden.Count > 0 || dvVisible.Count > 0)
                {
                    rbViewEdit.Visibility = Visibility.Visible;
                    rbDragDrop.Visibility = Visibility.Visible;
                    rbStart.Visibility = Visibility.Visible;
                }
                else
                {
                    rbViewEdit.Visibility = Visibility.Hidden;
                    rbDragDrop.Visibility = Visibility.Hidden;
                    rbStart.Visibility = Visibility.Hidden;
                }

                //Make the appropriate group visible
                if (chkOrgFilter.IsChecked == false)
                {
                    // With chkOrgFilter checked the lists span all groups, so no group's buttons
                    // are selected.
                    showGroup(subGrp);
                }

                // tb shows only when the hidden list is empty and the visible list is not.
                // lstGrpHidden_DragEnter collapses it once a drag reaches the hidden list.
                if (dvHidden.Count == 0 && dvVisible.Count > 0)
                {
                    tb.Visibility = Visibility.Visible;
                }
                else
                {
                    tb.Visibility = Visibility.Collapsed;
                }

                // The highlight is applied before the views are bound; the lists are assigned
                // last.
                setOrgButtonColour(subGrp);

                lstGrpHidden.ItemsSource = dvHidden;
                lstGrpVisible.ItemsSource = dvVisible;
            }

        }
        #endregion


        /// <summary>
        /// Only collapses tb. It sets no drag effects and changes nothing else.
        /// </summary>
        private void lstGrpHidden_DragEnter(object sender, DragEventArgs e)
        {
            if (tb.Visibility == Visibility.Visible)
            {
                tb.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Paints btnGrp_1 and the button for subGrp with a highlight brush, without clearing other
        /// buttons. btnGrp_1 is painted for every subGrp, so Photo changes both btnGrp_1 and
        /// btnMG1Sub2. An unknown name paints only btnGrp_1. The numbering follows the captions
        /// showGroup writes, so Graphics is btnMG2Sub3 while Draw is btnMG2Sub1.
        /// </summary>
        private void setFirstRunButtonColour(string subGrp)
        {
            BrushConverter bc = new BrushConverter();
            Brush br = (Brush)bc.ConvertFrom("#ff98fb98");
            btnGrp_1.Background = br;

            switch (subGrp)
            {
                case "Audio":
                    btnMG1Sub1.Background = br;
                    break;
                case "Photo":
                    btnMG1Sub2.Background = br;
                    break;
                case "Video":
                    btnMG1Sub3.Background = br;
                    break;

                case "Graphics":
                    btnMG2Sub3.Background = br;
                    break;
                case "Draw":
                    btnMG2Sub1.Background = br;
                    break;
                case "Edit":
                    btnMG2Sub2.Background = br;
                    break;

                case "Games":
                    btnMG3Sub1.Background = br;
                    break;
                case "Hobby":
                    btnMG3Sub2.Background = br;
                    break;
                case "Home":
                    btnMG3Sub3.Background = br;
                    break;

                case "Internet":
                    btnMG4Sub3.Background = br;
                    break;
                case "Fav A to M":
                    btnMG4Sub1.Background = br;
                    break;
                case "Fav N to Z":
                    btnMG4Sub2.Background = br;
                    break;

                case "Programs":
                    btnMG5Sub3.Background = br;
                    break;
                case "Documents":
                    btnMG5Sub1.Background = br;
                    break;
                case "Folders":
                    btnMG5Sub2.Background = br;
                    break;

                case "File":
                    btnMG6Sub1.Background = br;
                    break;
                case "Security":
                    btnMG6Sub2.Background = br;
                    break;
                case "System":
                    btnMG6Sub3.Background = br;
                    break;
            }

        }
        /// <summary>
        /// Labels the btnGrp buttons for the first main group and loads the organise lists with its
        /// first sub-group. updateGrp2List to updateGrp6List do the same for their groups. The
        /// method does not reset colours itself. However, updateOrgLists calls showGroup when
        /// chkOrgFilter is unchecked, and showGroup resets and repaints the buttons.
        /// </summary>
        private void updateGrp1List()
        {
            btnGrp_1.Content = "Audio";
            btnGrp_2.Content = "Photo";
            btnGrp_3.Content = "Video";
            setFirstRunButtonColour("Audio");
            updateOrgLists("Audio");
        }

        private void updateGrp2List()
        {
            btnGrp_1.Content = "Draw";
            btnGrp_2.Content = "Edit";
            btnGrp_3.Content = "Graphics";
            setFirstRunButtonColour("Draw");
            updateOrgLists("Draw");
        }

        private void updateGrp3List()
        {
            btnGrp_1.Content = "Games";
            btnGrp_2.Content = "Hobby";
            btnGrp_3.Content = "Home";
            setFirstRunButtonColour("Games");
            updateOrgLists("Games");
        }

        private void updateGrp4List()
        {
            btnGrp_1.Content = "Fav A to M";
            btnGrp_2.Content = "Fav N to Z";
            btnGrp_3.Content = "Internet";
            setFirstRunButtonColour("Fav A to M");
            updateOrgLists("Fav A to M");
        }

        private void updateGrp5List()
        {
            btnGrp_1.Content = "Documents";
            btnGrp_2.Content = "Folders";
            btnGrp_3.Content = "Programs";
            setFirstRunButtonColour("Documents");
            updateOrgLists("Documents");
        }

        private void updateGrp6List()
        {
            btnGrp_1.Content = "File";
            btnGrp_2.Content = "Security";
            btnGrp_3.Content = "System";
            setFirstRunButtonColour("File");
            updateOrgLists("File");
        }

        /// <summary>
        /// While a drag passes over the first group image, the organise lists switch to that
        /// group's first sub-group. Drags flagged in uiOps.isExternalDragDrop are ignored.
        /// </summary>
        private void image1_DragEnter(object sender, DragEventArgs e)
        {
            if (uiOps.isExternalDragDrop) return;
            resetButtonBackgroundColour();
            updateGrp1List();
        }

        /// <summary>
        /// Same for the second group, which opens on Draw.
        /// </summary>
        private void image2_DragEnter(object sender, DragEventArgs e)
        {
            if (uiOps.isExternalDragDrop) return;
            resetButtonBackgroundColour();
            updateGrp2List();
        }

    }
}
