/*
 * Entry point that runs Form1 as the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace CryptoGraph
{
	internal static class Program
	{
		[MTAThread]
		static void Main()
		{
			Application.Run(new Form1());
		}
	}
}
