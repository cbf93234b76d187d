/* Stand-in for Windows' device manager (setupapi.dll) and registry (advapi32.dll), as far as
 * Jalterex.Ports.PortUtils calls them, so that its SetupAPI calls run under Mono on Linux.
 * The devices it knows come from the text file named by the environment variable
 * SETUPAPI_DEVICES, one device a line:
 *     interface class GUID|device instance id|PortName|legacy bus type number
 * An empty PortName or bus type: the device has no such value. The file is read anew by each
 * SetupDiGetClassDevs; no file, or an unreadable one, gives INVALID_HANDLE_VALUE.
 * Build (Mono loads setupapi.dll as libsetupapi.so and advapi32.dll as libadvapi32.so):
 *     gcc -shared -fPIC -o libsetupapi.so setupapi.c
 *     cp libsetupapi.so libadvapi32.so */
#define _DEFAULT_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define INVALID_HANDLE_VALUE ((void *)-1)
#define DIGCF_ALLCLASSES 0x00000004
#define SPDRP_LEGACYBUSTYPE 0x00000014
#define REG_NONE 0
#define REG_SZ 1
#define REG_DWORD 4
#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_MORE_DATA 234

typedef struct {
    uint32_t Data1;
    uint16_t Data2;
    uint16_t Data3;
    uint8_t Data4[8];
} GUID;

/* Laid out as PortUtils' SP_DEVINFO_DATA; DevInst is the device's index in its set. */
typedef struct {
    uint32_t cbSize;
    GUID ClassGuid;
    uint32_t DevInst;
    void *Reserved;
} SP_DEVINFO_DATA;

/* One line of the file; a registry key handle is a copy of it. */
typedef struct {
    GUID classGuid;
    char instanceId[256];
    char portName[256];
    int hasBusType;
    uint32_t busType;
} Device;

typedef struct {
    uint32_t count;
    Device devices[];
} DeviceSet;

static int parseDevice(char *line, Device *device)
{
    char *fields[4];
    int i;
    GUID *g = &device->classGuid;

    line[strcspn(line, "\r\n")] = '\0';
    for (i = 0; i < 4; i++)
        if ((fields[i] = strsep(&line, "|")) == NULL)
            return 0;
    if (sscanf(fields[0], "%8x-%4hx-%4hx-%2hhx%2hhx-%2hhx%2hhx%2hhx%2hhx%2hhx%2hhx", &g->Data1, &g->Data2, &g->Data3,
               &g->Data4[0], &g->Data4[1], &g->Data4[2], &g->Data4[3], &g->Data4[4], &g->Data4[5], &g->Data4[6], &g->Data4[7]) != 11)
        return 0;
    snprintf(device->instanceId, sizeof device->instanceId, "%s", fields[1]);
    snprintf(device->portName, sizeof device->portName, "%s", fields[2]);
    device->hasBusType = fields[3][0] != '\0';
    device->busType = (uint32_t)strtoul(fields[3], NULL, 10);
    return 1;
}

static Device *deviceOf(void *DeviceInfoSet, const SP_DEVINFO_DATA *DeviceInfoData)
{
    return &((DeviceSet *)DeviceInfoSet)->devices[DeviceInfoData->DevInst];
}

/* DIGCF_ALLCLASSES keeps every device, else those of ClassGuid; Enumerator (0) is not used. */
void *SetupDiGetClassDevs(const GUID *ClassGuid, const void *Enumerator, void *hwndParent, uint32_t Flags)
{
    const char *path = getenv("SETUPAPI_DEVICES");
    FILE *file = path ? fopen(path, "r") : NULL;
    DeviceSet *set;
    Device device;
    char line[1024];

    if (!file)
        return INVALID_HANDLE_VALUE;
    set = calloc(1, sizeof(DeviceSet));
    while (fgets(line, sizeof line, file))
        if (parseDevice(line, &device) && ((Flags & DIGCF_ALLCLASSES) || memcmp(&device.classGuid, ClassGuid, sizeof(GUID)) == 0)) {
            set = realloc(set, sizeof(DeviceSet) + (set->count + 1) * sizeof(Device));
            set->devices[set->count++] = device;
        }
    fclose(file);
    return set;
}

int SetupDiEnumDeviceInfo(void *DeviceInfoSet, uint32_t MemberIndex, SP_DEVINFO_DATA *DeviceInfoData)
{
    DeviceSet *set = DeviceInfoSet;

    if (DeviceInfoData->cbSize != sizeof(SP_DEVINFO_DATA) || MemberIndex >= set->count)
        return 0;
    DeviceInfoData->ClassGuid = set->devices[MemberIndex].classGuid;
    DeviceInfoData->DevInst = MemberIndex;
    DeviceInfoData->Reserved = NULL;
    return 1;
}

int SetupDiDestroyDeviceInfoList(void *DeviceInfoSet)
{
    free(DeviceInfoSet);
    return 1;
}

void *SetupDiOpenDevRegKey(void *DeviceInfoSet, SP_DEVINFO_DATA *DeviceInfoData, uint32_t Scope, uint32_t HwProfile, uint32_t KeyType, uint32_t samDesired)
{
    Device *key = malloc(sizeof(Device));

    *key = *deviceOf(DeviceInfoSet, DeviceInfoData);
    return key;
}

/* Only SPDRP_LEGACYBUSTYPE is known; where the device has none, the call fails with type REG_NONE. */
int SetupDiGetDeviceRegistryProperty(void *DeviceInfoSet, SP_DEVINFO_DATA *DeviceInfoData, uint32_t Property, uint32_t *PropertyRegDataType,
                                     uint8_t *PropertyBuffer, uint32_t PropertyBufferSize, uint32_t *RequiredSize)
{
    Device *device = deviceOf(DeviceInfoSet, DeviceInfoData);

    *PropertyRegDataType = REG_NONE;
    *RequiredSize = 0;
    if (Property != SPDRP_LEGACYBUSTYPE || !device->hasBusType)
        return 0;
    *PropertyRegDataType = REG_DWORD;
    *RequiredSize = sizeof(uint32_t);
    if (PropertyBufferSize < sizeof(uint32_t))
        return 0;
    memcpy(PropertyBuffer, &device->busType, sizeof(uint32_t));
    return 1;
}

int SetupDiGetDeviceInstanceId(void *DeviceInfoSet, SP_DEVINFO_DATA *DeviceInfoData, char *DeviceInstanceId, uint32_t DeviceInstanceIdSize, uint32_t *RequiredSize)
{
    const char *id = deviceOf(DeviceInfoSet, DeviceInfoData)->instanceId;

    *RequiredSize = (uint32_t)strlen(id) + 1;
    if (*RequiredSize > DeviceInstanceIdSize)
        return 0;
    memcpy(DeviceInstanceId, id, *RequiredSize);
    return 1;
}

/* Only the value "PortName" is known, as REG_SZ. */
int RegQueryValueEx(void *hKey, const char *lpValueName, uint32_t lpReserved, uint32_t *lpType, char *lpData, uint32_t *lpcbData)
{
    const char *portName = ((Device *)hKey)->portName;
    uint32_t size = (uint32_t)strlen(portName) + 1;

    if (strcmp(lpValueName, "PortName") != 0 || portName[0] == '\0')
        return ERROR_FILE_NOT_FOUND;
    *lpType = REG_SZ;
    if (size > *lpcbData) {
        *lpcbData = size;
        return ERROR_MORE_DATA;
    }
    memcpy(lpData, portName, size);
    *lpcbData = size;
    return ERROR_SUCCESS;
}

int RegCloseKey(void *hKey)
{
    free(hKey);
    return ERROR_SUCCESS;
}
