/*
 * Checks how XPSLibraryWrapper names export destinations inside a fresh temp folder. Names are
 * built from the input file's name plus an extension. If that name is taken, a space and a counter
 * are appended. Passing true as the last argument returns the plain name even when it exists.
 * Expected paths are compared after Unix turns the wrapper's backslashes into slashes.
 */
using System;
using System.IO;
using Xunit;

namespace XPS_to_PDF.Tests
{
    /// <summary>
    /// The destination naming rules of XPSLibraryWrapper that every export rests on.
    /// </summary>
    public class WrapperNamingTests : IDisposable
    {
        /// <summary>
        /// A GUID per instance, so runs never see each other's files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "xps-naming-" + Guid.NewGuid().ToString("N"));
        private readonly XPSLibraryWrapper wrapper = new XPSLibraryWrapper();

        public WrapperNamingTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The wrapper joins with a backslash, which Mono reads as a separator under MONO_IOMAP=all.
        /// </summary>
        private static string Unix(string path)
        {
            return path.Replace('\\', '/');
        }

        [Fact]
        public void GetUniqueFilePath_TakesAFreeNameAndNumbersATakenOne()
        {
            // The input directory does not need to exist. Only the name "report" from
            // "/in/report.xps" is used, placed under folder.
            string first = wrapper.GetUniqueFilePath(folder, "/in/report.xps", ".pdf", false);
            Assert.Equal(Path.Combine(folder, "report.pdf"), Unix(first));

            // Creating the file makes "report.pdf" taken. The same call then yields "report
            // 1.pdf", and after that file exists, "report 2.pdf".
            File.WriteAllText(first, "");
            Assert.Equal(Path.Combine(folder, "report 1.pdf"), Unix(wrapper.GetUniqueFilePath(folder, "/in/report.xps", ".pdf", false)));
            File.WriteAllText(Path.Combine(folder, "report 1.pdf"), "");
            Assert.Equal(Path.Combine(folder, "report 2.pdf"), Unix(wrapper.GetUniqueFilePath(folder, "/in/report.xps", ".pdf", false)));

            // True returns the taken first name unchanged, with no counter appended.
            Assert.Equal(Unix(first), Unix(wrapper.GetUniqueFilePath(folder, "/in/report.xps", ".pdf", true)));
        }

        [Fact]
        public void CreateUniqueFolderInDirectory_CreatesTheFolderAndNumbersATakenOne()
        {
            // Unlike GetUniqueFilePath, this call creates the directory. So the second call finds
            // "report" taken and creates "report 1".
            string first = wrapper.CreateUniqueFolderInDirectory(folder, "/in/report.xps", false);
            Assert.Equal(Path.Combine(folder, "report"), Unix(first));
            Assert.True(Directory.Exists(first));

            string second = wrapper.CreateUniqueFolderInDirectory(folder, "/in/report.xps", false);
            Assert.Equal(Path.Combine(folder, "report 1"), Unix(second));
            Assert.True(Directory.Exists(second));

            Assert.Equal(Unix(first), Unix(wrapper.CreateUniqueFolderInDirectory(folder, "/in/report.xps", true)));
        }
    }
}
