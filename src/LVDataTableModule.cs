/*
 * Proxies an acquisition factory so a module's form can fetch remote instruments and hear when
 * they close. Each fetched object is filed under its type name, and an instrument's Closing event
 * reaches the overridable OnInstrumentClosing through a marshal-by-reference sink. Initialize
 * opens the TCP channel that carries those callbacks before the subclass sets up acquisition.
 * LVDataTable.run shows the module form, then disposes the module, closing the channel, when the
 * form exits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using System.Windows.Forms;

using RaltaLia.AcqInterfaces;

namespace RaltaLia.Instruments.LVDataTable
{
	public class LVDataTableModuleSettings
	{
	}

	public class LVKnownInstrument
	{
		public ArrayList RemoteObjects = new ArrayList();
	}

	public abstract class LVDataTableModule : IFactory, IDisposable
	{
		public int ServerPort, ClientPort;
		public ArrayList Controls = new ArrayList();
		protected IntPtr mParentWindow;
		protected IFactory mAcqFactory;
		protected Dictionary<string, LVKnownInstrument> mKnownInstruments = new Dictionary<string, LVKnownInstrument>();
		protected InstrumentEventSink mInstrumentEventSink;
		protected ManualResetEvent waitForClose = new ManualResetEvent(true);
		protected ManualResetEvent waitForLoadedEvent = new ManualResetEvent(false);
		protected ManualResetEvent waitForClosingEvent = new ManualResetEvent(false);
		private TcpChannel mChannel;

		public LVDataTableModule(IntPtr hParent, LVDataTableModuleSettings settings)
		{
			mParentWindow = hParent;
			mInstrumentEventSink = new InstrumentEventSink(this);
		}

		public IFactory AcqFactory
		{
			get { return this; }
		}

		public object GetMultiInstanceOf(Type type, int index)
		{
			waitForClose.Reset();
			// Requires mAcqFactory to have been assigned, which this class leaves to subclasses.
			object o = mAcqFactory.GetMultiInstanceOf(type, index);
			// Entries are keyed by short type name, and each call appends to that name's list, so
			// an object returned twice is listed twice.
			if (!mKnownInstruments.ContainsKey(type.Name))
			{
				mKnownInstruments[type.Name] = new LVKnownInstrument();
			}
			mKnownInstruments[type.Name].RemoteObjects.Add(o);
			if (o is IInstrument)
			{
				((IInstrument) o).Closing += new InstrumentClosingHandler(mInstrumentEventSink.OnInstrumentClosing);
			}
			waitForClose.Set();
			return o;
		}

		/// <summary>
		/// Throws unless the first entry of Controls is a Form.
		/// </summary>
		public Form ModuleForm
		{
			get { return (Form) Controls[0]; }
		}

		public virtual int Initialize()
		{
			Hashtable props = new Hashtable();
			// The listening port receives calls from remote instruments into the sink. An empty
			// name lets this channel register next to others without a name clash.
			props["port"] = ClientPort;
			props["name"] = "";
			mChannel = new TcpChannel(props, null, null);
			ChannelServices.RegisterChannel(mChannel, false);
			InitializeAcq();
			return 0;
		}

		protected abstract void InitializeAcq();

		protected virtual void OnInstrumentClosing(LVInstrumentEventArgs e)
		{
		}

		public virtual void Dispose()
		{
			ChannelServices.UnregisterChannel(mChannel);
		}

		public class InstrumentEventSink : MarshalByRefObject
		{
			private LVDataTableModule mModule;

			public InstrumentEventSink(LVDataTableModule module)
			{
				mModule = module;
			}

			public void OnInstrumentClosing(LVInstrumentEventArgs e)
			{
				mModule.OnInstrumentClosing(e);
			}

			/// <summary>
			/// A null lease keeps the sink alive for the whole process, so later Closing callbacks
			/// still find it.
			/// </summary>
			public override object InitializeLifetimeService()
			{
				return null;
			}
		}
	}

	public class LVDataTable
	{
		private LVDataTableModule mModule;

		public LVDataTable(LVDataTableModule module, string serverUri, string parentWindow)
		{
			mModule = module;
		}

		public void run()
		{
			Application.Run(mModule.ModuleForm);
			mModule.Dispose();
		}
	}
}
