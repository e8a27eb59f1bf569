/* Stand-in for USB2850.DLL, the driver of the USB2850 card on USB: the card is a device and is not here.
   The stand-in card keeps its network settings in the text file that USB2850_DEVICE names, one a line
   (IP, SubnetMask, Gateway, MAC, TCP port); with USB2850_DEVICE not set, no card is plugged in. */
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct
{
    char strIP[16], strSubnetMask[16], strGateway[16], strMAC[20];
    unsigned short wTCPPort;
} DEVICE_NET_INFO;

static const DEVICE_NET_INFO FactoryNetInfo = { "127.0.0.2", "255.0.0.0", "127.0.0.1", "00-00-00-00-00-01", 8000 };

void *USB2850_CreateDevice(int DeviceLgcID)
{
    const char *strFileName = getenv("USB2850_DEVICE");
    return strFileName ? strdup(strFileName) : (void *)-1;
}

int USB2850_ReleaseDevice(void *hDevice)
{
    free(hDevice);
    return 1;
}

/* One line into a field of Size chars, the newline left out; 0 where there is no line or it is longer. */
static int ReadField(FILE *pFile, char *strField, size_t Size)
{
    char strLine[64];
    size_t Length;
    if (!fgets(strLine, sizeof strLine, pFile))
        return 0;
    Length = strcspn(strLine, "\r\n");
    if (Length > Size)
        return 0;
    memset(strField, 0, Size);
    memcpy(strField, strLine, Length);
    return 1;
}

int USB2850_GetNetCfg(void *hDevice, DEVICE_NET_INFO *pNetInfo)
{
    DEVICE_NET_INFO NetInfo;
    char strPort[8], *pEnd;
    unsigned long Port;
    int Ok;
    FILE *pFile = fopen(hDevice, "r");
    if (!pFile)
    {
        *pNetInfo = FactoryNetInfo;
        return errno == ENOENT;
    }
    Ok = ReadField(pFile, NetInfo.strIP, 16) && ReadField(pFile, NetInfo.strSubnetMask, 16)
        && ReadField(pFile, NetInfo.strGateway, 16) && ReadField(pFile, NetInfo.strMAC, 20)
        && ReadField(pFile, strPort, sizeof strPort - 1);
    fclose(pFile);
    if (!Ok)
        return 0;
    strPort[sizeof strPort - 1] = 0;
    Port = strtoul(strPort, &pEnd, 10);
    if (pEnd == strPort || *pEnd || Port > 65535)
        return 0;
    NetInfo.wTCPPort = (unsigned short)Port;
    *pNetInfo = NetInfo;
    return 1;
}

int USB2850_SetNetCfg(void *hDevice, const DEVICE_NET_INFO *pNetInfo)
{
    FILE *pFile = fopen(hDevice, "w");
    if (!pFile)
        return 0;
    fprintf(pFile, "%.16s\n%.16s\n%.16s\n%.20s\n%u\n", pNetInfo->strIP, pNetInfo->strSubnetMask,
        pNetInfo->strGateway, pNetInfo->strMAC, pNetInfo->wTCPPort);
    return fclose(pFile) == 0;
}
