/*
 * Stand-in for Windows' MCI (winmm.dll mciSendStringA), built as libwinmm.so (Mono loads it for
 * "winmm.dll"). This machine has no sound device: nothing is heard, but the commands the Media
 * Player sends behave as MCI's mpegvideo device does. "open" works out the file's length from its
 * MPEG audio frames or its WAV header and refuses any other file, the position runs with the clock while playing, holds while paused, moves
 * on seek, and reports "stopped" at the end; the volume given is kept. Each command is recorded
 * in $SIDEBAR_STUB_LOG. Commands: open "file" type mpegvideo alias A, play A [from N],
 * pause A, resume A, stop A, seek A to start|end|N, close A, setaudio A volume to N,
 * status A length|position|mode|volume.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define MCIERR_INVALID_DEVICE_NAME 263
#define MCIERR_FILE_NOT_FOUND 275
#define MCIERR_UNRECOGNIZED_COMMAND 261
#define MCIERR_INVALID_FILE 296

struct device {
    char alias[128];
    double length;     /* ms */
    double position;   /* ms, when not playing; where playing started from otherwise */
    double started;    /* clock ms when playing started */
    int playing;
    int paused;
    int volume;
};

static struct device devices[8];

static double now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000.0 + t.tv_nsec / 1e6;
}

static double current_position(struct device *d)
{
    if (d->playing) {
        double position = d->position + now_ms() - d->started;
        if (position < d->length)
            return position;
        d->playing = 0;
        d->position = d->length;
    }
    return d->position;
}

/* The length in ms of the file's WAV data or MPEG audio frames, -1 when it cannot be read, -2 when
 * it holds neither. */
static double media_length(const char *path)
{
    static const int bitrates[2][3][16] = {
        { { 0, 32, 64, 96, 128, 160, 192, 224, 256, 288, 320, 352, 384, 416, 448, 0 },
          { 0, 32, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384, 0 },
          { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 0 } },
        { { 0, 32, 48, 56, 64, 80, 96, 112, 128, 144, 160, 176, 192, 224, 256, 0 },
          { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160, 0 },
          { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160, 0 } } };
    static const int rates[3][3] = { { 44100, 48000, 32000 }, { 22050, 24000, 16000 }, { 11025, 12000, 8000 } };
    FILE *file = fopen(path, "rb");
    unsigned char *data;
    long size, i = 0, frames = 0;
    double length = 0;

    if (!file)
        return -1;
    fseek(file, 0, SEEK_END);
    size = ftell(file);
    fseek(file, 0, SEEK_SET);
    data = malloc(size > 0 ? size : 1);
    if (fread(data, 1, size, file) != (size_t)size)
        size = 0;
    fclose(file);

    /* A WAV file: the data chunk's size over the byte rate its fmt chunk gives. */
    if (size >= 12 && !memcmp(data, "RIFF", 4) && !memcmp(data + 8, "WAVE", 4)) {
        long rate = 0, at = 12;
        while (at + 8 <= size) {
            long chunk = data[at + 4] | data[at + 5] << 8 | data[at + 6] << 16 | (long)data[at + 7] << 24;
            if (!memcmp(data + at, "fmt ", 4) && at + 20 <= size)
                rate = data[at + 16] | data[at + 17] << 8 | data[at + 18] << 16 | (long)data[at + 19] << 24;
            else if (!memcmp(data + at, "data", 4) && rate > 0)
                length = chunk * 1000.0 / rate;
            at += 8 + chunk + (chunk & 1);
        }
        free(data);
        return rate > 0 ? length : -2;
    }

    /* An ID3v2 tag at the start is passed over. */
    if (size > 10 && !memcmp(data, "ID3", 3))
        i = 10 + ((data[6] & 127) << 21 | (data[7] & 127) << 14 | (data[8] & 127) << 7 | (data[9] & 127));

    while (i + 4 <= size) {
        int version = (data[i + 1] >> 3) & 3;  /* 3: MPEG 1, 2: MPEG 2, 0: MPEG 2.5 */
        int layer = (data[i + 1] >> 1) & 3;    /* 3: layer I, 2: layer II, 1: layer III */
        int bitrate_index = data[i + 2] >> 4;
        int rate_index = (data[i + 2] >> 2) & 3;
        int padding = (data[i + 2] >> 1) & 1;
        int mpeg1 = version == 3, bitrate, rate, samples;
        long frame;

        if (data[i] != 0xFF || (data[i + 1] & 0xE0) != 0xE0 || version == 1 || layer == 0
            || bitrate_index == 0 || bitrate_index == 15 || rate_index == 3) {
            i++;
            continue;
        }
        bitrate = bitrates[mpeg1 ? 0 : 1][3 - layer] [bitrate_index] * 1000;
        rate = rates[mpeg1 ? 0 : (version == 2 ? 1 : 2)][rate_index];
        samples = layer == 3 ? 384 : (layer == 2 || mpeg1 ? 1152 : 576);
        frame = layer == 3 ? (12L * bitrate / rate + padding) * 4 : (long)samples / 8 * bitrate / rate + padding;
        /* A frame counts only where another frame or the file's end follows it, so that stray
         * sync bits in other data are passed over. */
        if (i + frame + 1 < size && (data[i + frame] != 0xFF || (data[i + frame + 1] & 0xE0) != 0xE0)) {
            i++;
            continue;
        }
        length += samples * 1000.0 / rate;
        i += frame;
        frames++;
    }
    free(data);
    return frames > 0 ? length : -2;
}

static struct device *find(const char *alias)
{
    for (int i = 0; i < 8; i++)
        if (devices[i].alias[0] && !strcmp(devices[i].alias, alias))
            return &devices[i];
    return NULL;
}

static int reply(char *buffer, unsigned int size, const char *text)
{
    if (buffer && size > 0)
        snprintf(buffer, size, "%s", text);
    return 0;
}

int mciSendStringA(const char *command, char *buffer, unsigned int size, void *callback)
{
    char verb[32] = "", alias[128] = "", rest[1024] = "", text[64];
    struct device *d;
    const char *log = getenv("SIDEBAR_STUB_LOG");
    FILE *record = fopen(log ? log : "/tmp/sidebar-stubs.log", "a");

    if (record) {
        fprintf(record, "winmm %s\n", command);
        fclose(record);
    }
    if (buffer && size > 0)
        buffer[0] = 0;

    if (!strncmp(command, "open \"", 6)) {
        char path[1024];
        const char *end = strchr(command + 6, '"');
        const char *named = strstr(command, " alias ");
        double length;
        if (!end || !named || end - command - 6 >= (long)sizeof path)
            return MCIERR_UNRECOGNIZED_COMMAND;
        memcpy(path, command + 6, end - command - 6);
        path[end - command - 6] = 0;
        if ((length = media_length(path)) < 0)
            return length == -1 ? MCIERR_FILE_NOT_FOUND : MCIERR_INVALID_FILE;
        for (int i = 0; i < 8; i++) {
            if (!devices[i].alias[0]) {
                memset(&devices[i], 0, sizeof devices[i]);
                snprintf(devices[i].alias, sizeof devices[i].alias, "%s", named + 7);
                devices[i].length = length;
                devices[i].volume = 1000;
                return 0;
            }
        }
        return MCIERR_INVALID_DEVICE_NAME;
    }

    sscanf(command, "%31s %127s %1023[^\n]", verb, alias, rest);
    if (!(d = find(alias)))
        return MCIERR_INVALID_DEVICE_NAME;

    if (!strcmp(verb, "play")) {
        double from;
        d->position = sscanf(rest, "from %lf", &from) == 1 ? from : current_position(d);
        if (d->position >= d->length)
            d->position = 0;
        d->started = now_ms();
        d->playing = 1;
        d->paused = 0;
    } else if (!strcmp(verb, "pause") || !strcmp(verb, "stop")) {
        d->position = current_position(d);
        d->paused = d->playing && !strcmp(verb, "pause");
        d->playing = 0;
    } else if (!strcmp(verb, "resume")) {
        if (d->paused) {
            d->started = now_ms();
            d->playing = 1;
            d->paused = 0;
        }
    } else if (!strcmp(verb, "seek")) {
        double to;
        d->playing = d->paused = 0;
        if (!strcmp(rest, "to start"))
            d->position = 0;
        else if (!strcmp(rest, "to end"))
            d->position = d->length;
        else if (sscanf(rest, "to %lf", &to) == 1)
            d->position = to < 0 ? 0 : (to > d->length ? d->length : to);
        else
            return MCIERR_UNRECOGNIZED_COMMAND;
    } else if (!strcmp(verb, "close")) {
        d->alias[0] = 0;
    } else if (!strcmp(verb, "setaudio")) {
        if (sscanf(rest, "volume to %d", &d->volume) != 1)
            return MCIERR_UNRECOGNIZED_COMMAND;
    } else if (!strcmp(verb, "status")) {
        double position = current_position(d);
        if (!strcmp(rest, "length"))
            snprintf(text, sizeof text, "%ld", (long)d->length);
        else if (!strcmp(rest, "position"))
            snprintf(text, sizeof text, "%ld", (long)position);
        else if (!strcmp(rest, "mode"))
            snprintf(text, sizeof text, "%s", d->playing ? "playing" : d->paused ? "paused" : "stopped");
        else if (!strcmp(rest, "volume"))
            snprintf(text, sizeof text, "%d", d->volume);
        else
            return MCIERR_UNRECOGNIZED_COMMAND;
        return reply(buffer, size, text);
    } else {
        return MCIERR_UNRECOGNIZED_COMMAND;
    }
    return 0;
}
