// Stand-in for the acquisition server and the remoting interfaces it serves: it drives no
// hardware, hands out one DAI controller and raises its Closing event for each line read.
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;

using RaltaLia.AcqInterfaces;
using RaltaLia.Instruments;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.AcqInterfaces
{
	public enum ModuleConnectionMode { Created, AlreadyCreated }

	public delegate void InstrumentClosingHandler(LVInstrumentEventArgs e);

	public interface IFactory
	{
		object GetMultiInstanceOf(Type type, int index);
	}

	public interface IInstrument
	{
		event InstrumentClosingHandler Closing;
	}
}

namespace RaltaLia.Instruments
{
	[Serializable]
	public class LVInstrumentEventArgs : EventArgs
	{
		public Type InstrumentType;

		public LVInstrumentEventArgs(Type instrumentType)
		{
			InstrumentType = instrumentType;
		}
	}
}

namespace RaltaLia.LVDacEms.LVEmsCommon
{
	public interface IEmsDaiController
	{
	}
}

namespace RaltaLia.LVDacEms.Acq
{
	public class LVEmsDaiController : MarshalByRefObject, IEmsDaiController, IInstrument
	{
		private static LVEmsDaiController mController = new LVEmsDaiController();
		private bool mCreated;
		public event InstrumentClosingHandler Closing;

		public ModuleConnectionMode GetConnectionMode()
		{
			ModuleConnectionMode mode = mCreated ? ModuleConnectionMode.AlreadyCreated : ModuleConnectionMode.Created;
			mCreated = true;
			return mode;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public class Factory : MarshalByRefObject, IFactory
		{
			public object GetMultiInstanceOf(Type type, int index)
			{
				return mController;
			}

			public override object InitializeLifetimeService()
			{
				return null;
			}
		}

		static void Main(string[] args)
		{
			int port = args.Length > 0 ? Int32.Parse(args[0]) : 9150;
			BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
			provider.TypeFilterLevel = TypeFilterLevel.Full;
			Hashtable props = new Hashtable();
			props["port"] = port;
			ChannelServices.RegisterChannel(new TcpChannel(props, null, provider), false);
			RemotingServices.Marshal(new Factory(), "LVDacEmsAcq.rem");
			Console.WriteLine("LVDacEmsAcq stand-in ready on port " + port);
			while (Console.ReadLine() != null)
			{
				int sent = 0;
				InstrumentClosingHandler closing = mController.Closing;
				if (closing != null)
				{
					foreach (InstrumentClosingHandler handler in closing.GetInvocationList())
					{
						try
						{
							handler(new LVInstrumentEventArgs(typeof(IEmsDaiController)));
							sent++;
						}
						catch (Exception)
						{
							mController.Closing -= handler;
						}
					}
				}
				Console.WriteLine("Closing sent to " + sent + " module(s)");
			}
		}
	}
}
