// Stand-in for Splicer (the DirectShow Editing Services video library). Only the members SportPro3
// calls: a timeline whose video group and track take the frames, an AVI renderer that writes them
// as a Motion-JPEG RIFF AVI (frames encoded with System.Drawing's JPEG encoder), and a Windows
// Media renderer that throws SplicerException, because no WMV encoder exists on this platform.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

using DirectShowLib;
using Splicer.Timeline;

namespace Splicer
{
	public class SplicerException : Exception
	{
		public SplicerException(string message) : base(message)
		{
		}

		public SplicerException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}

namespace Splicer.Timeline
{
	public interface IClip
	{
	}

	public interface ITrack
	{
		/// <summary>
		/// Adds an image shown for clipEnd seconds, starting offset seconds after the previous clip.
		/// </summary>
		IClip AddImage(Image image, double offset, double clipEnd);
	}

	public interface IGroup
	{
		ITrack AddTrack();
	}

	public interface ITimeline : IDisposable
	{
		IGroup AddVideoGroup(short bitCount, int width, int height);
		IGroup AddAudioGroup();
	}

	public class DefaultTimeline : ITimeline
	{
		internal List<Group> alGroups = new List<Group>();

		public IGroup AddVideoGroup(short bitCount, int width, int height)
		{
			Group oGroup = new Group(true, width, height);
			alGroups.Add(oGroup);
			return oGroup;
		}

		public IGroup AddAudioGroup()
		{
			Group oGroup = new Group(false, 0, 0);
			alGroups.Add(oGroup);
			return oGroup;
		}

		/// <summary>
		/// The images belong to the caller, so there is nothing to release.
		/// </summary>
		public void Dispose()
		{
		}
	}

	internal class Group : IGroup
	{
		internal bool bVideo;
		internal Size sizeFrame;
		internal List<Track> alTracks = new List<Track>();

		internal Group(bool bIsVideo, int iWidth, int iHeight)
		{
			bVideo = bIsVideo;
			sizeFrame = new Size(iWidth, iHeight);
		}

		public ITrack AddTrack()
		{
			Track oTrack = new Track();
			alTracks.Add(oTrack);
			return oTrack;
		}
	}

	internal class Track : ITrack
	{
		internal List<Clip> alClips = new List<Clip>();

		public IClip AddImage(Image image, double offset, double clipEnd)
		{
			Clip oClip = new Clip();
			oClip.oImage = image;
			oClip.dOffset = offset;
			oClip.dLength = clipEnd;
			alClips.Add(oClip);
			return oClip;
		}
	}

	internal class Clip : IClip
	{
		internal Image oImage;
		internal double dOffset;
		internal double dLength;
	}
}

namespace Splicer.Renderer
{
	public interface ICallbackParticipant
	{
	}

	/// <summary>
	/// Writes the timeline's first video track to a Motion-JPEG AVI file. The frame time is the
	/// shortest clip (the gap before a clip included); each clip, with the gap before it, fills as
	/// many frames as its time holds.
	/// </summary>
	public class AviFileRenderer : IDisposable
	{
		DefaultTimeline oTimeline;
		string sFile;

		public AviFileRenderer(ITimeline timeline, string outputFile, IBaseFilter videoCompressor, IBaseFilter audioCompressor, ICallbackParticipant[] videoParticipants, ICallbackParticipant[] audioParticipants)
		{
			oTimeline = (DefaultTimeline)timeline;
			sFile = outputFile;
		}

		public void Render()
		{
			Group oGroup = oTimeline.alGroups.Find(g => g.bVideo && g.alTracks.Count > 0);
			if (oGroup == null || oGroup.alTracks[0].alClips.Count == 0)
			{
				throw new SplicerException("The timeline has no video to render.");
			}
			List<Clip> alClips = oGroup.alTracks[0].alClips;

			double dFrame = double.MaxValue;
			foreach (Clip oClip in alClips)
			{
				dFrame = Math.Min(dFrame, oClip.dOffset + oClip.dLength);
			}
			if (dFrame <= 0)
			{
				dFrame = 1d / 30d;
			}

			try
			{
				using (FileStream fs = new FileStream(sFile, FileMode.Create, FileAccess.Write))
				{
					WriteAvi(new BinaryWriter(fs, Encoding.ASCII), oGroup.sizeFrame, alClips, dFrame);
				}
			}
			catch (IOException ex)
			{
				throw new SplicerException(ex.Message, ex);
			}
			catch (UnauthorizedAccessException ex)
			{
				throw new SplicerException(ex.Message, ex);
			}
		}

		public void Dispose()
		{
		}

		#region "AVI writing"
		void WriteAvi(BinaryWriter bw, Size sizeFrame, List<Clip> alClips, double dFrame)
		{
			List<int> alSizes = new List<int>();
			List<long> alOffsets = new List<long>();
			int iMaxSize = 0;

			bw.Write(Encoding.ASCII.GetBytes("RIFF"));
			bw.Write(0);
			bw.Write(Encoding.ASCII.GetBytes("AVI "));

			// Header list: avih, then one video stream (strh + strf). Counts are patched at the end.
			long lHdrl = BeginList(bw, "hdrl");
			bw.Write(Encoding.ASCII.GetBytes("avih"));
			bw.Write(56);
			bw.Write((int)Math.Round(dFrame * 1000000d));	// dwMicroSecPerFrame
			bw.Write(0);									// dwMaxBytesPerSec
			bw.Write(0);									// dwPaddingGranularity
			bw.Write(0x10);									// dwFlags: AVIF_HASINDEX
			long lTotalFrames = bw.BaseStream.Position;
			bw.Write(0);									// dwTotalFrames
			bw.Write(0);									// dwInitialFrames
			bw.Write(1);									// dwStreams
			long lBuffer = bw.BaseStream.Position;
			bw.Write(0);									// dwSuggestedBufferSize
			bw.Write(sizeFrame.Width);
			bw.Write(sizeFrame.Height);
			bw.Write(new byte[16]);

			long lStrl = BeginList(bw, "strl");
			bw.Write(Encoding.ASCII.GetBytes("strh"));
			bw.Write(56);
			bw.Write(Encoding.ASCII.GetBytes("vidsMJPG"));
			bw.Write(0);									// dwFlags
			bw.Write(0);									// wPriority, wLanguage
			bw.Write(0);									// dwInitialFrames
			bw.Write((int)Math.Round(dFrame * 1000000d));	// dwScale
			bw.Write(1000000);								// dwRate
			bw.Write(0);									// dwStart
			long lLength = bw.BaseStream.Position;
			bw.Write(0);									// dwLength
			long lStreamBuffer = bw.BaseStream.Position;
			bw.Write(0);									// dwSuggestedBufferSize
			bw.Write(-1);									// dwQuality
			bw.Write(0);									// dwSampleSize
			bw.Write((short)0);
			bw.Write((short)0);
			bw.Write((short)sizeFrame.Width);
			bw.Write((short)sizeFrame.Height);

			bw.Write(Encoding.ASCII.GetBytes("strf"));
			bw.Write(40);
			bw.Write(40);
			bw.Write(sizeFrame.Width);
			bw.Write(sizeFrame.Height);
			bw.Write((short)1);
			bw.Write((short)24);
			bw.Write(Encoding.ASCII.GetBytes("MJPG"));
			bw.Write(sizeFrame.Width * sizeFrame.Height * 3);
			bw.Write(new byte[16]);
			EndList(bw, lStrl);
			EndList(bw, lHdrl);

			// Frames: one 00dc chunk per frame time, each a JPEG of the frame size.
			long lMovi = BeginList(bw, "movi");
			foreach (Clip oClip in alClips)
			{
				byte[] byteJpeg = EncodeFrame(oClip.oImage, sizeFrame);
				int iRepeat = Math.Max(1, (int)Math.Round((oClip.dOffset + oClip.dLength) / dFrame));
				for (int i = 0; i < iRepeat; i++)
				{
					alOffsets.Add(bw.BaseStream.Position - (lMovi + 4));
					alSizes.Add(byteJpeg.Length);
					bw.Write(Encoding.ASCII.GetBytes("00dc"));
					bw.Write(byteJpeg.Length);
					bw.Write(byteJpeg);
					if (byteJpeg.Length % 2 == 1)
					{
						bw.Write((byte)0);
					}
				}
				iMaxSize = Math.Max(iMaxSize, byteJpeg.Length);
			}
			EndList(bw, lMovi);

			// Index: every frame is a key frame; offsets count from the "movi" tag.
			bw.Write(Encoding.ASCII.GetBytes("idx1"));
			bw.Write(alSizes.Count * 16);
			for (int i = 0; i < alSizes.Count; i++)
			{
				bw.Write(Encoding.ASCII.GetBytes("00dc"));
				bw.Write(0x10);
				bw.Write((int)alOffsets[i]);
				bw.Write(alSizes[i]);
			}

			long lEnd = bw.BaseStream.Position;
			Patch(bw, 4, (int)(lEnd - 8));
			Patch(bw, lTotalFrames, alSizes.Count);
			Patch(bw, lLength, alSizes.Count);
			Patch(bw, lBuffer, iMaxSize);
			Patch(bw, lStreamBuffer, iMaxSize);
			bw.Flush();
		}

		/// <summary>
		/// Writes "LIST", a size to patch and the list type; returns the size's position.
		/// </summary>
		static long BeginList(BinaryWriter bw, string sType)
		{
			bw.Write(Encoding.ASCII.GetBytes("LIST"));
			long lSize = bw.BaseStream.Position;
			bw.Write(0);
			bw.Write(Encoding.ASCII.GetBytes(sType));
			return lSize;
		}

		static void EndList(BinaryWriter bw, long lSize)
		{
			long lEnd = bw.BaseStream.Position;
			Patch(bw, lSize, (int)(lEnd - lSize - 4));
		}

		static void Patch(BinaryWriter bw, long lPos, int iValue)
		{
			long lEnd = bw.BaseStream.Position;
			bw.BaseStream.Position = lPos;
			bw.Write(iValue);
			bw.BaseStream.Position = lEnd;
		}

		/// <summary>
		/// JPEG of the frame drawn on a white background of the group's size.
		/// </summary>
		static byte[] EncodeFrame(Image oImage, Size sizeFrame)
		{
			using (Bitmap bmp = new Bitmap(sizeFrame.Width, sizeFrame.Height, PixelFormat.Format24bppRgb))
			using (MemoryStream ms = new MemoryStream())
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(Color.White);
					g.DrawImage(oImage, 0, 0, sizeFrame.Width, sizeFrame.Height);
				}
				bmp.Save(ms, ImageFormat.Jpeg);
				return ms.ToArray();
			}
		}
		#endregion
	}
}

namespace Splicer.WindowsMedia
{
	public static class WindowsMediaProfiles
	{
		public static string HighQualityVideo
		{
			get { return "High Quality Video"; }
		}
	}

	/// <summary>
	/// Windows Media output needs the Windows Media encoder, which this platform lacks.
	/// </summary>
	public class WindowsMediaRenderer : IDisposable
	{
		public WindowsMediaRenderer(ITimeline timeline, string file, string profileData)
		{
		}

		public void Render()
		{
			throw new SplicerException("Windows Media (WMV) export is not available on this system.");
		}

		public void Dispose()
		{
		}
	}
}
