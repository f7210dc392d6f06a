/*
 * Stands in for the maker's native XPS conversion library: the two Cdecl exports that
 * XPSLibraryWrapper calls, done with libgxps and cairo (pages to PDF and images), gdk-pixbuf and
 * libtiff (image files), libarchive and GMarkup (the package's parts, for text and images).
 * The structs mirror XPStoPDFConversionSettings, XPSFileInfo and XCallbackInfo in BriteTo.cs.
 */
#include <stdint.h>
#include <string.h>
#include <math.h>
#include <libgxps/gxps.h>
#include <cairo-pdf.h>
#include <gdk-pixbuf/gdk-pixbuf.h>
#include <tiffio.h>
#include <archive.h>
#include <archive_entry.h>

enum
{
    kPDF = 0, kUTF8Text = 2, kUTF16Text = 3, kImage = 10, kImageExtraction = 11, kValidation = 12
};
enum
{
    kErrSource = -1, kErrPageRange = -2, kErrExists = -3, kErrWrite = -4, kErrAborted = -5,
    kErrNotSupported = -6, kValidationRefused = 6745
};
enum
{
    kJPEG = 0, kJP2 = 1, kMultipageTiff = 5
};

static const char *const formats[] = { "jpeg", NULL, "png", "bmp", "tiff", "tiff" };
static const char *const extensions[] = { "jpg", NULL, "png", "bmp", "tif", "tif" };

typedef struct
{
    int32_t m_Abort;
    int32_t m_Progress;
    int32_t m_ProgressMax;
    void (*m_ProgressFunc)(void);
} XCallbackInfo;

typedef struct
{
    intptr_t m_ProgressCallback;
    int32_t m_ConversionType;
    int32_t m_CompressionMethod;
    int32_t m_StartPage;
    int32_t m_EndPage;
    int32_t m_Options;
    int32_t m_PageRangeType;
    int32_t m_ImageType;
    double m_CompressionQuality;
    double m_Resolution;
    const gunichar2 *m_SorucePath;
    const gunichar2 *m_DestinationPath;
} XPStoPDFConversionSettings;

typedef struct
{
    const gunichar2 *m_SorucePath;
    int32_t m_PageCount;
    double m_PageWidth;
    double m_PageHeight;
} XPSFileInfo;

/** One conversion: the settings, the pages to do (1-based, inclusive) and, for the walk over
 *  the package's parts, the parts, the part being read, the page count so far and the output. */
typedef struct
{
    XPStoPDFConversionSettings *settings;
    char *destination;
    int first;
    int last;
    GHashTable *parts;
    const char *part;
    int page;
    GString *text;
    GHashTable *images;
    int result;
} Job;

/** UTF-16 path from the wrapper to UTF-8; the wrapper joins with '\', which is '/' here. */
static char *to_path(const gunichar2 *path)
{
    char *result = path ? g_utf16_to_utf8(path, -1, NULL, NULL, NULL) : NULL;
#ifndef _WIN32
    if (result)
    {
        g_strdelimit(result, "\\", '/');
    }
#endif
    return result;
}

static GXPSFile *open_xps(const char *path)
{
    GFile *file = g_file_new_for_path(path);
    GXPSFile *xps = gxps_file_new(file, NULL);
    g_object_unref(file);
    return xps;
}

/** The page at a 0-based index counted over all the documents, or NULL. */
static GXPSPage *get_page(GXPSFile *xps, int index, int *count)
{
    GXPSPage *page = NULL;
    *count = 0;
    for (guint i = 0; i < gxps_file_get_n_documents(xps); i++)
    {
        GXPSDocument *document = gxps_file_get_document(xps, i, NULL);
        int pages = document ? (int)gxps_document_get_n_pages(document) : 0;
        if (!page && index >= *count && index < *count + pages)
        {
            page = gxps_document_get_page(document, index - *count, NULL);
        }
        *count += pages;
        g_clear_object(&document);
    }
    return page;
}

/** Draws the page; libgxps needs somewhere to put its error, which is not reported. */
static void draw_page(GXPSPage *page, cairo_t *cr)
{
    GError *error = NULL;
    gxps_page_render(page, cr, &error);
    g_clear_error(&error);
}

/** Reports the page about to be done; FALSE (and kErrAborted) when the caller asked to stop. */
static gboolean progress(Job *job, int page)
{
    XCallbackInfo *info = (XCallbackInfo *)job->settings->m_ProgressCallback;
    if (info)
    {
        info->m_ProgressMax = job->last - job->first + 1;
        info->m_Progress = page - job->first;
        if (info->m_ProgressFunc)
        {
            info->m_ProgressFunc();
        }
        job->result = info->m_Abort ? kErrAborted : 0;
    }
    return job->result == 0;
}

/** 0 when the file may be written: it is new or the settings allow overwriting. */
static int check_new(Job *job, const char *path)
{
    return (job->settings->m_Options & 1) || !g_file_test(path, G_FILE_TEST_EXISTS) ? 0 : kErrExists;
}

static int save_image(Job *job, GdkPixbuf *pixbuf, const char *name)
{
    int type = job->settings->m_ImageType;
    char *path = g_strdup_printf("%s/%s.%s", job->destination, name, extensions[type]);
    char *quality = g_strdup_printf("%d", CLAMP((int)job->settings->m_CompressionQuality, 0, 100));
    char *keys[] = { type == kJPEG ? "quality" : NULL, NULL };
    char *values[] = { quality, NULL };
    int result = check_new(job, path);
    if (result == 0 && !gdk_pixbuf_savev(pixbuf, path, formats[type], keys, values, NULL))
    {
        result = kErrWrite;
    }
    g_free(quality);
    g_free(path);
    return result;
}

static void write_tiff_page(TIFF *tiff, GdkPixbuf *pixbuf, double resolution)
{
    int width = gdk_pixbuf_get_width(pixbuf), height = gdk_pixbuf_get_height(pixbuf);
    TIFFSetField(tiff, TIFFTAG_SUBFILETYPE, FILETYPE_PAGE);
    TIFFSetField(tiff, TIFFTAG_IMAGEWIDTH, width);
    TIFFSetField(tiff, TIFFTAG_IMAGELENGTH, height);
    TIFFSetField(tiff, TIFFTAG_BITSPERSAMPLE, 8);
    TIFFSetField(tiff, TIFFTAG_SAMPLESPERPIXEL, 3);
    TIFFSetField(tiff, TIFFTAG_PHOTOMETRIC, PHOTOMETRIC_RGB);
    TIFFSetField(tiff, TIFFTAG_PLANARCONFIG, PLANARCONFIG_CONTIG);
    TIFFSetField(tiff, TIFFTAG_COMPRESSION, COMPRESSION_LZW);
    TIFFSetField(tiff, TIFFTAG_ROWSPERSTRIP, TIFFDefaultStripSize(tiff, 0));
    TIFFSetField(tiff, TIFFTAG_XRESOLUTION, (float)resolution);
    TIFFSetField(tiff, TIFFTAG_YRESOLUTION, (float)resolution);
    TIFFSetField(tiff, TIFFTAG_RESOLUTIONUNIT, RESUNIT_INCH);
    for (int y = 0; y < height; y++)
    {
        TIFFWriteScanline(tiff, gdk_pixbuf_get_pixels(pixbuf) + y * gdk_pixbuf_get_rowstride(pixbuf), y, 0);
    }
    TIFFWriteDirectory(tiff);
}

/** The page drawn on white at the settings' resolution, as an RGB pixbuf. */
static GdkPixbuf *render_image(GXPSPage *page, double width, double height, double resolution)
{
    int w = (int)ceil(width * resolution / 96), h = (int)ceil(height * resolution / 96);
    cairo_surface_t *surface = cairo_image_surface_create(CAIRO_FORMAT_RGB24, w, h);
    cairo_t *cr = cairo_create(surface);
    cairo_set_source_rgb(cr, 1, 1, 1);
    cairo_paint(cr);
    cairo_scale(cr, resolution / 96, resolution / 96);
    draw_page(page, cr);
    cairo_destroy(cr);
    cairo_surface_flush(surface);

    GdkPixbuf *pixbuf = gdk_pixbuf_new(GDK_COLORSPACE_RGB, FALSE, 8, w, h);
    for (int y = 0; y < h; y++)
    {
        uint32_t *from = (uint32_t *)(cairo_image_surface_get_data(surface) + y * cairo_image_surface_get_stride(surface));
        guchar *to = gdk_pixbuf_get_pixels(pixbuf) + y * gdk_pixbuf_get_rowstride(pixbuf);
        for (int x = 0; x < w; x++, to += 3)
        {
            to[0] = from[x] >> 16;
            to[1] = from[x] >> 8;
            to[2] = from[x];
        }
    }
    cairo_surface_destroy(surface);
    return pixbuf;
}

/** PDF, page images or one multipage TIFF, page by page through libgxps. */
static int render(Job *job, GXPSFile *xps, const char *name)
{
    XPStoPDFConversionSettings *s = job->settings;
    cairo_surface_t *pdf = NULL;
    TIFF *tiff = NULL;
    int result = 0, count;
    if (s->m_ConversionType == kPDF)
    {
        pdf = cairo_pdf_surface_create(job->destination, 1, 1);
        result = cairo_surface_status(pdf) ? kErrWrite : 0;
    }
    else if (s->m_ImageType == kMultipageTiff)
    {
        char *path = g_strdup_printf("%s/%s.tif", job->destination, name);
        result = check_new(job, path);
        tiff = result ? NULL : TIFFOpen(path, "w");
        result = result ? result : tiff ? 0 : kErrWrite;
        g_free(path);
    }
    for (int i = job->first; i <= job->last && result == 0; i++)
    {
        GXPSPage *page = progress(job, i) ? get_page(xps, i - 1, &count) : NULL;
        double width, height;
        if (!page)
        {
            result = job->result ? job->result : kErrSource;
            break;
        }
        gxps_page_get_size(page, &width, &height);
        if (pdf)
        {
            cairo_pdf_surface_set_size(pdf, width * 0.75, height * 0.75);
            cairo_t *cr = cairo_create(pdf);
            cairo_scale(cr, 0.75, 0.75);
            draw_page(page, cr);
            cairo_show_page(cr);
            cairo_destroy(cr);
        }
        else
        {
            GdkPixbuf *pixbuf = render_image(page, width, height, s->m_Resolution);
            if (tiff)
            {
                write_tiff_page(tiff, pixbuf, s->m_Resolution);
            }
            else
            {
                char *pageName = g_strdup_printf("%s %d", name, i);
                result = save_image(job, pixbuf, pageName);
                g_free(pageName);
            }
            g_object_unref(pixbuf);
        }
        g_clear_object(&page);
    }
    if (pdf)
    {
        cairo_surface_finish(pdf);
        result = result ? result : cairo_surface_status(pdf) ? kErrWrite : 0;
        cairo_surface_destroy(pdf);
    }
    if (tiff)
    {
        TIFFClose(tiff);
    }
    return result;
}

/** Every part of the package, by lower-case name without the leading '/'. */
static GHashTable *read_parts(const char *path)
{
    GHashTable *parts = g_hash_table_new_full(g_str_hash, g_str_equal, g_free, (GDestroyNotify)g_bytes_unref);
    struct archive *archive = archive_read_new();
    struct archive_entry *entry;
    char buffer[65536];
    la_ssize_t size;
    archive_read_support_format_zip(archive);
    if (archive_read_open_filename(archive, path, sizeof buffer) == ARCHIVE_OK)
    {
        while (archive_read_next_header(archive, &entry) == ARCHIVE_OK)
        {
            GByteArray *data = g_byte_array_new();
            while ((size = archive_read_data(archive, buffer, sizeof buffer)) > 0)
            {
                g_byte_array_append(data, (guint8 *)buffer, size);
            }
            g_hash_table_insert(parts, g_ascii_strdown(archive_entry_pathname(entry), -1), g_byte_array_free_to_bytes(data));
        }
    }
    archive_read_free(archive);
    return parts;
}

/** A part name from a reference made in the part base ("" for the package root). */
static char *resolve(const char *base, const char *reference)
{
    char *baseUri = g_strconcat("p:/", base, NULL);
    char *uri = reference ? g_uri_resolve_relative(baseUri, reference, G_URI_FLAGS_NONE, NULL) : NULL;
    char *name = uri && g_str_has_prefix(uri, "p:/") ? g_ascii_strdown(uri + 3, -1) : NULL;
    g_free(uri);
    g_free(baseUri);
    return name;
}

static const char *attribute(const char **names, const char **values, const char *name)
{
    for (; *names; names++, values++)
    {
        if (strcmp(*names, name) == 0)
        {
            return *values;
        }
    }
    return NULL;
}

static gboolean read_part(Job *job, const char *name, GError **error);

/** Follows the package from its root relationships to the pages in range, collecting Glyphs
 *  text or saving ImageBrush images as it goes. */
static void on_element(GMarkupParseContext *context, const char *element, const char **names,
                       const char **values, gpointer data, GError **error)
{
    Job *job = data;
    const char *type = attribute(names, values, "Type");
    char *next = NULL;
    if (strcmp(element, "Relationship") == 0 && type && g_str_has_suffix(type, "/fixedrepresentation"))
    {
        next = resolve("", attribute(names, values, "Target"));
    }
    else if (strcmp(element, "DocumentReference") == 0)
    {
        next = resolve(job->part, attribute(names, values, "Source"));
    }
    else if (strcmp(element, "PageContent") == 0 && ++job->page >= job->first && job->page <= job->last)
    {
        next = progress(job, job->page) ? resolve(job->part, attribute(names, values, "Source")) : NULL;
    }
    else if (strcmp(element, "Glyphs") == 0 && job->text && attribute(names, values, "UnicodeString"))
    {
        const char *text = attribute(names, values, "UnicodeString");
        g_string_append(g_string_append(job->text, g_str_has_prefix(text, "{}") ? text + 2 : text), "\n");
    }
    else if (strcmp(element, "ImageBrush") == 0 && job->images)
    {
        char *image = resolve(job->part, attribute(names, values, "ImageSource"));
        GBytes *bytes = image ? g_hash_table_lookup(job->parts, image) : NULL;
        GdkPixbufLoader *loader = bytes && !g_hash_table_contains(job->images, image) ? gdk_pixbuf_loader_new() : NULL;
        if (loader && gdk_pixbuf_loader_write_bytes(loader, bytes, NULL) && gdk_pixbuf_loader_close(loader, NULL))
        {
            char *imageName = g_strdup_printf("Image %u", g_hash_table_size(job->images) + 1);
            g_hash_table_add(job->images, g_strdup(image));
            job->result = save_image(job, gdk_pixbuf_loader_get_pixbuf(loader), imageName);
            g_free(imageName);
        }
        g_clear_object(&loader);
        g_free(image);
    }
    if (next && !job->result)
    {
        read_part(job, next, error);
    }
    if (job->result && error && !*error)
    {
        g_set_error_literal(error, G_MARKUP_ERROR, G_MARKUP_ERROR_INVALID_CONTENT, "stopped");
    }
    g_free(next);
}

static gboolean read_part(Job *job, const char *name, GError **error)
{
    static const GMarkupParser parser = { on_element, NULL, NULL, NULL, NULL };
    GBytes *bytes = g_hash_table_lookup(job->parts, name);
    gsize size = 0;
    const char *xml = bytes ? g_bytes_get_data(bytes, &size) : NULL;
    const char *outer = job->part;
    if (size >= 3 && memcmp(xml, "\xef\xbb\xbf", 3) == 0)
    {
        xml += 3;
        size -= 3;
    }
    job->part = name;
    GMarkupParseContext *context = g_markup_parse_context_new(&parser, 0, job, NULL);
    gboolean ok = xml && g_markup_parse_context_parse(context, xml, size, error) && g_markup_parse_context_end_parse(context, error);
    g_markup_parse_context_free(context);
    job->part = outer;
    return ok;
}

/** UTF-8 or UTF-16 text, or image extraction, by walking the package's parts. */
static int walk(Job *job, const char *source)
{
    XPStoPDFConversionSettings *s = job->settings;
    job->parts = read_parts(source);
    job->text = s->m_ConversionType == kImageExtraction ? NULL : g_string_new(NULL);
    job->images = s->m_ConversionType == kImageExtraction ? g_hash_table_new_full(g_str_hash, g_str_equal, g_free, NULL) : NULL;
    int result = read_part(job, "_rels/.rels", NULL) ? 0 : job->result ? job->result : kErrSource;
    if (result == 0 && s->m_ConversionType == kUTF8Text)
    {
        result = g_file_set_contents(job->destination, job->text->str, job->text->len, NULL) ? 0 : kErrWrite;
    }
    else if (result == 0 && job->text)
    {
        glong length = 0;
        gunichar2 *utf16 = g_utf8_to_utf16(job->text->str, -1, NULL, &length, NULL);
        GString *bytes = g_string_new_len("\xff\xfe", 2);
        g_string_append_len(bytes, (const char *)utf16, length * 2);
        result = g_file_set_contents(job->destination, bytes->str, bytes->len, NULL) ? 0 : kErrWrite;
        g_string_free(bytes, TRUE);
        g_free(utf16);
    }
    if (job->text)
    {
        g_string_free(job->text, TRUE);
    }
    g_clear_pointer(&job->images, g_hash_table_destroy);
    g_hash_table_destroy(job->parts);
    return result;
}

/**
 * Converts the pages in range of m_SorucePath by m_ConversionType. 0 on success, a negative code
 * otherwise; the licence check is always refused.
 */
int ExportToAll(XPStoPDFConversionSettings *s)
{
    int type = s->m_ConversionType;
    int images = type == kImage || type == kImageExtraction;
    if (type == kValidation)
    {
        return kValidationRefused;
    }
    if ((type != kPDF && type != kUTF8Text && type != kUTF16Text && !images)
        || (images && (s->m_ImageType < 0 || s->m_ImageType > kMultipageTiff || s->m_ImageType == kJP2))
        || (type == kImage && s->m_Resolution <= 0))
    {
        return kErrNotSupported;
    }
    Job job = { s, to_path(s->m_DestinationPath) };
    char *source = to_path(s->m_SorucePath);
    GXPSFile *xps = source ? open_xps(source) : NULL;
    int pages = 0, result = 0;
    GXPSPage *page = xps ? get_page(xps, 0, &pages) : NULL;
    job.first = s->m_PageRangeType == 0 ? 1 : s->m_StartPage;
    job.last = s->m_PageRangeType == 0 ? pages : s->m_PageRangeType == 1 ? s->m_StartPage : MIN(s->m_EndPage, pages);
    if (!page || !job.destination)
    {
        result = kErrSource;
    }
    else if (job.first < 1 || job.first > job.last || job.last > pages)
    {
        result = kErrPageRange;
    }
    else if (!images)
    {
        result = check_new(&job, job.destination);
    }
    if (result == 0)
    {
        char *name = g_path_get_basename(source);
        char *dot = strrchr(name, '.');
        if (dot)
        {
            *dot = 0;
        }
        result = type == kUTF8Text || type == kUTF16Text || type == kImageExtraction ? walk(&job, source) : render(&job, xps, name);
        g_free(name);
    }
    g_clear_object(&page);
    g_clear_object(&xps);
    g_free(source);
    g_free(job.destination);
    return result;
}

/** The page count and the first page's size (1/96 inch) of an XPS or OXPS file. */
int GetFileInfo(XPSFileInfo *info)
{
    char *source = to_path(info->m_SorucePath);
    GXPSFile *xps = source ? open_xps(source) : NULL;
    int pages = 0;
    GXPSPage *page = xps ? get_page(xps, 0, &pages) : NULL;
    int result = page ? 0 : kErrSource;
    if (page)
    {
        info->m_PageCount = pages;
        gxps_page_get_size(page, &info->m_PageWidth, &info->m_PageHeight);
    }
    g_clear_object(&page);
    g_clear_object(&xps);
    g_free(source);
    return result;
}
