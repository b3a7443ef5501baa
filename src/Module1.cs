/*
 * Starts the program: runs MyForm on an STA thread and disposes it once the message loop ends.
 */
using MediasExtractor;
using System;
using System.Windows.Forms;

internal class Module1
{
	[STAThread]
	internal static int Main(string[] args)
	{
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		MyForm myForm = new MyForm();
		bool flag = false;
		try
		{
			Application.Run(myForm);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				myForm.Dispose();
			}
		}
		myForm.Dispose();
		return 0;
	}
}
