/*
 * Runs the wrapper's exports end to end on a generated XPS file and checks the files that land in
 * the output folder. The constructor writes a two-page report.xps into a fresh temp folder and
 * points DestinationPath at its "out" subfolder. Each test sets conversionSettings fields, then
 * calls Export, which always submits that same file. Outputs are looked up by name: report.pdf or
 * report.txt directly in "out", and image files in "out/report". Dispose removes the whole temp
 * folder afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace XPS_to_PDF.Tests
{
    /// <summary>
    /// The exports through XPSLibraryWrapper, done by the stand-in library found beside this assembly,
    /// on a two-page XPS file that each test writes: each page has the text "Page n" and shows one image.
    /// </summary>
    public class ConversionTests : IDisposable
    {
        private const string Xps = "http://schemas.microsoft.com/xps/2005/06";
        /// <summary>
        /// Base64 bytes written as the package's Image.png part, which both pages reference.
        /// </summary>
        private const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEklEQVR42mP4zwAE/0Ho/38GAB7vBPwTJBfCAAAAAElFTkSuQmCC";

        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID gives every test its own folder,
        /// and no output is left over from another test.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "xps-conversion-" + Guid.NewGuid().ToString("N"));
        private readonly string source;
        private readonly string output;
        private readonly XPSLibraryWrapper wrapper = new XPSLibraryWrapper();

        public ConversionTests()
        {
            source = Path.Combine(folder, "report.xps");
            output = Path.Combine(folder, "out");
            Directory.CreateDirectory(output);
            WriteXps(source, 2);
            // Set once here. Each test varies only conversionSettings, before Export runs the
            // conversion.
            wrapper.DestinationPath = output;
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A minimal XPS package: one document of pages, each with a Glyphs run and a Path filled by an ImageBrush.
        /// </summary>
        private static void WriteXps(string path, int pages)
        {
            // The archive must be disposed before the package is read. Leaving this using block
            // writes the zip's central directory.
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                Part(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                    + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Default Extension=\"fdseq\" ContentType=\"application/vnd.ms-package.xps-fixeddocumentsequence+xml\"/>"
                    + "<Default Extension=\"fdoc\" ContentType=\"application/vnd.ms-package.xps-fixeddocument+xml\"/>"
                    + "<Default Extension=\"fpage\" ContentType=\"application/vnd.ms-package.xps-fixedpage+xml\"/>"
                    + "<Default Extension=\"ttf\" ContentType=\"application/vnd.ms-opentype\"/>"
                    + "<Default Extension=\"png\" ContentType=\"image/png\"/></Types>");
                Part(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + "<Relationship Id=\"R0\" Type=\"http://schemas.microsoft.com/xps/2005/06/fixedrepresentation\" Target=\"/Document.fdseq\"/></Relationships>");
                // The root relationship in _rels/.rels points here. From this sequence, the fixed
                // document is found, and from that document, the pages.
                Part(zip, "Document.fdseq", "<FixedDocumentSequence xmlns=\"" + Xps + "\"><DocumentReference Source=\"Documents/1.fdoc\"/></FixedDocumentSequence>");
                // PageContent sources are relative to Documents/1.fdoc, so "Pages/n.fpage"
                // resolves to the Documents/Pages entries written below.
                Part(zip, "Documents/1.fdoc", "<FixedDocument xmlns=\"" + Xps + "\">"
                    + string.Concat(Enumerable.Range(1, pages).Select(n => "<PageContent Source=\"Pages/" + n + ".fpage\"/>")) + "</FixedDocument>");
                for (int n = 1; n <= pages; n++)
                {
                    // Width 816 and height 1056 are what GetFileInfo is expected to report. The
                    // image test's 408 is derived from this width. From Documents/Pages, the
                    // ImageBrush source "../../Image.png" resolves to the package root, so every
                    // page shares one image part.
                    Part(zip, "Documents/Pages/" + n + ".fpage", "<FixedPage xmlns=\"" + Xps + "\" Width=\"816\" Height=\"1056\" xml:lang=\"en-US\">"
                        + "<Glyphs FontUri=\"/Font.ttf\" FontRenderingEmSize=\"16\" OriginX=\"96\" OriginY=\"96\" Fill=\"#FF000000\" UnicodeString=\"Page " + n + "\"/>"
                        + "<Path Data=\"M 96,200 L 160,200 160,264 96,264 Z\"><Path.Fill><ImageBrush ImageSource=\"../../Image.png\" Viewbox=\"0,0,2,2\" ViewboxUnits=\"Absolute\""
                        + " Viewport=\"96,200,64,64\" ViewportUnits=\"Absolute\"/></Path.Fill></Path></FixedPage>");
                }
                // Copies a font from a fixed system path into the package. CreateEntryFromFile
                // throws if that file is absent, and then every test fails in the constructor.
                zip.CreateEntryFromFile("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", "Font.ttf");
                using (Stream stream = zip.CreateEntry("Image.png").Open())
                {
                    byte[] png = Convert.FromBase64String(Png);
                    stream.Write(png, 0, png.Length);
                }
            }
        }

        private static void Part(ZipArchive zip, string name, string xml)
        {
            // Disposing the writer flushes the text and closes the entry stream. Only one entry of
            // a Create-mode archive can be open at a time, so each entry must be closed before the
            // next is made.
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open()))
            {
                writer.Write(xml);
            }
        }

        private void Export(XPSConversionType type)
        {
            wrapper.conversionSettings.m_ConversionType = type;
            // The output file or folder name comes from the input's file name, "report".
            wrapper.CallXPStoPDFConversion(new List<XPSFileObject> { new XPSFileObject(source, 2) });
        }

        [Fact]
        public void GetFileInfo_ReadsPageCountAndFirstPageSize()
        {
            XPSFileInfo info = new XPSFileInfo { m_SorucePath = source };

            // A return value of 0 is what this call is expected to give on a readable file. The
            // fields below are filled through the ref argument.
            Assert.Equal(0, XPSLibraryWrapper.GetFileInfo(ref info));
            Assert.Equal(2, info.m_PageCount);
            Assert.Equal(816, info.m_PageWidth);
            Assert.Equal(1056, info.m_PageHeight);
        }

        [Fact]
        public void ExportToPdf_WritesEveryPage()
        {
            Export(XPSConversionType.kXPSToPDFConversionType);

            string pdf = File.ReadAllText(Path.Combine(output, "report.pdf"), Encoding.ASCII);
            Assert.StartsWith("%PDF", pdf);
            // The \b after "Page" keeps "/Type /Pages" from matching. So only the two page objects
            // are counted, not the page tree node.
            Assert.Equal(2, Regex.Matches(pdf, @"/Type\s*/Page\b").Count);
        }

        [Fact]
        public void ExportToUtf16Text_WritesEachPagesTextInOrder()
        {
            Export(XPSConversionType.kXPSToUTF16TextConversionType);

            byte[] text = File.ReadAllBytes(Path.Combine(output, "report.txt"));
            // The first two bytes are skipped as a byte order mark. The rest is decoded as
            // little-endian UTF-16, with one line per page in page order.
            Assert.Equal("Page 1\nPage 2\n", Encoding.Unicode.GetString(text, 2, text.Length - 2));
        }

        [Fact]
        public void ExportToText_FollowsThePageRange()
        {
            wrapper.conversionSettings.m_PageRangeType = PageRangeType.kPageRangeOption;
            wrapper.conversionSettings.m_StartPage = 2;
            // The end page lies beyond the document's two pages. Only page 2 is expected, so the
            // range is clipped to the existing pages rather than rejected.
            wrapper.conversionSettings.m_EndPage = 5;
            Export(XPSConversionType.kXPSToUTF8TextConversionType);

            Assert.Equal("Page 2\n", File.ReadAllText(Path.Combine(output, "report.txt")));
        }

        [Fact]
        public void ExportToImages_WritesOneImagePerPageInAFolderNamedAfterTheInput()
        {
            wrapper.conversionSettings.m_ImageType = XImageType.kXImageTypePNG;
            wrapper.conversionSettings.m_Resolution = 48;
            Export(XPSConversionType.kXPSToImageConversionType);

            string[] images = Directory.GetFiles(Path.Combine(output, "report"), "*.png");
            Assert.Equal(2, images.Length);
            byte[] png = File.ReadAllBytes(images[0]);
            // In a PNG, bytes 16 to 19 hold the IHDR width, big-endian. Bytes 18 and 19 are enough
            // here. 816 units at 96 per inch, rendered at 48 dpi, gives 816 × 48 / 96 = 408
            // pixels.
            Assert.Equal(408, (png[18] << 8) | png[19]);
        }

        [Fact]
        public void ExtractImages_SavesEachImageThePagesUseOnce()
        {
            wrapper.conversionSettings.m_ImageType = XImageType.kXImageTypeJPEG;
            wrapper.conversionSettings.m_CompressionQuality = 80;
            Export(XPSConversionType.kXPSImageExtractionType);

            // Both pages point at the same Image.png part. The extraction is expected to save it
            // once, not once per page.
            Assert.Single(Directory.GetFiles(Path.Combine(output, "report"), "*.jpg"));
        }
    }
}
