/*
 * Holds one program entry as plain fields behind get/set properties: its main group, an active
 * flag, name, file name and location, two version strings, icon location, description, ranking,
 * link name and path, and a full name. Nothing here validates or links the values, and each setter
 * stores exactly what it is given. clearGroups resets most of them so one instance can be reused
 * for the next entry.
 */
namespace Concord {
    public class AddRecord {
        private string _strMainGroup = string.Empty;
        public string strMainGroup {
            get { return _strMainGroup; }
            set { _strMainGroup = value; }
        }

        //MainGroup types
        private string _strCD = string.Empty;
        private string _strDVD = string.Empty;
        private string _strMusic = string.Empty;
        private string _strCapture = string.Empty;
        private string _strDraw = string.Empty;
        private string _strEdit = string.Empty;
        private string _strHome = string.Empty;
        private string _strGames = string.Empty;
        private string _strHobby = string.Empty;
        private string _strBrowse = string.Empty;
        private string _strDownloads = string.Empty;
        private string _strFavourites = string.Empty;
        private string _strOffice1 = string.Empty;
        private string _strOffice2 = string.Empty;
        private string _strOffice3 = string.Empty;
        private string _strDisk = string.Empty;
        private string _strFile = string.Empty;
        private string _strSecurity = string.Empty;

        private int _intActive = 0;
        /// <summary>
        /// A plain int with no range check; clearGroups sets it back to 0, its starting value.
        /// </summary>
        public int intActive
        {
            get { return _intActive; }
            set { _intActive = value; }
        }

        private string _strProgName = string.Empty;
        /// <summary>
        /// The property name differs from its field _strProgName, and clearGroups writes the field
        /// directly, so searching for programName alone misses that reset.
        /// </summary>
        public string programName
        {
            get { return _strProgName; }
            set { _strProgName = value; }
        }

        private string _strFileName = string.Empty;
        public string fileName
        {
            get { return _strFileName; }
            set { _strFileName = value; }
        }

        private string _strFileLocation = string.Empty;
        public string fileLocation
        {
            get{return _strFileLocation;}
            set { _strFileLocation = value; }
        }

        /// <summary>
        /// Resets 11 of the 13 property-backed fields to empty or 0 by writing the fields directly,
        /// leaving _intRanking and _fullName as they were; an instance reused after this call still
        /// carries those two values from the previous entry.
        /// </summary>
        public void clearGroups()
        {
            _strMainGroup = string.Empty;
            _intActive = 0;
            _strProgName = string.Empty;
            _strFileName = string.Empty;
            // _strFileVersion and the other fields assigned below it are declared further down; C#
            // field order does not matter inside a method, so their position has no effect here.
            _strFileVersion = string.Empty;
            _strFileLocation = string.Empty;
            _strIconLocation = string.Empty;
            _strVersion = string.Empty;
            _strProgramDescription = string.Empty;
            _lnkFileName = string.Empty;
            _lnkFilePath = string.Empty;
        }

        private string _strFileVersion = string.Empty;
        public string fileVersion
        {
            get { return _strFileVersion; }
            set { _strFileVersion = value; }
        }

        private string _strIconLocation = string.Empty;
        public string iconLocation
        {
            get { return _strIconLocation; }
            set { _strIconLocation = value; }
        }

        private string _strVersion = string.Empty;
        /// <summary>
        /// Separate from fileVersion; setting one never changes the other.
        /// </summary>
        public string strVersion
        {
            get { return _strVersion; }
            set { _strVersion = value; }
        }

        private string _strProgramDescription = string.Empty;
        public string programDescription
        {
            get { return _strProgramDescription; }
            set { _strProgramDescription = value; }
        }

        private int _intRanking = 0;
        public int intRanking
        {
            get { return _intRanking; }
            set { _intRanking = value; }
        }

        private string _lnkFileName = string.Empty;
        public string lnkFileName
        {
            get { return _lnkFileName; }
            set { _lnkFileName = value; }
        }

        private string _lnkFilePath = string.Empty;
        public string lnkFilePath
        {
            get { return _lnkFilePath; }
            set { _lnkFilePath = value; }
        }

        private string _fullName = string.Empty;
        public string fullName
        {
            get { return _fullName; }
            set { _fullName = value; }
        }
    }
}
