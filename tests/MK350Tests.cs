/*
 * Tests MK350 against text files in a devices folder, one file per device, where the file name is
 * the device name. Each file's lines give the serial ("sn"), coded readings, a spectrum with its
 * starting wavelength, a light strength and a temperature. The tests check scanning and name
 * order, plug watching, and opening by name or serial. They also check capture modes, reading
 * values and spectra before and after a capture, changing serials, and key control.
 */
using System.IO;
using System.Text;
using Xunit;

namespace SELRORIA
{
	/// <summary>
	/// Each test runs in a fresh folder whose devices/ holds the stand-in's device files.
	/// </summary>
	public class MK350Tests
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so each test starts in its own empty
		/// temporary folder holding an empty devices folder.
		/// </summary>
		public MK350Tests()
		{
			Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
			Directory.CreateDirectory("devices");
		}

		private static void Device(string name, string text) => File.WriteAllText(Path.Combine("devices", name), text);

		private static StringBuilder Text(string text = "") => new StringBuilder(text, 64);

		/// <summary>
		/// Writes device m with serial M1 and then the given lines, initializes without plug
		/// watching, and returns the index mk_OpenSpDev gives m.
		/// </summary>
		private static int Open(string text)
		{
			Device("m", "sn M1\n" + text);
			MK350.mk_Init(0, 100);
			return MK350.mk_OpenSpDev(Text("m"));
		}

		[Fact]
		public void StartAndStop()
		{
			Device("a", "sn A1\n");
			Assert.NotEqual(0u, MK350.mk_version());
			Assert.True(MK350.mk_Init(0, 100));
			Assert.Equal(1, MK350.mk_GetDeviceCnt());
			MK350.mk_Close();
			Assert.Equal(0, MK350.mk_GetDeviceCnt());
			Assert.False(MK350.mk_FindFirst(Text()));
		}

		[Fact]
		public void ListDevices()
		{
			StringBuilder name = Text(), sn = Text();
			MK350.mk_Init(0, 100);
			// With no device files, the scan reports false and the count stays 0.
			Assert.False(MK350.mk_SpDevScan());
			Assert.Equal(0, MK350.mk_GetDeviceCnt());
			Assert.False(MK350.mk_FindFirst(name));
			Device("b", "sn B2\n");
			Device("a", "sn A1\n");
			Assert.True(MK350.mk_SpDevScan());
			Assert.Equal(2, MK350.mk_GetDeviceCnt());
			// Names come back sorted, so a comes before b even though b was written first.
			Assert.True(MK350.mk_FindFirst(name));
			Assert.Equal("a", name.ToString());
			Assert.True(MK350.mk_FindNext(name));
			Assert.Equal("b", name.ToString());
			Assert.False(MK350.mk_FindNext(name));
			Assert.True(MK350.mk_FindClose());
			// A known name returns 1 and fills in its serial, while an unknown name returns -1.
			Assert.Equal(1, MK350.mk_GetOptSnByName(Text("b"), sn));
			Assert.Equal("B2", sn.ToString());
			Assert.Equal(-1, MK350.mk_GetOptSnByName(Text("c"), sn));
		}

		[Fact]
		public void WatchForPlugging()
		{
			Device("a", "sn A1\n");
			// A first argument of 1 makes mk_IsUpdate report a file added after init until the
			// next scan; initializing again with 0 stops that reporting.
			MK350.mk_Init(1, 100);
			Assert.False(MK350.mk_IsUpdate());
			Device("b", "sn B2\n");
			Assert.True(MK350.mk_IsUpdate());
			MK350.mk_SpDevScan();
			Assert.False(MK350.mk_IsUpdate());
			MK350.mk_Init(0, 100);
			Device("c", "sn C3\n");
			Assert.False(MK350.mk_IsUpdate());
		}

		[Fact]
		public void OpenAndClose()
		{
			Device("a", "sn A1\n");
			Device("b", "sn B2\n");
			MK350.mk_Init(0, 100);
			// Indices follow opening order, 0 then 1. Unknown names or serials give -1, and a
			// closed index refuses both a second close and a capture.
			Assert.Equal(0, MK350.mk_OpenSpDev(Text("a")));
			Assert.Equal(1, MK350.mk_OpenSpDev_OptSn(Text("B2")));
			Assert.Equal(-1, MK350.mk_OpenSpDev(Text("c")));
			Assert.Equal(-1, MK350.mk_OpenSpDev_OptSn(Text("C3")));
			Assert.True(MK350.mk_CloseSpDev(1));
			Assert.False(MK350.mk_CloseSpDev(1));
			Assert.False(MK350.mk_Msr_Capture(1, 1, 0));
			Assert.True(MK350.mk_Msr_Capture(0, 1, 0));
		}

		[Fact]
		public void Measure()
		{
			float time = 0;
			int i = Open("1025 80\n");
			// Mode 0 keeps the given 50 as exposure time, while mode 1 reports the file's 80
			// instead.
			Assert.True(MK350.mk_Msr_Capture(i, 0, 50));
			Assert.True(MK350.mk_GetData(i, MK350.DATA_ExpTime, ref time));
			Assert.Equal(50, time);
			Assert.True(MK350.mk_Msr_Capture(i, 1, 50));
			Assert.True(MK350.mk_GetData(i, MK350.DATA_ExpTime, ref time));
			Assert.Equal(80, time);
		}

		[Fact]
		public void ReadValues()
		{
			float v = 0;
			int i = Open("257 512.5\n259 6500\n8193 0.2\n12289 97\n");
			// Values are readable only after a capture, and a code absent from the file reads as
			// false.
			Assert.False(MK350.mk_GetData(i, MK350.DATA_LUX, ref v));
			MK350.mk_Msr_Capture(i, 1, 0);
			Assert.True(MK350.mk_GetData(i, MK350.DATA_LUX, ref v));
			Assert.Equal(512.5f, v);
			Assert.True(MK350.mk_GetData(i, MK350.DATA_CCT, ref v));
			Assert.Equal(6500, v);
			Assert.True(MK350.mk_GetData(i, MK350.DATA_CQS_Q1, ref v));
			Assert.Equal(97, v);
			Assert.False(MK350.mk_GetData(i, MK350.DATA_PPF, ref v));
		}

		[Fact]
		public void SpectrumAndPhotonFlux()
		{
			float[] data = new float[2];
			int i = Open("spectrum 500 1 1 1\n");
			// The dark reading of 1 1 1 at 500 to 502 is subtracted from the later capture, so 3
			// and 5 at 500 and 501 become 2 and 4.
			Assert.True(MK350.mk_Msr_Dark(i));
			Device("m", "spectrum 499 9 3 5 7\n");
			MK350.mk_Msr_Capture(i, 1, 0);
			Assert.True(MK350.mk_GetSpectrum(i, 500, 501, data));
			Assert.Equal(new float[] { 2, 4 }, data);
			// The expected values take the dark-subtracted 4 and 6 at 501 and 502, multiply each
			// by its wavelength times 1e-3, and divide by 0.119627.
			Assert.True(MK350.mk_GetMicroMole(i, 501, 502, data));
			Assert.Equal(4 * 501e-3 / 0.119627, data[0], 1e-3);
			Assert.Equal(6 * 502e-3 / 0.119627, data[1], 1e-3);
			// Ranges reaching 503 or 498, which lie outside what both files cover, fail.
			Assert.False(MK350.mk_GetSpectrum(i, 502, 503, data));
			Assert.False(MK350.mk_GetMicroMole(i, 498, 499, data));
		}

		[Fact]
		public void SerialNumbers()
		{
			StringBuilder sn = Text();
			int i = Open("");
			Assert.True(MK350.mk_GetOptSn(i, sn));
			Assert.Equal("M1", sn.ToString());
			// The new serial M9 replaces M1, so after closing, opening by M9 gives back the same
			// index.
			Assert.True(MK350.mk_lv_SetOptSn(i, Text("M9")));
			Assert.True(MK350.mk_lv_GetOptSn(i, sn));
			Assert.Equal("M9", sn.ToString());
			MK350.mk_CloseSpDev(i);
			Assert.Equal(i, MK350.mk_OpenSpDev_OptSn(Text("M9")));
		}

		[Fact]
		public void LightStrength()
		{
			int i = Open("strength 1234\n");
			// Light strength is -1 until a capture reads the file's 1234.
			Assert.Equal(-1, MK350.mk_GetLightStrnegth(i));
			MK350.mk_Msr_Capture(i, 1, 0);
			Assert.Equal(1234, MK350.mk_GetLightStrnegth(i));
		}

		[Fact]
		public void Temperature()
		{
			float[] temp = new float[1];
			int i = Open("temp 36.5\n");
			// Temperature is readable without any capture.
			Assert.True(MK350.mk_Peri_GetTemp(i, temp));
			Assert.Equal(36.5f, temp[0]);
		}

		[Fact]
		public void Key()
		{
			int i = Open("");
			Assert.True(MK350.mk_Peri_KeyEnable(i));
			Assert.True(MK350.mk_Peri_KeyClear(i));
			Assert.True(MK350.mk_Peri_KeyDisable(i));
			// Clearing keys fails once keys are disabled.
			Assert.False(MK350.mk_Peri_KeyClear(i));
		}
	}
}
