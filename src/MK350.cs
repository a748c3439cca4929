/*
 * Declares the integer selector codes and native entry points for the mkusb.dll library, with no
 * managed logic or state between them. Every method is a static extern import using the StdCall
 * convention with SetLastError enabled, so each call goes straight to the native library. The
 * DATA_ constants are plain int values grouped under base offsets, and their type matches the int
 * type parameter of mk_GetData. Strings and results come back through caller-allocated
 * StringBuilder buffers, float arrays or a ref float, which the caller must size before each call.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace SELRORIA
{
	/// <summary>
	/// Holds no instance state: every member is a const or a static extern, so nothing is validated
	/// or cached on the managed side.
	/// </summary>
	public class MK350
	{
		private const string dllPath = "mkusb.dll";

		/// <summary>
		/// The five bases split the selector space into groups at 0, 4096 (0x1000), 8192 (0x2000),
		/// 12288 (0x3000) and 32768 (0x8000), and each code is its base plus an offset; for example
		/// DATA_CRI_R1 is 4096 + 2 = 4098.
		/// </summary>
		public const int DATA_CLR_BASE = 0;

		public const int DATA_CRI_BASE = 4096;

		public const int DATA_GAI_BASE = 8192;

		public const int DATA_CQS_BASE = 12288;

		public const int DATA_OTH_BASE = 32768;

		/// <summary>
		/// Codes in the first group fall in blocks of 256: 1–5, 17–18 and 33–34, then 257–261
		/// (0x101 onward), 513–516, 769–772 and 1025. Because a selector is told apart only by its
		/// value, new codes must not reuse a value already taken.
		/// </summary>
		public const int DATA_CIE1931_x = 1;

		public const int DATA_CIE1931_y = 2;

		public const int DATA_CIE_X = 3;

		public const int DATA_CIE_Y = 4;

		public const int DATA_CIE_Z = 5;

		public const int DATA_CIE1976_up = 17;

		public const int DATA_CIE1976_vp = 18;

		public const int DATA_CIE1960_du = 33;

		public const int DATA_CIE1960_dv = 34;

		public const int DATA_LUX = 257;

		/// <summary>
		/// DATA_L is an alias, so it and DATA_LUX both equal 257. A switch over selectors cannot
		/// give them separate cases, because C# rejects duplicate case labels.
		/// </summary>
		public const int DATA_L = DATA_LUX;

		public const int DATA_FootCandle = 258;

		public const int DATA_CCT = 259;

		public const int DATA_LUX_S = 260;

		public const int DATA_LUX_SP = 261;

		public const int DATA_Purity = 513;

		public const int DATA_LumbdaP = 514;

		public const int DATA_LumbdaD = 515;

		public const int DATA_LambdaPV = 516;

		public const int DATA_PPF = 769;

		public const int DATA_PPFR = 770;

		public const int DATA_PPFG = 771;

		public const int DATA_PPFB = 772;

		public const int DATA_ExpTime = 1025;

		public const int DATA_CRI_RA = 4097;

		public const int DATA_CRI_R1 = 4098;

		public const int DATA_CRI_R2 = 4099;

		public const int DATA_CRI_R3 = 4100;

		public const int DATA_CRI_R4 = 4101;

		public const int DATA_CRI_R5 = 4102;

		public const int DATA_CRI_R6 = 4103;

		public const int DATA_CRI_R7 = 4104;

		public const int DATA_CRI_R8 = 4105;

		public const int DATA_CRI_R9 = 4106;

		public const int DATA_CRI_R10 = 4107;

		public const int DATA_CRI_R11 = 4108;

		public const int DATA_CRI_R12 = 4109;

		public const int DATA_CRI_R13 = 4110;

		public const int DATA_CRI_R14 = 4111;

		public const int DATA_CRI_R15 = 4112;

		/// <summary>
		/// Here the base value 8192 is itself a named selector, whereas the named codes of the
		/// first group start at 1.
		/// </summary>
		public const int DATA_GAI = DATA_GAI_BASE;

		/// <summary>
		/// The TCS pairs follow a pattern: TCSn_up = 8193 + 2n and TCSn_vp = TCSn_up + 1. For
		/// example, TCS3_up = 8193 + 6 = 8199 and TCS3_vp = 8200.
		/// </summary>
		public const int DATA_GAI_up = 8193;

		public const int DATA_GAI_vp = 8194;

		public const int DATA_GAI_TCS1_up = 8195;

		public const int DATA_GAI_TCS1_vp = 8196;

		public const int DATA_GAI_TCS2_up = 8197;

		public const int DATA_GAI_TCS2_vp = 8198;

		public const int DATA_GAI_TCS3_up = 8199;

		public const int DATA_GAI_TCS3_vp = 8200;

		public const int DATA_GAI_TCS4_up = 8201;

		public const int DATA_GAI_TCS4_vp = 8202;

		public const int DATA_GAI_TCS5_up = 8203;

		public const int DATA_GAI_TCS5_vp = 8204;

		public const int DATA_GAI_TCS6_up = 8205;

		public const int DATA_GAI_TCS6_vp = 8206;

		public const int DATA_GAI_TCS7_up = 8207;

		public const int DATA_GAI_TCS7_vp = 8208;

		public const int DATA_GAI_TCS8_up = 8209;

		public const int DATA_GAI_TCS8_vp = 8210;

		public const int DATA_CQS = DATA_CQS_BASE;

		/// <summary>
		/// Each Qn equals 12288 + n, so Q1 = 12289 and Q15 = 12303.
		/// </summary>
		public const int DATA_CQS_Q1 = 12289;

		public const int DATA_CQS_Q2 = 12290;

		public const int DATA_CQS_Q3 = 12291;

		public const int DATA_CQS_Q4 = 12292;

		public const int DATA_CQS_Q5 = 12293;

		public const int DATA_CQS_Q6 = 12294;

		public const int DATA_CQS_Q7 = 12295;

		public const int DATA_CQS_Q8 = 12296;

		public const int DATA_CQS_Q9 = 12297;

		public const int DATA_CQS_Q10 = 12298;

		public const int DATA_CQS_Q11 = 12299;

		public const int DATA_CQS_Q12 = 12300;

		public const int DATA_CQS_Q13 = 12301;

		public const int DATA_CQS_Q14 = 12302;

		public const int DATA_CQS_Q15 = 12303;

		/// <summary>
		/// The StdCall convention declared on each import must match the native export, or the
		/// stack is left unbalanced on 32-bit x86. With SetLastError set, Marshal.GetLastWin32Error
		/// can be read immediately after the call.
		/// </summary>
		[DllImport("mkusb.dll", EntryPoint = "mk_version", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern uint mk_version();

		/// <summary>
		/// The bool return is marshaled by default as a 4-byte Win32 BOOL, so any nonzero native
		/// result becomes true.
		/// </summary>
		[DllImport("mkusb.dll", EntryPoint = "mk_Init", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_Init(int isMonitor, int msec);

		[DllImport("mkusb.dll", EntryPoint = "mk_Close", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void mk_Close();

		[DllImport("mkusb.dll", EntryPoint = "mk_IsUpdate", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_IsUpdate();

		[DllImport("mkusb.dll", EntryPoint = "mk_SpDevScan", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_SpDevScan();

		/// <summary>
		/// A StringBuilder is passed as a writable ANSI buffer (the default CharSet) sized to its
		/// current Capacity, and the text is copied back on return. The caller must therefore set a
		/// large enough Capacity before the call.
		/// </summary>
		[DllImport("mkusb.dll", EntryPoint = "mk_FindFirst", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_FindFirst(StringBuilder name);

		[DllImport("mkusb.dll", EntryPoint = "mk_FindNext", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_FindNext(StringBuilder name);

		[DllImport("mkusb.dll", EntryPoint = "mk_FindClose", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_FindClose();

		[DllImport("mkusb.dll", EntryPoint = "mk_GetDeviceCnt", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int mk_GetDeviceCnt();

		/// <summary>
		/// The same buffer rule applies to both arguments here, since each is a separate writable
		/// buffer.
		/// </summary>
		[DllImport("mkusb.dll", EntryPoint = "mk_GetOptSnByName", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int mk_GetOptSnByName(StringBuilder name, StringBuilder sn);

		[DllImport("mkusb.dll", EntryPoint = "mk_OpenSpDev", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int mk_OpenSpDev(StringBuilder name);

		[DllImport("mkusb.dll", EntryPoint = "mk_OpenSpDev_OptSn", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int mk_OpenSpDev_OptSn(StringBuilder sn);

		[DllImport("mkusb.dll", EntryPoint = "mk_CloseSpDev", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_CloseSpDev(int i);

		/// <summary>
		/// The ushort parameters limit isAuto and ExpTime to 0–65535. A larger int cast to ushort
		/// in an unchecked context wraps, so 70000 arrives as 4464.
		/// </summary>
		[DllImport("mkusb.dll", EntryPoint = "mk_Msr_Capture", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_Msr_Capture(int i, ushort isAuto, ushort ExpTime);

		[DllImport("mkusb.dll", EntryPoint = "mk_Msr_Dark", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_Msr_Dark(int i);

		/// <summary>
		/// The ref float passes the address of a single caller-owned float, which the native call
		/// can write in place. The int type parameter matches the DATA_ selectors above.
		/// </summary>
		[DllImport("mkusb.dll", EntryPoint = "mk_GetData", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_GetData(int i, int type, ref float data);

		/// <summary>
		/// The float[] is blittable, so it is pinned and passed as a pointer to its first element,
		/// with no length. The caller must therefore allocate at least as many elements as the
		/// native side writes for the str–stp range.
		/// </summary>
		[DllImport("mkusb.dll", EntryPoint = "mk_GetSpectrum", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_GetSpectrum(int i, int str, int stp, float[] data);

		/// <summary>
		/// The same array-sizing rule as mk_GetSpectrum applies to data here.
		/// </summary>
		[DllImport("mkusb.dll", EntryPoint = "mk_GetMicroMole", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_GetMicroMole(int i, int str, int stp, float[] data);

		[DllImport("mkusb.dll", EntryPoint = "mk_GetOptSn", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_GetOptSn(int i, StringBuilder sn);

		[DllImport("mkusb.dll", EntryPoint = "mk_GetLightStrnegth", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int mk_GetLightStrnegth(int i);

		[DllImport("mkusb.dll", EntryPoint = "mk_lv_GetOptSn", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_lv_GetOptSn(int i, StringBuilder sn);

		[DllImport("mkusb.dll", EntryPoint = "mk_lv_SetOptSn", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_lv_SetOptSn(int i, StringBuilder sn);

		/// <summary>
		/// data is passed as a bare pointer here too, so its length must cover whatever the native
		/// call writes.
		/// </summary>
		[DllImport("mkusb.dll", EntryPoint = "mk_Peri_GetTemp", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_Peri_GetTemp(int i, float[] data);

		/// <summary>
		/// The three peripheral key calls take only the int argument and report success only
		/// through their bool result.
		/// </summary>
		[DllImport("mkusb.dll", EntryPoint = "mk_Peri_KeyEnable", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_Peri_KeyEnable(int i);

		[DllImport("mkusb.dll", EntryPoint = "mk_Peri_KeyDisable", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_Peri_KeyDisable(int i);

		[DllImport("mkusb.dll", EntryPoint = "mk_Peri_KeyClear", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool mk_Peri_KeyClear(int i);
	}
}
