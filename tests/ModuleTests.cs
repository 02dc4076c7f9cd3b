/*
 * Runs the LVDataTableEms module's Main against an acquisition server started as a child process.
 * RunMain starts Main on an STA thread and waits for its first form. It then runs a check, closes
 * the form, and expects Main to end within thirty seconds. The tests check the taskbar setting
 * with and without connection arguments, and check that only the first Closing from the server
 * reaches the module.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

using RaltaLia.LVDacEms.LVDataTableEms;

namespace LVDataTableEms.Tests
{
	public class ModuleTests
	{
		private static Process StartServer(int port)
		{
			ProcessStartInfo info = new ProcessStartInfo("mono", "LVDacEmsAcq.exe " + port);
			info.UseShellExecute = false;
			info.RedirectStandardInput = true;
			info.RedirectStandardOutput = true;
			Process server = Process.Start(info);
			// Blocks until the server prints its ready line, so Main connects only once the server
			// listens.
			server.StandardOutput.ReadLine();
			return server;
		}

		private static void RunMain(string[] args, Action<Form> whileOpen)
		{
			MethodInfo main = typeof(LVDataTableEmsModule).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
			Thread thread = new Thread(() => main.Invoke(null, new object[] { args }));
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			while (Application.OpenForms.Count == 0 && thread.IsAlive)
			{
				Thread.Sleep(100);
			}
			Form form = Application.OpenForms[0];
			whileOpen(form);
			form.Invoke(new MethodInvoker(form.Close));
			Assert.True(thread.Join(30000));
		}

		[Fact]
		public void StartsOnItsOwnThenEmbeddedWithTaskbarRule()
		{
			Process server = StartServer(9150);
			RunMain(new string[0], form => Assert.False(form.ShowInTaskbar));
			RunMain(new string[] { "tcp://localhost:9150/LVDacEmsAcq.rem", "0", "9170" }, form => Assert.True(form.ShowInTaskbar));
		}

		[Fact]
		public void InstrumentClosingDetachesTheModule()
		{
			Process server = StartServer(9151);
			RunMain(new string[] { "tcp://localhost:9151/LVDacEmsAcq.rem", "0", "9171" }, form =>
			{
				server.StandardInput.WriteLine();
				Assert.Equal("Closing sent to 1 module(s)", server.StandardOutput.ReadLine());
				server.StandardInput.WriteLine();
				Assert.Equal("Closing sent to 0 module(s)", server.StandardOutput.ReadLine());
			});
		}
	}
}
