/*
 * Declares the managed side of the native USB2850E.DLL interface: structs whose field order fixes
 * the byte layout the library reads and writes, integer codes to store in those structs, and
 * static extern entry points. Every call goes straight into the DLL through P/Invoke with default
 * settings, so strings and char data are marshaled as ANSI. Most functions take the IntPtr
 * returned by USB2850E_CreateDevice, and the file functions take the IntPtr from
 * USB2850E_CreateFileObject, so the matching handle must be obtained before those calls. The class
 * holds no state of its own.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Sys
{
    //获取设备
    //开启AD
    //准备数据
    //启动AD
    //读取数据
    public class USB2850E
    {
#region USB系列数据采集定义
        /// <summary>
        /// With the default Ansi CharSet each char field marshals as one byte, so the four runs
        /// take 16 + 16 + 16 + 20 = 68 bytes, wTCPPort sits at offset 68, and the native image is
        /// 70 bytes. Because char is not blittable, the struct is copied to native memory and back
        /// on each ref call rather than pinned.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DEVICE_NET_INFO
        {
            /// <summary>
            /// Field order is the layout: inserting, removing or reordering any member shifts
            /// wTCPPort and every member after it.
            /// </summary>
            public char strIP0;
            public char strIP1;
            public char strIP2;
            public char strIP3;
            public char strIP4;
            public char strIP5;
            public char strIP6;
            public char strIP7;
            public char strIP8;
            public char strIP9;
            public char strIP10;
            public char strIP11;
            public char strIP12;
            public char strIP13;
            public char strIP14;
            public char strIP15;
            public char strSubnetMask0;
            public char strSubnetMask1;
            public char strSubnetMask2;
            public char strSubnetMask3;
            public char strSubnetMask4;
            public char strSubnetMask5;
            public char strSubnetMask6;
            public char strSubnetMask7;
            public char strSubnetMask8;
            public char strSubnetMask9;
            public char strSubnetMask10;
            public char strSubnetMask11;
            public char strSubnetMask12;
            public char strSubnetMask13;
            public char strSubnetMask14;
            public char strSubnetMask15;
            public char strGateway0;
            public char strGateway1;
            public char strGateway2;
            public char strGateway3;
            public char strGateway4;
            public char strGateway5;
            public char strGateway6;
            public char strGateway7;
            public char strGateway8;
            public char strGateway9;
            public char strGateway10;
            public char strGateway11;
            public char strGateway12;
            public char strGateway13;
            public char strGateway14;
            public char strGateway15;
            public char strMAC0;
            public char strMAC1;
            public char strMAC2;
            public char strMAC3;
            public char strMAC4;
            public char strMAC5;
            public char strMAC6;
            public char strMAC7;
            public char strMAC8;
            public char strMAC9;
            public char strMAC10;
            public char strMAC11;
            public char strMAC12;
            public char strMAC13;
            public char strMAC14;
            public char strMAC15;
            public char strMAC16;
            public char strMAC17;
            public char strMAC18;
            public char strMAC19;
            /// <summary>
            /// A two-byte value at an already even offset, so no padding is added before or after
            /// it.
            /// </summary>
            public UInt16 wTCPPort;
        }


        /// <summary>
        /// All sixteen members are Int32, so the struct is blittable and 64 bytes long. When passed
        /// by ref, the library works on the caller's own variable.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct USB2850_PARA_AD
        {
            public Int32 CheckStsMode;
            public Int32 ADMode;
            public Int32 FirstChannel;
            public Int32 LastChannel;
            public Int32 Frequency;
            public Int32 GroupInterval;
            public Int32 LoopsOfGroup;
            public Int32 Gains;
            public Int32 TriggerMode;
            public Int32 TriggerSource;
            public Int32 TriggerType;
            public Int32 TriggerDir;
            public Int32 TrigLevelVolt;
            public Int32 TrigWindow;
            public Int32 ClockSource;
            public Int32 bClockOutput;
        }

        /// <summary>
        /// These are plain ints, not enums, so any Int32 can be stored in the struct fields;
        /// nothing on the managed side checks that a value belongs to a known code.
        /// </summary>
        public const int USB2850E_CHKSTSMODE_HALF = 0;
        public const int USB2850E_CHKSTSMODE_NPT = 1;

        public const int USB2850E_ADMODE_SEQUENCE = 0;
        public const int USB2850E_ADMODE_GROUP = 1;

        public const int USB2850E_GAINS_1MULT = 0;
        public const int USB2850E_GAINS_2MULT = 1;
        public const int USB2850E_GAINS_4MULT = 2;
        public const int USB2850E_GAINS_8MULT = 3;

        public const int USB2850E_TRIGMODE_SOFT = 0;
        public const int USB2850E_TRIGMODE_POST = 1;

        public const int USB2850E_TRIGSRC_ATR = 0;
        /// <summary>
        /// The two codes are 0 and 4, and no value between them is defined here, so they cannot be
        /// treated as a dense index.
        /// </summary>
        public const int USB2850E_TRIGSRC_DTR = 4;

        public const int USB2850E_TRIGTYPE_EDGE = 0;
        public const int USB2850E_TRIGTYPE_PULSE = 1;

        public const int USB2850E_TRIGDIR_NEGATIVE = 0;
        public const int USB2850E_TRIGDIR_POSITIVE = 1;
        public const int USB2850E_TRIGDIR_POSIT_NEGAT = 2;

        public const int USB2850E_CLOCKSRC_IN = 0;
        public const int USB2850E_CLOCKSRC_OUT = 1;

        public const int USB2850E_LINK_TCP = 0;
        public const int USB2850E_LINK_UDP = 1;

        public const int USB2850E_INPUT_N10000_P10000mV = 0;
        public const int USB2850E_INPUT_N5000_P5000mV = 1;
        public const int USB2850E_INPUT_N2500_P2500mV = 2;
        public const int USB2850E_INPUT_0_P10000mV = 3;
        public const int USB2850E_INPUT_0_P5000mV = 4;

        public const int USB2850E_OUTPUT_0_P5000mV = 0;
        public const int USB2850E_OUTPUT_0_P10000mV = 1;
        public const int USB2850E_OUTPUT_N5000_P5000mV = 2;
        public const int USB2850E_OUTPUT_N10000_P10000mV = 3;


        /// <summary>
        /// The IP string is converted to a null-terminated ANSI copy for the call. The returned
        /// IntPtr is the hDevice that the device functions below take.
        /// </summary>
        [DllImport("USB2850E.DLL")]
        public static extern IntPtr USB2850E_CreateDevice(String strIPAddr, int lPort, int lSendTimeout, int lRecvTimeout);
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_ReleaseDevice(IntPtr hDevice);
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_GetDeviceVer(IntPtr hDevice, ref int plVerNum);
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_GetNetCfg(IntPtr hDevice, ref DEVICE_NET_INFO pNetInfo);
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_SetNetCfg(IntPtr hDevice, ref DEVICE_NET_INFO pNetInfo);

        /// <summary>
        /// The struct is passed by address, so fill every field before the call; any value the
        /// library writes back lands in the caller's variable.
        /// </summary>
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_InitDeviceAD(IntPtr hDevice, ref USB2850_PARA_AD pADPara);
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_StartDeviceAD(IntPtr hDevice);
        /// <summary>
        /// nReadSizeWords counts UInt16 elements, not bytes, and ADBuffer must be at least that
        /// long. For example, 8192 words fill 16384 bytes. The pinned array receives the samples
        /// directly, and nRetSizeWords receives the count written.
        /// </summary>
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_ReadDeviceAD(IntPtr hDevice, UInt16[] ADBuffer, int nReadSizeWords, ref int nRetSizeWords);
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_ReleaseDeviceAD(IntPtr hDevice);
        /// <summary>
        /// Save, Load and Reset all share the same by-ref struct, so Load and Reset can overwrite
        /// the caller's settings in place.
        /// </summary>
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_SaveParaAD(IntPtr hDevice, ref USB2850_PARA_AD pADPara);
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_LoadParaAD(IntPtr hDevice, ref USB2850_PARA_AD pADPara);
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_ResetParaAD(IntPtr hDevice, ref USB2850_PARA_AD pADPara);

        /// <summary>
        /// A Char[] without [Out] is marshaled in only, so changes made by the library are not
        /// copied back. LoadIPAddress adds [Out], so the converted chars are copied into the array
        /// after the call; its length fixes the native buffer size.
        /// </summary>
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_SaveIPAddress(Char[] szIP);
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_LoadIPAddress([Out] Char[] szIP);

        /// <summary>
        /// The sample is a signed 16-bit value, and the channel number is passed as a separate int.
        /// </summary>
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_WriteDeviceDA(IntPtr hDevice, Int16 nDAData, int nDAChannel);

        /// <summary>
        /// Byte[] is blittable and pinned for the call, so bytes the library writes appear in the
        /// caller's array even without [Out]. The array must be long enough for what the library
        /// writes.
        /// </summary>
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_GetDeviceDI(IntPtr hDevice, Byte[] bDISts);
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_SetDeviceDO(IntPtr hDevice, Byte[] bDOSts);
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_RetDeviceDO(IntPtr hDevice, Byte[] bDOSts);

        /// <summary>
        /// The returned handle belongs to the file functions below, which take it in place of
        /// hDevice.
        /// </summary>
        [DllImport("USB2850E.DLL")]
        public static extern IntPtr USB2850E_CreateFileObject(IntPtr hDevice, String strFileName, Int32 Mode);
        /// <summary>
        /// ref Int16 passes the address of one element. To hand over a whole buffer, pass ref
        /// buffer[0]; the array stays pinned for the call. The size is in bytes, so 1024 samples
        /// need nWriteSizeBytes = 2048.
        /// </summary>
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_WriteFile(IntPtr hFileObject, ref Int16 pDataBuffer, int nWriteSizeBytes);
        /// <summary>
        /// OffsetBytes and nReadSizeBytes are both in bytes, so skipping 10 samples means
        /// OffsetBytes = 20.
        /// </summary>
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_ReadFile(IntPtr hFileObject, ref Int16 pDataBuffer, int OffsetBytes, int nReadSizeBytes);
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_SetFileOffset(IntPtr hFileObject, int nOffsetBytes);
        /// <summary>
        /// The length comes back unsigned, so cast it with care when mixing it with the int offsets
        /// above.
        /// </summary>
        [DllImport("USB2850E.DLL")]
        public static extern UInt32 USB2850E_GetFileLength(IntPtr hFileObject);
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_ReleaseFile(IntPtr hFileObject);

        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_GetDiskFreeBytes(String strDiskName);

        /// <summary>
        /// The event handle is separate from hDevice and is handed back through
        /// USB2850E_ReleaseSystemEvent.
        /// </summary>
        [DllImport("USB2850E.DLL")]
        public static extern IntPtr USB2850E_CreateSystemEvent();
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_ReleaseSystemEvent(IntPtr hEvent);


        /// <summary>
        /// The name and value strings are passed as ANSI copies. nDefaultVal in LoadParaInt is what
        /// the caller supplies for a missing entry.
        /// </summary>
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_SaveParaInt(IntPtr hDevice, String strParaName, int nValue);
        [DllImport("USB2850E.DLL")]
        public static extern UInt32 USB2850E_LoadParaInt(IntPtr hDevice, String strParaName, int nDefaultVal);
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_SaveParaString(IntPtr hDevice, String strParaName, String strParaVal);
        /// <summary>
        /// The StringBuilder's capacity sets the size of the native buffer the value is written
        /// into, so create it with room for the longest expected value, for example new
        /// StringBuilder(256).
        /// </summary>
        [DllImport("USB2850E.DLL")]
        public static extern int USB2850E_LoadParaString(IntPtr hDevice, String strParaName, StringBuilder strParaVal, String strDefaultVal);
#endregion

    }
}
