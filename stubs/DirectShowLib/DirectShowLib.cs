// Stand-in for DirectShowLib (the managed DirectShow wrapper). Mono has no DirectShow and no COM,
// so these are plain managed types holding only the members SportPro3 calls: the list of video
// compressors for the AVI export (one managed Motion-JPEG entry, which the Splicer stand-in writes)
// and a FilterGraph whose playback interfaces answer success and play nothing.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
	#region "enums and structures"
	public enum PinDirection
	{
		Output = 1
	}

	public enum VfwCompressDialogs
	{
		Config = 0x01
	}

	[Flags]
	public enum AMSeekingSeekingFlags
	{
		NoPositioning = 0x00,
		AbsolutePositioning = 0x01
	}

	[Flags]
	public enum WindowStyle
	{
		ClipChildren = 0x02000000,
		ClipSiblings = 0x04000000,
		Child = 0x40000000
	}

	public enum OABool
	{
		False = 0,
		True = -1
	}

	public struct FilterInfo
	{
		public string achName;
		public IFilterGraph pGraph;
	}

	public struct DsCAUUID
	{
		public int cElems;
		public IntPtr pElems;
	}

	public class DsLong
	{
		long lValue;

		public DsLong(long Value)
		{
			lValue = Value;
		}
	}

	public static class FilterCategory
	{
		public static readonly Guid VideoCompressorCategory = new Guid("33d9a760-90c8-11d0-bd43-00a0c911ce86");
	}
	#endregion

	#region "interfaces"
	public interface IFilterGraph
	{
	}

	public interface IPin
	{
	}

	[Guid("56a86895-0ad4-11ce-b03a-0020af0ba770")]
	public interface IBaseFilter
	{
		int QueryFilterInfo(out FilterInfo pInfo);
	}

	public interface ISpecifyPropertyPages
	{
		int GetPages(out DsCAUUID pPages);
	}

	public interface IAMVfwCompressDialogs
	{
		int ShowDialog(VfwCompressDialogs iDialog, IntPtr hwnd);
	}

	public interface IGraphBuilder : IFilterGraph
	{
		int RenderFile(string lpcwstrFile, string lpcwstrPlayList);
	}

	public interface IMediaControl
	{
		int Run();
		int Pause();
		int Stop();
	}

	public interface IMediaEventEx
	{
	}

	public interface IMediaPosition
	{
	}

	public interface IBasicAudio
	{
	}

	public interface IMediaSeeking
	{
		int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags);
	}

	public interface IVideoWindow
	{
		int put_Owner(IntPtr hwnd);
		int put_WindowStyle(WindowStyle WindowStyle);
		int put_Visible(OABool Visible);
		int SetWindowPosition(int Left, int Top, int Width, int Height);
	}

	public interface IBasicVideo
	{
		int GetVideoSize(out int pWidth, out int pHeight);
	}
	#endregion

	#region "helpers"
	public static class DsError
	{
		/// <summary>
		/// Throws the exception that belongs to a failed HRESULT (any negative value).
		/// </summary>
		public static void ThrowExceptionForHR(int hr)
		{
			if (hr < 0)
			{
				Marshal.ThrowExceptionForHR(hr);
			}
		}
	}

	public static class DsFindPin
	{
		/// <summary>
		/// The managed filters have no pins, so no pin is found.
		/// </summary>
		public static IPin ByDirection(IBaseFilter vSource, PinDirection vDir, int iIndex)
		{
			return null;
		}
	}
	#endregion

	#region "devices"
	/// <summary>
	/// A device of a filter category. The only category listed is the video compressors, which
	/// holds the managed Motion-JPEG compressor that Splicer's AVI renderer writes.
	/// </summary>
	public class DsDevice
	{
		string sName;
		DsDeviceMoniker oMon;

		DsDevice(string sDeviceName)
		{
			sName = sDeviceName;
			oMon = new DsDeviceMoniker(sDeviceName);
		}

		public string Name
		{
			get { return sName; }
		}

		public DsDeviceMoniker Mon
		{
			get { return oMon; }
		}

		public static DsDevice[] GetDevicesOfCat(Guid FilterCategory)
		{
			if (FilterCategory == DirectShowLib.FilterCategory.VideoCompressorCategory)
			{
				return new DsDevice[] { new DsDevice(Compressor.MotionJpeg) };
			}
			return new DsDevice[0];
		}
	}

	/// <summary>
	/// The device's moniker: binding it gives a new filter object for the device.
	/// </summary>
	public class DsDeviceMoniker
	{
		string sName;

		internal DsDeviceMoniker(string sDeviceName)
		{
			sName = sDeviceName;
		}

		public void BindToObject(IBindCtx pbc, IMoniker pmkToLeft, ref Guid riidResult, out object ppvResult)
		{
			ppvResult = new Compressor(sName);
		}
	}

	/// <summary>
	/// A managed video compressor filter; it has no property pages and no configure dialog.
	/// </summary>
	internal class Compressor : IBaseFilter
	{
		internal const string MotionJpeg = "Motion JPEG (managed)";

		string sName;

		internal Compressor(string sCompressorName)
		{
			sName = sCompressorName;
		}

		public int QueryFilterInfo(out FilterInfo pInfo)
		{
			pInfo = new FilterInfo();
			pInfo.achName = sName;
			return 0;
		}
	}
	#endregion

	#region "playback"
	/// <summary>
	/// The playback graph. It checks that the file exists and answers every call with success,
	/// but plays nothing (no video decoding on this platform).
	/// </summary>
	public class FilterGraph : IGraphBuilder, IMediaControl, IMediaEventEx, IMediaSeeking, IMediaPosition, IVideoWindow, IBasicVideo, IBasicAudio
	{
		const int E_FILENOTFOUND = unchecked((int)0x80070002);

		public int RenderFile(string lpcwstrFile, string lpcwstrPlayList)
		{
			return File.Exists(lpcwstrFile) ? 0 : E_FILENOTFOUND;
		}

		public int Run()
		{
			return 0;
		}

		public int Pause()
		{
			return 0;
		}

		public int Stop()
		{
			return 0;
		}

		public int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags)
		{
			return 0;
		}

		public int put_Owner(IntPtr hwnd)
		{
			return 0;
		}

		public int put_WindowStyle(WindowStyle WindowStyle)
		{
			return 0;
		}

		public int put_Visible(OABool Visible)
		{
			return 0;
		}

		public int SetWindowPosition(int Left, int Top, int Width, int Height)
		{
			return 0;
		}

		/// <summary>
		/// Nothing is decoded, so the video has no size.
		/// </summary>
		public int GetVideoSize(out int pWidth, out int pHeight)
		{
			pWidth = 0;
			pHeight = 0;
			return 0;
		}
	}
	#endregion
}
