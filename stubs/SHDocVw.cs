// Stand-in for the Windows shell's SHDocVw COM interop assembly: only what FormMain calls.
using System.Collections;
using System.IO;

namespace SHDocVw
{
	public interface IShellWindows : IEnumerable
	{
	}

	public interface IWebBrowserApp
	{
		string LocationURL { get; }
	}

	// The shell's open windows: each running explorer.exe stand-in that was started with a location.
	public class ShellWindows : ArrayList, IShellWindows
	{
		public ShellWindows()
		{
			foreach (string proc in Directory.GetDirectories("/proc"))
			{
				string[] args;
				try
				{
					args = File.ReadAllText(proc + "/cmdline").Split('\0');
				}
				catch (IOException)
				{
					continue;
				}
				if (args.Length > 2 && Path.GetFileName(args[1]) == "explorer.exe" && args[2] != "")
					Add(new ShellWindow(args[2]));
			}
		}
	}

	public class ShellWindow : IWebBrowserApp
	{
		public ShellWindow(string locationURL)
		{
			LocationURL = locationURL;
		}

		public string LocationURL { get; private set; }
	}
}
