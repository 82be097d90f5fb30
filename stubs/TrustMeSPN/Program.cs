// TrustMe SPN stand-in: a plain console program in place of the secure-messaging client.
// It reports what it was asked, on the console and in TrustMeSPN.log in its current folder.
//   TrustMeSPN -register          writes its own path where the add-in looks for it, as its installer would
//   TrustMeSPN -compose           a new secure message
//   TrustMeSPN -attach "<file>"   a new secure message with that file (Z:\ names map to this machine's /)
namespace TrustMeSPN
{
	using System;
	using System.IO;
	using Microsoft.Win32;

	static class Program
	{
		static void Main(string[] args)
		{
			if (args[0] == "-register")
			{
				using (RegistryKey command = Registry.ClassesRoot.CreateSubKey(@"Applications\TrustMeSPN.exe\shell\open\command"))
					command.SetValue("", "\"" + typeof(Program).Assembly.Location + "\"");
				return;
			}

			string report = "TrustMe SPN " + args[0] + ": new secure message";
			if (args[0] == "-attach")
			{
				string path = (args[1].StartsWith("Z:") ? args[1].Substring(2) : args[1]).Replace('\\', '/');
				report += " with " + args[1] + " attached (" + new FileInfo(path).Length + " bytes)";
			}
			Console.WriteLine(report);
			File.AppendAllText("TrustMeSPN.log", report + Environment.NewLine);
		}
	}
}
