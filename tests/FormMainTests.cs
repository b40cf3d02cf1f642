using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Aoe2fix.Tests
{
	public class FormMainTests
	{
		[Fact]
		public void StartRunsGameWithShellStoppedAndReopensFolders()
		{
			string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
			Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
			string played = Path.GetTempFileName();
			string game = Path.Combine(Application.StartupPath, "age2.exe");
			File.WriteAllText(game, "#!/bin/sh\npgrep -f 'explorer.exe' >/dev/null && echo shell >" + played + " || echo none >" + played + "\n");
			Process.Start("chmod", "+x " + game).WaitForExit();
			Process.Start("explorer.exe").Close();
			Process.Start("explorer.exe", "file:///tmp/a").Close();
			Process.Start("explorer.exe", "file:///tmp/b").Close();
			Process.Start("explorer.exe", "http://www.vendor.example").Close();
			Thread.Sleep(500);
			try
			{
				FormMain form = new FormMain();
				// The handler is private, so reflection calls it with a null sender.
				typeof(FormMain).GetMethod("btnStart_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
				Thread.Sleep(1000);

				Assert.Equal("none\n", File.ReadAllText(played));
				Assert.True(Running("explorer.exe$"));
				Assert.True(Running("explorer.exe file:///tmp/a"));
				Assert.True(Running("explorer.exe file:///tmp/b"));
				Assert.False(Running("explorer.exe http"));
				Assert.True(form.Controls["btnStart"].Enabled);
			}
			finally
			{
				Process.Start("taskkill.exe", "/F /IM explorer.exe").WaitForExit();
				File.Delete(game);
				File.Delete(played);
			}
		}

		private static bool Running(string pattern)
		{
			// Exit code 0 means pgrep found at least one process whose full command line matches
			// the pattern.
			Process pgrep = Process.Start(new ProcessStartInfo("pgrep", "-f \"" + pattern + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
			pgrep.WaitForExit();
			return pgrep.ExitCode == 0;
		}
	}
}
