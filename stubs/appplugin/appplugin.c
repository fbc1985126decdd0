/* Stand-in for the device's native plugin library "appplugin" (DllImport in 001_Care/src/Almetix/AppCoreInfo.cs
 * and AppPlugin.cs). The device is not rebuilt: uidCalc1-4 give this machine's id words (a mix of the id, the
 * same on every call); the parameter-table reader holds no table; the bone physics leaves the bodies as they are. */
#include <stdint.h>
#include <stddef.h>

static uint32_t mix(uint32_t x) { x ^= x >> 16; x *= 0x7feb352dU; x ^= x >> 15; x *= 0x846ca68bU; x ^= x >> 16; return x; }
uint32_t uidCalc1(int id) { return mix((uint32_t)id * 4u + 1u); }
uint32_t uidCalc2(int id) { return mix((uint32_t)id * 4u + 2u); }
uint32_t uidCalc3(int id) { return mix((uint32_t)id * 4u + 3u); }
uint32_t uidCalc4(int id) { return mix((uint32_t)id * 4u + 4u); }

void *prmTblSetup(void *bytes, int length) { (void)bytes; (void)length; return NULL; }
void prmTblRelease(void *handle) { (void)handle; }
void *prmTblTable(void *handle, uint32_t key) { (void)handle; (void)key; return NULL; }
int prmTblKeys(void *handle, void *buffer, int size) { (void)handle; (void)buffer; (void)size; return 0; }
int prmTblKeysBufferSize(void *handle) { (void)handle; return 0; }
void *prmTblMap(void *handle, void *map, uint32_t key) { (void)handle; (void)map; (void)key; return NULL; }
int prmTblMapSize(void *handle, void *map) { (void)handle; (void)map; return 0; }
int prmTblIsMapKeyExist(void *handle, void *map, uint32_t key) { (void)handle; (void)map; (void)key; return 0; }
void *prmTblBeginMapIterator(void *handle, void *map) { (void)handle; (void)map; return NULL; }
void prmTblEndMapIterator(void *handle, void *map, void *it) { (void)handle; (void)map; (void)it; }
void *prmTblIncMapIterator(void *handle, void *map, void *it) { (void)handle; (void)map; (void)it; return NULL; }
int prmTblGetMapIteratorKeyValue(void *handle, void *map, void *it, void *kv) { (void)handle; (void)map; (void)it; (void)kv; return 0; }
int prmTblIsStr(void *obj) { (void)obj; return 0; }
void *prmTblArray(void *obj, int index) { (void)obj; (void)index; return NULL; }
int prmTblArraySize(void *obj) { (void)obj; return 0; }
int prmTblBoolean(void *obj) { (void)obj; return 0; }
double prmTblNumber(void *obj) { (void)obj; return 0.0; }
const char *prmTblStr(void *obj) { (void)obj; return NULL; }
int prmTblType(void *obj) { (void)obj; return 0; }

void physBoneBodySetup(void *body) { (void)body; }
void physBoneBodyInit(void *body) { (void)body; }
void physBoneBodyUpdate(void *body, float dt, float k, float gx, float gy, float gz) { (void)body; (void)dt; (void)k; (void)gx; (void)gy; (void)gz; }
void physBoneBodiesUpdate(void *bodies, int n, float dt, float k, float gx, float gy, float gz) { (void)bodies; (void)n; (void)dt; (void)k; (void)gx; (void)gy; (void)gz; }
