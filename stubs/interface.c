/*
 * Stand-in for the cheque scanner's native interface library, Interface.dylib.
 *
 * The scanner is a device that this machine does not have. This library acts as one connected
 * scanner so that the engine's own code (NativeMethods, VisionAPIDotNetControl, Everest) runs:
 * its feeder holds the documents of the folder named by EVEREST_SCANNER_FEEDER. Each document is
 * a text file NAME.txt holding its MICR line, with image files NAME_F1.*, NAME_F2.*, NAME_R1.*
 * and NAME_R2.* and snippet files NAME_S1.* to NAME_S10.* beside it (any that are missing are sent
 * empty). StartFeeding feeds them in name order, at the scanner's speed, on a thread of its own
 * and reports each through the SorterMessages callback; then the feeder reads empty and the sorter
 * reports code 316 (feeding ended). OCR reads the codeline of the document whose snippets came
 * last. With printing on, the text last sent to the printer is printed on each document: it is
 * written to NAME.printed. A firmware or FPGA image sets the firmware version to its first line;
 * a reboot takes the scanner offline, and it reports itself connected again.
 *
 * Entry points carry the 64-bit decorated names that NativeFunctionStrings yields.
 */
#include <dirent.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

/* The names hold ?, which the assembler takes quoted, and @, which the linkers read as a symbol
 * version: each @ is written # here, and exportnames.py turns it back after linking. */
#define EXPORT(name) __asm__("\"" name "\"") __attribute__((visibility("default")))

enum { MSG_CONNECTED = 0, MSG_NEW_DOCUMENT = 2, MSG_MICR = 3, MSG_SET_OUTPUT = 4, MSG_IN_POCKET = 5,
       MSG_SORTER_EXCEPTION = 6, MSG_IMAGES = 7, MSG_SNIPPETS = 8, MSG_COMPLETED = 9 };
enum { STATE_OFFLINE = 0, STATE_ONLINE = 1 };
enum { FEEDING_ENDED = 316 };
/* The device type this stand-in reports in the device list (DeviceType.RDM_CX5). */
enum { STANDIN_DEVICE_TYPE = 5 };
enum { DOCUMENTS_PER_MINUTE = 300 };

typedef void (*SorterMessages)(int32_t deviceType, const char *serialNumber, int64_t msgCode, int64_t data);

/* Layouts match the Native* structures of Eldalix.VisionAPI (sequential, natural alignment). */
typedef struct { uint32_t Format, Paging, Resolution, ColorDepth, Threshold; } NativeImageProperties;
typedef struct { uint32_t Millimeters, Xposition, Yposition, Width, Height, Orientation, Color, Compression; } NativeSnippet;
typedef struct { uint64_t Enable; uint32_t Front; NativeSnippet Properties; } NativeSnippetProperties;
typedef struct {
    uint32_t bMICREnable, bMICRSaveSamples, bOneDoc;
    uint64_t bPrintEnable;
    uint32_t bReserved;
    char cRejectSymbol;
    uint32_t nFeedingMode, nMICRFont, nMICRSpaces, nReserved;
    NativeImageProperties ImagePropertiesFront1, ImagePropertiesFront2, ImagePropertiesRear1, ImagePropertiesRear2;
    NativeSnippetProperties Snippets[10];
} NativeDeviceParameters;
typedef struct { char DeviceSerialNumber[32]; int32_t DeviceType, DeviceID, Connected; } NativeDevice;
typedef struct { int64_t pBuffer; int32_t BufferLen; } NativeCompressedImage;
typedef struct { int64_t DocNumber; void *Images; int64_t SnippetFront; } NativeImagesStruct;

typedef struct { char path[4096]; } Document;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static SorterMessages callback;
static char serial[32];
static int state = STATE_OFFLINE;
static int feeding;
static int stoprequested;
static NativeDeviceParameters parameters;
static Document *documents;
static int documentcount;
static int nextdocument;
static int64_t documentnumber;
static char micrline[256];
static char ocrline[256];
static char printtext[256];
static char firmwareversion[64] = "stand-in";
static int64_t lasterror;

static const char *feeder(void)
{
    const char *folder = getenv("EVEREST_SCANNER_FEEDER");
    return folder ? folder : "";
}

static int byname(const void *a, const void *b)
{
    return strcmp(((const Document *)a)->path, ((const Document *)b)->path);
}

/* Loads the feeder: every NAME.txt of the folder, in name order. */
static void loadfeeder(void)
{
    DIR *dir = opendir(feeder());
    struct dirent *entry;
    free(documents);
    documents = NULL;
    documentcount = nextdocument = 0;
    if (!dir)
        return;
    while ((entry = readdir(dir)) != NULL) {
        size_t len = strlen(entry->d_name);
        if (len > 4 && strcmp(entry->d_name + len - 4, ".txt") == 0) {
            documents = realloc(documents, sizeof(Document) * (documentcount + 1));
            snprintf(documents[documentcount].path, sizeof(documents[0].path), "%s/%.*s", feeder(), (int)(len - 4), entry->d_name);
            documentcount++;
        }
    }
    closedir(dir);
    qsort(documents, documentcount, sizeof(Document), byname);
}

static char *readfile(const char *path, int32_t *length)
{
    FILE *file = fopen(path, "rb");
    char *data;
    long size;
    if (!file)
        return NULL;
    fseek(file, 0, SEEK_END);
    size = ftell(file);
    fseek(file, 0, SEEK_SET);
    data = malloc(size + 1);
    *length = (int32_t)fread(data, 1, size, file);
    data[*length] = 0;
    fclose(file);
    return data;
}

/* The image NAME_SIDE.* of a document, or an empty slot. */
static void readimage(const char *document, const char *side, NativeCompressedImage *image)
{
    char folder[4096], prefix[4200], path[8400];
    const char *base = strrchr(document, '/') + 1;
    DIR *dir;
    struct dirent *entry;
    image->pBuffer = 0;
    image->BufferLen = 0;
    snprintf(folder, sizeof(folder), "%.*s", (int)(base - document - 1), document);
    snprintf(prefix, sizeof(prefix), "%s_%s.", base, side);
    if ((dir = opendir(folder)) == NULL)
        return;
    while ((entry = readdir(dir)) != NULL) {
        if (strncmp(entry->d_name, prefix, strlen(prefix)) == 0) {
            snprintf(path, sizeof(path), "%s/%s", folder, entry->d_name);
            image->pBuffer = (int64_t)(intptr_t)readfile(path, &image->BufferLen);
            break;
        }
    }
    closedir(dir);
}

static int snippetsenabled(void)
{
    for (int i = 0; i < 10; i++)
        if (parameters.Snippets[i].Enable != 0)
            return 1;
    return 0;
}

/* Prints the text last sent to the printer on the document: NAME.printed. */
static void printdocument(const char *document)
{
    char path[4200];
    FILE *file;
    if (!parameters.bPrintEnable)
        return;
    snprintf(path, sizeof(path), "%s.printed", document);
    if ((file = fopen(path, "w")) != NULL) {
        pthread_mutex_lock(&lock);
        fputs(printtext, file);
        pthread_mutex_unlock(&lock);
        fclose(file);
    }
}

static void feeddocument(const char *document)
{
    char path[4200];
    int32_t length = 0;
    char *text;
    int64_t docnumber;
    NativeImagesStruct *images;
    NativeCompressedImage *slots;

    snprintf(path, sizeof(path), "%s.txt", document);
    text = readfile(path, &length);
    pthread_mutex_lock(&lock);
    docnumber = ++documentnumber;
    snprintf(micrline, sizeof(micrline), "%s", text ? text : "");
    micrline[strcspn(micrline, "\r\n")] = 0;
    pthread_mutex_unlock(&lock);
    free(text);

    callback(STANDIN_DEVICE_TYPE, serial, MSG_NEW_DOCUMENT, (int64_t)(intptr_t)&docnumber);
    printdocument(document);
    if (parameters.bMICREnable)
        callback(STANDIN_DEVICE_TYPE, serial, MSG_MICR, (int64_t)(intptr_t)&docnumber);
    callback(STANDIN_DEVICE_TYPE, serial, MSG_SET_OUTPUT, (int64_t)(intptr_t)&docnumber);

    images = calloc(1, sizeof(NativeImagesStruct));
    slots = calloc(4, sizeof(NativeCompressedImage));
    images->DocNumber = docnumber;
    images->Images = slots;
    readimage(document, "F1", &slots[0]);
    readimage(document, "F2", &slots[1]);
    readimage(document, "R1", &slots[2]);
    readimage(document, "R2", &slots[3]);
    callback(STANDIN_DEVICE_TYPE, serial, MSG_IMAGES, (int64_t)(intptr_t)images);

    if (snippetsenabled()) {
        images = calloc(1, sizeof(NativeImagesStruct));
        images->DocNumber = docnumber;
        images->Images = slots = calloc(10, sizeof(NativeCompressedImage));
        images->SnippetFront = 1;
        for (int i = 0; i < 10; i++) {
            char side[4];
            snprintf(side, sizeof(side), "S%d", i + 1);
            if (parameters.Snippets[i].Enable != 0)
                readimage(document, side, &slots[i]);
        }
        pthread_mutex_lock(&lock);
        snprintf(ocrline, sizeof(ocrline), "%s", micrline);
        pthread_mutex_unlock(&lock);
        callback(STANDIN_DEVICE_TYPE, serial, MSG_SNIPPETS, (int64_t)(intptr_t)images);
    }
    callback(STANDIN_DEVICE_TYPE, serial, MSG_IN_POCKET, (int64_t)(intptr_t)&docnumber);
    callback(STANDIN_DEVICE_TYPE, serial, MSG_COMPLETED, (int64_t)(intptr_t)&docnumber);
}

static void *feedthread(void *unused)
{
    int64_t code = FEEDING_ENDED;
    int fed = 0;
    (void)unused;
    for (;;) {
        const char *document = NULL;
        pthread_mutex_lock(&lock);
        if (!stoprequested && nextdocument < documentcount)
            document = documents[nextdocument++].path;
        pthread_mutex_unlock(&lock);
        if (!document)
            break;
        /* The scanner's speed leaves a gap between two documents. */
        if (fed++ > 0)
            usleep(60000000 / DOCUMENTS_PER_MINUTE);
        feeddocument(document);
        if (parameters.bOneDoc)
            break;
    }
    pthread_mutex_lock(&lock);
    feeding = 0;
    pthread_mutex_unlock(&lock);
    lasterror = code;
    callback(STANDIN_DEVICE_TYPE, serial, MSG_SORTER_EXCEPTION, (int64_t)(intptr_t)&code);
    return NULL;
}

static void startthread(void *(*run)(void *))
{
    pthread_t thread;
    pthread_create(&thread, NULL, run, NULL);
    pthread_detach(thread);
}

static void *connectthread(void *unused)
{
    (void)unused;
    usleep(100000);
    callback(STANDIN_DEVICE_TYPE, serial, MSG_CONNECTED, 0);
    return NULL;
}

/* Copies a value under the lock, since the feeder's thread, StartUp and the firmware writes change them. */
static int copystring(const char *value, char *buffer, int maxlength)
{
    if (!buffer || maxlength <= 0)
        return 1;
    pthread_mutex_lock(&lock);
    snprintf(buffer, maxlength, "%s", value);
    pthread_mutex_unlock(&lock);
    return 0;
}

static const char *devicename(void)
{
    const char *folder = feeder();
    const char *slash = strrchr(folder, '/');
    return slash && slash[1] ? slash + 1 : folder;
}

int VApiGetDeviceList(NativeDevice *list, uint32_t length, uint32_t *detected) EXPORT("?VApiGetDeviceList##YAKPEAU_DeviceListStruct##KPEAK#Z");
int VApiGetDeviceList(NativeDevice *list, uint32_t length, uint32_t *detected)
{
    memset(list, 0, sizeof(NativeDevice) * length);
    *detected = 0;
    if (length == 0 || feeder()[0] == 0)
        return 0;
    snprintf(list[0].DeviceSerialNumber, sizeof(list[0].DeviceSerialNumber), "%s", devicename());
    list[0].DeviceType = STANDIN_DEVICE_TYPE;
    list[0].DeviceID = 1;
    list[0].Connected = 1;
    *detected = 1;
    return 0;
}

int VApiSelectDevice(const char *serialnumber, uint32_t type) EXPORT("?VApiSelectDevice##YAKPEADK#Z");
int VApiSelectDevice(const char *serialnumber, uint32_t type)
{
    return (strcmp(serialnumber, devicename()) == 0 && type == STANDIN_DEVICE_TYPE) ? 0 : 1;
}

int StartUp(const char *serialnumber, SorterMessages messages, int32_t *deviceid) EXPORT("?StartUp##YAKPEAUHWND__##I#Z");
int StartUp(const char *serialnumber, SorterMessages messages, int32_t *deviceid)
{
    pthread_mutex_lock(&lock);
    snprintf(serial, sizeof(serial), "%s", serialnumber);
    callback = messages;
    documentnumber = 0;
    stoprequested = 0;
    loadfeeder();
    pthread_mutex_unlock(&lock);
    startthread(connectthread);
    /* The handle of the started device: device 1, the only one. */
    *deviceid = 1;
    return 1;
}

int ShutDown(uint32_t id) EXPORT("?ShutDown##YAHK#Z");
int ShutDown(uint32_t id)
{
    (void)id;
    pthread_mutex_lock(&lock);
    stoprequested = 1;
    state = STATE_OFFLINE;
    pthread_mutex_unlock(&lock);
    return 0;
}

int GetDeviceState(uint32_t id, uint32_t *value) EXPORT("?GetDeviceState##YAHKPEAK#Z");
int GetDeviceState(uint32_t id, uint32_t *value)
{
    (void)id;
    *value = state;
    return 0;
}

int GetDeviceStateString(uint32_t id, char *buffer, int maxlength) EXPORT("?GetDeviceStateString##YAHKPEADH#Z");
int GetDeviceStateString(uint32_t id, char *buffer, int maxlength)
{
    (void)id;
    return copystring(state == STATE_ONLINE ? (feeding ? "Feeding" : "Online") : "Offline", buffer, maxlength);
}

int SetDeviceParameters(uint32_t id, NativeDeviceParameters value) EXPORT("?SetDeviceParameters##YAHKU_DeviceParameters###Z");
int SetDeviceParameters(uint32_t id, NativeDeviceParameters value)
{
    (void)id;
    parameters = value;
    return 0;
}

int GetDeviceParameters(uint32_t id, NativeDeviceParameters *value) EXPORT("?GetDeviceParameters##YAHKPEAU_DeviceParameters###Z");
int GetDeviceParameters(uint32_t id, NativeDeviceParameters *value)
{
    (void)id;
    *value = parameters;
    return 0;
}

int ChangeParameters(uint32_t id) EXPORT("?ChangeParameters##YAHK#Z");
int ChangeParameters(uint32_t id)
{
    (void)id;
    return 0;
}

int OnLine(uint32_t id) EXPORT("?OnLine##YAHK#Z");
int OnLine(uint32_t id)
{
    (void)id;
    state = STATE_ONLINE;
    return 0;
}

int StartFeeding(uint32_t id) EXPORT("?StartFeeding##YAHK#Z");
int StartFeeding(uint32_t id)
{
    (void)id;
    pthread_mutex_lock(&lock);
    if (state != STATE_ONLINE || feeding) {
        pthread_mutex_unlock(&lock);
        return 1;
    }
    feeding = 1;
    stoprequested = 0;
    pthread_mutex_unlock(&lock);
    startthread(feedthread);
    return 0;
}

int StopFeeding(uint32_t id) EXPORT("?StopFeeding##YAHK#Z");
int StopFeeding(uint32_t id)
{
    (void)id;
    pthread_mutex_lock(&lock);
    stoprequested = 1;
    pthread_mutex_unlock(&lock);
    return 0;
}

int IsFeederEmpty(uint32_t id, int32_t *flag) EXPORT("?IsFeederEmpty##YAHKPEAH#Z");
int IsFeederEmpty(uint32_t id, int32_t *flag)
{
    (void)id;
    *flag = nextdocument >= documentcount;
    return 0;
}

int IsTrackFree(uint32_t id, int32_t *flag) EXPORT("?IsTrackFree##YAHKPEAH#Z");
int IsTrackFree(uint32_t id, int32_t *flag)
{
    (void)id;
    *flag = !feeding;
    return 1;
}

int GetMicrCodeline(uint32_t id, char *buffer, uint32_t maxlength) EXPORT("?GetMicrCodeline##YAHKPEADK#Z");
int GetMicrCodeline(uint32_t id, char *buffer, uint32_t maxlength)
{
    (void)id;
    return copystring(micrline, buffer, (int)maxlength);
}

int GetMicrCodelineEx(uint32_t id, char *buffer, uint32_t maxlength, int32_t *rejects, int32_t *fixed, int32_t *level) EXPORT("?GetMicrCodelineEx##YAHKPEADKPEAH11#Z");
int GetMicrCodelineEx(uint32_t id, char *buffer, uint32_t maxlength, int32_t *rejects, int32_t *fixed, int32_t *level)
{
    int count = 0;
    for (const char *c = micrline; *c; c++)
        count += *c == parameters.cRejectSymbol;
    *rejects = count;
    *fixed = 0;
    *level = 0;
    return GetMicrCodeline(id, buffer, maxlength);
}

int GetDocumentLength(uint32_t id, uint32_t docid, uint32_t *length) EXPORT("?GetDocumentLength##YAHKKPEAK#Z");
int GetDocumentLength(uint32_t id, uint32_t docid, uint32_t *length)
{
    (void)id;
    (void)docid;
    /* The stand-in measures no paper. */
    *length = 0;
    return 0;
}

int GetDocumentType(uint32_t id, uint32_t docid, uint32_t *type) EXPORT("?GetDocumentType##YAHKKPEAK#Z");
int GetDocumentType(uint32_t id, uint32_t docid, uint32_t *type)
{
    (void)id;
    (void)docid;
    /* Every document of the feeder is a cheque (DocumentType.CHECK). */
    *type = 0;
    return 0;
}

int SetPocket(uint32_t id, uint32_t docid, unsigned char pocket) EXPORT("?SetPocket##YAHKKE#Z");
int SetPocket(uint32_t id, uint32_t docid, unsigned char pocket)
{
    (void)id;
    (void)docid;
    return pocket == 0;
}

static int freeimages(NativeImagesStruct *images, int count)
{
    NativeCompressedImage *slots = images->Images;
    for (int i = 0; i < count; i++)
        free((void *)(intptr_t)slots[i].pBuffer);
    free(slots);
    free(images);
    return 0;
}

int FreeImagesBuffer(NativeImagesStruct *images) EXPORT("?FreeImagesBuffer##YAHPEAU_ImagesStruct###Z");
int FreeImagesBuffer(NativeImagesStruct *images)
{
    return freeimages(images, 4);
}

int FreeSnippetBuffer(NativeImagesStruct *images) EXPORT("?FreeSnippetBuffer##YAHPEAU_ImagesStruct###Z");
int FreeSnippetBuffer(NativeImagesStruct *images)
{
    return freeimages(images, 10);
}

static int errorcode(uint32_t *value)
{
    *value = (uint32_t)lasterror;
    return 0;
}

static int describe(int64_t code, char *buffer, int maxlength)
{
    return copystring(code == FEEDING_ENDED ? "Feeding ended: the feeder is empty or feeding was stopped." : "No error.", buffer, maxlength);
}

static int errorstring(char *buffer, int maxlength)
{
    return describe(lasterror, buffer, maxlength);
}

int GetDeviceError(uint32_t id, uint32_t *value) EXPORT("?GetDeviceError##YAHKPEAK#Z");
int GetDeviceError(uint32_t id, uint32_t *value) { (void)id; return errorcode(value); }
int GetSorterError(uint32_t id, uint32_t *value) EXPORT("?GetSorterError##YAHKPEAK#Z");
int GetSorterError(uint32_t id, uint32_t *value) { (void)id; return errorcode(value); }
int GetUsbError(uint32_t id, uint32_t *value) EXPORT("?GetUsbError##YAHKPEAK#Z");
int GetUsbError(uint32_t id, uint32_t *value) { (void)id; *value = 0; return 0; }
int GetDeviceErrorString(uint32_t id, char *buffer, int maxlength) EXPORT("?GetDeviceErrorString##YAHKPEADH#Z");
int GetDeviceErrorString(uint32_t id, char *buffer, int maxlength) { (void)id; return errorstring(buffer, maxlength); }
int GetSorterErrorString(uint32_t id, char *buffer, int maxlength) EXPORT("?GetSorterErrorString##YAHKPEADH#Z");
int GetSorterErrorString(uint32_t id, char *buffer, int maxlength) { (void)id; return errorstring(buffer, maxlength); }
int GetUsbErrorString(uint32_t id, char *buffer, int maxlength) EXPORT("?GetUsbErrorString##YAHKPEADH#Z");
int GetUsbErrorString(uint32_t id, char *buffer, int maxlength) { (void)id; return copystring("No error.", buffer, maxlength); }

int VApiGetErrorStringFromCode(int code, char *buffer, int maxlength) EXPORT("VApiGetErrorStringFromCode");
int VApiGetErrorStringFromCode(int code, char *buffer, int maxlength)
{
    return describe(code, buffer, maxlength);
}

/* What the stand-in scanner has, by DeviceFeature number: front and rear images at 200 dpi,
 * E-13B and CMC-7 MICR, two pockets, a one-line printer (type 1), 300 documents a minute.
 * Features not listed are absent (0). */
static const int32_t features[][2] = {
    {3, 200}, /* CardsImageFrontDpi */
    {4, 200}, /* CardsImageRearDpi */
    {5, 1}, /* Cmc7 */
    {8, DOCUMENTS_PER_MINUTE}, /* Dpm */
    {9, 1}, /* E13bN */
    {15, 1}, /* FrankingLength */
    {16, 200}, /* FrontImageDpi */
    {20, 1}, /* ImageFront */
    {26, 1}, /* ImageRear */
    {33, 1}, /* MicrAuto */
    {46, 200}, /* PagesImageFrontDpi */
    {47, 200}, /* PagesImageRearDpi */
    {48, 1}, /* PhysicalPockets */
    {49, 2}, /* Pockets */
    {52, 1}, /* PrinterLines */
    {54, 1}, /* PrinterType */
    {55, 200}, /* RearImageDpi */
};

/* Text features (serial numbers) come with an 11-byte buffer, the others with a 4-byte number. */
int GetDeviceFeature(uint32_t id, uint32_t feature, void *buffer, uint32_t size) EXPORT("?GetDeviceFeature##YAHKKPEAXK#Z");
int GetDeviceFeature(uint32_t id, uint32_t feature, void *buffer, uint32_t size)
{
    (void)id;
    if (size != 4)
        return copystring(serial, buffer, (int)size);
    *(int32_t *)buffer = 0;
    for (size_t i = 0; i < sizeof(features) / sizeof(features[0]); i++)
        if (features[i][0] == (int32_t)feature)
            *(int32_t *)buffer = features[i][1];
    return 0;
}

int GetSerialNumber(uint32_t id, char *buffer, unsigned char maxlength) EXPORT("?GetSerialNumber##YAHKPEADE#Z");
int GetSerialNumber(uint32_t id, char *buffer, unsigned char maxlength) { (void)id; return copystring(serial, buffer, maxlength); }

int GetFwVersion(uint32_t id, char *buffer, unsigned char maxlength) EXPORT("?GetFwVersion##YAHKPEADE#Z");
int GetFwVersion(uint32_t id, char *buffer, unsigned char maxlength) { (void)id; return copystring(firmwareversion, buffer, maxlength); }

int GetDriverRelease(char *buffer, unsigned char maxlength) EXPORT("?GetDriverRelease##YAHPEADE#Z");
int GetDriverRelease(char *buffer, unsigned char maxlength) { return copystring("stand-in", buffer, maxlength); }

int GetApiRelease(char *buffer, unsigned char maxlength) EXPORT("?GetApiRelease##YAHPEADE#Z");
int GetApiRelease(char *buffer, unsigned char maxlength) { return copystring("stand-in", buffer, maxlength); }

int VApiGetVersion(char *buffer, uint32_t maxlength) EXPORT("?VApiGetVersion##YAKPEADK#Z");
int VApiGetVersion(char *buffer, uint32_t maxlength) { return copystring("stand-in", buffer, (int)maxlength); }

/* Settings the stand-in accepts and has no use for. */
int SetSorterParameter(uint32_t id, int parameter, int value) EXPORT("?SetSorterParameter##YAHKGG#Z");
int SetSorterParameter(uint32_t id, int parameter, int value) { (void)id; (void)parameter; (void)value; return 0; }
int SetDocProcessingParam(uint32_t id, int type, int parameter, int32_t *value, int length) EXPORT("?SetDocProcessingParam##YAHKKKPEAXK#Z");
int SetDocProcessingParam(uint32_t id, int type, int parameter, int32_t *value, int length) { (void)id; (void)type; (void)parameter; (void)value; (void)length; return 0; }
int SetMaxPocket(uint32_t id, int pocket) EXPORT("?SetMaxPocket##YAHKE#Z");
int SetMaxPocket(uint32_t id, int pocket) { (void)id; (void)pocket; return 0; }
int SetHandDropDly(uint32_t id, int delay) EXPORT("?SetHandDropDly##YAHKK#Z");
int SetHandDropDly(uint32_t id, int delay) { (void)id; (void)delay; return 0; }

int GetPrinterCartridgeInfo(uint32_t id, int32_t *inserted, int32_t *cartridgeid) EXPORT("?GetPrinterCartridgeInfo##YAHKPEAHPEAK#Z");
int GetPrinterCartridgeInfo(uint32_t id, int32_t *inserted, int32_t *cartridgeid)
{
    (void)id;
    /* The printer has no cartridge to tell of. */
    *inserted = 0;
    *cartridgeid = 0;
    return 0;
}

/* The text is printed on each document from now on; the font and any image are not kept. */
int SendPrinterData(uint32_t id, uint32_t head, const void *font, const char *text, uint32_t position, const char *image, uint32_t imageposition, uint32_t source) EXPORT("?SendPrinterData##YAHKKUtagLOGFONTA##PEADK1KK#Z");
int SendPrinterData(uint32_t id, uint32_t head, const void *font, const char *text, uint32_t position, const char *image, uint32_t imageposition, uint32_t source)
{
    (void)id; (void)head; (void)font; (void)position; (void)image; (void)imageposition; (void)source;
    pthread_mutex_lock(&lock);
    snprintf(printtext, sizeof(printtext), "%s", text ? text : "");
    pthread_mutex_unlock(&lock);
    return 1;
}

/* OCR of a snippet: the codeline of the document whose snippets came last. The image is not read. */
int GetOCRCodeline(uint32_t id, const void *bitmap, char *buffer, uint32_t maxlength, int font, int threshold) EXPORT("?GetOCRCodeline##YAHKPEAEPEADKHH#Z");
int GetOCRCodeline(uint32_t id, const void *bitmap, char *buffer, uint32_t maxlength, int font, int threshold)
{
    (void)id; (void)bitmap; (void)font; (void)threshold;
    return copystring(ocrline, buffer, (int)maxlength);
}

/* A firmware or FPGA image: the scanner runs the version named on its first line from now on. */
static int writeimage(const char *image, uint32_t size)
{
    uint32_t length = 0;
    if (!image || size == 0)
        return 0;
    while (length < size && length < sizeof(firmwareversion) - 1 && image[length] != '\r' && image[length] != '\n')
        length++;
    pthread_mutex_lock(&lock);
    memcpy(firmwareversion, image, length);
    firmwareversion[length] = 0;
    pthread_mutex_unlock(&lock);
    return 1;
}

int WriteFirmware(uint32_t id, const char *image, uint32_t size) EXPORT("?f8001##YAHKPEAEK#Z");
int WriteFirmware(uint32_t id, const char *image, uint32_t size) { (void)id; return writeimage(image, size); }
int WriteFpga(uint32_t id, const char *image, uint32_t size) EXPORT("?f8002##YAHKPEAEK#Z");
int WriteFpga(uint32_t id, const char *image, uint32_t size) { (void)id; return writeimage(image, size); }

/* Reboot: the scanner goes offline and reports itself connected again, as after StartUp. */
int Reboot(uint32_t id) EXPORT("?f104##YAHK#Z");
int Reboot(uint32_t id)
{
    ShutDown(id);
    startthread(connectthread);
    return 1;
}
