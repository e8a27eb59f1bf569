/*
 * Reads the network settings of the USB2850 device at logical index 0 through the native
 * USB2850.DLL, prints them, and writes back an edited copy if the user answers yes. The USB2850
 * class only declares constants, marshalled structs and extern entry points. Main uses four of
 * them in order: CreateDevice, GetNetCfg, SetNetCfg (optional) and ReleaseDevice. The returned
 * handle is the one piece of state each later call needs. Network data travels in a
 * DEVICE_NET_INFO struct whose fixed-width text fields are unpacked slot by slot into char arrays
 * for display, then packed back from console input before being sent.
 */
using System;
using System.Runtime.InteropServices;

namespace Sys
{

    /// <summary>
    /// Static P/Invoke surface for USB2850.DLL. No DllImport here sets CharSet, so strings and char
    /// fields use the default ANSI marshalling. No EntryPoint is given either, so each C# method
    /// name must match the exported symbol exactly; renaming one makes its first call throw
    /// EntryPointNotFoundException.
    /// </summary>
    public class USB2850
    {
        /// <summary>
        /// The constants are plain ints passed to the DLL unchanged, and nothing in this class
        /// validates them. In most groups the values run consecutively from 0.
        /// </summary>
        public const int USB2850_CHKSTSMODE_HALF = 0;
        public const int USB2850_CHKSTSMODE_NPT = 1;

        public const int USB2850_ADMODE_SEQUENCE = 0;
        public const int USB2850_ADMODE_GROUP = 1;

        /// <summary>
        /// These gain codes are indexes, not multipliers: the names double (1, 2, 4, 8) while the
        /// values run 0–3, so USB2850_GAINS_8MULT is 3.
        /// </summary>
        public const int USB2850_GAINS_1MULT = 0;
        public const int USB2850_GAINS_2MULT = 1;
        public const int USB2850_GAINS_4MULT = 2;
        public const int USB2850_GAINS_8MULT = 3;

        public const int USB2850_TRIGMODE_SOFT = 0;
        public const int USB2850_TRIGMODE_POST = 1;

        public const int USB2850_TRIGSRC_ATR = 0;
        public const int USB2850_TRIGSRC_DTR = 1;

        public const int USB2850_TRIGTYPE_EDGE = 0;
        public const int USB2850_TRIGTYPE_PULSE = 1;

        /// <summary>
        /// USB2850_TRIGDIR_POSIT_NEGAT is a separate third code, 2, not the OR of the negative (0)
        /// and positive (1) codes, which would give 1.
        /// </summary>
        public const int USB2850_TRIGDIR_NEGATIVE = 0;
        public const int USB2850_TRIGDIR_POSITIVE = 1;
        public const int USB2850_TRIGDIR_POSIT_NEGAT = 2;

        public const int USB2850_CLOCKSRC_IN = 0;
        public const int USB2850_CLOCKSRC_OUT = 1;

        public const int USB2850_modeRead = 0;
        public const int USB2850_modeWrite = 1;
        public const int USB2850_modeReadWrite = 2;
        /// <summary>
        /// USB2850_modeCreate is 0x1000, which shares no bits with the access codes 0–2. OR-ing
        /// gives distinct values, e.g. modeReadWrite | modeCreate = 0x1002, from which both parts
        /// can be read back.
        /// </summary>
        public const int USB2850_modeCreate = 0x1000;

        /// <summary>
        /// The input range codes 0–4 and output range codes 0–3 reuse the same integers, so a value
        /// alone does not say which group it belongs to; USB2850_INPUT_N5000_P5000mV and
        /// USB2850_OUTPUT_0_P10000mV are both 1.
        /// </summary>
        public const int USB2850_INPUT_N10000_P10000mV = 0;
        public const int USB2850_INPUT_N5000_P5000mV = 1;
        public const int USB2850_INPUT_N2500_P2500mV = 2;
        public const int USB2850_INPUT_0_P10000mV = 3;
        public const int USB2850_INPUT_0_P5000mV = 4;
        public const int USB2850_OUTPUT_0_P5000mV = 0;
        public const int USB2850_OUTPUT_0_P10000mV = 1;
        public const int USB2850_OUTPUT_N5000_P5000mV = 2;
        public const int USB2850_OUTPUT_N10000_P10000mV = 3;

        /// <summary>
        /// The six FIFO lengths double from 1024 to 32768, i.e. 2 to the power 10 through 15.
        /// </summary>
        public const int FIFO_IDT7202_LENGTH = 1024;
        public const int FIFO_IDT7203_LENGTH = 2048;
        public const int FIFO_IDT7204_LENGTH = 4096;
        public const int FIFO_IDT7205_LENGTH = 8192;
        public const int FIFO_IDT7206_LENGTH = 16384;
        public const int FIFO_IDT7207_LENGTH = 32768;

        //USB2850 Library API
        //Device Creation Destroy and Test Routines
        [DllImport("USB2850.DLL")]
        public static extern IntPtr USB2850_CreateDevice(int DeviceLgcID);

        /// <summary>
        /// This variant takes a physical ID, while CreateDevice above takes a logical one. Both
        /// return a raw IntPtr that every device call below expects as hDevice. Main treats
        /// (IntPtr)(-1) from CreateDevice as failure. The handle is not wrapped in a SafeHandle, so
        /// nothing releases it automatically.
        /// </summary>
        [DllImport("USB2850.DLL")]
        public static extern IntPtr USB2850_CreateDeviceEx(int DevicePhysID);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_GetDeviceCount(IntPtr hDevice);

        /// <summary>
        /// Both IDs are passed by ref, so the DLL writes them back into the caller's variables. C#
        /// requires ref arguments to be definitely assigned before the call.
        /// </summary>
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_GetDeviceCurrentID(IntPtr hDevice,
            ref int DeviceLgcID, ref int DevicePhysID);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_ListDeviceDlg();

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_ResetDevice(IntPtr hDevice);

        /// <summary>
        /// Main calls this last, after its final use of the handle.
        /// </summary>
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_ReleaseDevice(IntPtr hDevice);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_ClrFIFO(IntPtr hDevice);

        //AD Related Routines
        [StructLayout(LayoutKind.Sequential)]
        public struct USB2850_PARA_AD
        {
            /// <summary>
            /// Sixteen int fields in sequential layout, 64 bytes in total, passed by ref to the AD
            /// routines. The native side reads them by position, so inserting, removing or
            /// reordering a field shifts every later value into the wrong slot.
            /// </summary>
            public int CheckStsMode;
            public int ADMode;
            public int FirstChannel;
            public int LastChannel;
            public int Frequency;
            public int GroupInterval;
            public int LoopsOfGroup;
            public int Gains;
            public int TriggerMode;
            public int TriggerSource;
            public int TriggerType;
            public int TriggerDir;
            public int TrigLevelVolt;
            public int TrigWindow;
            public int ClockSource;
            public int bClockOutput;
        }

        /// <summary>
        /// InitDeviceAD, SaveParaAD, LoadParaAD and ResetParaAD all take the struct by ref, so any
        /// values the DLL writes into it are copied back to the caller's variable when the call
        /// returns.
        /// </summary>
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_InitDeviceAD(IntPtr hDevice, ref USB2850_PARA_AD pADPara);

        /// <summary>
        /// ADBuffer is a ushort array, which is blittable, so it is passed as a pointer to its
        /// first element and the DLL's writes land directly in it. nReadSizeWords counts ushort
        /// elements. The DLL's reported count comes back through the ref nRetSizeWords.
        /// </summary>
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_ReadDeviceAD(IntPtr hDevice,
            ushort[] ADBuffer, int nReadSizeWords, ref int nRetSizeWords);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_ReleaseDeviceAD(IntPtr hDevice);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_SaveParaAD(IntPtr hDevice, ref USB2850_PARA_AD pADPara);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_LoadParaAD(IntPtr hDevice, ref USB2850_PARA_AD pADPara);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_ResetParaAD(IntPtr hDevice, ref USB2850_PARA_AD pADPara);

        //DA Related Routines
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_WriteDeviceDA(IntPtr hDevice, short nDAData, int nDAChannel);

        //DIO Related Routines
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_GetDeviceDI(IntPtr hDevice, byte[] bDISts);

        /// <summary>
        /// The DI/DO routines take byte arrays, which are blittable and passed as pointers, so
        /// bytes the DLL writes into them are visible to the caller. No length is passed, so the
        /// caller must allocate an array large enough for what the DLL reads or writes.
        /// </summary>
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_SetDeviceDO(IntPtr hDevice, byte[] bDOSts);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_RetDeviceDO(IntPtr hDevice, byte[] bDOSts);

        //Network Related Routines
        [StructLayout(LayoutKind.Sequential)]
        public struct DEVICE_NET_INFO
        {
            /// <summary>
            /// Under the default ANSI character set each char field marshals as one byte. That
            /// gives four inline text blocks of 16, 16, 16 and 20 bytes at offsets 0, 16, 32 and
            /// 48, then the 2-byte port at offset 68, for 70 bytes in total. One field per
            /// character keeps the text inside the struct rather than behind a pointer.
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
            /// <summary>
            /// The MAC block is 20 characters, four longer than the other blocks, which is why
            /// Main's MAC array has 20 slots and the MAC prompt accepts up to 20 characters.
            /// </summary>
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
            /// Offset 68 is already 2-byte aligned, so no padding precedes this field. UInt16
            /// limits the port to 0–65535, the same range TryParse enforces in Main.
            /// </summary>
            public UInt16 wTCPPort;
        }

        /// <summary>
        /// Both network calls take the struct by ref; Main treats a return of 0 or less as failure
        /// for either.
        /// </summary>
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_SetNetCfg(IntPtr hDevice, ref DEVICE_NET_INFO pNetInfo);
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_GetNetCfg(IntPtr hDevice, ref DEVICE_NET_INFO pNetInfo);
        //File Stream Data AD and PC-Xfer
        [DllImport("USB2850.DLL")]
        public static extern IntPtr USB2850_CreateFileObject(IntPtr hDevice, string strFileName, int Mode);

        /// <summary>
        /// pDataBuffer is a ref to one short and is marshalled as a pointer to it. Passing ref
        /// buffer[0] of a short array therefore hands the DLL the start of that array.
        /// </summary>
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_WriteFile(IntPtr hFileObject, ref short pDataBuffer, int nWriteSizeBytes);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_ReadFile(IntPtr hFileObject, ref short pDataBuffer,
            int OffsetBytes, int nReadSizeBytes);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_SetFileOffset(IntPtr hFileObject, int nOffsetBytes);

        [DllImport("USB2850.DLL")]
        public static extern uint USB2850_GetFileLength(IntPtr hFileObject);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_ReleaseFile(IntPtr hFileObject);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_GetDiskFreeBytes(string strDiskName);

        [DllImport("USB2850.DLL")]
        public static extern IntPtr USB2850_CreateSystemEvent();
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_ReleaseSystemEvent(IntPtr hEvent);

        //Thread Utilities
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_CreateVBThread(ref IntPtr hThread, ushort RoutineAddr);
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_TerminateVBThread(IntPtr hThread);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_GetAppPath(string strAppPath, int PathSizeBytes);
        /// <summary>
        /// Program declares its own _getch and _kbhit from msvcrt, and Main uses those rather than
        /// these two.
        /// </summary>
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_kbhit();

        [DllImport("USB2850.DLL")]
        public static extern char USB2850_getch();

        //Parameters Routines
        [DllImport("USB2850.DLL")]
        public static extern int USB2850_SaveParaInt(IntPtr hDevice, string strParaName, int nValue);

        [DllImport("USB2850.DLL")]
        public static extern uint USB2850_LoadParaInt(IntPtr hDevice, string strParaName, int nDefaultVal);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_SaveParaString(IntPtr hDevice, string strParaName, string strParaVal);

        [DllImport("USB2850.DLL")]
        public static extern int USB2850_LoadParaString(IntPtr hDevice, string strParaName,
            string strParaVal, string strDefaultVal);

        [DllImport("USB2850.DLL")]
        public static extern uint USB2850_GetLastErrorEx(string strFuncName, string strErrorMsg);
    }


    /// <summary>
    /// Console entry point that drives the device calls declared in USB2850.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Static so Main can pass it by ref. It starts zero-filled and receives the configuration
        /// read by GetNetCfg; edits go into a separate copy, so this keeps the values as read.
        /// </summary>
        static USB2850.DEVICE_NET_INFO DeviceInfo;

        /// <summary>
        /// _getch from the C runtime blocks until a key is pressed and returns it without echo.
        /// Main uses it only to pause before releasing the device.
        /// </summary>
        [DllImport("msvcrt")]//msvcrt.dll
        public static extern int _getch();

        [DllImport("msvcrt")]//msvcrt.dll
        public static extern int _kbhit();

        static void Main(string[] args)
        {
            IntPtr hDevice;
            // These buffers match the struct's text blocks: 16 slots for IP, mask and gateway and
            // 20 for MAC. They serve both for display and as staging for new input, so each length
            // must equal the number of fields copied to and from it below.
            char[] IP = new char[16];
            char[] SubnetMask = new char[16];
            char[] Gateway = new char[16];
            char[] MAC = new char[20];

            // Opens logical device 0. A handle equal to -1 is taken as creation failure, and the
            // program exits before any other device call.
            hDevice = USB2850.USB2850_CreateDevice(0);
            if (hDevice == (IntPtr)(-1))
            {
                System.Console.WriteLine("Create USB Device failed");
                return;
            }
            // A return of 0 or less counts as a failed read, and the program exits before printing
            // anything.
            if (USB2850.USB2850_GetNetCfg(hDevice, ref DeviceInfo) <= 0)
            {
                System.Console.WriteLine("Get Network Config fail");
                return;
            }
            // Struct fields cannot be indexed, so each character is copied by name. Any change to
            // a text block's size in the struct needs matching lines here, in the printing below
            // and in the edit branch.
            IP[0] = DeviceInfo.strIP0;
            IP[1] = DeviceInfo.strIP1;
            IP[2] = DeviceInfo.strIP2;
            IP[3] = DeviceInfo.strIP3;
            IP[4] = DeviceInfo.strIP4;
            IP[5] = DeviceInfo.strIP5;
            IP[6] = DeviceInfo.strIP6;
            IP[7] = DeviceInfo.strIP7;
            IP[8] = DeviceInfo.strIP8;
            IP[9] = DeviceInfo.strIP9;
            IP[10] = DeviceInfo.strIP10;
            IP[11] = DeviceInfo.strIP11;
            IP[12] = DeviceInfo.strIP12;
            IP[13] = DeviceInfo.strIP13;
            IP[14] = DeviceInfo.strIP14;
            IP[15] = DeviceInfo.strIP15;
            SubnetMask[0] = DeviceInfo.strSubnetMask0;
            SubnetMask[1] = DeviceInfo.strSubnetMask1;
            SubnetMask[2] = DeviceInfo.strSubnetMask2;
            SubnetMask[3] = DeviceInfo.strSubnetMask3;
            SubnetMask[4] = DeviceInfo.strSubnetMask4;
            SubnetMask[5] = DeviceInfo.strSubnetMask5;
            SubnetMask[6] = DeviceInfo.strSubnetMask6;
            SubnetMask[7] = DeviceInfo.strSubnetMask7;
            SubnetMask[8] = DeviceInfo.strSubnetMask8;
            SubnetMask[9] = DeviceInfo.strSubnetMask9;
            SubnetMask[10] = DeviceInfo.strSubnetMask10;
            SubnetMask[11] = DeviceInfo.strSubnetMask11;
            SubnetMask[12] = DeviceInfo.strSubnetMask12;
            SubnetMask[13] = DeviceInfo.strSubnetMask13;
            SubnetMask[14] = DeviceInfo.strSubnetMask14;
            SubnetMask[15] = DeviceInfo.strSubnetMask15;
            Gateway[0] = DeviceInfo.strGateway0;
            Gateway[1] = DeviceInfo.strGateway1;
            Gateway[2] = DeviceInfo.strGateway2;
            Gateway[3] = DeviceInfo.strGateway3;
            Gateway[4] = DeviceInfo.strGateway4;
            Gateway[5] = DeviceInfo.strGateway5;
            Gateway[6] = DeviceInfo.strGateway6;
            Gateway[7] = DeviceInfo.strGateway7;
            Gateway[8] = DeviceInfo.strGateway8;
            Gateway[9] = DeviceInfo.strGateway9;
            Gateway[10] = DeviceInfo.strGateway10;
            Gateway[11] = DeviceInfo.strGateway11;
            Gateway[12] = DeviceInfo.strGateway12;
            Gateway[13] = DeviceInfo.strGateway13;
            Gateway[14] = DeviceInfo.strGateway14;
            Gateway[15] = DeviceInfo.strGateway15;
            MAC[0] = DeviceInfo.strMAC0;
            MAC[1] = DeviceInfo.strMAC1;
            MAC[2] = DeviceInfo.strMAC2;
            MAC[3] = DeviceInfo.strMAC3;
            MAC[4] = DeviceInfo.strMAC4;
            MAC[5] = DeviceInfo.strMAC5;
            MAC[6] = DeviceInfo.strMAC6;
            MAC[7] = DeviceInfo.strMAC7;
            MAC[8] = DeviceInfo.strMAC8;
            MAC[9] = DeviceInfo.strMAC9;
            MAC[10] = DeviceInfo.strMAC10;
            MAC[11] = DeviceInfo.strMAC11;
            MAC[12] = DeviceInfo.strMAC12;
            MAC[13] = DeviceInfo.strMAC13;
            MAC[14] = DeviceInfo.strMAC14;
            MAC[15] = DeviceInfo.strMAC15;
            MAC[16] = DeviceInfo.strMAC16;
            MAC[17] = DeviceInfo.strMAC17;
            MAC[18] = DeviceInfo.strMAC18;
            MAC[19] = DeviceInfo.strMAC19;

            System.Console.WriteLine("************************ USB device link *************************");
            string StrOut;
            // All 16 slots are joined no matter where the text ends, and Convert.ToString of '\0'
            // is a one-character string. A 12-character value therefore prints as 12 visible
            // characters followed by 4 NUL characters.
            StrOut = Convert.ToString(IP[0]) + Convert.ToString(IP[1]) + Convert.ToString(IP[2]) + Convert.ToString(IP[3]) +
            Convert.ToString(IP[4]) + Convert.ToString(IP[5]) + Convert.ToString(IP[6]) + Convert.ToString(IP[7]) +
            Convert.ToString(IP[8]) + Convert.ToString(IP[9]) + Convert.ToString(IP[10]) + Convert.ToString(IP[11]) +
            Convert.ToString(IP[12]) + Convert.ToString(IP[13]) + Convert.ToString(IP[14]) + Convert.ToString(IP[15]);
            System.Console.WriteLine("IP:{0}", StrOut);
            StrOut = Convert.ToString(SubnetMask[0]) + Convert.ToString(SubnetMask[1]) + Convert.ToString(SubnetMask[2]) + Convert.ToString(SubnetMask[3]) +
            Convert.ToString(SubnetMask[4]) + Convert.ToString(SubnetMask[5]) + Convert.ToString(SubnetMask[6]) + Convert.ToString(SubnetMask[7]) +
            Convert.ToString(SubnetMask[8]) + Convert.ToString(SubnetMask[9]) + Convert.ToString(SubnetMask[10]) + Convert.ToString(SubnetMask[11]) +
            Convert.ToString(SubnetMask[12]) + Convert.ToString(SubnetMask[13]) + Convert.ToString(SubnetMask[14]) + Convert.ToString(SubnetMask[15]);
            System.Console.WriteLine("SubnetMask:{0}", StrOut);
            StrOut = Convert.ToString(Gateway[0]) + Convert.ToString(Gateway[1]) + Convert.ToString(Gateway[2]) + Convert.ToString(Gateway[3]) +
            Convert.ToString(Gateway[4]) + Convert.ToString(Gateway[5]) + Convert.ToString(Gateway[6]) + Convert.ToString(Gateway[7]) +
            Convert.ToString(Gateway[8]) + Convert.ToString(Gateway[9]) + Convert.ToString(Gateway[10]) + Convert.ToString(Gateway[11]) +
            Convert.ToString(Gateway[12]) + Convert.ToString(Gateway[13]) + Convert.ToString(Gateway[14]) + Convert.ToString(Gateway[15]);
            System.Console.WriteLine("Gateway:{0}", StrOut);
            // Same join as above but over all 20 MAC slots.
            StrOut = Convert.ToString(MAC[0]) + Convert.ToString(MAC[1]) + Convert.ToString(MAC[2]) + Convert.ToString(MAC[3]) +
            Convert.ToString(MAC[4]) + Convert.ToString(MAC[5]) + Convert.ToString(MAC[6]) + Convert.ToString(MAC[7]) +
            Convert.ToString(MAC[8]) + Convert.ToString(MAC[9]) + Convert.ToString(MAC[10]) + Convert.ToString(MAC[11]) +
            Convert.ToString(MAC[12]) + Convert.ToString(MAC[13]) + Convert.ToString(MAC[14]) + Convert.ToString(MAC[15]) +
            Convert.ToString(MAC[16]) + Convert.ToString(MAC[17]) + Convert.ToString(MAC[18]) + Convert.ToString(MAC[19]);
            System.Console.WriteLine("MAC:{0}", StrOut);
            // The port is printed as a decimal number.
            StrOut = Convert.ToString(DeviceInfo.wTCPPort);
            System.Console.WriteLine("TCP:{0}", StrOut);

            //修改网络配置信息
            USB2850.DEVICE_NET_INFO NewDeviceinfo;
            // DEVICE_NET_INFO is a struct, so this assignment copies every field, and later edits
            // to NewDeviceinfo leave DeviceInfo untouched.
            NewDeviceinfo = DeviceInfo;
            Console.WriteLine("Modify IP?(Y/N)");
            string Answer = Console.ReadLine();
            // An empty line, or null when input has ended, counts as 'N'. Otherwise only the first
            // character decides: "yes" and "Y" proceed, while "no" or anything else skips straight
            // to release.
            char flag = String.IsNullOrEmpty(Answer) ? 'N' : Answer[0];
            if (flag == 'Y' || flag == 'y')
            {
                //IP
                Console.WriteLine("Please input new IP:");
                // Clearing first makes every slot past the new text NUL, so a shorter entry leaves
                // none of the old characters behind; a 9-character entry fills slots 0–8 and zeros
                // 9–15. An entry longer than 16 characters makes CopyTo throw
                // ArgumentOutOfRangeException, and a null line throws on the CopyTo call.
                string New_IP = Console.ReadLine(); Array.Clear(IP, 0, IP.Length); New_IP.CopyTo(0, IP, 0, New_IP.Length);
                NewDeviceinfo.strIP0 = IP[0];
                NewDeviceinfo.strIP1 = IP[1];
                NewDeviceinfo.strIP2 = IP[2];
                NewDeviceinfo.strIP3 = IP[3];
                NewDeviceinfo.strIP4 = IP[4];
                NewDeviceinfo.strIP5 = IP[5];
                NewDeviceinfo.strIP6 = IP[6];
                NewDeviceinfo.strIP7 = IP[7];
                NewDeviceinfo.strIP8 = IP[8];
                NewDeviceinfo.strIP9 = IP[9];
                NewDeviceinfo.strIP10 = IP[10];
                NewDeviceinfo.strIP11 = IP[11];
                NewDeviceinfo.strIP12 = IP[12];
                NewDeviceinfo.strIP13 = IP[13];
                NewDeviceinfo.strIP14 = IP[14];
                NewDeviceinfo.strIP15 = IP[15];

                //SubnetMask
                System.Console.WriteLine("%");
                Console.WriteLine("Please input new SubnetMask:");
                // Same clear-then-copy as for the IP, over 16 slots, so a 16-character entry is
                // the longest accepted.
                string New_SubnetMask = Console.ReadLine(); Array.Clear(SubnetMask, 0, SubnetMask.Length); New_SubnetMask.CopyTo(0, SubnetMask, 0, New_SubnetMask.Length);
                NewDeviceinfo.strSubnetMask0 = SubnetMask[0];
                NewDeviceinfo.strSubnetMask1 = SubnetMask[1];
                NewDeviceinfo.strSubnetMask2 = SubnetMask[2];
                NewDeviceinfo.strSubnetMask3 = SubnetMask[3];
                NewDeviceinfo.strSubnetMask4 = SubnetMask[4];
                NewDeviceinfo.strSubnetMask5 = SubnetMask[5];
                NewDeviceinfo.strSubnetMask6 = SubnetMask[6];
                NewDeviceinfo.strSubnetMask7 = SubnetMask[7];
                NewDeviceinfo.strSubnetMask8 = SubnetMask[8];
                NewDeviceinfo.strSubnetMask9 = SubnetMask[9];
                NewDeviceinfo.strSubnetMask10 = SubnetMask[10];
                NewDeviceinfo.strSubnetMask11 = SubnetMask[11];
                NewDeviceinfo.strSubnetMask12 = SubnetMask[12];
                NewDeviceinfo.strSubnetMask13 = SubnetMask[13];
                NewDeviceinfo.strSubnetMask14 = SubnetMask[14];
                NewDeviceinfo.strSubnetMask15 = SubnetMask[15];

                //Gateway
                System.Console.WriteLine("%");
                Console.WriteLine("Please input new Gateway:");
                // Same clear-then-copy over 16 slots for the gateway.
                string New_Gateway = Console.ReadLine(); Array.Clear(Gateway, 0, Gateway.Length); New_Gateway.CopyTo(0, Gateway, 0, New_Gateway.Length);
                NewDeviceinfo.strGateway0 = Gateway[0];
                NewDeviceinfo.strGateway1 = Gateway[1];
                NewDeviceinfo.strGateway2 = Gateway[2];
                NewDeviceinfo.strGateway3 = Gateway[3];
                NewDeviceinfo.strGateway4 = Gateway[4];
                NewDeviceinfo.strGateway5 = Gateway[5];
                NewDeviceinfo.strGateway6 = Gateway[6];
                NewDeviceinfo.strGateway7 = Gateway[7];
                NewDeviceinfo.strGateway8 = Gateway[8];
                NewDeviceinfo.strGateway9 = Gateway[9];
                NewDeviceinfo.strGateway10 = Gateway[10];
                NewDeviceinfo.strGateway11 = Gateway[11];
                NewDeviceinfo.strGateway12 = Gateway[12];
                NewDeviceinfo.strGateway13 = Gateway[13];
                NewDeviceinfo.strGateway14 = Gateway[14];
                NewDeviceinfo.strGateway15 = Gateway[15];

                //MAC
                System.Console.WriteLine("%");
                Console.WriteLine("Please input new MAC:");
                // Same clear-then-copy over 20 slots, so the MAC entry may be up to 20 characters.
                string New_MAC = Console.ReadLine(); Array.Clear(MAC, 0, MAC.Length); New_MAC.CopyTo(0, MAC, 0, New_MAC.Length);
                NewDeviceinfo.strMAC0 = MAC[0];
                NewDeviceinfo.strMAC1 = MAC[1];
                NewDeviceinfo.strMAC2 = MAC[2];
                NewDeviceinfo.strMAC3 = MAC[3];
                NewDeviceinfo.strMAC4 = MAC[4];
                NewDeviceinfo.strMAC5 = MAC[5];
                NewDeviceinfo.strMAC6 = MAC[6];
                NewDeviceinfo.strMAC7 = MAC[7];
                NewDeviceinfo.strMAC8 = MAC[8];
                NewDeviceinfo.strMAC9 = MAC[9];
                NewDeviceinfo.strMAC10 = MAC[10];
                NewDeviceinfo.strMAC11 = MAC[11];
                NewDeviceinfo.strMAC12 = MAC[12];
                NewDeviceinfo.strMAC13 = MAC[13];
                NewDeviceinfo.strMAC14 = MAC[14];
                NewDeviceinfo.strMAC15 = MAC[15];
                NewDeviceinfo.strMAC16 = MAC[16];
                NewDeviceinfo.strMAC17 = MAC[17];
                NewDeviceinfo.strMAC18 = MAC[18];
                NewDeviceinfo.strMAC19 = MAC[19];

                //TCPPort
                System.Console.WriteLine("%");
                Console.WriteLine("Please input new TCPPort:");
                // TryParse writes straight into the struct field. Non-numeric text, or a number
                // outside 0–65535, makes it return false and stores 0 in wTCPPort.
                bool PortValid = UInt16.TryParse(Console.ReadLine(), out NewDeviceinfo.wTCPPort);
                System.Console.WriteLine("%");

                // Because || short-circuits, SetNetCfg is not called when the port failed to
                // parse. The device keeps its settings even though the local copy's text fields
                // were already edited.
                if (!PortValid || USB2850.USB2850_SetNetCfg(hDevice, ref NewDeviceinfo) <= 0)
                    System.Console.WriteLine("Modify failed!");
                else
                    System.Console.WriteLine("Modify successful!");
                // Waits for a keypress so the result message stays visible; this pause happens
                // only in the modify branch.
                _getch();

            }
            // Reached whether or not the user chose to modify the settings.
            USB2850.USB2850_ReleaseDevice(hDevice);
        }
    }
}
