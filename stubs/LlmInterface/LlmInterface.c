/*
 * Plain stand-in for the controller's native licence manager interface: libllminterface.so (LLM
 * interface) and liblmhinterface.so (the module handler's service call, by which the LLM service is
 * reached), neither of which is available here. Only the members the FAST UI service providers (030)
 * call on the LLM path are given. The stand-in's licence manager holds no licence budget: every
 * request for a licence key is refused (E_LLM_BUDGET_TOO_LOW), so only the seats that the calling
 * code grants without a key are ever available. No key is made, nothing is sent anywhere.
 */
#include <stdint.h>
#include <pthread.h>

enum { E_LLM_INTERFACE_OK = 0, E_LLM_UNKNOWN_COMMAND = -5008, E_LLM_INTERFACE_NOT_OPENED = -5026,
       E_LLM_BUDGET_NOT_FOUND = -5065, E_LLM_BUDGET_TOO_LOW = -5066, E_LLM_INVALID_LICENSE_KEY = -5074 };
enum { LMH_SERVICE_LLM = 4 };
enum { LLM_COMMAND_GET_TOTAL_APPLICATION_CREDIT = 3, LLM_COMMAND_GET_LICENSE_KEY = 7, LLM_COMMAND_RETURN_LICENSE_KEY = 8 };

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int interfaceOpened;

/* ---------------- libllminterface.so ---------------- */
int OpenInterface(void) { pthread_mutex_lock(&lock); interfaceOpened = 1; pthread_mutex_unlock(&lock); return E_LLM_INTERFACE_OK; }
int CloseInterface(void) { pthread_mutex_lock(&lock); interfaceOpened = 0; pthread_mutex_unlock(&lock); return E_LLM_INTERFACE_OK; }
int LLM_checkInterfaceOpened(void)
{
    pthread_mutex_lock(&lock);
    int opened = interfaceOpened;
    pthread_mutex_unlock(&lock);
    return opened ? E_LLM_INTERFACE_OK : E_LLM_INTERFACE_NOT_OPENED;
}

/* ---------------- liblmhinterface.so ---------------- */
int LMH_callServiceFunction(void *instanceId, uint32_t serviceId, uint32_t commandId, int32_t dataSize, void *pData)
{
    (void)instanceId; (void)dataSize; (void)pData;
    if (serviceId != LMH_SERVICE_LLM)
        return E_LLM_UNKNOWN_COMMAND;
    switch (commandId) {
    case LLM_COMMAND_GET_LICENSE_KEY: return E_LLM_BUDGET_TOO_LOW;            /* no budget: no key */
    case LLM_COMMAND_RETURN_LICENSE_KEY: return E_LLM_INVALID_LICENSE_KEY;    /* no key was handed out */
    case LLM_COMMAND_GET_TOTAL_APPLICATION_CREDIT: return E_LLM_BUDGET_NOT_FOUND;
    default: return E_LLM_UNKNOWN_COMMAND;
    }
}
