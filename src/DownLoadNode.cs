/// <summary>
/// Plain record holding a hash, file path and integer size.
/// </summary>
public class DownLoadNode  {
	public string hashCode;
	public string filePath;
	public int size;
}
