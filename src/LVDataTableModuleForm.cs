/*
 * Base for a module window that stays off the taskbar and has a help provider, whose help file
 * location HelpNamespace exposes.
 */
using System;
using System.Windows.Forms;

namespace RaltaLia.Instruments.LVDataTable
{
	public class LVDataTableModuleForm : Form
	{
		private HelpProvider mHelpProvider = new HelpProvider();
		public string HelpFileName;

		public LVDataTableModuleForm(IntPtr hParent)
		{
			ShowInTaskbar = false;
			mHelpProvider.SetShowHelp(this, true);
		}

		public string HelpNamespace
		{
			get { return mHelpProvider.HelpNamespace; }
			set { mHelpProvider.HelpNamespace = value; }
		}
	}
}
