/* Stand-in for the USB-CAN adapter's driver library (ControlCAN), which cannot be had here, and
   for one module on its bus. Not the real driver: it exports the calls that src/CAN_Info.cs
   declares, with the same frame layout, returns 1 for success and counts frames as the driver
   does. VCI_StartCAN queues the frames listed in the file named by CAN_STANDIN_RX (one a line,
   candump form ID#DATA in hex). Frames sent on 0x7FF are answered on 0x6FF like a module's boot
   loader, and the image it is sent is written to CAN_STANDIN_FLASH (default flash.bin). */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    unsigned int ID, TimeStamp;
    unsigned char TimeFlag, SendType, RemoteFlag, ExternFlag, DataLen, Data[8], Reserved[3];
} VCI_CAN_OBJ;

typedef struct {
    unsigned int AccCode, AccMask, Reserved;
    unsigned char Filter, Timing0, Timing1, Mode;
} VCI_INIT_CONFIG;

#define QUEUE_SIZE 4096
static VCI_CAN_OBJ queue[QUEUE_SIZE];
static unsigned int head, count;
static FILE *flash;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* Caller holds lock. */
static void enqueue(const VCI_CAN_OBJ *obj)
{
    if (count < QUEUE_SIZE)
        queue[(head + count++) % QUEUE_SIZE] = *obj;
}

static void answer(unsigned char byte0)
{
    VCI_CAN_OBJ obj = {0};
    obj.ID = 0x6FF;
    obj.DataLen = 2;
    obj.Data[0] = byte0;
    obj.Data[1] = 0x4E;
    enqueue(&obj);
}

unsigned int VCI_OpenDevice(unsigned int DeviceType, unsigned int DeviceInd, unsigned int Reserved)
{
    return 1;
}

unsigned int VCI_CloseDevice(unsigned int DeviceType, unsigned int DeviceInd)
{
    pthread_mutex_lock(&lock);
    head = count = 0;
    pthread_mutex_unlock(&lock);
    return 1;
}

unsigned int VCI_InitCAN(unsigned int DeviceType, unsigned int DeviceInd, unsigned int CANInd, VCI_INIT_CONFIG *pInitConfig)
{
    return 1;
}

unsigned int VCI_StartCAN(unsigned int DeviceType, unsigned int DeviceInd, unsigned int CANInd)
{
    const char *name = getenv("CAN_STANDIN_RX");
    FILE *f = name && *name ? fopen(name, "r") : NULL;
    char line[128], id[16], data[32];
    if (!f)
        return 1;
    pthread_mutex_lock(&lock);
    while (fgets(line, sizeof line, f)) {
        VCI_CAN_OBJ obj = {0};
        data[0] = 0;
        if (sscanf(line, "%15[0-9A-Fa-f]#%31[0-9A-Fa-f]", id, data) < 1)
            continue;
        obj.ID = (unsigned int)strtoul(id, NULL, 16);
        obj.ExternFlag = strlen(id) > 3;
        for (; obj.DataLen < 8 && data[2 * obj.DataLen] && data[2 * obj.DataLen + 1]; obj.DataLen++)
            sscanf(data + 2 * obj.DataLen, "%2hhx", &obj.Data[obj.DataLen]);
        enqueue(&obj);
    }
    pthread_mutex_unlock(&lock);
    fclose(f);
    return 1;
}

unsigned int VCI_Transmit(unsigned int DeviceType, unsigned int DeviceInd, unsigned int CANInd, VCI_CAN_OBJ *pSend, unsigned int Len)
{
    unsigned int n, i;
    pthread_mutex_lock(&lock);
    for (n = 0; n < Len; n++) {
        const unsigned char *d = pSend[n].Data;
        if (pSend[n].ID != 0x7FF || pSend[n].ExternFlag)
            continue;
        if (flash && memcmp(d, "NOVAOVER", 8) == 0) {
            fclose(flash);
            flash = NULL;
        } else if (flash) {
            fwrite(d, 1, pSend[n].DataLen, flash);
            fflush(flash);
            answer(0);
        } else if (memcmp(d, "NOVA", 4) == 0 && d[6] == 'D' && d[7] == 'L') {
            unsigned char sum = 0;
            for (i = 0; i < 8; i++)
                sum += d[i];
            answer(sum);
        } else if (memcmp(d, "NOVAFS", 6) == 0) {
            const char *name = getenv("CAN_STANDIN_FLASH");
            flash = fopen(name && *name ? name : "flash.bin", "wb");
            if (flash)
                answer(0);
        }
    }
    pthread_mutex_unlock(&lock);
    return Len;
}

unsigned int VCI_GetReceiveNum(unsigned int DeviceType, unsigned int DeviceInd, unsigned int CANInd)
{
    return count;
}

unsigned int VCI_Receive(unsigned int DeviceType, unsigned int DeviceInd, unsigned int CANInd, VCI_CAN_OBJ *pReceive, unsigned int Len, int WaitTime)
{
    unsigned int n;
    pthread_mutex_lock(&lock);
    for (n = 0; n < Len && count > 0; n++, count--) {
        pReceive[n] = queue[head];
        head = (head + 1) % QUEUE_SIZE;
    }
    pthread_mutex_unlock(&lock);
    return n;
}
