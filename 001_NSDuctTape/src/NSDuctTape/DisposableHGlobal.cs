/*
 * Wraps one block of unmanaged memory from Marshal.AllocHGlobal so that Dispose frees it. The
 * factory methods fill a new block with a marshaled struct or with an ANSI or UTF-16 string.
 * Dispose zeroes the handle, so later Dispose calls do nothing and ToIntPtr throws
 * ObjectDisposedException from then on.
 */
using System;
using System.Runtime.InteropServices;

namespace NSDuctTape
{
	
	internal sealed class DisposableHGlobal : IDisposable
	{
		private IntPtr _hGlobal;

		public DisposableHGlobal(Int32 size)
		{
			if (size <= 0)
			{
				throw new ArgumentException("size must be positive.", "size");
			}

			_hGlobal = Marshal.AllocHGlobal(size);
		}

		private DisposableHGlobal(IntPtr hGlobal)
		{
			_hGlobal = hGlobal;
		}

		public static DisposableHGlobal StructureToHGlobal<T>(T value) where T : struct
		{
			var hGlobal = new DisposableHGlobal(Marshal.SizeOf(value));
			// fDeleteOld is false because the freshly allocated block holds no earlier structure
			// whose contents would need freeing first.
			Marshal.StructureToPtr(value, hGlobal.ToIntPtr(), false);
			return hGlobal;
		}

		public static DisposableHGlobal StringToHGlobalAnsi(String value)
		{
			return new DisposableHGlobal(Marshal.StringToHGlobalAnsi(value));
		}

		public static DisposableHGlobal StringToHGlobalUni(String value)
		{
			return new DisposableHGlobal(Marshal.StringToHGlobalUni(value));
		}

		public IntPtr ToIntPtr()
		{
			if (_hGlobal == IntPtr.Zero)
			{
				throw new ObjectDisposedException("DisposableHGlobal");
			}
			return _hGlobal;
		}

		public void Dispose()
		{
			if (_hGlobal != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_hGlobal);
			}
			_hGlobal = IntPtr.Zero;
		}
	}
	
}
