/*
 * Talks to the TWAIN data source manager through `DSM_Entry`, choosing the 32- or 64-bit library
 * by pointer size. The application and source identities live in unmanaged memory from
 * construction until `Finish`. `Init` opens the manager with the window handle and fetches the
 * default source, and `Select` can replace it. `Acquire` opens and enables that source,
 * `PassMessage` then classifies each window message until a transfer or close is signalled, and
 * `TransferPictures` pulls the images. `CloseSource` and `Finish` undo these steps, guarded by
 * `_sourceOpen` and `_dsmOpen`.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Neurotec.Samples.TenPrintCards
{
	/// <summary>
	/// Identifies an application or a data source to the TWAIN data source manager.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
	internal struct TwIdentity
	{
		public int Id;
		public short MajorNum;
		public short MinorNum;
		public short Language;
		public short Country;
		/// <summary>
		/// Fixed-size ANSI buffers of 34 characters, matching TWAIN's identity strings, so the
		/// struct size the manager expects is preserved.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
		public string Info;
		public short ProtocolMajor;
		public short ProtocolMinor;
		public int SupportedGroups;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
		public string Manufacturer;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
		public string ProductFamily;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
		public string ProductName;
	}

	/// <summary>
	/// Controls whether the scanner shows its own dialog and which window owns it when the source
	/// is enabled or disabled.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	internal struct TwUserInterface
	{
		public short ShowUI;
		public short ModalUI;
		public IntPtr ParentHandle;
	}

	/// <summary>
	/// Filled by the end-transfer call with the number of images still waiting. `TransferPictures`
	/// loops until this count reaches zero.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	internal struct TwPendingXfers
	{
		public short Count;
		public int EndOfJob;
	}

	/// <summary>
	/// Names one capability and points to a global-memory container holding its value.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	internal struct TwCapability
	{
		public short Cap;
		public short ConType;
		public IntPtr Container;
	}

	/// <summary>
	/// Laid out like the Windows `MSG` structure, with the point split into `X` and `Y`, because
	/// the event call expects a pointer to one.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct WinMsg
	{
		public IntPtr Hwnd;
		public int Message;
		public IntPtr WParam;
		public IntPtr LParam;
		public int Time;
		public int X;
		public int Y;
	}

	/// <summary>
	/// Acquires images from a TWAIN scanner through the data source manager (twain_32.dll, or TWAINDSM.dll in a
	/// 64-bit process). The manager exists only on Windows.
	/// </summary>
	internal class Twain
	{
		/// <summary>
		/// Data argument types, messages and return codes passed to or returned from `DSM_Entry`,
		/// with the values the TWAIN standard defines.
		/// </summary>
		private const short DatCapability = 0x0001, DatEvent = 0x0002, DatIdentity = 0x0003, DatParent = 0x0004,
			DatPendingXfers = 0x0005, DatUserInterface = 0x0009, DatImageNativeXfer = 0x0104;
		private const short MsgGet = 0x0001, MsgGetDefault = 0x0003, MsgSet = 0x0006, MsgXferReady = 0x0101,
			MsgCloseDSReq = 0x0102, MsgCloseDSOk = 0x0103, MsgDeviceEvent = 0x0104, MsgOpenDSM = 0x0301, MsgCloseDSM = 0x0302,
			MsgOpenDS = 0x0401, MsgCloseDS = 0x0402, MsgUserSelect = 0x0403, MsgDisableDS = 0x0501, MsgEnableDS = 0x0502,
			MsgProcessEvent = 0x0601, MsgEndXfer = 0x0701;
		private const short RcSuccess = 0, RcNotDSEvent = 5, RcXferDone = 6;
		private const short TwTyInt16 = 1;

		[DllImport("twain_32.dll", EntryPoint = "DSM_Entry")]
		private static extern short Entry32(IntPtr origin, IntPtr dest, int dg, short dat, short msg, IntPtr data);
		[DllImport("TWAINDSM.dll", EntryPoint = "DSM_Entry")]
		private static extern short Entry64(IntPtr origin, IntPtr dest, int dg, short dat, short msg, IntPtr data);
		[DllImport("kernel32.dll")]
		private static extern IntPtr GlobalAlloc(int flags, IntPtr size);
		[DllImport("kernel32.dll")]
		private static extern IntPtr GlobalLock(IntPtr handle);
		[DllImport("kernel32.dll")]
		private static extern bool GlobalUnlock(IntPtr handle);
		[DllImport("kernel32.dll")]
		private static extern IntPtr GlobalFree(IntPtr handle);
		[DllImport("kernel32.dll")]
		private static extern IntPtr GlobalSize(IntPtr handle);

		/// <summary>
		/// `_source` starts zeroed, and the manager writes the chosen source's identity into it.
		/// Later open, close and transfer calls identify the scanner by this pointer.
		/// </summary>
		private readonly IntPtr _app;
		private readonly IntPtr _source;
		private IntPtr _hwnd;
		private bool _dsmOpen;
		private bool _sourceOpen;

		public Twain()
		{
			TwIdentity app = new TwIdentity();
			app.MajorNum = 1;
			app.Language = 13;
			app.Country = 1;
			app.Info = "";
			app.ProtocolMajor = 1;
			app.ProtocolMinor = 9;
			app.SupportedGroups = (int)(TwDG.Image | TwDG.Control);
			app.Manufacturer = "Neurotec Samples";
			app.ProductFamily = "Ten-print cards";
			app.ProductName = "TenPrintCardForm";
			// Both identities are copied to unmanaged memory because the manager keeps referring
			// to the application identity across calls.
			_app = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TwIdentity)));
			Marshal.StructureToPtr(app, _app, false);
			_source = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TwIdentity)));
			Marshal.StructureToPtr(new TwIdentity(), _source, false);
		}

		/// <summary>
		/// `IntPtr.Size` is 4 in a 32-bit process, which selects `twain_32.dll`. Any other size
		/// selects `TWAINDSM.dll`.
		/// </summary>
		private short Entry(IntPtr dest, TwDG dg, short dat, short msg, IntPtr data)
		{
			return IntPtr.Size == 4 ? Entry32(_app, dest, (int)dg, dat, msg, data) : Entry64(_app, dest, (int)dg, dat, msg, data);
		}

		/// <summary>
		/// Copies the struct to temporary unmanaged memory, calls the manager and reads the struct
		/// back, so outputs such as `pending.Count` or `evt.Message` reach the caller. The memory
		/// is freed even if the call throws.
		/// </summary>
		private short Entry<T>(IntPtr dest, TwDG dg, short dat, short msg, ref T data) where T : struct
		{
			IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
			try
			{
				Marshal.StructureToPtr(data, p, false);
				short rc = Entry(dest, dg, dat, msg, p);
				data = (T)Marshal.PtrToStructure(p, typeof(T));
				return rc;
			}
			finally
			{
				Marshal.FreeHGlobal(p);
			}
		}

		private static void Check(short rc, string what)
		{
			if (rc != RcSuccess)
				throw new SampleException(string.Format("TWAIN: {0} failed (return code {1})", what, rc));
		}

		public void Init(IntPtr hwnd)
		{
			_hwnd = hwnd;
			// The manager takes a pointer to the window handle rather than the handle itself.
			IntPtr p = Marshal.AllocHGlobal(IntPtr.Size);
			Marshal.WriteIntPtr(p, hwnd);
			try
			{
				Check(Entry(IntPtr.Zero, TwDG.Control, DatParent, MsgOpenDSM, p), "opening the data source manager");
				_dsmOpen = true;
				// Fills `_source` with the default source, so `Acquire` works without a prior
				// `Select`.
				Entry(IntPtr.Zero, TwDG.Control, DatIdentity, MsgGetDefault, _source);
			}
			finally
			{
				Marshal.FreeHGlobal(p);
			}
		}

		public bool Select()
		{
			return Entry(IntPtr.Zero, TwDG.Control, DatIdentity, MsgUserSelect, _source) == RcSuccess;
		}

		public void Acquire()
		{
			Check(Entry(IntPtr.Zero, TwDG.Control, DatIdentity, MsgOpenDS, _source), "opening the scanner");
			_sourceOpen = true;
			TwCapability cap = new TwCapability();
			cap.Cap = (short)TwCap.XferCount;
			cap.ConType = (short)TwOn.One;
			// A one-value container is 6 bytes: a 2-byte item type, then the value at offset 2.
			// Writing 1 asks the source for a single image.
			cap.Container = GlobalAlloc(0x42, (IntPtr)6);
			IntPtr one = GlobalLock(cap.Container);
			Marshal.WriteInt16(one, TwTyInt16);
			Marshal.WriteInt32(one, 2, 1);
			GlobalUnlock(cap.Container);
			Entry(_source, TwDG.Control, DatCapability, MsgSet, ref cap);
			GlobalFree(cap.Container);
			TwUserInterface ui = new TwUserInterface();
			// Shows the scanner's own dialog, owned by the form's window. From here on, images
			// arrive through messages handled in `PassMessage`.
			ui.ShowUI = 1;
			ui.ParentHandle = _hwnd;
			Check(Entry(_source, TwDG.Control, DatUserInterface, MsgEnableDS, ref ui), "starting the scanner");
		}

		/// <summary>
		/// Returns `Not` while no source is open, so the form's filter passes every message
		/// through.
		/// </summary>
		public TwainCommand PassMessage(ref Message m)
		{
			if (!_sourceOpen)
				return TwainCommand.Not;
			WinMsg msg = new WinMsg();
			msg.Hwnd = m.HWnd;
			msg.Message = m.Msg;
			msg.WParam = m.WParam;
			msg.LParam = m.LParam;
			IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WinMsg)));
			try
			{
				Marshal.StructureToPtr(msg, p, false);
				TwEvent evt = new TwEvent();
				evt.EventPtr = p;
				// `RcNotDSEvent` means the message was not meant for the source. Otherwise the
				// source's reply, placed in `evt.Message`, is mapped to a command.
				if (Entry(_source, TwDG.Control, DatEvent, MsgProcessEvent, ref evt) == RcNotDSEvent)
					return TwainCommand.Not;
				switch (evt.Message)
				{
					case MsgXferReady: return TwainCommand.TransferReady;
					case MsgCloseDSReq: return TwainCommand.CloseRequest;
					case MsgCloseDSOk: return TwainCommand.CloseOk;
					case MsgDeviceEvent: return TwainCommand.DeviceEvent;
					default: return TwainCommand.Null;
				}
			}
			finally
			{
				Marshal.FreeHGlobal(p);
			}
		}

		/// <summary>
		/// Repeats a native transfer for each pending image. Each pass ends with the end-transfer
		/// call, which acknowledges the image and updates `pending.Count`.
		/// </summary>
		public Bitmap[] TransferPictures()
		{
			System.Collections.Generic.List<Bitmap> pictures = new System.Collections.Generic.List<Bitmap>();
			TwPendingXfers pending = new TwPendingXfers();
			IntPtr p = Marshal.AllocHGlobal(IntPtr.Size);
			try
			{
				do
				{
					// Zeroing the slot first means a failed transfer leaves a null handle, so it
					// adds no picture.
					Marshal.WriteIntPtr(p, IntPtr.Zero);
					short rc = Entry(_source, TwDG.Image, DatImageNativeXfer, MsgGet, p);
					IntPtr dib = Marshal.ReadIntPtr(p);
					if (rc == RcXferDone && dib != IntPtr.Zero)
						pictures.Add(DibToBitmap(dib));
					Entry(_source, TwDG.Control, DatPendingXfers, MsgEndXfer, ref pending);
				}
				while (pending.Count != 0);
			}
			finally
			{
				Marshal.FreeHGlobal(p);
			}
			return pictures.ToArray();
		}

		private static Bitmap DibToBitmap(IntPtr dib)
		{
			// Copies the DIB out of global memory, then frees it, since the application owns the
			// handle after a native transfer.
			byte[] data = new byte[(int)GlobalSize(dib)];
			Marshal.Copy(GlobalLock(dib), data, 0, data.Length);
			GlobalUnlock(dib);
			GlobalFree(dib);
			int headerSize = BitConverter.ToInt32(data, 0);
			int bitCount = BitConverter.ToInt16(data, 14);
			int colorsUsed = BitConverter.ToInt32(data, 32);
			// A palette is assumed only for 8 bits or fewer when `colorsUsed` is zero. With a
			// 40-byte header and 8 bits, `colors` is 256 and pixels start at 14 + 40 + 1024 =
			// 1078. For 24 bits there is no palette, and the offset is 54.
			int colors = colorsUsed != 0 ? colorsUsed : (bitCount <= 8 ? 1 << bitCount : 0);
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryWriter writer = new BinaryWriter(stream);
				// Prepends the 14-byte file header that the `Bitmap` stream constructor needs:
				// signature, total size, a reserved zero and the pixel-data offset.
				writer.Write((short)0x4D42);
				writer.Write(14 + data.Length);
				writer.Write(0);
				writer.Write(14 + headerSize + colors * 4);
				writer.Write(data);
				stream.Position = 0;
				// The returned copy no longer depends on the stream, which is disposed when the
				// method returns.
				using (Bitmap bmp = new Bitmap(stream))
				{
					return new Bitmap(bmp);
				}
			}
		}

		/// <summary>
		/// Returns early when no source is open, so `EndScan` and `Finish` can both call it. The
		/// source is disabled before it is closed.
		/// </summary>
		public void CloseSource()
		{
			if (!_sourceOpen)
				return;
			TwUserInterface ui = new TwUserInterface();
			Entry(_source, TwDG.Control, DatUserInterface, MsgDisableDS, ref ui);
			Entry(IntPtr.Zero, TwDG.Control, DatIdentity, MsgCloseDS, _source);
			_sourceOpen = false;
		}

		/// <summary>
		/// After `Finish` frees the identity memory, this `Twain` instance cannot be used again.
		/// </summary>
		public void Finish()
		{
			CloseSource();
			if (_dsmOpen)
			{
				IntPtr p = Marshal.AllocHGlobal(IntPtr.Size);
				Marshal.WriteIntPtr(p, _hwnd);
				Entry(IntPtr.Zero, TwDG.Control, DatParent, MsgCloseDSM, p);
				Marshal.FreeHGlobal(p);
				_dsmOpen = false;
			}
			Marshal.FreeHGlobal(_app);
			Marshal.FreeHGlobal(_source);
		}
	}
}
