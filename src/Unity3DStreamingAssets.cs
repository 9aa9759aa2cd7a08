using System.IO;
using System.Threading;

/// <summary>
/// Copies a folder of the streaming assets into the data folder on a worker thread, keeping the
/// relative paths and overwriting what is there. The caller polls CopyStreamAssetIsDone and the
/// progress, the share of files copied from 0 to 1, while it runs.
/// </summary>
public class Unity3DStreamingAssets
{
	private static volatile bool isDone = true;
	private static volatile int copiedCount;
	private static int fileCount;

	public static void CopyStreamAssetNoWait(string src, string dst)
	{
		string[] files = Directory.GetFiles(src, "*", SearchOption.AllDirectories);
		fileCount = files.Length;
		copiedCount = 0;
		isDone = false;
		Thread thread = new Thread(() =>
		{
			try
			{
				foreach (string file in files)
				{
					string target = Path.Combine(dst, Path.GetRelativePath(src, file));
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					File.Copy(file, target, true);
					copiedCount++;
				}
			}
			finally
			{
				// A failed copy ends the wait too; the files not copied stay missing.
				isDone = true;
			}
		});
		thread.IsBackground = true;
		thread.Start();
	}

	public static bool CopyStreamAssetIsDone()
	{
		return isDone;
	}

	public static float CopyStreamAssetGetPrgess()
	{
		return fileCount == 0 ? 1f : (float)copiedCount / fileCount;
	}
}
