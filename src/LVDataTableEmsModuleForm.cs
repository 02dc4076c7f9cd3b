/*
 * Specializes the data table module form for the EMS program. It points help at its own help file
 * and adjusts the window's z-order as focus changes. While active, the window stays out of the
 * topmost band. When it loses activation, it is briefly raised above other windows. The designer
 * container holds no components but is still disposed with the form.
 */
using System;

using System.ComponentModel;
using RaltaLia.Instruments.LVDataTable;
using RaltaLia.Windows;

namespace RaltaLia.LVDacEms.LVDataTableEms
{
	public class LVDataTableEmsModuleForm : LVDataTableModuleForm
	{
		private System.ComponentModel.IContainer components;


		public LVDataTableEmsModuleForm(IntPtr hParent) : base(hParent)
		{
			InitializeComponent();
			Activated += new EventHandler(this.LVDataTableEmsModuleForm_Activated);
			Deactivate += new EventHandler(this.LVDataTableEmsModuleForm_Deactivate);
            HelpFileName = "LVDacEmsDataTable0.chm";
            HelpNamespace = "LVDacEmsDataTable0.chm";
        }

		#region User Code Region
		private void LVDataTableEmsModuleForm_Activated(object sender, EventArgs e)
		{	
			// The 50, 50 and 0, 0 arguments are ignored, because SWP_NOMOVE and SWP_NOSIZE keep
			// the current position and size.
			Win32.SetWindowPos(this.Handle, Win32.HWND_NOTOPMOST, 50, 50, 0, 0, Win32.SWP_SHOWWINDOW | Win32.SWP_NOMOVE | Win32.SWP_NOSIZE); //make non-topmost
		}	

		private void LVDataTableEmsModuleForm_Deactivate(object sender, EventArgs e)
		{
			// Making the window topmost and then non-topmost at once leaves it at the top of the
			// ordinary z-order without pinning it above other windows.
			Win32.SetWindowPos(this.Handle, Win32.HWND_TOPMOST, 50, 50, 0, 0, Win32.SWP_SHOWWINDOW | Win32.SWP_NOMOVE | Win32.SWP_NOSIZE); //make topmost
			Win32.SetWindowPos(this.Handle, Win32.HWND_NOTOPMOST, 50, 50, 0, 0, Win32.SWP_SHOWWINDOW | Win32.SWP_NOMOVE | Win32.SWP_NOSIZE); //make non-topmost
		}
        #endregion User Code Region

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is disposed only on explicit disposal, not when disposing is false.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
