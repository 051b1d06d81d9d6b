/*
 * Holds a drill's file name, comments, image size and raw image bytes, loading those bytes from a
 * file path or a memory stream and writing them back out to a file.
 */
namespace peltevo.SportPro3.Data
{
	public class DrillPrint
	{
		string sFile;
		string sComments;
		byte[] byteImageData;
		FieldSize sizeImage;

		public string File
		{
			get { return sFile; }
			set { sFile = value; }
		}

		public string Comments
		{
			get { return sComments; }
			set { sComments = value; }
		}

		public byte[] ImageData
		{
			get
			{
				return byteImageData;
			}
		}

		public FieldSize ImageSize
		{
			get
			{
				return sizeImage;
			}
			set
			{
				sizeImage = value;
			}
		}

		public string ImageDataBase64
		{
			get
			{
				return "";
			}
		}

		public DrillPrint()
		{
			File = "";
		}

		public void LoadImageData(string sFile)
		{
			System.IO.FileStream fs = System.IO.File.OpenRead(sFile);
			byteImageData = new byte[fs.Length];
			fs.Read(byteImageData, 0, byteImageData.Length);
			fs.Close();
		}

		public void LoadImageData(System.IO.MemoryStream ms)
		{
			// Rewinds the stream first so the buffer, sized to the stream's full length, is filled
			// from the start and not from wherever the caller left the position.
			ms.Position = 0;
			byteImageData = new byte[ms.Length];
			ms.Read(byteImageData, 0, byteImageData.Length);
		}

		public void SaveImageData(string sFile)
		{
			System.IO.FileStream fs = System.IO.File.Create(sFile);
			// Needs one of the LoadImageData overloads to have run first, since the byte buffer is
			// only assigned there.
			fs.Write(byteImageData, 0, byteImageData.Length);
			fs.Close();
		}
	
	}
}
