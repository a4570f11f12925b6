/*
 * A plain bag of UI state: paths and names, program details, group and filter text, drag-and-drop
 * kind flags and six group flags. Every property is a bare get/set with no logic, each string
 * starts empty and each bool false, and nothing here validates values or keeps related ones in
 * step, so callers must set and reset them themselves.
 */
using System.Windows;
using System.Windows.Controls;

namespace Concord
{
    public class UIOperations
    {
        private string _fileName = string.Empty;
        public string fileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// Stored apart from fileName; setting a path does not derive a name, so both must be
        /// assigned when they need to agree.
        /// </summary>
        private string _filePath = string.Empty;
        public string filePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        private string _workPath = string.Empty;
        public string workPath
        {
            get { return _workPath; }
            set { _workPath = value; }
        }

        private string _progName = string.Empty;
        public string progName
        {
            get { return _progName; }
            set { _progName = value; }
        }

        private string _progGroup = string.Empty;
        public string progGroup
        {
            get { return _progGroup; }
            set { _progGroup = value; }
        }

        private string _subGroup = string.Empty;
        public string subGroup
        {
            get { return _subGroup; }
            set { _subGroup = value; }
        }

        /// <summary>
        /// A separate slot from subGroup; assigning either never changes the other, and nothing
        /// here copies one into the other.
        /// </summary>
        private string _orgSubGroup = string.Empty;
        public string orgSubGroup
        {
            get { return _orgSubGroup; }
            set { _orgSubGroup = value; }
        }

        private string _progDescription = string.Empty;
        public string progDescription
        {
            get { return _progDescription; }
            set { _progDescription = value; }
        }

        /// <summary>
        /// Free text with no format check.
        /// </summary>
        private string _progVersion = string.Empty;
        public string progVersion
        {
            get { return _progVersion; }
            set { _progVersion = value; }
        }

        private string _filterText = string.Empty;
        public string filterText
        {
            get { return _filterText; }
            set { _filterText = value; }
        }

        /// <summary>
        /// Likewise separate from filterText; any comparison or restore between the two is up to
        /// the caller.
        /// </summary>
        private string _orgFilterText = string.Empty;
        public string orgFilterText
        {
            get { return _orgFilterText; }
            set { _orgFilterText = value; }
        }

        private bool _isFile = false;
        public bool isFile
        {
            get { return _isFile; }
            set { _isFile = value; }
        }

        /// <summary>
        /// The drop flags below are independent: several can be true at once, and nothing clears
        /// one when another is set.
        /// </summary>
        private bool _isFileDrop = false;
        public bool isFileDrop
        {
            get { return _isFileDrop; }
            set { _isFileDrop = value; }
        }

        private bool _isURLDrop = false;
        public bool isURLDrop
        {
            get { return _isURLDrop; }
            set { _isURLDrop = value; }
        }

        private bool _isExternalDragDrop = false;
        public bool isExternalDragDrop
        {
            get { return _isExternalDragDrop; }
            set { _isExternalDragDrop = value; }
        }

        private bool _isInternalDragDrop = false;
        public bool isInternalDragDrop
        {
            get { return _isInternalDragDrop; }
            set { _isInternalDragDrop = value; }
        }

        /// <summary>
        /// isGrp1 to isGrp6 are independent too, and this class has no reset method, so clearing
        /// them means assigning false to each of the six.
        /// </summary>
        private bool _isGrp1 = false;
        public bool isGrp1
        {
            get { return _isGrp1; }
            set { _isGrp1 = value; }
        }

        private bool _isGrp2 = false;
        public bool isGrp2
        {
            get { return _isGrp2; }
            set { _isGrp2 = value; }
        }

        private bool _isGrp3 = false;
        public bool isGrp3
        {
            get { return _isGrp3; }
            set { _isGrp3 = value; }
        }

        private bool _isGrp4 = false;
        public bool isGrp4
        {
            get { return _isGrp4; }
            set { _isGrp4 = value; }
        }

        private bool _isGrp5 = false;
        public bool isGrp5
        {
            get { return _isGrp5; }
            set { _isGrp5 = value; }
        }

        private bool _isGrp6 = false;
        public bool isGrp6
        {
            get { return _isGrp6; }
            set { _isGrp6 = value; }
        }

    }
}
