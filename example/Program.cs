/*
 * Initializes the MK350 library, walks each device reported by mk_FindFirst and mk_FindNext, and
 * prints what it reads from it. For each device it prints the name and serial, opens it, captures
 * once in mode 1, and reads a fixed list of values, the temperature and five spectrum samples. It
 * then closes the device. mk_FindClose and mk_Close run only after the walk ends.
 */
using System;
using System.Text;

namespace SELRORIA
{
	/// <summary>
	/// Measures each device found once with auto exposure and prints what it read.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Each pair gives the printed label and the code passed to mk_GetData; a code whose read
		/// fails is skipped rather than printed.
		/// </summary>
		private static readonly (string Label, int Code)[] readings =
		{
			("CIE 1931 x", MK350.DATA_CIE1931_x),
			("CIE 1931 y", MK350.DATA_CIE1931_y),
			("lux", MK350.DATA_LUX),
			("CCT (K)", MK350.DATA_CCT),
			("exposure time", MK350.DATA_ExpTime),
		};

		public static void Main()
		{
			StringBuilder name = new StringBuilder(64), sn = new StringBuilder(64);
			float value = 0;
			// mk_GetSpectrum fills one slot per nanometre, both ends included, so 380 to 384 needs
			// exactly five floats; mk_Peri_GetTemp writes only temp[0].
			float[] temp = new float[1], spectrum = new float[5];
			MK350.mk_Init(0, 1000);
			if (!MK350.mk_FindFirst(name))
				Console.WriteLine("No device found.");
			else
				do
				{
					Console.WriteLine("Device " + name);
					// A known name gives a result of 0 or more, an unknown one -1, so the serial
					// line only appears for a name the library recognises.
					if (MK350.mk_GetOptSnByName(name, sn) >= 0)
						Console.WriteLine("  serial " + sn);
					int i = MK350.mk_OpenSpDev(name);
					if (MK350.mk_Msr_Capture(i, 1, 0))
						foreach ((string label, int code) in readings)
							if (MK350.mk_GetData(i, code, ref value))
								Console.WriteLine($"  {label}: {value}");
					if (MK350.mk_Peri_GetTemp(i, temp))
						Console.WriteLine($"  temperature: {temp[0]} C");
					// The first nanometres of the visible range.
					if (MK350.mk_GetSpectrum(i, 380, 384, spectrum))
						Console.WriteLine("  spectrum from 380 nm (W/m2/nm): " + string.Join(" ", spectrum));
					MK350.mk_CloseSpDev(i);
				}
				while (MK350.mk_FindNext(name));
			MK350.mk_FindClose();
			MK350.mk_Close();
		}
	}
}
