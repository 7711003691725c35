using System;
using System.Windows.Forms;

namespace Platform {
	static class Startup
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new UpdaterForm());
		}
	}
}
