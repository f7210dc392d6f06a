using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace XPS_to_PDF
{
    public enum XPSConversionType
	{
        /// <summary>
        ///  use this value to specify regular file conversion 
        /// </summary>
		kXPSToPDFConversionType		= 0x0000,

        /// <summary>
        /// use this value to specify SVG file conversion 
        /// </summary>
		kXPSToSVGConversionType		= 0x0001,
        
        /// <summary>
        /// use this value to specify UTF8 text file conversion
        /// </summary>
		kXPSToUTF8TextConversionType	= 0x0002,
        
        /// <summary>
        /// use this value to specify UTF16 file conversion
        /// </summary>
		kXPSToUTF16TextConversionType	= 0x0003,

        /// <summary>
        /// use this valut to specify image conversion of XPS as JPEG
        /// </summary>
		kXPSToJPEGExtractionType	= 0x0004,

        /// <summary>
        /// use this value to specify image conversion of XPS as JPEG2000
        /// </summary>
		kXPSToJP2000ExtractionType	= 0x0005,

        /// <summary>
        /// use this value to specify image conversion of XPS as PNG
        /// </summary>
		kXPSToPNGExtractionType		= 0x0006,

        /// <summary>
        /// use this value to specify image conversion of XPS as TIFF
        /// </summary>
		kXPSToTIFFExtractionType    = 0x0007,

        /// <summary>
        /// use this value to specify image conversion of XPS as BMP
        /// </summary>
		kXPSToBMPExtractionType     = 0x0008,

        /// <summary>
        /// use this value to specify conversion of XPS as RTF
        /// </summary>
		kXPSToRtfConversionType     = 0x0009,

        /// <summary>
        /// use this value to specify image conversion of XPS as specified by the user
        /// </summary>
		kXPSToImageConversionType   = 0x000a,

        /// <summary>
        /// use this value to specify image extraction from an XPS file
        /// </summary>
        kXPSImageExtractionType     = 0x000b,
 
        /// <summary>
        /// use this valut to specify installer code validation 
        /// </summary>
		kXPSInstallerValidationType = 0x000c

	}

	public enum XImageCompressionType {
        /// <summary>
        /// default is to choose LZW for RGB colour images and CCITT for 1 bit / pixel B&W images
        /// </summary>
		kXDefaultCompressionType = 0,
        
        /// <summary>
        /// Use JPEG as compression algorithm 
        /// </summary>
		kXJPEGCompressionType,

        /// <summary>
        /// Use JPEG2000 as compression algorithm 
        /// </summary>
		kXJP2CompressionType,

        /// <summary>
        /// Use PNG as compression algorithm 
        /// </summary>
		kXPNGCompressionType,

        /// <summary>
        /// Use TIFF as compression algorithm 
        /// </summary>
		kXTiffCompressionType
	}

	public enum XImageType {
		///<summary>
        /// Use JPEG as output image format 
        ///</summary>
		kXImageTypeJPEG = 0,
        
        ///<summary>
        /// Use JPEG2000 as output format 
        ///</summary>
		kXImageTypeJP2,
		
        ///<summary>
        /// Use PNG as output format
        ///</summary>
		kXImageTypePNG,
		
        ///<summary>
        /// Use BMP as output format
        ///</summary>
		kXImageTypeBMP,

        ///<summary>
        /// Use TIFF as output format
        ///</summary>
		kXImageTypeTiff,

        ///<summary>
        /// Use single page TIFFs one for each XPS page as output
        ///</summary>
		kXImageTypeMultipageTiff
	};

	public enum PageRangeType {
		kAllPagesOption		= 0,
		kSinglePageOption	= 1,
		kPageRangeOption	= 2
	}

	public enum ConversionOptionsType {
        /// <summary>
        /// If set to 1, overwrites an existing destination file
        /// </summary>
		kOverwriteExistingFile  = 1
	};

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct XPStoPDFConversionSettings
    {
        /// <summary>
        /// Pointer to C++ function to be called to get the progress 
        /// </summary>
        /// <remarks>
        /// Since C++ can't marshal to pointer to function, marshal it to C++ function's pointer 
        /// called <c> IntPtr </c>
        /// </remarks>
        public IntPtr               m_ProgressCallback;

        /// <summary>
        /// Specifies the type of conversion XPS -> PDF or XPS -> other image format
        /// </summary>
		public XPSConversionType    m_ConversionType;

        /// <summary>
        /// Specifies the image compression method used to compress the images in the XPS
        /// </summary>
        public XImageCompressionType m_CompressionMethod;
        
        /// <summary>
        /// Starting page if specific page range conversion is chosen
        /// </summary>
		public int                  m_StartPage;
        /// <summary>
        /// Ending page if specific page range conversion is chosen
        /// </summary>
		public int                  m_EndPage;
        
        /// <summary>
        /// Pass boolean options such as kOverwriteExistingFile
        /// </summary>
		public int                  m_Options;

        /// <summary>
        /// Specify what type of page range conversion is required: All pages, specific page, page range
        /// </summary>
		public PageRangeType        m_PageRangeType;
		
        /// <summary>
        /// Specify what should be the image type, if XPS is to be converted to an image such as JPEG / PNG / TIFF / JP2 / BMP
        /// </summary>
        public XImageType           m_ImageType;

        /// <summary>
        ///  Pass what compression quality is required for the images in the XPS. Valid for lossy compression
        /// </summary>
        public double               m_CompressionQuality;
        /// <summary>
        /// Pass what resolution is to be used for XPS -> Image conversion
        /// </summary>
		public double               m_Resolution;

        /// <summary>
        /// (Optional) Specify XPS file name as a full path if BriteTo the DLL is used with Wix
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
		public string               m_SorucePath;
        /// <summary>
        /// (optional) Specify PDF file name as a full path if BriteTo the DLL is used with Wix
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string               m_DestinationPath;
	};

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct XPSFileInfo
    {
        /// <summary>
        /// XPS or OXPS file name as a full path
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string               m_SorucePath;

        /// <summary>
        /// Number of pages in the document, filled by the library
        /// </summary>
        public int                  m_PageCount;

        /// <summary>
        /// Width of the first page in the document's units (1/96 inch), filled by the library
        /// </summary>
        public double               m_PageWidth;

        /// <summary>
        /// Height of the first page in the document's units (1/96 inch), filled by the library
        /// </summary>
        public double               m_PageHeight;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct XCallbackInfo
    {
        /// <summary>
        /// Set to 1 by the progress function to make the library stop the conversion
        /// </summary>
        public int                  m_Abort;

        /// <summary>
        /// 0-based page about to be converted, set by the library before it calls m_ProgressFunc
        /// </summary>
        public int                  m_Progress;

        /// <summary>
        /// Number of pages to convert, set by the library before it calls m_ProgressFunc
        /// </summary>
        public int                  m_ProgressMax;

        /// <summary>
        /// Function the library calls before each page
        /// </summary>
        public ShowProgress         m_ProgressFunc;
    };

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void ShowProgress();
}

namespace BriteTo
{
    /// <summary>
    /// Bit mask for passing as a parameter to the progress callbbak
    /// We could pass the Title and SubTitle or Percent complete and SubPercentComplete for the <m> overall </m> conversion and
    /// <m> individual </m> document conversion respectively
    /// </summary>
    [Flags]
    public enum ProgressDataSettings
    {
        kTitle			= 0x0001,
        kSubTitle		= 0x0002,
        kPercentage		= 0x0004,
        kSubPercentage	= 0x0008
    };
}
