/* Stand-in for KERNEL32.dll's EncodePointer and DecodePointer, which the module's exit lists use:
   a pointer is kept XOR-ed with a per-process secret, so a stored list pointer is not a plain address. */
#include <stdint.h>
#include <time.h>
#include <unistd.h>

static uintptr_t pointerSecret;

__attribute__((constructor)) static void initializePointerSecret(void)
{
    pointerSecret = ((uintptr_t)&pointerSecret ^ (uintptr_t)getpid() ^ (uintptr_t)time(NULL)) * 2654435761u;
}

void *EncodePointer(void *pointer)
{
    return (void *)((uintptr_t)pointer ^ pointerSecret);
}

void *DecodePointer(void *pointer)
{
    return (void *)((uintptr_t)pointer ^ pointerSecret);
}
