using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EMD.Tests
{
	/// <summary>
	/// Starts the stand-in mod site once and points the default web proxy at it, so the program's
	/// fixed addresses reach it; makes game folders; reaches the forms' private handlers.
	/// A control used from a thread other than its own throws, as on Windows under a debugger.
	/// </summary>
	public static class Fixture
	{
		public const string Catalogue = "http://mods.example/dlMod/EMDmodXML.php";
		public static readonly string Ini = Application.StartupPath + "\\Option.ini";
		public static readonly string Ban = Application.StartupPath + "\\ban.lst";
		static Process site;

		static Fixture()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "stubs")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			site = Process.Start(new ProcessStartInfo("python3", Path.Combine(dir, "stubs/modsite/modsite.py") + " " + port) { UseShellExecute = false, RedirectStandardError = true });
			site.ErrorDataReceived += (s, e) => { };
			site.BeginErrorReadLine();
			EventHandler end = (s, e) =>
			{
				if (!site.HasExited)
					site.Kill();
				File.Delete(Ini);
				File.Delete(Ban);
			};
			AppDomain.CurrentDomain.ProcessExit += end;
			AppDomain.CurrentDomain.DomainUnload += end;
			for (int i = 0; i < 100; i++)
			{
				try { new TcpClient("127.0.0.1", port).Close(); break; }
				catch (SocketException) { Thread.Sleep(100); }
			}
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
			Control.CheckForIllegalCrossThreadCalls = true;
		}

		/// <summary>A game folder whose environments hold original media, and fresh settings.</summary>
		public static string Game(params string[] envs)
		{
			string root = Path.Combine(Path.GetTempPath(), "emd-" + Guid.NewGuid().ToString("N"));
			foreach (string env in envs)
			{
				Write(root, "GameData/" + env + "/Media/Texture/Image/Sky.dds", "orig");
				Write(root, "GameData/" + env + "/Media/Moods/Day/Sky.dds", "origday");
				Write(root, "GameData/" + env + "/Media/Audio/Sound/wav/Engine.wav", "origwav");
			}
			Directory.CreateDirectory(root);
			return root;
		}

		public static void Write(string root, string file, string text)
		{
			string path = Path.Combine(root, file);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
		}

		public static string Read(string root, string file)
		{
			string path = Path.Combine(root, file);
			return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
		}

		/// <summary>Option.ini with the three game folders and an empty ban list.</summary>
		public static void Options(string tmo, string tms, string tmn)
		{
			File.WriteAllText(Ini, "[PATH]\nTMS=" + tms + "\nTMO=" + tmo + "\nTMN=" + tmn + "\n[PROXY]\nNAME=\nPORT=\n");
			File.WriteAllText(Ban, "");
		}

		/// <summary>Puts the site's zip of a mod in the environment's Mod folder, as a download does.</summary>
		public static void Installed(string root, string env, string name)
		{
			Directory.CreateDirectory(Path.Combine(root, "GameData/Skins/" + env + "/Mod"));
			new WebClient().DownloadFile("http://mods.example/dlMod/mods/" + Uri.EscapeDataString(name) + ".zip", Path.Combine(root, "GameData/Skins/" + env + "/Mod/" + name + ".zip"));
		}

		public static Form1 Open()
		{
			Form1 form = new Form1();
			form.Show();
			Application.DoEvents();
			return form;
		}

		public static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		public static void Click(object o, string handler, EventArgs e = null)
		{
			o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { o, e ?? EventArgs.Empty });
		}

		/// <summary>Hands the next modal window (a dialog or a message box) to act.</summary>
		public static void OnDialog(Action<Form> act)
		{
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 100;
			t.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f.Modal)
					{
						t.Stop();
						act(f);
						return;
					}
				}
			};
			t.Start();
		}

		public static void WaitFor(Func<bool> done)
		{
			for (int i = 0; i < 100 && !done(); i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			Assert.True(done());
		}
	}
}
