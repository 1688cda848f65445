/* Stand-in for Windows' winspool.drv (a printer is a device): the seven calls PrintRun imports.
   Each document's bytes are appended unchanged to $VELROREL_PRINTER_DIR/<printer name>.prn. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { char name[256]; FILE *file; } printer;
typedef struct { const char *pDocName, *pOutputFile, *pDatatype; } doc_info_1;

int OpenPrinterA(const char *name, printer **handle, void *defaults)
{
    if (name == NULL || name[0] == '\0' || strlen(name) >= sizeof((*handle)->name))
        return 0;
    *handle = calloc(1, sizeof(printer));
    strcpy((*handle)->name, name);
    return 1;
}

int StartDocPrinterA(printer *handle, int level, doc_info_1 *info)
{
    const char *folder = getenv("VELROREL_PRINTER_DIR");
    char path[4096];
    if (folder == NULL || handle->file != NULL)
        return 0;
    snprintf(path, sizeof(path), "%s/%s.prn", folder, handle->name);
    handle->file = fopen(path, "ab");
    return handle->file != NULL;
}

int StartPagePrinter(printer *handle) { return handle->file != NULL; }

int WritePrinter(printer *handle, const void *bytes, int count, int *written)
{
    *written = handle->file == NULL ? 0 : (int)fwrite(bytes, 1, count, handle->file);
    return *written == count;
}

int EndPagePrinter(printer *handle) { return handle->file != NULL; }

int EndDocPrinter(printer *handle)
{
    int ok = handle->file != NULL && fclose(handle->file) == 0;
    handle->file = NULL;
    return ok;
}

int ClosePrinter(printer *handle)
{
    if (handle->file != NULL)
        fclose(handle->file);
    free(handle);
    return 1;
}
