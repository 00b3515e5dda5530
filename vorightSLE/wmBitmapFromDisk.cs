using VO;

// a Bitmap read from a .bmp file
public class wmBitmapFromDisk : Bitmap
{
	/// <summary>
	/// With this flag, cFileName is read as a file path rather than a resource name.
	/// </summary>
	private const int LR_LOADFROMFILE = 0x0010;

	public wmBitmapFromDisk(string cFileName) : base(new ResourceID(cFileName, System.IntPtr.Zero), LR_LOADFROMFILE)
	{
	}
}
