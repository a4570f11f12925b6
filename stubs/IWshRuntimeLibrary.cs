// Stand-in for the Windows Script Host type library (IWshRuntimeLibrary), which no package serves.
// It holds only the members Concord calls: CreateShortcut reads an existing .lnk file by the
// published Shell Link binary format and gives its full name and target path.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShell
    {
        object CreateShortcut(string PathLink);
    }

    public interface IWshShortcut
    {
        string FullName { get; }
        string TargetPath { get; }
    }

    public class WshShellClass : IWshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    class WshShortcut : IWshShortcut
    {
        private const int HEADER_SIZE = 0x4C;
        private const int HAS_LINK_TARGET_ID_LIST = 0x1;
        private const int HAS_LINK_INFO = 0x2;
        private const int VOLUME_ID_AND_LOCAL_BASE_PATH = 0x1;

        private string _fullName = string.Empty;
        public string FullName
        {
            get { return _fullName; }
        }

        private string _targetPath = string.Empty;
        public string TargetPath
        {
            get { return _targetPath; }
        }

        public WshShortcut(string pathLink)
        {
            _fullName = Path.GetFullPath(pathLink);
            try
            {
                byte[] data = File.ReadAllBytes(pathLink);
                if (BitConverter.ToInt32(data, 0) != HEADER_SIZE)
                {
                    return;
                }
                int linkFlags = BitConverter.ToInt32(data, 20);
                int pos = HEADER_SIZE;
                // The LinkTargetIDList is skipped: a two-byte size, then that many bytes.
                if ((linkFlags & HAS_LINK_TARGET_ID_LIST) != 0)
                {
                    pos += 2 + BitConverter.ToUInt16(data, pos);
                }
                // LinkInfo offsets count from the start of the LinkInfo structure.
                if ((linkFlags & HAS_LINK_INFO) != 0 && (BitConverter.ToInt32(data, pos + 8) & VOLUME_ID_AND_LOCAL_BASE_PATH) != 0)
                {
                    string localBasePath = readString(data, pos + BitConverter.ToInt32(data, pos + 16));
                    string commonPathSuffix = readString(data, pos + BitConverter.ToInt32(data, pos + 24));
                    _targetPath = localBasePath + commonPathSuffix;
                }
            }
            catch (Exception)
            {
                _targetPath = string.Empty;
            }
        }

        private static string readString(byte[] data, int start)
        {
            int end = Array.IndexOf(data, (byte)0, start);
            return Encoding.Default.GetString(data, start, end - start);
        }
    }
}
