// Stands in for the DataBundle data system's file helper that copies the data files into place.
using System.IO;

public static class BundleUtils
{
	public static void CopyFile(string src, string dest)
	{
		string folder = Path.GetDirectoryName(dest);
		if(!string.IsNullOrEmpty(folder))
		{
			Directory.CreateDirectory(folder);
		}
		File.Copy(src, dest, true);
	}
}
