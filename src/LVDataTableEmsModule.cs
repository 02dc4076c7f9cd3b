/*
 * Starts the EMS data table module as its own program and adapts the generic data table module to
 * it. Main reads a server URI, a parent window handle and a client port from the command line, or
 * uses port 9150 with no parent. It then builds and initializes the module, wraps it in an
 * LVDataTable and runs it. The acquisition factory is a remote object reached over TCP on
 * localhost at the server port. Closing an instrument is coordinated through wait handles
 * inherited from the base module.
 */
using System;
using System.Diagnostics;

using RaltaLia.AcqInterfaces;
using RaltaLia.Instruments;
using RaltaLia.Windows;
using RaltaLia.Instruments.LVDataTable;
using RaltaLia.Localization;


namespace RaltaLia.LVDacEms.LVDataTableEms
{
	public class LVDataTableEmsModule : LVDataTableModule
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			System.Windows.Forms.Application.EnableVisualStyles();
			LVLanguage.InitializeResourceManager();

			LVDataTableEmsModule mod;
			LVDataTable inst;

			// With three or more arguments, args[0] is a server URI whose port is extracted,
			// args[1] is the parent window handle as a decimal integer, and args[2] is the client
			// port.
			if (args.Length >= 3)
			{
				int serverPort = Net.LVTcpBase.ParseURIPort(args[0]);
				int clientPort = Int32.Parse(args[2]);
				mod = new LVDataTableEmsModule((IntPtr)Convert.ToInt32(args[1]), serverPort);
				mod.ClientPort = clientPort;
				mod.Initialize();
				inst = new LVDataTable(mod, args[0], args[1]);
			}
			else
			{
				mod = new LVDataTableEmsModule(IntPtr.Zero, 9150);
				mod.Initialize();
				inst = new LVDataTable(mod, "tcp://localhost:" + mod.ServerPort + "/LVDacEmsAcq.rem", "");
			}


			// Instance 0 of the EMS DAI controller is fetched through the remote factory and cast
			// to its concrete type; if it reports the module as already created, the form appears
			// in the taskbar.
			RaltaLia.LVDacEms.Acq.LVEmsDaiController dac = (RaltaLia.LVDacEms.Acq.LVEmsDaiController)mod.AcqFactory.GetMultiInstanceOf(
				typeof(RaltaLia.LVDacEms.LVEmsCommon.IEmsDaiController), 0);
			if (dac.GetConnectionMode() == ModuleConnectionMode.AlreadyCreated) 
			{
				mod.ModuleForm.ShowInTaskbar = true;
			}

            inst.run();
		}


		public LVDataTableEmsModule(IntPtr hParent, int port) : base(hParent, new LVDataTableModuleSettings())
		{
			ServerPort = port;
			// Activator.GetObject only creates a proxy, so the server is not contacted until the
			// first remote call.
			mAcqFactory = (IFactory) Activator.GetObject(typeof(IFactory), "tcp://localhost:" + ServerPort + "/LVDacEmsAcq.rem");
		}

		~LVDataTableEmsModule()
		{
		}

		public override void Dispose() 
		{
			base.Dispose();
		}

        protected override void InitializeAcq()
		{
			//nothing needed
		}

		protected override void OnInstrumentClosing(LVInstrumentEventArgs e) 
		{
			string name = e.InstrumentType.Name;
			// Blocks until waitForClose is signalled, then detaches from the first remote
			// IInstrument registered under this instrument type name.
			waitForClose.WaitOne();

			foreach(object o in mKnownInstruments[name].RemoteObjects)
			{
				if(o is IInstrument)
				{
					try
					{
						IInstrument inst = (IInstrument) o;
						mKnownInstruments[name].RemoteObjects.Clear();
						inst.Closing -= new InstrumentClosingHandler(mInstrumentEventSink.OnInstrumentClosing);
						// Breaking right after Clear stops the foreach from reading the cleared
						// collection again.
						break;
					}
					catch(Exception ex)
					{
						Trace.WriteLine("LVDataTableModule : " + ex.Message);
						break;
					}
				}
			}				
			// Signal I can go back to a closed state	
			waitForLoadedEvent.Set();
			waitForClosingEvent.Set();
		}


		public override int Initialize() 
		{
            // The EMS form is added to Controls before the base initialization runs.
            Controls.Add(new LVDataTableEmsModuleForm(mParentWindow));
            return base.Initialize();
		}
	}
}
