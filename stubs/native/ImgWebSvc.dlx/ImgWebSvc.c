/* Stand-in for ImgWebSvc.dlx, the native image library of the image service (009), loaded by Mono as
 * libImgWebSvc.dlx.so from beside the assemblies. It implements the img* entry points that the image service's
 * jobs reach. An image is a plain uncompressed bitmap file <image GUID>.bmp (8, 24 or 32 bits a pixel) in its
 * database's folder <data dir>/<database GUID>/ (data dir: environment variable IMGWEBSVC_DATA_DIR, else
 * ./imgdata). Its one stack (id 0) holds one sample (id 0) with one channel per colour component (8 bits: gray;
 * 24 and 32 bits: red, green, blue), the dimensions x and y (meanings 1 and 2) calibrated from the bitmap's
 * resolution, and a pyramid of 256-pixel tiles, order n being the image sampled every 2^n pixels. Thumbnail
 * and macro image are the image fitted into 128 and 512 pixels as 24-bit bitmap files; blob n of stack s is the
 * file <image GUID>.<s>.<n>.blob beside the bitmap. The canvas is the image itself (size and x/y calibration); the
 * background is the most frequent value of each colour component. GUIDs and strings come as UTF-16; strings handed back are
 * UTF-16 and stay owned by the library; vectors ({first, last, end}) are malloc'ed and freed by the caller;
 * bytes go through the caller's buffer provider. Results: 1 success, -12 bad parameter, -14 out of memory,
 * -104 unknown image. */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define OK 1
#define ERR_PARAMETERS (-12)
#define ERR_MEMORY (-14)
#define ERR_ENTRY (-104)
#define TILE 256
#define NAME 128

typedef uint16_t wchar;
typedef struct { void *first, *last, *end; } vector;
typedef struct provider { unsigned char *(*create)(struct provider *self, int key, uint64_t count); int key; } provider;

typedef struct image {
    struct image *next;
    char db[72], id[72];
    int width, height, channels;   /* pixels top-down, channels interleaved (r, g, b or gray) */
    double scale;                  /* micrometres a pixel, or 1 pixel */
    long long time;
    unsigned char *pixels;
    wchar name[NAME], author[NAME], unit[8], info[NAME], product[NAME], version[NAME], empty[1];
} image;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static image *images;

static void widen(wchar *dst, const char *src, size_t n)
{
    size_t i = 0;
    for (; src[i] && i + 1 < n; i++)
        dst[i] = (unsigned char)src[i];
    dst[i] = 0;
}

/* A GUID as a plain name: letters, digits, '-', '_', '{', '}' only, so it never leaves its folder. */
static int narrow_guid(char *dst, const wchar *src)
{
    int i = 0;
    if (!src)
        return 0;
    for (; src[i]; i++) {
        wchar c = src[i];
        if (i >= 64 || !((c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') ||
                         c == '-' || c == '_' || c == '{' || c == '}'))
            return 0;
        dst[i] = (char)c;
    }
    dst[i] = 0;
    return i > 0;
}

static void path_of(char *out, size_t n, const char *db, const char *file)
{
    const char *dir = getenv("IMGWEBSVC_DATA_DIR");
    snprintf(out, n, "%s/%s/%s", dir && *dir ? dir : "imgdata", db, file);
}

static unsigned u16(const unsigned char *p) { return p[0] | p[1] << 8; }
static unsigned u32(const unsigned char *p) { return p[0] | p[1] << 8 | p[2] << 16 | (unsigned)p[3] << 24; }

static int load_bitmap(image *img, const char *path, const char *owner)
{
    unsigned char head[54];
    char text[NAME];
    struct stat st;
    FILE *f = fopen(path, "rb");
    int bpp, header, bottom_up, stride, x, y, ppm;
    unsigned offset;
    unsigned char *row;
    if (!f)
        return ERR_ENTRY;
    if (fread(head, 1, 54, f) != 54 || head[0] != 'B' || head[1] != 'M' || u32(head + 30) != 0) {
        fclose(f);
        return ERR_ENTRY;
    }
    offset = u32(head + 10);
    header = (int)u32(head + 14);
    img->width = (int)u32(head + 18);
    img->height = (int)u32(head + 22);
    bpp = (int)u16(head + 28);
    ppm = (int)u32(head + 38);
    bottom_up = img->height > 0;
    if (!bottom_up)
        img->height = -img->height;
    if ((bpp != 8 && bpp != 24 && bpp != 32) || img->width <= 0 || img->height <= 0) {
        fclose(f);
        return ERR_ENTRY;
    }
    img->channels = bpp == 8 ? 1 : 3;
    img->scale = ppm > 0 ? 1e6 / ppm : 1.0;
    stride = (img->width * bpp / 8 + 3) & ~3;
    img->pixels = malloc((size_t)img->width * img->height * img->channels);
    row = malloc(stride);
    if (!img->pixels || !row || fseek(f, offset, SEEK_SET)) {
        free(row);
        fclose(f);
        return ERR_MEMORY;
    }
    for (y = 0; y < img->height; y++) {
        unsigned char *dst = img->pixels + (size_t)(bottom_up ? img->height - 1 - y : y) * img->width * img->channels;
        if (fread(row, 1, stride, f) != (size_t)stride) {
            free(row);
            fclose(f);
            return ERR_ENTRY;
        }
        for (x = 0; x < img->width; x++) {
            const unsigned char *src = row + x * (bpp / 8);
            if (img->channels == 1)
                dst[x] = src[0];
            else {
                dst[3 * x] = src[2];
                dst[3 * x + 1] = src[1];
                dst[3 * x + 2] = src[0];
            }
        }
    }
    free(row);
    fstat(fileno(f), &st);
    fclose(f);
    img->time = (long long)st.st_mtime;
    widen(img->name, owner, NAME);
    widen(img->unit, ppm > 0 ? "\xb5m" : "px", 8);
    snprintf(text, sizeof text, "%d x %d pixels, %d bits", img->width, img->height, bpp);
    widen(img->info, text, NAME);
    widen(img->product, "BMP", NAME);
    snprintf(text, sizeof text, "%d", header == 40 ? 3 : header == 108 ? 4 : header == 124 ? 5 : 0);
    widen(img->version, text, NAME);
    return OK;
}

/* The image of (imageGuid, databaseGuid), loaded once and kept. */
static int open_image(const wchar *imageGuid, const wchar *dbGuid, image **out)
{
    char id[72], db[72], path[1200], file[96];
    image *img;
    int result;
    if (!narrow_guid(id, imageGuid) || !narrow_guid(db, dbGuid))
        return ERR_PARAMETERS;
    pthread_mutex_lock(&lock);
    for (img = images; img; img = img->next)
        if (!strcmp(img->id, id) && !strcmp(img->db, db))
            break;
    if (!img) {
        img = calloc(1, sizeof *img);
        if (!img) {
            pthread_mutex_unlock(&lock);
            return ERR_MEMORY;
        }
        snprintf(file, sizeof file, "%s.bmp", id);
        path_of(path, sizeof path, db, file);
        result = load_bitmap(img, path, id);
        if (result != OK) {
            free(img->pixels);
            free(img);
            pthread_mutex_unlock(&lock);
            return result;
        }
        strcpy(img->id, id);
        strcpy(img->db, db);
        img->next = images;
        images = img;
    }
    pthread_mutex_unlock(&lock);
    *out = img;
    return OK;
}

static int open_sample(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample, image **out)
{
    int result = open_image(imageGuid, dbGuid, out);
    return result == OK && (stack != 0 || sample != 0) ? ERR_PARAMETERS : result;
}

static int open_channel(const wchar *imageGuid, const wchar *dbGuid, int stack, int channel, image **out)
{
    int result = open_sample(imageGuid, dbGuid, stack, 0, out);
    return result == OK && (channel < 0 || channel >= (*out)->channels) ? ERR_PARAMETERS : result;
}

static int fill(vector *v, const void *values, size_t count, size_t size)
{
    v->first = malloc(count * size + 1);
    if (!v->first)
        return ERR_MEMORY;
    memcpy(v->first, values, count * size);
    v->last = v->end = (char *)v->first + count * size;
    return OK;
}

static int fill_ints(vector *v, int a, int b, int c, int d, size_t count)
{
    int values[4] = { a, b, c, d };
    return fill(v, values, count, sizeof(int));
}

static int give(provider *p, const void *bytes, size_t count)
{
    unsigned char *dst = p->create(p, p->key, count);
    if (!dst)
        return ERR_MEMORY;
    memcpy(dst, bytes, count);
    return OK;
}

int imgIsValid(const wchar *imageGuid, const wchar *dbGuid)
{
    image *img;
    return open_image(imageGuid, dbGuid, &img);
}

int imgGetDocumentProperties(const wchar *imageGuid, const wchar *dbGuid, const wchar **name, const wchar **author,
                             const wchar **company, long long *time, const wchar **productName,
                             const wchar **productVersion, int *buildNumber)
{
    image *img;
    int result = open_image(imageGuid, dbGuid, &img);
    if (result != OK)
        return result;
    *name = img->name;
    *author = *company = img->empty;
    *time = img->time;
    *productName = img->product;
    *productVersion = img->version;
    *buildNumber = 0;
    return OK;
}

int imgGetSlideProperties(const wchar *imageGuid, const wchar *dbGuid, const wchar **specimen, const wchar **species,
                          const wchar **tissue, const wchar **preparation, const wchar **staining,
                          const wchar **slideInfo, const wchar **slideName)
{
    image *img;
    int result = open_image(imageGuid, dbGuid, &img);
    if (result != OK)
        return result;
    *specimen = *species = *tissue = *preparation = *staining = img->empty;
    *slideInfo = img->info;
    *slideName = img->name;
    return OK;
}

int imgGetStackIDs(const wchar *imageGuid, const wchar *dbGuid, vector *ids)
{
    image *img;
    int result = open_image(imageGuid, dbGuid, &img);
    return result == OK ? fill_ints(ids, 0, 0, 0, 0, 1) : result;
}

int imgGetStackVisibility(const wchar *imageGuid, const wchar *dbGuid, int stack)
{
    image *img;
    return open_sample(imageGuid, dbGuid, stack, 0, &img) == OK;
}

int imgGetStackBlendMode(const wchar *imageGuid, const wchar *dbGuid, int stack)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, 0, &img);
    return result == OK ? 0 : result;
}

int imgGetStackTransparency(const wchar *imageGuid, const wchar *dbGuid, int stack, double *transparency)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, 0, &img);
    if (result == OK)
        *transparency = 0.0;
    return result;
}

int imgGetStackName(const wchar *imageGuid, const wchar *dbGuid, int stack, const wchar **name)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, 0, &img);
    if (result == OK)
        *name = img->name;
    return result;
}

int imgGetStackType(const wchar *imageGuid, const wchar *dbGuid, int stack, int *type)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, 0, &img);
    if (result == OK)
        *type = 0;
    return result;
}

int imgGetSampleIDs(const wchar *imageGuid, const wchar *dbGuid, int stack, vector *ids)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, 0, &img);
    return result == OK ? fill_ints(ids, 0, 0, 0, 0, 1) : result;
}

int imgGetChannelIDs(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample, int *first, int *count)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, sample, &img);
    if (result == OK) {
        *first = 0;
        *count = img->channels;
    }
    return result;
}

int imgGetChannelVisibility(const wchar *imageGuid, const wchar *dbGuid, int stack, int channel)
{
    image *img;
    return open_channel(imageGuid, dbGuid, stack, channel, &img) == OK;
}

/* The lowest and highest value of the channel over the whole image. */
int imgGetChannelLimits(const wchar *imageGuid, const wchar *dbGuid, int stack, int channel, double *low, double *high)
{
    image *img;
    size_t i, n;
    int lo = 255, hi = 0, result = open_channel(imageGuid, dbGuid, stack, channel, &img);
    if (result != OK)
        return result;
    n = (size_t)img->width * img->height;
    for (i = 0; i < n; i++) {
        int v = img->pixels[i * img->channels + channel];
        lo = v < lo ? v : lo;
        hi = v > hi ? v : hi;
    }
    *low = lo;
    *high = hi;
    return OK;
}

int imgGetChannelColor(const wchar *imageGuid, const wchar *dbGuid, int stack, int channel, unsigned char *red,
                       unsigned char *green, unsigned char *blue)
{
    image *img;
    int result = open_channel(imageGuid, dbGuid, stack, channel, &img);
    if (result != OK)
        return result;
    *red = img->channels == 1 || channel == 0 ? 255 : 0;
    *green = img->channels == 1 || channel == 1 ? 255 : 0;
    *blue = img->channels == 1 || channel == 2 ? 255 : 0;
    return OK;
}

int imgGetChannelName(const wchar *imageGuid, const wchar *dbGuid, int stack, int channel, const wchar **name)
{
    static wchar names[4][8];
    static const char *const text[4] = { "Red", "Green", "Blue", "Gray" };
    image *img;
    int i, result = open_channel(imageGuid, dbGuid, stack, channel, &img);
    if (result != OK)
        return result;
    for (i = 0; i < 4; i++)
        widen(names[i], text[i], 8);
    *name = names[img->channels == 1 ? 3 : channel];
    return OK;
}

int imgGetDimensionCount(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, sample, &img);
    return result == OK ? 2 : result;
}

int imgGetDimensionMeanings(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample, vector *meanings)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, sample, &img);
    return result == OK ? fill_ints(meanings, 1, 2, 0, 0, 2) : result;
}

/* The position of frame index[meaning - 1] along x or y. */
int imgGetDimensionValue(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample, int meaning,
                         const vector *frameIndex, double *value, const wchar **unit)
{
    image *img;
    const int *index = frameIndex->first;
    int result = open_sample(imageGuid, dbGuid, stack, sample, &img);
    if (result != OK)
        return result;
    if ((meaning != 1 && meaning != 2) || (const int *)frameIndex->last - index < meaning ||
        index[meaning - 1] < 0 || index[meaning - 1] >= (meaning == 1 ? img->width : img->height))
        return ERR_PARAMETERS;
    *value = index[meaning - 1] * img->scale;
    *unit = img->unit;
    return OK;
}

int imgGetDimensionCalibration(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample, int meaning,
                               double *offset, double *scale, const wchar **unit)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, sample, &img);
    if (result != OK)
        return result;
    if (meaning != 1 && meaning != 2)
        return ERR_PARAMETERS;
    *offset = 0.0;
    *scale = img->scale;
    *unit = img->unit;
    return OK;
}

int imgGetBoundary(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample, vector *boundary)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, sample, &img);
    return result == OK ? fill_ints(boundary, 0, 0, img->width, img->height, 4) : result;
}

/* The box around the pixels that differ from the top-left one (the background), else the whole image. */
int imgGetVisibleBoundary(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample, vector *boundary)
{
    image *img;
    int x, y, x0, y0, x1 = -1, y1 = -1, result = open_sample(imageGuid, dbGuid, stack, sample, &img);
    if (result != OK)
        return result;
    x0 = img->width;
    y0 = img->height;
    for (y = 0; y < img->height; y++)
        for (x = 0; x < img->width; x++)
            if (memcmp(img->pixels + ((size_t)y * img->width + x) * img->channels, img->pixels, img->channels)) {
                x0 = x < x0 ? x : x0;
                y0 = y < y0 ? y : y0;
                x1 = x > x1 ? x : x1;
                y1 = y > y1 ? y : y1;
            }
    if (x1 < 0)
        return fill_ints(boundary, 0, 0, img->width, img->height, 4);
    return fill_ints(boundary, x0, y0, x1 - x0 + 1, y1 - y0 + 1, 4);
}

/* Bits a channel, channels a pixel. */
int imgGetPixelInfo(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample, vector *info)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, sample, &img);
    return result == OK ? fill_ints(info, 8, img->channels, 0, 0, 2) : result;
}

int imgGetCompressionFormat(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample, int *format)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, sample, &img);
    if (result == OK)
        *format = 0;
    return result;
}

static int max_order(const image *img)
{
    int order = 0, size = img->width > img->height ? img->width : img->height;
    while ((size >> order) > TILE)
        order++;
    return order;
}

int imgGetMaxOrder(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, sample, &img);
    return result == OK ? max_order(img) : result;
}

int imgGetTileSize(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample, int *size)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, sample, &img);
    if (result == OK)
        size[0] = size[1] = TILE;
    return result;
}

int imgGetTileOrigin(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample, vector *origin)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, sample, &img);
    return result == OK ? fill_ints(origin, 0, 0, 0, 0, 2) : result;
}

/* Tile (index[0], index[1]) of the given order: its pixels row by row, cut at the image's edge. */
int imgGetTile(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample, const vector *index, int order,
               provider *buffer)
{
    image *img;
    const int *at = index->first;
    int x, y, w, h, width, height, result = open_sample(imageGuid, dbGuid, stack, sample, &img);
    unsigned char *bytes, *dst;
    if (result != OK)
        return result;
    if ((const int *)index->last - at < 2 || order < 0 || order > max_order(img))
        return ERR_PARAMETERS;
    width = (img->width + (1 << order) - 1) >> order;
    height = (img->height + (1 << order) - 1) >> order;
    if (at[0] < 0 || at[1] < 0 || at[0] * TILE >= width || at[1] * TILE >= height)
        return ERR_PARAMETERS;
    w = width - at[0] * TILE < TILE ? width - at[0] * TILE : TILE;
    h = height - at[1] * TILE < TILE ? height - at[1] * TILE : TILE;
    dst = bytes = malloc((size_t)w * h * img->channels);
    if (!bytes)
        return ERR_MEMORY;
    for (y = 0; y < h; y++)
        for (x = 0; x < w; x++, dst += img->channels)
            memcpy(dst, img->pixels + ((size_t)((at[1] * TILE + y) << order) * img->width +
                                       ((at[0] * TILE + x) << order)) * img->channels, img->channels);
    result = give(buffer, bytes, (size_t)w * h * img->channels);
    free(bytes);
    return result;
}

/* Format 0, the only one here, is the raw pixels. */
int imgGetTileWithCompressionFormat(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample,
                                    const vector *index, int order, int format, provider *buffer)
{
    return format == 0 ? imgGetTile(imageGuid, dbGuid, stack, sample, index, order, buffer) : ERR_PARAMETERS;
}

/* The image sampled down to fit size x size pixels, as a 24-bit bitmap file. */
static int fitted_bitmap(const image *img, int size, provider *buffer)
{
    int step = 1, w, h, x, y, stride;
    size_t length;
    unsigned char *bytes;
    while ((img->width + step - 1) / step > size || (img->height + step - 1) / step > size)
        step++;
    w = (img->width + step - 1) / step;
    h = (img->height + step - 1) / step;
    stride = (w * 3 + 3) & ~3;
    length = 54 + (size_t)stride * h;
    bytes = calloc(1, length);
    if (!bytes)
        return ERR_MEMORY;
    {
        unsigned values[] = { (unsigned)length, 0, 54, 40, (unsigned)w, (unsigned)h, 1 | 24 << 16, 0,
                              (unsigned)(stride * h), 0, 0, 0, 0 };
        int i;
        bytes[0] = 'B';
        bytes[1] = 'M';
        for (i = 0; i < 13; i++) {
            bytes[2 + 4 * i] = values[i] & 255;
            bytes[3 + 4 * i] = values[i] >> 8 & 255;
            bytes[4 + 4 * i] = values[i] >> 16 & 255;
            bytes[5 + 4 * i] = values[i] >> 24 & 255;
        }
    }
    for (y = 0; y < h; y++)
        for (x = 0; x < w; x++) {
            const unsigned char *src = img->pixels + ((size_t)y * step * img->width + (size_t)x * step) * img->channels;
            unsigned char *dst = bytes + 54 + (size_t)(h - 1 - y) * stride + 3 * x;
            dst[0] = src[img->channels == 1 ? 0 : 2];
            dst[1] = src[img->channels == 1 ? 0 : 1];
            dst[2] = src[0];
        }
    x = give(buffer, bytes, length);
    free(bytes);
    return x;
}

int imgGetThumbnail(const wchar *imageGuid, const wchar *dbGuid, int stack, provider *buffer)
{
    image *img;
    int result = open_sample(imageGuid, dbGuid, stack, 0, &img);
    return result == OK ? fitted_bitmap(img, 128, buffer) : result;
}

int imgGetMacroImage(const wchar *imageGuid, const wchar *dbGuid, provider *buffer)
{
    image *img;
    int result = open_image(imageGuid, dbGuid, &img);
    return result == OK ? fitted_bitmap(img, 512, buffer) : result;
}

int imgGetBlob(const wchar *imageGuid, const wchar *dbGuid, int stack, int blob, unsigned *version, provider *buffer)
{
    image *img;
    char file[112], path[1300];
    unsigned char *bytes;
    long length;
    FILE *f;
    int result = open_sample(imageGuid, dbGuid, stack, 0, &img);
    if (result != OK)
        return result;
    snprintf(file, sizeof file, "%s.%d.%d.blob", img->id, stack, blob);
    path_of(path, sizeof path, img->db, file);
    if (!(f = fopen(path, "rb")))
        return ERR_PARAMETERS;
    fseek(f, 0, SEEK_END);
    length = ftell(f);
    fseek(f, 0, SEEK_SET);
    bytes = malloc(length ? length : 1);
    if (!bytes || fread(bytes, 1, length, f) != (size_t)length)
        result = bytes ? ERR_ENTRY : ERR_MEMORY;
    fclose(f);
    if (result == OK) {
        *version = 1;
        result = give(buffer, bytes, length);
    }
    free(bytes);
    return result;
}

/* The canvas of the one-sample image is the image itself. */
int imgGetCanvasSize(const wchar *imageGuid, const wchar *dbGuid, int *width, int *height)
{
    image *img;
    int result = open_image(imageGuid, dbGuid, &img);
    if (result == OK) {
        *width = img->width;
        *height = img->height;
    }
    return result;
}

/* The x and y calibration of the one sample. */
int imgGetCanvasCalibration(const wchar *imageGuid, const wchar *dbGuid, double *offsetX, double *scaleX,
                            const wchar **unitX, double *offsetY, double *scaleY, const wchar **unitY)
{
    int result = imgGetDimensionCalibration(imageGuid, dbGuid, 0, 0, 1, offsetX, scaleX, unitX);
    return result == OK ? imgGetDimensionCalibration(imageGuid, dbGuid, 0, 0, 2, offsetY, scaleY, unitY) : result;
}

/* The background: the most frequent value of each colour component. */
static int background(const wchar *imageGuid, const wchar *dbGuid, int stack, int sample, unsigned char *values,
                      int *count)
{
    image *img;
    size_t i, n, counts[3][256];
    int c, v, result = open_sample(imageGuid, dbGuid, stack, sample, &img);
    if (result != OK)
        return result;
    memset(counts, 0, sizeof counts);
    n = (size_t)img->width * img->height;
    for (i = 0; i < n; i++)
        for (c = 0; c < img->channels; c++)
            counts[c][img->pixels[i * img->channels + c]]++;
    for (c = 0; c < img->channels; c++)
        for (values[c] = 0, v = 1; v < 256; v++)
            if (counts[c][v] > counts[c][values[c]])
                values[c] = (unsigned char)v;
    *count = img->channels;
    return OK;
}

int imgGetBackground(const wchar *imageGuid, vector *values, const wchar *dbGuid, int stack, int sample)
{
    unsigned char bytes[3];
    int count, result = background(imageGuid, dbGuid, stack, sample, bytes, &count);
    return result == OK ? fill(values, bytes, count, 1) : result;
}

int imgGetBackgroundComponents(const wchar *imageGuid, vector *values, const wchar *dbGuid, int stack, int sample)
{
    unsigned char bytes[3];
    double components[3];
    int c, count, result = background(imageGuid, dbGuid, stack, sample, bytes, &count);
    for (c = 0; result == OK && c < count; c++)
        components[c] = bytes[c];
    return result == OK ? fill(values, components, count, sizeof(double)) : result;
}
