using System;
using System.IO;
using System.Text;
using Sys;
using Xunit;

namespace Tests
{
    // Sys.USB2850E's own declarations, on the stand-in card in stubs/.
    public class USB2850ETests : IDisposable
    {
        /// <summary>
        /// Runs once for each test instance, so every test has its own handle; the handle is not
        /// checked against -1 here.
        /// </summary>
        IntPtr hDevice = USB2850E.USB2850E_CreateDevice("127.0.0.1", 8000, 1000, 1000);

        public void Dispose()
        {
            USB2850E.USB2850E_ReleaseDevice(hDevice);
        }

        [Fact]
        public void NetworkSettingsSetAndReadBack()
        {
            USB2850E.DEVICE_NET_INFO NetInfo = new USB2850E.DEVICE_NET_INFO();
            // Each character of the address strings is a separate char field. A NUL at index 9
            // ends a 9-character IP whose first and last characters are '1'.
            USB2850E.USB2850E_GetNetCfg(hDevice, ref NetInfo);
            Assert.Equal('1', NetInfo.strIP0);
            Assert.Equal('1', NetInfo.strIP8);
            Assert.Equal('\0', NetInfo.strIP9);
            Assert.Equal(8000, NetInfo.wTCPPort);
            NetInfo.strIP0 = '2';
            NetInfo.strSubnetMask15 = '5';
            NetInfo.strGateway7 = '7';
            NetInfo.strMAC19 = 'F';
            NetInfo.wTCPPort = 9000;
            // Set returns 1 on success. Reading into a fresh struct shows that the
            // single-character edits and the port were stored by the device.
            Assert.Equal(1, USB2850E.USB2850E_SetNetCfg(hDevice, ref NetInfo));
            USB2850E.DEVICE_NET_INFO ReadBack = new USB2850E.DEVICE_NET_INFO();
            USB2850E.USB2850E_GetNetCfg(hDevice, ref ReadBack);
            Assert.Equal('2', ReadBack.strIP0);
            Assert.Equal('5', ReadBack.strSubnetMask15);
            Assert.Equal('7', ReadBack.strGateway7);
            Assert.Equal('F', ReadBack.strMAC19);
            Assert.Equal(9000, ReadBack.wTCPPort);
        }

        [Fact]
        public void ADReadsDAValuesInChannelOrder()
        {
            USB2850E.USB2850_PARA_AD ADPara = new USB2850E.USB2850_PARA_AD();
            // Starts from the defaults, then selects channels 1 to 3, which is three channels per
            // scan.
            USB2850E.USB2850E_ResetParaAD(hDevice, ref ADPara);
            ADPara.FirstChannel = 1;
            ADPara.LastChannel = 3;
            UInt16[] ADBuffer = new UInt16[7];
            int nRetSizeWords = 0;
            // Starting before InitDeviceAD returns 0, so init must come first.
            Assert.Equal(0, USB2850E.USB2850E_StartDeviceAD(hDevice));
            Assert.Equal(1, USB2850E.USB2850E_WriteDeviceDA(hDevice, 100, 1));
            // Because -1 as Int16 has all 16 bits set, it reads back as 65535 in the UInt16
            // buffer. Channel 2 is never written and reads 0.
            USB2850E.USB2850E_WriteDeviceDA(hDevice, -1, 3);
            // Channel 8 is out of range, so the write returns 0.
            Assert.Equal(0, USB2850E.USB2850E_WriteDeviceDA(hDevice, 5, 8));
            Assert.Equal(1, USB2850E.USB2850E_InitDeviceAD(hDevice, ref ADPara));
            // After init but before start, a read returns 0.
            Assert.Equal(0, USB2850E.USB2850E_ReadDeviceAD(hDevice, ADBuffer, ADBuffer.Length, ref nRetSizeWords));
            Assert.Equal(1, USB2850E.USB2850E_StartDeviceAD(hDevice));
            Assert.Equal(1, USB2850E.USB2850E_ReadDeviceAD(hDevice, ADBuffer, ADBuffer.Length, ref nRetSizeWords));
            Assert.Equal(7, nRetSizeWords);
            // Samples cycle through channels 1, 2, 3. Seven words do not divide evenly by three,
            // so index 6 (6 % 3 = 0) is channel 1 again, giving 100.
            Assert.Equal(new UInt16[] { 100, 0, 65535, 100, 0, 65535, 100 }, ADBuffer);
            USB2850E.USB2850E_ReleaseDeviceAD(hDevice);
            // Once AD is released, a read fails again until AD is set up anew.
            Assert.Equal(0, USB2850E.USB2850E_ReadDeviceAD(hDevice, ADBuffer, ADBuffer.Length, ref nRetSizeWords));
        }

        [Fact]
        public void ADParametersSavedLoadedAndReset()
        {
            USB2850E.USB2850_PARA_AD Defaults = new USB2850E.USB2850_PARA_AD();
            USB2850E.USB2850E_ResetParaAD(hDevice, ref Defaults);
            USB2850E.USB2850_PARA_AD ADPara = Defaults;
            ADPara.Frequency = 12345;
            ADPara.bClockOutput = 1;
            USB2850E.USB2850E_SaveParaAD(hDevice, ref ADPara);
            USB2850E.USB2850_PARA_AD Loaded = new USB2850E.USB2850_PARA_AD();
            // A load after a save returns exactly what was saved.
            USB2850E.USB2850E_LoadParaAD(hDevice, ref Loaded);
            Assert.Equal(ADPara, Loaded);
            USB2850E.USB2850E_ResetParaAD(hDevice, ref Loaded);
            Assert.Equal(Defaults, Loaded);
            Loaded = new USB2850E.USB2850_PARA_AD();
            // Loading after the reset still gives the defaults rather than Frequency 12345, so
            // ResetParaAD also replaces the stored set.
            USB2850E.USB2850E_LoadParaAD(hDevice, ref Loaded);
            Assert.Equal(Defaults, Loaded);
        }

        [Fact]
        public void DigitalOutputsReadBackAndOnInputs()
        {
            Byte[] bDOSts = { 1, 0, 1, 1, 0, 0, 1, 0 };
            // Nine-byte buffers for eight outputs: the ninth byte stays 0, which shows that
            // exactly eight bytes are written.
            Byte[] bRetSts = new Byte[9];
            Byte[] bDISts = new Byte[9];
            USB2850E.USB2850E_SetDeviceDO(hDevice, bDOSts);
            USB2850E.USB2850E_RetDeviceDO(hDevice, bRetSts);
            USB2850E.USB2850E_GetDeviceDI(hDevice, bDISts);
            Assert.Equal(new Byte[] { 1, 0, 1, 1, 0, 0, 1, 0, 0 }, bRetSts);
            // The inputs report the same states that were written to the outputs.
            Assert.Equal(bRetSts, bDISts);
        }

        [Fact]
        public void IPAddressSavedAndLoaded()
        {
            // An explicit NUL ends the string in the char array. Sixteen chars fit the longest
            // dotted IPv4 address (15) plus its terminator.
            USB2850E.USB2850E_SaveIPAddress("192.168.10.200\0".ToCharArray());
            Char[] szIP = new Char[16];
            USB2850E.USB2850E_LoadIPAddress(szIP);
            Assert.Equal("192.168.10.200", new String(szIP).TrimEnd('\0'));
        }

        [Fact]
        public void FileObjectWrittenAndReadBackAtOffset()
        {
            string strFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                Int16[] Data = { 1, 2, 3, 4 };
                IntPtr hFile = USB2850E.USB2850E_CreateFileObject(hDevice, strFileName, USB2850.USB2850_modeWrite | USB2850.USB2850_modeCreate);
                // The count is in bytes: four Int16 values are 8 bytes, which the file holds
                // little-endian as 1,0,2,0,3,0,4,0.
                Assert.Equal(1, USB2850E.USB2850E_WriteFile(hFile, ref Data[0], 8));
                Assert.Equal(8u, USB2850E.USB2850E_GetFileLength(hFile));
                USB2850E.USB2850E_ReleaseFile(hFile);
                Assert.Equal(new Byte[] { 1, 0, 2, 0, 3, 0, 4, 0 }, File.ReadAllBytes(strFileName));

                hFile = USB2850E.USB2850E_CreateFileObject(hDevice, strFileName, USB2850.USB2850_modeRead);
                Int16[] ReadBack = new Int16[2];
                // Reads 4 bytes at byte offset 4, which are the third and fourth values, 3 and 4.
                Assert.Equal(1, USB2850E.USB2850E_ReadFile(hFile, ref ReadBack[0], 4, 4));
                Assert.Equal(new Int16[] { 3, 4 }, ReadBack);
                // Either way the two numbers are read, this request reaches byte 10, past the
                // 8-byte file, so it returns 0 and fills nothing.
                Assert.Equal(0, USB2850E.USB2850E_ReadFile(hFile, ref ReadBack[0], 6, 4));
                USB2850E.USB2850E_ReleaseFile(hFile);
                // Opening a missing file for reading returns the same -1 handle that CreateDevice
                // uses for failure.
                Assert.Equal((IntPtr)(-1), USB2850E.USB2850E_CreateFileObject(hDevice, strFileName + ".none", USB2850.USB2850_modeRead));
            }
            finally
            {
                File.Delete(strFileName);
            }
        }

        [Fact]
        public void NamedParametersAndTheirDefaults()
        {
            // A name that was never saved returns the default passed in.
            Assert.Equal(7u, USB2850E.USB2850E_LoadParaInt(hDevice, "Gain", 7));
            USB2850E.USB2850E_SaveParaInt(hDevice, "Gain", 3);
            Assert.Equal(3u, USB2850E.USB2850E_LoadParaInt(hDevice, "Gain", 7));
            // The capacity of 64 gives the native call a buffer to write the value into.
            StringBuilder strParaVal = new StringBuilder(64);
            USB2850E.USB2850E_LoadParaString(hDevice, "Name", strParaVal, "none");
            Assert.Equal("none", strParaVal.ToString());
            USB2850E.USB2850E_SaveParaString(hDevice, "Name", "Probe A");
            USB2850E.USB2850E_LoadParaString(hDevice, "Name", strParaVal, "none");
            Assert.Equal("Probe A", strParaVal.ToString());
        }

        [Fact]
        public void MalformedAddressRefused()
        {
            // A three-part dotted address is rejected with the -1 handle.
            Assert.Equal((IntPtr)(-1), USB2850E.USB2850E_CreateDevice("192.168.1", 8000, 1000, 1000));
        }
    }
}
