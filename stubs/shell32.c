/*
 * Stand-in for the two recycle-bin calls of Windows' shell32.dll that the Bin gadget makes,
 * built as libshell32.so (Mono loads it for "shell32.dll"). This machine has no Windows shell:
 * it works on the desktop trash folder instead (XDG: $XDG_DATA_HOME/Trash, by default
 * ~/.local/share/Trash), counting the items in Trash/files and their size, and emptying
 * Trash/files and Trash/info for real. The root path argument is ignored: there is one trash.
 */
#define _XOPEN_SOURCE 500
#include <dirent.h>
#include <ftw.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    unsigned int cbSize;
    long long i64Size;
    long long i64NumItems;
} SHQUERYRBINFO;

static long long total_size;

static void trash_folder(char *path, size_t size, const char *part)
{
    const char *data = getenv("XDG_DATA_HOME");
    if (data && *data)
        snprintf(path, size, "%s/Trash/%s", data, part);
    else
        snprintf(path, size, "%s/.local/share/Trash/%s", getenv("HOME"), part);
}

static int add_size(const char *path, const struct stat *st, int type, struct FTW *ftw)
{
    if (type == FTW_F)
        total_size += st->st_size;
    return 0;
}

static int remove_entry(const char *path, const struct stat *st, int type, struct FTW *ftw)
{
    if (ftw->level > 0)
        remove(path);
    return 0;
}

int SHQueryRecycleBinA(const char *root, SHQUERYRBINFO *info)
{
    char folder[4096];
    struct dirent *entry;
    DIR *dir;

    trash_folder(folder, sizeof folder, "files");
    info->i64NumItems = 0;
    info->i64Size = 0;
    if (!(dir = opendir(folder)))
        return 0;
    while ((entry = readdir(dir)))
        if (strcmp(entry->d_name, ".") && strcmp(entry->d_name, ".."))
            info->i64NumItems++;
    closedir(dir);

    total_size = 0;
    nftw(folder, add_size, 16, FTW_PHYS);
    info->i64Size = total_size;
    return 0;
}

int SHEmptyRecycleBinA(void *hwnd, const char *root, unsigned int flags)
{
    char folder[4096];
    trash_folder(folder, sizeof folder, "files");
    nftw(folder, remove_entry, 16, FTW_DEPTH | FTW_PHYS);
    trash_folder(folder, sizeof folder, "info");
    nftw(folder, remove_entry, 16, FTW_DEPTH | FTW_PHYS);
    return 0;
}
