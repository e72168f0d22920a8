/* Stand-in for the native face key-point library FaceKeyPoint, which can't be had here.
 * Plain detection rule: the background is the colour of the top-left pixel; a pixel belongs to the
 * face when its R, G and B differences from the background add up to more than 60; the face box is the
 * bounding box of those pixels. The 68 points are fixed fractions of the box.
 * Images are decoded by Debian's libstb (stb_image). */
#include <stdint.h>
#include <stdlib.h>
#include <sys/stat.h>
#include <stb/stb_image.h>

typedef struct { int32_t x, y; } FKPPoint;
typedef struct { int32_t x, y, width, height; } FKPRect;
/* The layout of FKPOutInfo in src/FaceKeyPoint/FKPStruct.cs. */
typedef struct { int32_t nPointValid; FKPRect faceRect; FKPPoint points[68]; } FKPOutInfo;

/* 0 when the model folder exists, else -1. */
int FKP_Initialize(const char *dataPath)
{
    struct stat st;
    return stat(dataPath, &st) == 0 && S_ISDIR(st.st_mode) ? 0 : -1;
}

/* -1 when the image can't be read; else 0, with nPointValid 1 and the box and points for a face. */
int FKP_ImagePath_Analyze(const char *path, FKPOutInfo *out)
{
    int w, h, n;
    unsigned char *px = stbi_load(path, &w, &h, &n, 3);
    if (!px) return -1;
    int left = w, top = h, right = -1, bottom = -1;
    for (int y = 0; y < h; y++) {
        for (int x = 0; x < w; x++) {
            const unsigned char *p = px + (y * w + x) * 3;
            if (abs(p[0] - px[0]) + abs(p[1] - px[1]) + abs(p[2] - px[2]) <= 60) continue;
            if (x < left) left = x;
            if (x > right) right = x;
            if (y < top) top = y;
            if (y > bottom) bottom = y;
        }
    }
    stbi_image_free(px);
    out->nPointValid = right >= 0;
    if (right < 0) return 0;
    out->faceRect.x = left;
    out->faceRect.y = top;
    out->faceRect.width = right - left + 1;
    out->faceRect.height = bottom - top + 1;
    for (int k = 0; k < 68; k++) {
        out->points[k].x = left + out->faceRect.width * (10 + 80 * (k * 37 % 68) / 67) / 100;
        out->points[k].y = top + out->faceRect.height * (10 + 80 * (k * 53 % 68) / 67) / 100;
    }
    return 0;
}
