/* Stand-in for USB2850E.DLL, the driver of the USB2850E card on the network: the card is a device and is
   not here. Each card opened lives in the process's memory, with no network: 8 AD channels, each wired
   back from the DA output of the same number (0 to 7), and 8 digital lines, the outputs wired to the
   inputs. File objects are real files; named parameters and the saved IP address last as long as the
   process. */
#include <arpa/inet.h>
#include <fcntl.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/statvfs.h>
#include <unistd.h>

#define CHANNELS 8
#define DIO_LINES 8
#define FILE_FD(hFileObject) ((int)(intptr_t)(hFileObject))

typedef struct
{
    char strIP[16], strSubnetMask[16], strGateway[16], strMAC[20];
    unsigned short wTCPPort;
} DEVICE_NET_INFO;

typedef struct
{
    int CheckStsMode, ADMode, FirstChannel, LastChannel, Frequency, GroupInterval, LoopsOfGroup, Gains,
        TriggerMode, TriggerSource, TriggerType, TriggerDir, TrigLevelVolt, TrigWindow, ClockSource, bClockOutput;
} USB2850_PARA_AD;

typedef struct PARA
{
    struct PARA *pNext;
    char *strName, *strValue;
} PARA;

typedef struct
{
    DEVICE_NET_INFO NetInfo;
    USB2850_PARA_AD ADPara, SavedADPara;
    int bADInit, bADStarted;
    short DAData[CHANNELS];
    unsigned char DOSts[DIO_LINES];
    PARA *pPara;
} DEVICE;

static const USB2850_PARA_AD DefaultADPara = { 0, 0, 0, CHANNELS - 1, 100000, 0, 1 };
static char SavedIP[16];

void *USB2850E_CreateDevice(const char *strIPAddr, int lPort, int lSendTimeout, int lRecvTimeout)
{
    struct in_addr Addr;
    DEVICE *pDevice;
    if (!strIPAddr || inet_pton(AF_INET, strIPAddr, &Addr) != 1)
        return (void *)-1;
    pDevice = calloc(1, sizeof *pDevice);
    strcpy(pDevice->NetInfo.strIP, strIPAddr);
    pDevice->NetInfo.wTCPPort = (unsigned short)lPort;
    pDevice->SavedADPara = DefaultADPara;
    return pDevice;
}

int USB2850E_ReleaseDevice(DEVICE *pDevice)
{
    PARA *pPara;
    while ((pPara = pDevice->pPara))
    {
        pDevice->pPara = pPara->pNext;
        free(pPara->strName);
        free(pPara->strValue);
        free(pPara);
    }
    free(pDevice);
    return 1;
}

int USB2850E_GetDeviceVer(DEVICE *pDevice, int *plVerNum)
{
    *plVerNum = 0x0100;
    return 1;
}

int USB2850E_GetNetCfg(DEVICE *pDevice, DEVICE_NET_INFO *pNetInfo)
{
    *pNetInfo = pDevice->NetInfo;
    return 1;
}

int USB2850E_SetNetCfg(DEVICE *pDevice, const DEVICE_NET_INFO *pNetInfo)
{
    pDevice->NetInfo = *pNetInfo;
    return 1;
}

int USB2850E_InitDeviceAD(DEVICE *pDevice, const USB2850_PARA_AD *pADPara)
{
    if (pADPara->FirstChannel < 0 || pADPara->LastChannel < pADPara->FirstChannel || pADPara->LastChannel >= CHANNELS)
        return 0;
    pDevice->ADPara = *pADPara;
    pDevice->bADInit = 1;
    return 1;
}

int USB2850E_StartDeviceAD(DEVICE *pDevice)
{
    pDevice->bADStarted = pDevice->bADInit;
    return pDevice->bADStarted;
}

int USB2850E_ReadDeviceAD(DEVICE *pDevice, unsigned short *ADBuffer, int nReadSizeWords, int *nRetSizeWords)
{
    int First = pDevice->ADPara.FirstChannel, Count = pDevice->ADPara.LastChannel - First + 1, i;
    if (!pDevice->bADStarted)
        return 0;
    for (i = 0; i < nReadSizeWords; i++)
        ADBuffer[i] = (unsigned short)pDevice->DAData[First + i % Count];
    *nRetSizeWords = nReadSizeWords;
    return 1;
}

int USB2850E_ReleaseDeviceAD(DEVICE *pDevice)
{
    pDevice->bADInit = pDevice->bADStarted = 0;
    return 1;
}

int USB2850E_SaveParaAD(DEVICE *pDevice, const USB2850_PARA_AD *pADPara)
{
    pDevice->SavedADPara = *pADPara;
    return 1;
}

int USB2850E_LoadParaAD(DEVICE *pDevice, USB2850_PARA_AD *pADPara)
{
    *pADPara = pDevice->SavedADPara;
    return 1;
}

int USB2850E_ResetParaAD(DEVICE *pDevice, USB2850_PARA_AD *pADPara)
{
    *pADPara = pDevice->SavedADPara = DefaultADPara;
    return 1;
}

int USB2850E_SaveIPAddress(const char *szIP)
{
    snprintf(SavedIP, sizeof SavedIP, "%.15s", szIP);
    return 1;
}

int USB2850E_LoadIPAddress(char *szIP)
{
    memcpy(szIP, SavedIP, sizeof SavedIP);
    return 1;
}

int USB2850E_WriteDeviceDA(DEVICE *pDevice, short nDAData, int nDAChannel)
{
    if (nDAChannel < 0 || nDAChannel >= CHANNELS)
        return 0;
    pDevice->DAData[nDAChannel] = nDAData;
    return 1;
}

int USB2850E_GetDeviceDI(DEVICE *pDevice, unsigned char *bDISts)
{
    memcpy(bDISts, pDevice->DOSts, DIO_LINES);
    return 1;
}

int USB2850E_SetDeviceDO(DEVICE *pDevice, const unsigned char *bDOSts)
{
    memcpy(pDevice->DOSts, bDOSts, DIO_LINES);
    return 1;
}

int USB2850E_RetDeviceDO(DEVICE *pDevice, unsigned char *bDOSts)
{
    memcpy(bDOSts, pDevice->DOSts, DIO_LINES);
    return 1;
}

/* Mode: 0 read, 1 write, 2 read and write; 0x1000 creates the file (or empties it). */
void *USB2850E_CreateFileObject(DEVICE *pDevice, const char *strFileName, int Mode)
{
    static const int Access[] = { O_RDONLY, O_WRONLY, O_RDWR };
    if ((unsigned int)(Mode & ~0x1000) > 2)
        return (void *)-1;
    return (void *)(intptr_t)open(strFileName, Access[Mode & ~0x1000] | (Mode & 0x1000 ? O_CREAT | O_TRUNC : 0), 0644);
}

int USB2850E_WriteFile(void *hFileObject, const short *pDataBuffer, int nWriteSizeBytes)
{
    return write(FILE_FD(hFileObject), pDataBuffer, nWriteSizeBytes) == nWriteSizeBytes;
}

int USB2850E_ReadFile(void *hFileObject, short *pDataBuffer, int OffsetBytes, int nReadSizeBytes)
{
    return pread(FILE_FD(hFileObject), pDataBuffer, nReadSizeBytes, OffsetBytes) == nReadSizeBytes;
}

int USB2850E_SetFileOffset(void *hFileObject, int nOffsetBytes)
{
    return lseek(FILE_FD(hFileObject), nOffsetBytes, SEEK_SET) != -1;
}

unsigned int USB2850E_GetFileLength(void *hFileObject)
{
    struct stat Stat;
    return fstat(FILE_FD(hFileObject), &Stat) == 0 ? (unsigned int)Stat.st_size : 0;
}

int USB2850E_ReleaseFile(void *hFileObject)
{
    return close(FILE_FD(hFileObject)) == 0;
}

/* The free bytes of the disk that holds the path, INT_MAX where there are more than an int holds. */
int USB2850E_GetDiskFreeBytes(const char *strDiskName)
{
    struct statvfs Stat;
    unsigned long long FreeBytes;
    if (statvfs(strDiskName, &Stat) != 0)
        return 0;
    FreeBytes = (unsigned long long)Stat.f_bavail * Stat.f_frsize;
    return FreeBytes > INT_MAX ? INT_MAX : (int)FreeBytes;
}

void *USB2850E_CreateSystemEvent(void)
{
    return calloc(1, 1);
}

int USB2850E_ReleaseSystemEvent(void *hEvent)
{
    free(hEvent);
    return 1;
}

/* Named parameters of a card, kept as text, as an ini file keeps them. */
static PARA *FindPara(DEVICE *pDevice, const char *strParaName)
{
    PARA *pPara = pDevice->pPara;
    while (pPara && strcmp(pPara->strName, strParaName))
        pPara = pPara->pNext;
    return pPara;
}

int USB2850E_SaveParaString(DEVICE *pDevice, const char *strParaName, const char *strParaVal)
{
    PARA *pPara = FindPara(pDevice, strParaName);
    if (!pPara)
    {
        pPara = calloc(1, sizeof *pPara);
        pPara->strName = strdup(strParaName);
        pPara->pNext = pDevice->pPara;
        pDevice->pPara = pPara;
    }
    free(pPara->strValue);
    pPara->strValue = strdup(strParaVal);
    return 1;
}

int USB2850E_LoadParaString(DEVICE *pDevice, const char *strParaName, char *strParaVal, const char *strDefaultVal)
{
    PARA *pPara = FindPara(pDevice, strParaName);
    strcpy(strParaVal, pPara ? pPara->strValue : strDefaultVal);
    return 1;
}

int USB2850E_SaveParaInt(DEVICE *pDevice, const char *strParaName, int nValue)
{
    char strValue[16];
    snprintf(strValue, sizeof strValue, "%d", nValue);
    return USB2850E_SaveParaString(pDevice, strParaName, strValue);
}

unsigned int USB2850E_LoadParaInt(DEVICE *pDevice, const char *strParaName, int nDefaultVal)
{
    PARA *pPara = FindPara(pDevice, strParaName);
    return pPara ? (unsigned int)strtol(pPara->strValue, NULL, 10) : (unsigned int)nDefaultVal;
}
