using System;
using Sys;

namespace USB2850EExample
{
    // Opens the card at the address and port given (127.0.0.1 and 8000 where none are given),
    // writes DA values, inits and starts AD, reads and prints the samples, and releases AD and the card.
    class Program
    {
        static void Main(string[] args)
        {
            string strIPAddr = args.Length > 0 ? args[0] : "127.0.0.1";
            int lPort = args.Length > 1 ? Convert.ToInt32(args[1]) : 8000;

            //获取设备
            IntPtr hDevice = USB2850E.USB2850E_CreateDevice(strIPAddr, lPort, 1000, 1000);
            // CreateDevice signals failure with a handle of -1, not zero. Nothing was opened, so
            // there is nothing to release before returning.
            if (hDevice == (IntPtr)(-1))
            {
                Console.WriteLine("Create Device failed");
                return;
            }
            for (int nDAChannel = 0; nDAChannel < 4; nDAChannel++)
                USB2850E.USB2850E_WriteDeviceDA(hDevice, (Int16)(1000 * (nDAChannel + 1)), nDAChannel);

            //开启AD
            USB2850E.USB2850_PARA_AD ADPara = new USB2850E.USB2850_PARA_AD();
            // Load the stored parameters first so that only the channel range is overridden. Every
            // other field keeps its saved value.
            USB2850E.USB2850E_LoadParaAD(hDevice, ref ADPara);
            ADPara.FirstChannel = 0;
            ADPara.LastChannel = 3;
            USB2850E.USB2850E_InitDeviceAD(hDevice, ref ADPara);

            //准备数据
            UInt16[] ADBuffer = new UInt16[8];
            int nRetSizeWords = 0;

            //启动AD
            USB2850E.USB2850E_StartDeviceAD(hDevice);

            //读取数据
            if (USB2850E.USB2850E_ReadDeviceAD(hDevice, ADBuffer, ADBuffer.Length, ref nRetSizeWords) <= 0)
                Console.WriteLine("Read AD failed");
            // Samples are interleaved over FirstChannel..LastChannel. With 0..3, word 5 prints as
            // AD1. Only the count the read reports is printed.
            for (int i = 0; i < nRetSizeWords; i++)
                Console.WriteLine("AD{0}: {1}", ADPara.FirstChannel + i % (ADPara.LastChannel - ADPara.FirstChannel + 1), ADBuffer[i]);

            // AD is released before the device, the reverse of the order they were set up.
            USB2850E.USB2850E_ReleaseDeviceAD(hDevice);
            USB2850E.USB2850E_ReleaseDevice(hDevice);
        }
    }
}
