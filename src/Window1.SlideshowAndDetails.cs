/*
 * Runs a two-image cross-fade slideshow on a timer and handles the buttons that start it and set
 * its interval. It also opens and closes the detail, help and warning popups. Picking a row in the
 * details list copies its Program, Version and Location into addRec and enables Add. A button's
 * CommandParameter path is launched through the shell, and picking a group reloads the database
 * and lists for that SubGroup. The handlers share _lstImages, _intCurrentImageIndex,
 * slideInterval, _tmr and addRec.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Data;
using System.Windows.Threading;

namespace Concord
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : System.Windows.Window
    {
        #region Slideshow ------------------------------------------------------
        private void Timer_Tick(object sender, EventArgs e)
        {
            Image imgNext;
            Storyboard sbBoard;

            // The image at full opacity is the one on screen, so its storyboard fades it out and
            // the other image is loaded with the next slide.
            if (img1.Opacity == 1.0)
            {
                sbBoard = (Storyboard)FindResource("FaderStoryboard_Hide1_Show2");
                imgNext = img2;
            }
            else
            {
                sbBoard = (Storyboard)FindResource("FaderStoryboard_Hide2_Show1");
                imgNext = img1;
            }
            // The index wraps to the start. With four images, index 3 becomes 0; otherwise it goes
            // up by one.
            if (_intCurrentImageIndex + 1 >= _lstImages.Count)
            {
                _intCurrentImageIndex = 0;
            }
            else
            {
                _intCurrentImageIndex++;
            }

            string[] captions = { "Broken Hill", "Sculpture", "Sturt's Desert Pea", "Sunset" };
            // The caption is picked by the same index as the image, so caption order follows the
            // order of _lstImages.
            txtSlideCaption.Text = captions[_intCurrentImageIndex];

            // The source is set before the storyboard begins, so the image fading in already shows
            // the new slide.
            imgNext.Source = _lstImages[_intCurrentImageIndex];
            sbBoard.Begin();
        }

        private void btnRun_Click(object sender, RoutedEventArgs e)
        {
            // The slider is locked because slideInterval is read into the timer only here, when
            // the show starts.
            sliderDuration.IsEnabled = false;
            // slideInterval is whole seconds: a value of 5 gives a five-second tick.
            _tmr.Interval = new TimeSpan(0, 0, slideInterval);
            _tmr.Start();

            btnRun.IsEnabled = false;
            btnRun.Foreground = System.Windows.Media.Brushes.Gray;

            btnStop.IsEnabled = true;
            btnStop.Foreground = System.Windows.Media.Brushes.Black;

            stkDuration.Visibility = System.Windows.Visibility.Hidden;
            txtSlideCaption.Visibility = System.Windows.Visibility.Visible;
        }

        private void sliderDuration_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The null check skips events raised while the window is still loading, before the
            // label exists.
            if (lblDuration != null)
            {
                double value = sliderDuration.Value;
                lblDuration.Content = value.ToString() + " seconds";
                try
                {
                    // Convert.ToInt32 rounds to the nearest even number on a tie, so 2.5 gives 2
                    // and 3.5 gives 4. A value too large for an int falls to the catch and becomes
                    // 5.
                    slideInterval = Convert.ToInt32(value);
                }
                catch (Exception)
                {
                    // Set as default
                    slideInterval = 5;
                }
            }
        }

        private void btnClosePersonalPopup_Click(object sender, RoutedEventArgs e)
        {
            grdPersonal.Visibility = System.Windows.Visibility.Visible;
            stkPersonal.Visibility = System.Windows.Visibility.Hidden;
        }

        private void btnCloseDBWarningPopup_Click(object sender, RoutedEventArgs e)
        {
            // Closing the warning puts back the main icons, the setup close button, the help
            // button and the progress border that the warning left hidden.
            popupDBWarning.IsOpen = false;
            enableMainGrpIconsAndButtons();
            btnCloseSetup.Visibility = System.Windows.Visibility.Visible;
            btnHelp.Visibility = System.Windows.Visibility.Visible;
            resetAnimation();

            ProgBorder.Opacity = 1.0;
        }
        private void btnDBDelete_Click(object sender, RoutedEventArgs e)
        {
            // The popup is closed before deleteInvalidItems runs.
            popupDBWarning.IsOpen = false;

            deleteInvalidItems();
        }
        private void btnDBDelete_MouseEnter(object sender, MouseEventArgs e)
        {
            btnDBDelete.Background = System.Windows.Media.Brushes.LightCoral;
        }

        // Popup to view record properties and detailed help
        private void imgPropertiesHelp_MouseDown(object sender, MouseButtonEventArgs e)
        {
            borderViewEditHelp.Visibility = System.Windows.Visibility.Visible;
        }


        #endregion

        #region View Details, Run and Close ------------------------------------
        private void btnCloseViewDetailsPopup_Click(object sender, RoutedEventArgs e)
        {
            popupViewDetails.IsOpen = false;
        }

        private void btnViewDetails_Click(object sender, RoutedEventArgs e)
        {
            popupViewDetails.IsOpen = true;
        }

        // Set ViewDetails data to add shortlaunch
        private void lvViewDetails_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string strProgramName = String.Empty;
            string strFileVersion = string.Empty;
            string strFileLocation = string.Empty;

            try
            {
                //  cast to DataRowView to get to your typed row
                DataRowView rowView = lvViewDetails.SelectedItem as DataRowView;

                // If there is no row or a column is missing, the exception is swallowed, addRec
                // keeps its earlier values and Add is disabled.
                strProgramName = rowView["Program"].ToString();
                strFileVersion = rowView["Version"].ToString();
                strFileLocation = rowView["Location"].ToString();

                // The fields are set on addRec before getAddRecordFileType is called.
                addRec.programName = strProgramName;
                addRec.fileVersion = strFileVersion;
                addRec.fileLocation = strFileLocation;
                getAddRecordFileType();

                btnAddRecord.IsEnabled = true;
                btnAddRecord.Foreground = System.Windows.Media.Brushes.Black;
            }
            catch (Exception)
            {
                btnAddRecord.IsEnabled = false;
                btnAddRecord.Foreground = System.Windows.Media.Brushes.Gray;
            }

            // The popup closes whether or not the selected row was valid.
            popupViewDetails.IsOpen = false;
        }

        // Run a program
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var param = ((System.Windows.Controls.Button)sender).CommandParameter;
            string strParam = param.ToString();
            // The directory and file name are taken before the quote replacement below, so
            // strFileName keeps any doubled quotes. It is only passed on for the error popup.
            string strWorkPath = FileInfo.GetDirectoryName(strParam);
            string strFileName = FileInfo.getFileNameWithExtension(strParam);
            // Doubled single quotes are collapsed, so "O''Brien" becomes "O'Brien" in the path
            // that is started.
            if (strParam.Contains("''"))
            {
                strParam = strParam.Replace("''", "'");
            }
            // The working directory gets the same collapsing so that it matches the launched path.
            if (strWorkPath.Contains("''"))
            {
                strWorkPath = strWorkPath.Replace("''", "'");
            }

            popupViewDetails.IsOpen = false;
            runAddItemsProgram(strWorkPath, strParam, strFileName);
        }

        void runAddItemsProgram(string workPath, string filePath, string program)
        {
            Process ps = new Process();  // Used for running external applications
            ps.StartInfo.FileName = filePath;
            ps.StartInfo.WorkingDirectory = workPath;
            // With shell execute the OS opens the path by its file association, so documents and
            // shortcuts start as well as executables.
            ps.StartInfo.UseShellExecute = true;

            // If the start fails, the organise-page error popup is shown.
            try
            {
                ps.Start();
            }
            catch (Exception)
            {
                showOrgStartError(workPath, program);
            }
            // The Process is disposed whether or not the start succeeded. This releases only the
            // local handle and does not stop the launched program.
            ps.Dispose();
        }
        #endregion

        #region Group Selection ------------------------------------------------
        private void lstFileDrop_Click(object sender, RoutedEventArgs e)
        {
            string strGrpName = String.Empty;

            try
            {
                // The SubGroup name comes from the row bound to the clicked button.
                DataRowView item = (sender as System.Windows.Controls.Button).DataContext as DataRowView;

                strGrpName = item["SubGroup"].ToString();

                // Setup is closed and all groups hidden before the chosen group's data is loaded
                // and its lists refreshed. If the row is missing or the load fails, the error is
                // swallowed and nothing further happens.
                closeSetup();
                hideAllGroups();
                loadDataBase(strGrpName);
                updateLists(strGrpName);
            }
            catch (Exception)
            {
                
            }
        }
        #endregion

        #region Warning Pop Ups ------------------------------------------------

        void btnCloseDeleteWarningPopup_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling the delete warning returns the user to the view/edit popup it came from.
            popupDeleteWarning.IsOpen = false;
            popupViewEdit.IsOpen = true;
        }

        void btnCloseImgDeleteWarningPopup_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling the image delete warning reopens the delete popup.
            popupImgDeleteWarning.IsOpen = false;
            popupDelete.IsOpen = true;
        }
        #endregion
    }
}
