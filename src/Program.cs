/*
 * Runs a Start object on an STA thread, disposes it afterwards, and shows any exception it throws
 * in an error box.
 */
using System;
using System.Windows.Forms;

namespace MoviesCollection2
{
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			using (Start start = new Start())
			{
				try
				{
					start.Run();
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}
	}
}
