/*
 * Stand-in for the Windows audio device (winmm.dll, waveOut* API) on Linux/Mono.
 *
 * NAudio 1.10.0's WaveOut (used by ucHush.playWave and UserControl1) P/Invokes winmm.dll; Mono
 * maps that name to this library (dllmap in NAudio.dll.config beside NAudio.dll). It is a plain
 * device: one output, no sound card. Buffers written with waveOutWrite are consumed on a thread
 * of the open device: when the environment variable WINMM_STUB_OUT names a file, their bytes
 * are appended to that file; then the buffer is marked done and handed back as NAudio expects,
 * so playback proceeds to the end of the stream: ucHush.playWave creates its WaveOut on the
 * Windows Forms thread, so NAudio asks for a window callback (CALLBACK_WINDOW), and MM_WOM_DONE
 * is posted to the window through Mono's Windows Forms message queue
 * (System.Windows.Forms.XplatUI.PostMessage, reached with Mono's embedding API, in the
 * application domain that opened the device), as winmm does on Windows.
 * Samples are consumed at once, not in real time. With the library present an unused WaveOut
 * no longer takes the process down in its finalizer (waveOutClose of a null handle is an error
 * code, not a missing DLL).
 * Entry points: the ones NAudio's WaveOut calls on the program's paths (new WaveOut, Init, Play,
 * Stop, its finalizer): waveOutOpen, waveOutClose, waveOutPrepareHeader, waveOutUnprepareHeader,
 * waveOutWrite, waveOutReset.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint32_t MMRESULT;
#define MMSYSERR_NOERROR 0
#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_NOMEM 7
#define MMSYSERR_INVALPARAM 11
#define WAVERR_UNPREPARED 34

#define WHDR_DONE 0x01
#define WHDR_PREPARED 0x02
#define WHDR_INQUEUE 0x10

#define MM_WOM_DONE 0x3BD

typedef struct wavehdr {
    char *lpData;
    uint32_t dwBufferLength;
    uint32_t dwBytesRecorded;
    uintptr_t dwUser;
    uint32_t dwFlags;
    uint32_t dwLoops;
    struct wavehdr *lpNext;
    uintptr_t reserved;
} WAVEHDR;

typedef struct {
    uint16_t wFormatTag;
    uint16_t nChannels;
    uint32_t nSamplesPerSec;
    uint32_t nAvgBytesPerSec;
    uint16_t nBlockAlign;
    uint16_t wBitsPerSample;
    uint16_t cbSize;
} WAVEFORMATEX;

typedef struct device {
    pthread_mutex_t lock;
    WAVEHDR *queue[64];   /* buffers written and not yet consumed */
    int head, count;
    WAVEHDR *done[64];    /* buffers reset, to hand back without playing */
    int ndone;
    int closing, running;
    uintptr_t callback; /* the window */
    void *domain; /* Mono application domain of the caller of waveOutOpen (window callback) */
} device;

static void free_device(device *d)
{
    pthread_mutex_destroy(&d->lock);
    free(d);
}

/* ---- Mono embedding API (the library runs inside the Mono process that loaded it) ---- */
static struct {
    int tried, found;
    void *(*domain_get)(void);
    int (*domain_set)(void *, int);
    void *(*thread_attach)(void *);
    void (*thread_detach)(void *);
    void *(*image_loaded)(const char *);
    void *(*class_from_name)(void *, const char *, const char *);
    void *(*method_from_name)(void *, const char *, int);
    void *(*runtime_invoke)(void *, void *, void **, void **);
    void *post; /* System.Windows.Forms.XplatUI.PostMessage(hwnd, msg, wparam, lparam) */
} mono;

/* Called on the managed thread that opens a device. */
static int find_mono(void)
{
    if (!mono.tried) {
        mono.tried = 1;
        mono.domain_get = dlsym(RTLD_DEFAULT, "mono_domain_get");
        mono.domain_set = dlsym(RTLD_DEFAULT, "mono_domain_set");
        mono.thread_attach = dlsym(RTLD_DEFAULT, "mono_thread_attach");
        mono.thread_detach = dlsym(RTLD_DEFAULT, "mono_thread_detach");
        mono.image_loaded = dlsym(RTLD_DEFAULT, "mono_image_loaded");
        mono.class_from_name = dlsym(RTLD_DEFAULT, "mono_class_from_name");
        mono.method_from_name = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
        mono.runtime_invoke = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
        mono.found = mono.domain_get && mono.domain_set && mono.thread_attach && mono.thread_detach &&
                     mono.image_loaded && mono.class_from_name && mono.method_from_name && mono.runtime_invoke;
    }
    if (mono.found && !mono.post) {
        void *image = mono.image_loaded("System.Windows.Forms");
        void *klass = image ? mono.class_from_name(image, "System.Windows.Forms", "XplatUI") : NULL;
        mono.post = klass ? mono.method_from_name(klass, "PostMessage", 4) : NULL;
    }
    return mono.found;
}

static void notify_done(device *d, WAVEHDR *h)
{
    void *thread = NULL;
    /* The callback runs managed code in the application domain that opened the device; the
     * device thread leaves Mono again afterwards, so that the domain can be unloaded. */
    if (d->domain) {
        thread = mono.thread_attach(d->domain);
        mono.domain_set(d->domain, 0);
    }
    if (d->callback && d->domain && mono.post) {
        intptr_t hwnd = (intptr_t)d->callback, wparam = (intptr_t)d, lparam = (intptr_t)h;
        int32_t msg = MM_WOM_DONE;
        void *args[4] = { &hwnd, &msg, &wparam, &lparam };
        void *exc = NULL;
        mono.runtime_invoke(mono.post, NULL, args, &exc);
    }
    if (thread)
        mono.thread_detach(thread);
}

static void consume(WAVEHDR *h)
{
    const char *path = getenv("WINMM_STUB_OUT");
    if (path && *path && h->lpData && h->dwBufferLength) {
        FILE *f = fopen(path, "ab");
        if (f) {
            fwrite(h->lpData, 1, h->dwBufferLength, f);
            fclose(f);
        }
    }
}

/* Runs while the device has buffers to consume or hand back, then ends (started again by the
 * next waveOutWrite/waveOutReset): no thread of the stand-in outlives the playback. */
static void *device_thread(void *arg)
{
    device *d = arg;
    pthread_mutex_lock(&d->lock);
    while (!d->closing && (d->ndone > 0 || d->count > 0)) {
        WAVEHDR *h;
        if (d->ndone > 0) {
            h = d->done[--d->ndone];
        } else {
            h = d->queue[d->head];
            d->head = (d->head + 1) % 64;
            d->count--;
            consume(h);
        }
        h->dwFlags = (h->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
        pthread_mutex_unlock(&d->lock);
        notify_done(d, h);
        pthread_mutex_lock(&d->lock);
    }
    d->running = 0;
    int closing = d->closing;
    pthread_mutex_unlock(&d->lock);
    if (closing)
        free_device(d);
    return NULL;
}

/* With the lock held: a thread consumes what is queued. */
static void wake(device *d)
{
    pthread_t t;
    if (d->running)
        return;
    d->running = 1;
    if (pthread_create(&t, NULL, device_thread, d) == 0)
        pthread_detach(t);
    else
        d->running = 0;
}

MMRESULT waveOutOpen(device **phwo, intptr_t device_id, const WAVEFORMATEX *fmt, uintptr_t callback,
                     uintptr_t instance, uint32_t flags)
{
    if (device_id != 0 && device_id != -1)
        return MMSYSERR_BADDEVICEID;
    if (!phwo || !fmt)
        return MMSYSERR_INVALPARAM;
    device *d = calloc(1, sizeof *d);
    if (!d)
        return MMSYSERR_NOMEM;
    pthread_mutex_init(&d->lock, NULL);
    d->callback = callback;
    if (find_mono())
        d->domain = mono.domain_get();
    *phwo = d;
    return MMSYSERR_NOERROR;
}

MMRESULT waveOutClose(device *d)
{
    if (!d)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&d->lock);
    d->closing = 1;
    int running = d->running; /* a running device thread frees it when it ends */
    pthread_mutex_unlock(&d->lock);
    if (!running)
        free_device(d);
    return MMSYSERR_NOERROR;
}

MMRESULT waveOutPrepareHeader(device *d, WAVEHDR *h, uint32_t size)
{
    if (!d)
        return MMSYSERR_INVALHANDLE;
    if (!h)
        return MMSYSERR_INVALPARAM;
    h->dwFlags = (h->dwFlags | WHDR_PREPARED) & ~WHDR_DONE;
    return MMSYSERR_NOERROR;
}

MMRESULT waveOutUnprepareHeader(device *d, WAVEHDR *h, uint32_t size)
{
    if (!d)
        return MMSYSERR_INVALHANDLE;
    if (!h)
        return MMSYSERR_INVALPARAM;
    h->dwFlags &= ~WHDR_PREPARED;
    return MMSYSERR_NOERROR;
}

MMRESULT waveOutWrite(device *d, WAVEHDR *h, uint32_t size)
{
    if (!d)
        return MMSYSERR_INVALHANDLE;
    if (!h)
        return MMSYSERR_INVALPARAM;
    if (!(h->dwFlags & WHDR_PREPARED))
        return WAVERR_UNPREPARED;
    pthread_mutex_lock(&d->lock);
    if (d->count == 64) {
        pthread_mutex_unlock(&d->lock);
        return MMSYSERR_NOMEM;
    }
    h->dwFlags = (h->dwFlags | WHDR_INQUEUE) & ~WHDR_DONE;
    d->queue[(d->head + d->count) % 64] = h;
    d->count++;
    wake(d);
    pthread_mutex_unlock(&d->lock);
    return MMSYSERR_NOERROR;
}

MMRESULT waveOutReset(device *d)
{
    if (!d)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&d->lock);
    /* Queued buffers come back done, unplayed; the callbacks run on the device thread. */
    while (d->count > 0 && d->ndone < 64) {
        d->done[d->ndone++] = d->queue[d->head];
        d->head = (d->head + 1) % 64;
        d->count--;
    }
    wake(d);
    pthread_mutex_unlock(&d->lock);
    return MMSYSERR_NOERROR;
}
