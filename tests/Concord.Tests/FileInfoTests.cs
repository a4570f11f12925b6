/*
 * Pins the path, name, version and capitalisation helpers to fixed strings and to one plain text
 * file in the working folder.
 */
using System.IO;
using Xunit;

namespace Concord.Tests
{
    public class FileInfoTests
    {
        [Fact]
        public void GetDirectoryNameCutsAtTheLastBackslash()
        {
            Assert.Equal(@"C:\Apps", FileInfo.GetDirectoryName(@"C:\Apps\a.exe"));
            // A name with no backslash has no folder part, so the result is empty.
            Assert.Equal(string.Empty, FileInfo.GetDirectoryName("a.exe"));
        }

        [Fact]
        public void getFileNameWithoutExtensionFallsBackToTheCapitalisedFileName()
        {
            // Only the first letter is raised, so mcTool becomes McTool.
            Assert.Equal("McTool", FileInfo.getFileNameWithoutExtension("mcTool.exe"));
        }

        [Fact]
        public void getFileVersionIsUnknownForAFileWithNoVersion()
        {
            File.WriteAllText("plain.txt", "no version here");
            // A text file carries no version resource.
            Assert.Equal("Unknown", FileInfo.getFileVersion("plain.txt"));
        }

        [Fact]
        public void CapitalizeUpperCasesOnlyTheFirstLetter()
        {
            Assert.Equal("McDonald", stringOperations.Capitalize("mcDonald"));
            Assert.Equal(string.Empty, stringOperations.Capitalize(string.Empty));
        }
    }
}
