// Stands in for the phone's file service's answer: whether the file exists, its path and its bytes.
public class FileData
{
	public bool Exists;
	public string Path;
	public byte[] Data;

	public FileData(bool exists, string path, byte[] data)
	{
		Exists = exists;
		Path = path;
		Data = data;
	}
}
