/*
 * Holds three independent kind flags; nothing here keeps them mutually exclusive, and each starts
 * false as a default bool.
 */
namespace Concord
{
    public class FileTypes
    {
        private bool _isExe;
        public bool isExe
        {
            get { return _isExe; }
            set { _isExe = value; }
        }

        private bool _isLink;
        public bool isLink
        {
            get { return _isLink; }
            set { _isLink = value; }
        }

        private bool _isURL;
        public bool isURL
        {
            get { return _isURL; }
            set { _isURL = value; }
        }
    }
}
