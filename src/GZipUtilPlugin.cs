using System.IO;
using System.IO.Compression;

public class GZipUtilPlugin
{
	public GZipUtilPlugin ()
	{
	}
	/// <summary>
	/// Expands gzip data and returns the raw bytes.
	/// </summary>
	public static byte[] Uncompress (byte[] data){
		using (var input = new MemoryStream (data))
		using (var gzip = new GZipStream (input, CompressionMode.Decompress))
		using (var output = new MemoryStream ()) {
			gzip.CopyTo (output);
			return output.ToArray ();
		}
	}
}
