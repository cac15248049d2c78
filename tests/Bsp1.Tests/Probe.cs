using System;
using System.IO;
using System.Reflection;
using Xunit;

// Windows Forms under Mono wants one thread, and DXPanel's camera is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bsp1.Tests
{
	/// <summary>
	/// Reaches the private members that the program joins, and starts the window as Program.Main
	/// does, from src/bin/Debug so that ColoredCube finds ../../shader.
	/// </summary>
	static class Probe
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		public static T Get<T>(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, All);
				if (field != null)
					return (T)field.GetValue(target);
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}

		public static void Call(object target, string name, params object[] args)
		{
			try
			{
				target.GetType().GetMethod(name, All).Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		public static MainWindow StartWindow()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "src", "shader")))
				dir = Path.GetDirectoryName(dir);
			Environment.CurrentDirectory = Path.Combine(dir, "src", "bin", "Debug");
			MainWindow window = new MainWindow();
			window.Show();
			return window;
		}

		/// <summary>
		/// Writes a .dat volume: three little-endian uint16 sizes, then the samples, x fastest.
		/// </summary>
		public static string WriteVolume(int sizeX, int sizeY, int sizeZ, Func<int, int, int, int> sample)
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dat");
			using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
			{
				writer.Write((ushort)sizeX);
				writer.Write((ushort)sizeY);
				writer.Write((ushort)sizeZ);
				for (int z = 0; z < sizeZ; z++)
					for (int y = 0; y < sizeY; y++)
						for (int x = 0; x < sizeX; x++)
							writer.Write((ushort)sample(x, y, z));
			}
			return path;
		}
	}

	/// <summary>
	/// A test that starts its own window and closes it afterwards.
	/// </summary>
	public abstract class WindowTest : IDisposable
	{
		internal readonly MainWindow window = Probe.StartWindow();
		internal readonly DXPanel panel;

		protected WindowTest()
		{
			panel = Probe.Get<DXPanel>(window, "dxPanel");
		}

		public void Dispose()
		{
			window.Dispose();
		}
	}
}
