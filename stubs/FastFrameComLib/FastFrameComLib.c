/*
 * Stand-in for libFastFrameComLib.so, the native FAST frame library of the controller, which is
 * not available here. It exports the functions the FAST UI callback service (012) and the service
 * providers (030) call, and does the frame's part in plain form:
 *  - keeps the callbacks registered per kind (T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE) on the
 *    ComServer interface and on the logging interface, and calls them back with
 *    (int *length, unsigned char *utf8 data);
 *  - LMH: registers components (hands out instance ids) and sends the function view (LMH XML)
 *    to the FUNCTION_VIEW callback; a component that registers again under its name and instance
 *    path keeps its instance id and announces its new state (Active);
 *  - LEM: notify/clear/reset error commands keep the current alarms, send them (LEM XML) to the
 *    ALARM_HANDLING callback and append notified errors to the logbook, which
 *    LEM_ExportLogBookContentToFile writes in the file format FAST.UI.Logbook.LogbookReader reads,
 *    a bare file name into the frame's export folder (/tmp/LogBook/Export, where the LEM service
 *    provider of 030 watches for it).
 *  - one frame per machine, as on the controller: where FAST_FRAME_SOCKET names a socket path, the
 *    process that opens the ComServer callback interface (the runtime host of the FAST UI modules)
 *    serves the frame on that local socket, and the LMH/LEM calls of any other process (a
 *    controller module) go to it; without the setting each process has a frame of its own.
 * No licence or controller is involved; nothing is sent beyond the local socket.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <pthread.h>
#include <sys/stat.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <unistd.h>

typedef int (*callback_t)(int *pLength, unsigned char *pData);

enum { ALARM_HANDLING = 1, FUNCTION_VIEW = 2, LICENSE_MANAGER = 3, ASSET_MANAGER = 4, LOGGING = 5, KINDS = 8 };
enum { LMH_SERVICE_LEM = 2 };
enum { LEM_NOTIFYERROR = 1, LEM_NOTIFYERRORSHORT = 2, LEM_CLEARERROR = 3, LEM_RESETERROR = 4, LEM_RESETERROR_COMPONENT = 5 };

#define MAX_COMPONENTS 64
#define MAX_ALARMS 256
#define MAX_LOGBOOK 1024
#define DEFAULT_TEXT_REF_ID 10754 /* LANROVEL_FAST_UI_RUNTIME_LEM_TEXT_REF_ID */
#define EXPORT_DIRECTORY "/tmp/LogBook/Export" /* 030 LEMServiceProvider.LEMHistoricalLogbookFileDirectory */

/* layouts as the callers marshal them (x64, natural alignment) */
typedef struct { uint32_t Version; int32_t Size; } LMHDataHeader;
typedef struct {
    LMHDataHeader DataHeader; uint32_t ComponentType; uint8_t Layer; uint8_t Active;
    const char *ComponentName; const char *InstancePath;
    int32_t ServiceRegistrationDataSize; void *ServiceRegistrationData; void *InstanceId;
} LMHComponentRegistrationData;
typedef struct {
    LMHDataHeader DataHeader; uint32_t ServiceId; int32_t SizeOfRegistrationData; void *RegistrationData;
    uint32_t ServiceAvailable; uint32_t ServiceVersion; int32_t RegistrationStatus; int32_t SizeOfResultData; void *ResultData;
} LMHServiceRegistrationData;
typedef struct { uint32_t Version; const char *ComponentName; uint8_t Layer; uint16_t TextRefId; uint32_t AdditionalCmpInfos; } LEMRegistrationInfo;
typedef struct {
    uint32_t Version; uint16_t ErrorID; uint16_t ParameterCount; void *Parameters;
    uint8_t EventControl; uint8_t Severity; uint8_t Priority; uint8_t Group;
} LEMNotifyErrorData;
typedef struct { uint32_t Version; uint16_t EventId; } LEMClearErrorData;

typedef struct { uintptr_t id; char name[128]; char path[256]; uint32_t type; uint8_t layer; uint8_t active; uint16_t textRefId; } Component;
typedef struct { uintptr_t instance; uint16_t eventId; uint8_t severity, group, priority, control; uint64_t time; } Alarm;
typedef struct { uint32_t nr; uint64_t time; uint32_t instance; uint16_t counter, textListId, eventId; uint8_t severity; uint16_t layer; uint8_t group; } LogEntry;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int comServerOpen, loggingOpen;
static callback_t comServerCallbacks[KINDS], loggingCallbacks[KINDS];
static Component components[MAX_COMPONENTS]; static int componentCount; static uintptr_t nextInstanceId = 0x1000;
static Alarm alarms[MAX_ALARMS]; static int alarmCount;
static LogEntry logbook[MAX_LOGBOOK]; static int logCount; static uint32_t nextEntryNumber = 1;

/* ---------------- one frame per machine (FAST_FRAME_SOCKET) ---------------- */
enum { OP_REGISTER = 1, OP_UNREGISTER = 2, OP_CALL = 3, OP_RESET = 4 };
typedef struct {
    int32_t op; uint32_t type; uint8_t layer, active; uint16_t textRefId; int32_t lem; uint64_t id;
    uint32_t service, command; int32_t dataSize; char name[128]; char path[256]; unsigned char data[64];
} Request;
typedef struct { int32_t rc; uint64_t id; } Reply;
static int serving;

static int full(int fd, void *buf, size_t n, int writing)
{
    for (size_t done = 0; done < n;) {
        ssize_t k = writing ? write(fd, (char *)buf + done, n - done) : read(fd, (char *)buf + done, n - done);
        if (k < 0 && errno == EINTR) continue; /* the .NET runtime's own signals interrupt blocking calls */
        if (k <= 0) return -1;
        done += (size_t)k;
    }
    return 0;
}

static int connect_frame(const char *socketPath)
{
    struct sockaddr_un address = { .sun_family = AF_UNIX };
    snprintf(address.sun_path, sizeof address.sun_path, "%s", socketPath);
    int fd = socket(AF_UNIX, SOCK_STREAM, 0);
    int rc = -1;
    if (fd >= 0) while ((rc = connect(fd, (struct sockaddr *)&address, sizeof address)) != 0 && errno == EINTR) { }
    if (rc == 0) return fd;
    if (fd >= 0) close(fd);
    return -1;
}

/* a process that does not serve the frame sends its call to the frame of FAST_FRAME_SOCKET; 1 if sent */
static int forward(Request *request, Reply *reply)
{
    const char *socketPath = getenv("FAST_FRAME_SOCKET");
    pthread_mutex_lock(&lock); int own = serving; pthread_mutex_unlock(&lock);
    if (!socketPath || !*socketPath || own) return 0;
    int fd = connect_frame(socketPath);
    if (fd < 0) { reply->rc = -1; return 1; }
    if (full(fd, request, sizeof *request, 1) || full(fd, reply, sizeof *reply, 0)) reply->rc = -1;
    close(fd);
    return 1;
}

static uint64_t now_ms(void) { struct timespec t; clock_gettime(CLOCK_REALTIME, &t); return (uint64_t)t.tv_sec * 1000 + t.tv_nsec / 1000000; }

static Component *find_component(uintptr_t id)
{
    for (int i = 0; i < componentCount; i++) if (components[i].id == id) return &components[i];
    return NULL;
}

/* calls a registered callback with a copy of the text; callers hold no lock */
static void call_back(callback_t *table, int kind, char *text)
{
    pthread_mutex_lock(&lock);
    callback_t cb = (kind > 0 && kind < KINDS) ? table[kind] : NULL;
    pthread_mutex_unlock(&lock);
    if (cb && text) { int length = (int)strlen(text); cb(&length, (unsigned char *)text); }
    free(text);
}

static char *append(char *buf, size_t *size, const char *fmt, ...) __attribute__((format(printf, 3, 4)));
#include <stdarg.h>
static char *append(char *buf, size_t *size, const char *fmt, ...)
{
    va_list ap; va_start(ap, fmt);
    size_t used = buf ? strlen(buf) : 0;
    int need = vsnprintf(NULL, 0, fmt, ap); va_end(ap);
    buf = realloc(buf, used + need + 1); *size = used + need + 1;
    va_start(ap, fmt); vsnprintf(buf + used, need + 1, fmt, ap); va_end(ap);
    return buf;
}

/* current alarms as LEM XML (FAST.UI.LEM.Contracts.LEM.LanrovelXmlDocument); lock held */
static char *alarms_xml(void)
{
    size_t size = 0; char *x = NULL;
    x = append(x, &size, "<?xml version=\"1.0\" encoding=\"utf-8\"?><LanrovelXmlDocument SchemaVersion=\"1.0\" Lang=\"en\">");
    for (int c = 0; c < componentCount; c++) {
        Component *cmp = &components[c]; int any = 0; uint8_t highest = 0;
        for (int a = 0; a < alarmCount; a++) if (alarms[a].instance == cmp->id) { any = 1; if (alarms[a].severity > highest) highest = alarms[a].severity; }
        if (!any) continue;
        x = append(x, &size, "<Component><Name>%s</Name><InstanceId>0x%lx</InstanceId><Layer>%u</Layer><TextRefId>0x%04x</TextRefId><ActHighestSeverity>%u</ActHighestSeverity><CmpInfo>0</CmpInfo>",
                   cmp->name, (unsigned long)cmp->id, cmp->layer, cmp->textRefId, highest);
        for (int a = 0; a < alarmCount; a++) {
            Alarm *al = &alarms[a]; if (al->instance != cmp->id) continue;
            x = append(x, &size, "<Entry><EventId>0x%04x</EventId><EventTextRefId>%u</EventTextRefId><EventState>2</EventState><Severity>%u</Severity><TargetGroup>%u</TargetGroup><Priority>%u</Priority><Control>%u</Control></Entry>",
                       al->eventId, cmp->textRefId, al->severity, al->group, al->priority, al->control);
        }
        x = append(x, &size, "</Component>");
    }
    return append(x, &size, "</LanrovelXmlDocument>");
}

/* registered components as LMH XML (FAST.UI.LMH.Contracts.LMH.LanrovelXmlDocument); lock held */
static char *function_view_xml(void)
{
    size_t size = 0; char *x = NULL;
    x = append(x, &size, "<?xml version=\"1.0\" encoding=\"utf-8\"?><LanrovelXmlDocument SchemaVersion=\"1.0\" Lang=\"en\"><Components>");
    for (int c = 0; c < componentCount; c++)
        x = append(x, &size, "<Component><Name>%s</Name><InstancePath>%s</InstancePath><ComponentType>%u</ComponentType><ComponentSubtype>0</ComponentSubtype><Layer>%u</Layer><InstanceID>0x%lx</InstanceID><Active>%u</Active></Component>",
                   components[c].name, components[c].path, components[c].type, components[c].layer, (unsigned long)components[c].id, components[c].active);
    x = append(x, &size, "</Components><ApplicationView><Component><Name>Device</Name><InstanceID>0x0</InstanceID>");
    for (int c = 0; c < componentCount; c++)
        x = append(x, &size, "<Component><Name>%s</Name><InstanceID>0x%lx</InstanceID></Component>", components[c].name, (unsigned long)components[c].id);
    return append(x, &size, "</Component></ApplicationView><CommunicationView><Component><Name>Device</Name><InstanceID>0x0</InstanceID></Component></CommunicationView></LanrovelXmlDocument>");
}

/* ---------------- callback interfaces ---------------- */
int LMH_WrapRegisterComponent(LMHComponentRegistrationData *data);
int LMH_WrapUnregisterComponent(void *instanceId);
int LMH_WrapCallServiceFunction(void *instanceId, uint32_t serviceId, uint32_t commandId, int dataSize, void *pData);
int LEM_RequestReset(void);

/* serves the calls of other processes, one request per connection */
static void *serve(void *listener)
{
    for (int fd; (fd = accept((int)(intptr_t)listener, NULL, NULL)) >= 0 || errno == EINTR; fd >= 0 ? close(fd) : 0) {
        if (fd < 0) continue;
        Request q; Reply r = { 0 };
        if (full(fd, &q, sizeof q, 0)) continue;
        q.name[sizeof q.name - 1] = q.path[sizeof q.path - 1] = 0;
        if (q.op == OP_REGISTER) {
            LEMRegistrationInfo lemInfo = { 1, q.name, q.layer, q.textRefId, 0 };
            LMHServiceRegistrationData service = { .ServiceId = LMH_SERVICE_LEM, .SizeOfRegistrationData = sizeof lemInfo, .RegistrationData = &lemInfo };
            LMHComponentRegistrationData data = { .ComponentType = q.type, .Layer = q.layer, .Active = q.active, .ComponentName = q.name, .InstancePath = q.path,
                                                  .ServiceRegistrationDataSize = q.lem ? (int32_t)sizeof service : 0, .ServiceRegistrationData = q.lem ? &service : NULL };
            r.rc = LMH_WrapRegisterComponent(&data); r.id = (uintptr_t)data.InstanceId;
        }
        else if (q.op == OP_UNREGISTER) r.rc = LMH_WrapUnregisterComponent((void *)(uintptr_t)q.id);
        else if (q.op == OP_CALL) r.rc = LMH_WrapCallServiceFunction((void *)(uintptr_t)q.id, q.service, q.command, q.dataSize, q.dataSize ? q.data : NULL);
        else if (q.op == OP_RESET) r.rc = LEM_RequestReset();
        else r.rc = -1;
        full(fd, &r, sizeof r, 1);
    }
    return NULL;
}

int FastFrameComServerOpenCallBackInterface(void)
{
    const char *socketPath = getenv("FAST_FRAME_SOCKET");
    pthread_mutex_lock(&lock);
    comServerOpen = 1;
    if (socketPath && *socketPath && !serving) {
        struct sockaddr_un address = { .sun_family = AF_UNIX };
        snprintf(address.sun_path, sizeof address.sun_path, "%s", socketPath);
        int listener = socket(AF_UNIX, SOCK_STREAM, 0);
        unlink(socketPath);
        pthread_t thread;
        if (listener >= 0 && bind(listener, (struct sockaddr *)&address, sizeof address) == 0 && listen(listener, 8) == 0
            && pthread_create(&thread, NULL, serve, (void *)(intptr_t)listener) == 0) { pthread_detach(thread); serving = 1; }
        else if (listener >= 0) close(listener);
    }
    pthread_mutex_unlock(&lock);
    return 0;
}
int FastFrameComServerCloseCallBackInterface(void) { pthread_mutex_lock(&lock); comServerOpen = 0; memset(comServerCallbacks, 0, sizeof comServerCallbacks); pthread_mutex_unlock(&lock); return 0; }
int FastFrameOpenCallBackInterface(void) { pthread_mutex_lock(&lock); loggingOpen = 1; pthread_mutex_unlock(&lock); return 0; }
int FastFrameCloseCallBackInterface(void) { pthread_mutex_lock(&lock); loggingOpen = 0; memset(loggingCallbacks, 0, sizeof loggingCallbacks); pthread_mutex_unlock(&lock); return 0; }

static int set_callback(callback_t *table, int open, int kind, callback_t cb)
{
    if (kind <= 0 || kind >= KINDS) return -1;
    pthread_mutex_lock(&lock);
    int rc = open ? 0 : -1;
    if (open) table[kind] = cb;
    pthread_mutex_unlock(&lock);
    return rc;
}
int FastFrameComServerRegisterCallBackFunction(int kind, callback_t cb) { return set_callback(comServerCallbacks, comServerOpen, kind, cb); }
int FastFrameComServerUnRegisterCallBackFunction(int kind, callback_t cb) { (void)cb; return set_callback(comServerCallbacks, comServerOpen, kind, NULL); }
int FastFrameRegisterCallBackFunction(int kind, callback_t cb) { return set_callback(loggingCallbacks, loggingOpen, kind, cb); }
int FastFrameUnRegisterCallBackFunction(int kind, callback_t cb) { (void)cb; return set_callback(loggingCallbacks, loggingOpen, kind, NULL); }

/* ---------------- LMH ---------------- */
int LMH_WrapRegisterComponent(LMHComponentRegistrationData *data)
{
    if (!data) return -1;
    LMHServiceRegistrationData *service = data->ServiceRegistrationData;
    int lem = service && data->ServiceRegistrationDataSize >= (int)sizeof *service && service->ServiceId == LMH_SERVICE_LEM && service->RegistrationData;
    Request request = { .op = OP_REGISTER, .type = data->ComponentType, .layer = data->Layer, .active = data->Active, .lem = lem,
                        .textRefId = lem ? ((LEMRegistrationInfo *)service->RegistrationData)->TextRefId : 0 };
    snprintf(request.name, sizeof request.name, "%s", data->ComponentName ? data->ComponentName : "");
    snprintf(request.path, sizeof request.path, "%s", data->InstancePath ? data->InstancePath : "");
    Reply reply = { 0 };
    if (forward(&request, &reply)) {
        data->InstanceId = (void *)(uintptr_t)reply.id;
        if (service && data->ServiceRegistrationDataSize >= (int)sizeof *service) { service->RegistrationStatus = 0; service->ServiceAvailable = 1; }
        return reply.rc;
    }
    pthread_mutex_lock(&lock);
    const char *name = data->ComponentName ? data->ComponentName : "", *path = data->InstancePath ? data->InstancePath : "";
    Component *c = NULL;
    for (int i = 0; i < componentCount; i++)
        if (strcmp(components[i].name, name) == 0 && strcmp(components[i].path, path) == 0) c = &components[i];
    if (!c) {
        if (componentCount == MAX_COMPONENTS) { pthread_mutex_unlock(&lock); return -13; }
        c = &components[componentCount++];
        memset(c, 0, sizeof *c);
        c->id = nextInstanceId++;
        snprintf(c->name, sizeof c->name, "%s", name);
        snprintf(c->path, sizeof c->path, "%s", path);
    }
    c->type = data->ComponentType; c->layer = data->Layer; c->active = data->Active; c->textRefId = DEFAULT_TEXT_REF_ID;
    if (service && data->ServiceRegistrationDataSize >= (int)sizeof *service) {
        if (service->ServiceId == LMH_SERVICE_LEM && service->RegistrationData)
            c->textRefId = ((LEMRegistrationInfo *)service->RegistrationData)->TextRefId;
        service->RegistrationStatus = 0;
        service->ServiceAvailable = 1;
    }
    data->InstanceId = (void *)c->id;
    char *xml = function_view_xml();
    pthread_mutex_unlock(&lock);
    call_back(comServerCallbacks, FUNCTION_VIEW, xml);
    return 0;
}

int LMH_WrapUnregisterComponent(void *instanceId)
{
    Request request = { .op = OP_UNREGISTER, .id = (uintptr_t)instanceId };
    Reply reply = { 0 };
    if (forward(&request, &reply)) return reply.rc;
    pthread_mutex_lock(&lock);
    int found = -1;
    for (int i = 0; i < componentCount; i++)
        if (components[i].id == (uintptr_t)instanceId) { components[i] = components[--componentCount]; found = 0; break; }
    for (int a = 0; a < alarmCount;) if (alarms[a].instance == (uintptr_t)instanceId) alarms[a] = alarms[--alarmCount]; else a++;
    char *xml = found == 0 ? function_view_xml() : NULL;
    pthread_mutex_unlock(&lock);
    call_back(comServerCallbacks, FUNCTION_VIEW, xml);
    return found;
}

/* ---------------- LEM ---------------- */
int LMH_WrapCallServiceFunction(void *instanceId, uint32_t serviceId, uint32_t commandId, int dataSize, void *pData)
{
    (void)serviceId; /* callers pass the LEM commands for the LEM and the LLM service */
    Request request = { .op = OP_CALL, .id = (uintptr_t)instanceId, .service = serviceId, .command = commandId,
                        .dataSize = pData && dataSize > 0 && dataSize <= (int)sizeof request.data ? dataSize : 0 };
    if (request.dataSize) memcpy(request.data, pData, (size_t)request.dataSize);
    Reply reply = { 0 };
    if (forward(&request, &reply)) return reply.rc;
    uintptr_t instance = (uintptr_t)instanceId;
    pthread_mutex_lock(&lock);
    Component *cmp = find_component(instance);
    if (!cmp) { pthread_mutex_unlock(&lock); return -20; }
    int rc = 0;
    switch (commandId) {
    case LEM_NOTIFYERROR: case LEM_NOTIFYERRORSHORT: {
        if (!pData || dataSize < (int)sizeof(LEMNotifyErrorData)) { rc = -1; break; }
        LEMNotifyErrorData *e = pData; uint64_t t = now_ms();
        if (alarmCount < MAX_ALARMS) alarms[alarmCount++] = (Alarm){ instance, e->ErrorID, e->Severity, e->Group, e->Priority, e->EventControl, t };
        if (logCount == MAX_LOGBOOK) { memmove(logbook, logbook + 1, sizeof logbook[0] * (MAX_LOGBOOK - 1)); logCount--; }
        logbook[logCount++] = (LogEntry){ nextEntryNumber++, t, (uint32_t)instance, 0, cmp->textRefId, e->ErrorID, e->Severity, cmp->layer, e->Group };
        break; }
    case LEM_CLEARERROR: {
        if (!pData || dataSize < (int)sizeof(LEMClearErrorData)) { rc = -1; break; }
        uint16_t id = ((LEMClearErrorData *)pData)->EventId;
        for (int a = 0; a < alarmCount;) if (alarms[a].instance == instance && alarms[a].eventId == id) alarms[a] = alarms[--alarmCount]; else a++;
        break; }
    case LEM_RESETERROR: case LEM_RESETERROR_COMPONENT:
        for (int a = 0; a < alarmCount;) if (alarms[a].instance == instance) alarms[a] = alarms[--alarmCount]; else a++;
        break;
    default:
        pthread_mutex_unlock(&lock);
        return 0;
    }
    char *xml = rc == 0 ? alarms_xml() : NULL;
    pthread_mutex_unlock(&lock);
    call_back(comServerCallbacks, ALARM_HANDLING, xml);
    return rc;
}

int LEM_RequestReset(void)
{
    Request request = { .op = OP_RESET };
    Reply reply = { 0 };
    if (forward(&request, &reply)) return reply.rc;
    pthread_mutex_lock(&lock);
    alarmCount = 0;
    char *xml = alarms_xml();
    pthread_mutex_unlock(&lock);
    call_back(comServerCallbacks, ALARM_HANDLING, xml);
    return 0;
}

int LEM_UpdateLogBook(void) { return 0; }

int LEM_DeleteLogBook(void) { pthread_mutex_lock(&lock); logCount = 0; pthread_mutex_unlock(&lock); return 0; }

/* a bare file name lies in the frame's export folder; fills path, returns it */
static const char *export_path(const char *fileName, char *path, size_t size)
{
    if (strchr(fileName, '/')) return fileName;
    mkdir("/tmp/LogBook", 0777); mkdir(EXPORT_DIRECTORY, 0777);
    snprintf(path, size, "%s/%s", EXPORT_DIRECTORY, fileName);
    return path;
}

static void put(unsigned char **p, uint64_t v, int n) { for (int i = 0; i < n; i++) *(*p)++ = (unsigned char)(v >> (8 * i)); }

/* logbook file: see FAST.UI.Logbook.LogbookReader */
int LEM_ExportLogBookContentToFile(const char *fileName)
{
    if (!fileName) return -1;
    pthread_mutex_lock(&lock);
    size_t size = 16 + (size_t)logCount * 27 + 4;
    unsigned char *buf = malloc(size), *p = buf;
    memcpy(p, "LEMB", 4); p += 4;
    put(&p, 1, 4); put(&p, (uint64_t)logCount, 4); put(&p, (uint64_t)logCount, 4);
    for (int i = 0; i < logCount; i++) {
        LogEntry *e = &logbook[i];
        put(&p, e->nr, 4); put(&p, e->time, 8); put(&p, e->instance, 4); put(&p, e->counter, 2);
        put(&p, e->textListId, 2); put(&p, e->eventId, 2); put(&p, e->severity, 1); put(&p, e->layer, 2);
        put(&p, e->group, 1); put(&p, 0, 1);
    }
    pthread_mutex_unlock(&lock);
    uint32_t sum = 0;
    for (unsigned char *q = buf; q < p; q++) sum += *q;
    put(&p, sum, 4);
    char path[512];
    FILE *f = fopen(export_path(fileName, path, sizeof path), "wb");
    int rc = f && fwrite(buf, 1, (size_t)(p - buf), f) == (size_t)(p - buf) ? 0 : -1;
    if (f) fclose(f);
    free(buf);
    return rc;
}

int LEM_DeleteExportFile(const char *fileName) { char path[512]; return fileName && remove(export_path(fileName, path, sizeof path)) == 0 ? 0 : -1; }
