/*
 * Fixed absolute paths under C:\ConcordXML, plus the display names for six main groups, their
 * three subgroups each, and four slide captions.
 */
namespace Concord {
    class progConstants {
        public const string DEFAULT_SEARCH_PATH = @"C:\";
        /// <summary>
        /// Constants ending in _PATH are folders that end in a backslash, so a file name can be
        /// appended directly, while the file constants below end in a file name.
        /// </summary>
        public const string TEMPIMAGES_PATH = @"C:\ConcordXML\Images\TempImages\";
        public const string FIRSTLOAD_PATH = @"C:\ConcordXML\FirstLoad\";
        public const string FIRSTLOAD_FILE = @"C:\ConcordXML\FirstLoad\FirstLoadPrograms.csv";
        public const string BACKUPLINK_LOCATION_PATH = @"C:\ConcordXML\Backup\Links\";
        public const string BACKUPDATA_LOCATION_PATH = @"C:\ConcordXML\Backup\Data\";
        public const string IMAGE_LOCATION_DOCTYPES_PATH = @"C:\ConcordXML\Images\Default\";
        /// <summary>
        /// DataAccess reads these same two paths as its own literals, so changing them here alone
        /// does not move where it reads.
        /// </summary>
        public const string DATABASE_LOCATION = @"C:\ConcordXML\Database\Concord.xml";
        public const string SETTINGS_LOCATION = @"C:\ConcordXML\Database\Settings.xml";
        /// <summary>
        /// Backup copies keep the same file names inside BACKUPDATA_LOCATION_PATH.
        /// </summary>
        public const string DATABASE_BAKLOCATION = @"C:\ConcordXML\Backup\Data\Concord.xml";
        public const string SETTINGS_BAKLOCATION = @"C:\ConcordXML\Backup\Data\Settings.xml";
        public const string SUBGRP = "Programs";
        public const string mainGrp1 = "Multimedia";
        public const string mainGrp2 = "Graphics";
        public const string mainGrp3 = "Home";
        public const string mainGrp4 = "Internet";
        public const string mainGrp5 = "Office";
        public const string mainGrp6 = "System";
        /// <summary>
        /// The number after mg matches mainGrpN; several subgroups share their main group's name
        /// (Graphics, Home, Internet, System), and mg5sub3 equals SUBGRP, so a name alone does not
        /// identify its group.
        /// </summary>
        public const string mg1sub1 = "Audio";
        public const string mg1sub2 = "Photo";
        public const string mg1sub3 = "Video";
        public const string mg2sub1 = "Draw";
        public const string mg2sub2 = "Edit";
        public const string mg2sub3 = "Graphics";
        public const string mg3sub1 = "Games";
        public const string mg3sub2 = "Hobby";
        public const string mg3sub3 = "Home";
        public const string mg4sub1 = "Fav A to M";
        public const string mg4sub2 = "Fav N to Z";
        public const string mg4sub3 = "Internet";
        public const string mg5sub1 = "Documents";
        public const string mg5sub2 = "Folders";
        public const string mg5sub3 = "Programs";
        public const string mg6sub1 = "File";
        public const string mg6sub2 = "Security";
        public const string mg6sub3 = "System";
        public const string slideCap1 = "Broken Hill";
        public const string slideCap2 = "Sculpture";
        public const string slideCap3 = "Sturt's Desert Pea";
        public const string slideCap4 = "Sunset";
    }
}
