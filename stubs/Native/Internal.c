/* Plain stand-in of the iOS app's native code ("__Internal"): _SaveVideo only says which video it would put in the photo album. */
#include <stdio.h>

void _SaveVideo(const char *path)
{
    printf("[iOS] save video to album: %s\n", path);
    fflush(stdout);
}
