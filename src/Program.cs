/*
 * Runs the Windows Forms message loop until the main form closes.
 */
using System;
using System.Windows.Forms;

namespace Aoe2fix
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new FormMain());
		}
	}
}
