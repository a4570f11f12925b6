/*
 * Sets up the application's main window: a four-image slide show, a fade-out storyboard for the
 * tab control, and a one-time import of a program list from a CSV file into an XML database. The
 * constructor runs the import through checkFirstRun before the other startup steps. checkFirstRun
 * parses the CSV with csvToDataTable and trims each row's version and description. It then writes
 * the rows to the database, renames the CSV so the import does not run again, and copies the
 * database and settings files to a backup folder.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Media;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Management;
using Microsoft.VisualBasic.FileIO;
using Concord;
namespace Concord
{
    public partial class Window1 : System.Windows.Window
    {
        /// <summary>
        /// Built in the constructor to fade tabControl1's opacity from 1 to 0 over two seconds; the
        /// target is set by name, so it must be begun against an element whose name scope contains
        /// tabControl1.
        /// </summary>
        private Storyboard myStoryboard;
        private DispatcherTimer _tmr = new DispatcherTimer();
        private List<BitmapImage> _lstImages = new List<BitmapImage>();
        /// <summary>
        /// Index into _lstImages of the slide currently shown in img1; it starts at 0, the first
        /// slide.
        /// </summary>
        private int _intCurrentImageIndex = 0;
        private int slideInterval = 5;

        private ListBox dragSource = null;
        private ArrayList lstOpSys = new ArrayList();
        private ArrayList lstPCSys = new ArrayList();
        private ArrayList lstRemDisks = new ArrayList();
        private ArrayList lstFixedDisks = new ArrayList();
        private ArrayList lstPCVideo = new ArrayList();
        private ArrayList lstPCSound = new ArrayList();
        private ArrayList lstPCPrinters = new ArrayList();
        private ArrayList lstPCTimeZone = new ArrayList();
        private ArrayList lstPCProcessor = new ArrayList();
        private ArrayList lstPCBios = new ArrayList();
        private ArrayList lstPCNetwork = new ArrayList();
        private ArrayList lstPCModem = new ArrayList();
        private UIOperations uiOps = new UIOperations();
        private AddRecord addRec = new AddRecord();
        private FileTypes filetype = new FileTypes();
        private DataTable dtPrograms = new DataTable();
        private DataTable dtSettings = new DataTable();
        private DataTable dtFilter = new DataTable();
        private DataView dvSelect = new DataView(); 
        private DataView dvNotIn = new DataView();

        /// <summary>
        /// The Win32 GetVersionEx fills the passed structure, and it needs the structure's size
        /// member set before the call.
        /// </summary>
        [DllImport("kernel32.Dll")]
        public static extern Int16 GetVersionEx(ref OSVERSIONINFO o);
        public Window1()
        {
            InitializeComponent();
            #region Slide Show Images
            _lstImages.Add(new BitmapImage(new Uri("/Slide_Images/slide1.jpg", UriKind.RelativeOrAbsolute)));
            _lstImages.Add(new BitmapImage(new Uri("/Slide_Images/slide2.jpg", UriKind.RelativeOrAbsolute)));
            _lstImages.Add(new BitmapImage(new Uri("/Slide_Images/slide3.jpg", UriKind.RelativeOrAbsolute)));
            _lstImages.Add(new BitmapImage(new Uri("/Slide_Images/slide4.jpg", UriKind.RelativeOrAbsolute)));
            // The first slide is shown at once; the timer is hooked up below but not started here.
            img1.Source = _lstImages[_intCurrentImageIndex];
            #endregion Slide Show Images

            _tmr.Tick += new EventHandler(Timer_Tick);
            lblCopyright.Text = "Copyright © 2009-2013 Jordan Reyes";

            // The first-run import runs before any other startup step in the constructor.
            checkFirstRun();
            getStartUpInfo();
            minimizeAllWindows();
            checkStartupStatus();
            
            lstFileDrop.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
            lstGrpVisible.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
            lstGrpHidden.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);

            DoubleAnimation myDoubleAnimation = new DoubleAnimation();
            myDoubleAnimation.From = 1.0;
            myDoubleAnimation.To = 0.0;
            myDoubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(2));
            myStoryboard = new Storyboard();
            myStoryboard.Children.Add(myDoubleAnimation);
            Storyboard.SetTargetName(myDoubleAnimation, tabControl1.Name);
            Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath(Control.OpacityProperty));
            getSystemInformation();
            setButtonText();
            setComboText();
            setRadioButtonText();
        }
        private void Concord_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so it is only called from the
            // left-button-down handler, which lets the window be dragged by any part of it.
            DragMove();
        }
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // The link's absolute URI is handed to the shell, which opens it with its default
            // handler; marking the event handled stops WPF from navigating as well.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
        private void checkFirstRun()
        {
            // The CSV's presence is the first-run marker; once the database is written it is
            // renamed to .bak, so later starts skip this block.
            if (File.Exists(@"C:\ConcordXML\FirstLoad\FirstLoadPrograms.csv"))
            {
                string strExtension = string.Empty;
                string strPath = string.Empty;
                string strVersion = string.Empty;
                string strDesc = string.Empty;
                DataTable firstLoad;
                try
                {
                    // With the header flag set, column names come from the first CSV line with
                    // spaces turned into underscores, so the file needs FileLocation,
                    // FileDescription and FileVersion columns for the lookups below.
                    firstLoad = csvToDataTable(true);
                }
                catch (System.Exception)
                {
                    // An empty or unreadable spreadsheet skips the import.
                    return;
                }
                firstLoad.TableName = "Temp";
                // Clone copies only the columns, so rows that pass the checks below are the only
                // ones written.
                DataTable firstLoadNew = firstLoad.Clone();
                foreach (DataRow row in firstLoad.Rows)
                {
                    strPath = row["FileLocation"].ToString();
                    strDesc = row["FileDescription"].ToString();
                    strExtension = System.IO.Path.GetExtension(strPath);
                    // WriteXml names each row element after the table name, so the database rows
                    // are written as Concord elements.
                    firstLoadNew.TableName = "Concord";

                    // An existing .exe gets its version read from the file, cut to 50 characters,
                    // and its description cut to 200. For example, a 230-character description
                    // keeps its first 200.
                    if (strExtension.ToUpper() == ".EXE" && File.Exists(strPath))
                    {
                        strVersion = FileInfo.getFileVersion(strPath);
                        if (strVersion.Length > 50)
                        {
                            try
                            {
                                strVersion = strVersion.Substring(0, 50);
                                row["FileVersion"] = strVersion;
                            }
                            catch (System.Exception)
                            {
                                strVersion = "Unknown";
                            }
                        }
                        row["FileVersion"] = strVersion;
                        if (strDesc.Length > 200)
                        {
                            try
                            {
                                strDesc = strDesc.Substring(0, 200);
                                row["FileDescription"] = strDesc;
                            }
                            catch (System.Exception)
                            {
                                strDesc = "";
                            }
                        }
                        row["FileDescription"] = strDesc;
                        firstLoadNew.ImportRow(row);
                    }
                    // Web addresses and non-.exe entries get the version "Unknown" instead of a
                    // read one. An .exe path that does not exist, such as C:\missing.exe, fails
                    // both tests and is not imported.
                    if (strPath.Contains("http://") || strExtension.ToUpper() != ".EXE")
                    {
                        row["FileVersion"] = "Unknown";
                        if (strDesc.Length > 200)
                        {
                            try
                            {
                                strDesc = strDesc.Substring(0, 200);
                                row["FileDescription"] = strDesc;
                            }
                            catch (System.Exception)
                            {
                            }
                        }
                        firstLoadNew.ImportRow(row);
                    }
                }

                try
                {
                    // Overwrites any existing database file with the imported rows.
                    firstLoadNew.WriteXml(@"C:\ConcordXML\Database\Concord.xml");
                }
                catch (System.Exception)
                {
                    // The spreadsheet is kept, so the import runs again on the next start.
                    return;
                }

                try
                {
                    // If the rename fails the CSV stays, and the import repeats on the next start.
                    File.Move(@"C:\ConcordXML\FirstLoad\FirstLoadPrograms.csv", @"C:\ConcordXML\FirstLoad\FirstLoadPrograms.bak");
                }
                catch (System.Exception)
                {
                }

                try
                {
                    if (File.Exists(@"C:\ConcordXML\Database\Concord.xml"))
                    {
                        // Both backup copies overwrite earlier backups, and each is skipped when
                        // its source file is absent.
                        File.Copy(@"C:\ConcordXML\Database\Concord.xml", @"C:\ConcordXML\Backup\Data\Concord.xml", true);
                    }
                }
                catch (System.Exception)
                {
                }

                try
                {
                    if (File.Exists(@"C:\ConcordXML\Database\Settings.xml"))
                    {
                        File.Copy(@"C:\ConcordXML\Database\Settings.xml", @"C:\ConcordXML\Backup\Data\Settings.xml", true);
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }
        /// <summary>
        /// Always reads the fixed first-load CSV path; the flag only decides whether line one
        /// supplies column names or is read as data.
        /// </summary>
        public static DataTable csvToDataTable(bool isRowOneHeader)
        {
            DataTable dt = new DataTable();
            // Each line is read as CSV, so a quoted field may hold commas. Blank lines are skipped,
            // missing fields stay empty, and extra fields are dropped.
            string[] lines = System.IO.File.ReadAllLines(@"C:\ConcordXML\FirstLoad\FirstLoadPrograms.csv");
            // checkFirstRun catches this and skips the import.
            if (lines.Length == 0)
            {
                throw new Exception("CSV File Appears to be Empty");
            }

            // The column count is set by splitting line one on plain commas, unlike the data
            // lines, which are parsed as CSV.
            string[] headerrow = lines[0].Split(',');
            int startrow = 0;

            if (isRowOneHeader)
            {
                startrow = 1;
                for (int i = 0; i < headerrow.Length; i++)
                {
                    // For example, "File Location" becomes the column File_Location.
                    headerrow[i] = headerrow[i].Replace(" ", "_");
                    dt.Columns.Add(headerrow[i], typeof(string));
                }
            }
            else
            {
                for (int i = 0; i < headerrow.Length; i++)
                {
                    // Columns are named col1, col2 and onward, one per comma-separated field in
                    // line one.
                    dt.Columns.Add("col" + (i + 1).ToString(), typeof(string));
                }
            }

            for (int i = startrow; i < lines.Length; i++)
            {
                // A fresh parser per line means a quoted field cannot span lines.
                TextFieldParser parser = new TextFieldParser(new StringReader(lines[i]));
                parser.SetDelimiters(",");
                parser.TrimWhiteSpace = false;
                string[] fields = parser.ReadFields();
                if (fields == null)
                {
                    continue;
                }
                var dr = dt.NewRow();
                // For example, with four columns, a six-field line fills all four and drops two,
                // while a two-field line leaves columns three and four as DBNull.
                for (int j = 0; j < headerrow.Length && j < fields.Length; j++)
                {
                    dr[j] = fields[j];
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
    }
}
