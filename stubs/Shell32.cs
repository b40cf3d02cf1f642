// Stand-in for the Windows shell's Shell32 COM interop assembly: only what FormMain calls.
using System.Diagnostics;

namespace Shell32
{
	public interface Shell
	{
		object Windows();
		void ShellExecute(string File, object vArgs, object vDir, object vOperation, object vShow);
	}

	public class ShellClass : Shell
	{
		public object Windows()
		{
			return new SHDocVw.ShellWindows();
		}

		// Opens a location as the shell does, in a folder window of the explorer.exe stand-in.
		public void ShellExecute(string File, object vArgs, object vDir, object vOperation, object vShow)
		{
			Process.Start("explorer.exe", File).Close();
		}
	}
}
