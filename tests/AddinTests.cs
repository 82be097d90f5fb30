namespace TrustMeSPNOfficeAIOAddin.Tests
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Threading;
	using System.Windows.Forms;
	using AddinExpress.MSO;
	using Microsoft.Win32;
	using Xunit;
	using Office = global::Office.Program;

	// Each test plays a user: the Office stand-in loads the add-in and presses a button, as the
	// README's start command does. HKEY_CLASSES_ROOT lives in a folder of the run's own; Mono keeps
	// HKEY_CURRENT_USER under the home folder, where the run leaves the add-in registered.
	public class AddinTests
	{
		/// <summary>
		/// Root is made once per run under a GUID name. dir is made per instance, and xUnit creates
		/// a new instance for each test, so no test sees another's TrustMeSPN.log or saved files.
		/// </summary>
		static readonly string Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "trustme-tests-" + Guid.NewGuid())).FullName;
		readonly string dir = Directory.CreateDirectory(Path.Combine(Root, Guid.NewGuid().ToString())).FullName;
		/// <summary>
		/// Captions of every message box answered during this test, in the order they appeared;
		/// tests compare it after Run.
		/// </summary>
		readonly List<string> boxes = new List<string>();

		static AddinTests()
		{
			// Set before TrustMeSPN.exe is started, so the child inherits it and writes its
			// command key into the same registry folder that the tests read.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
			// WaitForExit makes sure the client's open command exists before the add-in is
			// registered and before any test reads or deletes it.
			Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TrustMeSPN.exe"), "-register").WaitForExit();
			Office.Main(new[] { "register" });
		}

		public AddinTests()
		{
			// The current directory is process-wide: report.docx, Document1.docx and
			// TrustMeSPN.log are relative names, so they land in this test's folder.
			Environment.CurrentDirectory = dir;
			Directory.CreateDirectory("tmp");
			// WindowsName gives the Z: form, e.g. /tmp/r/t/tmp becomes Z:\tmp\r\t\tmp. The attach
			// tests expect the add-in's copies in this folder, which Temp names on the Unix side.
			Environment.SetEnvironmentVariable("temp", Office.WindowsName(Path.Combine(dir, "tmp")));
		}

		// Runs the Office stand-in; each message box is recorded by its caption and answered.
		string Run(string answer, params string[] args)
		{
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			// A Forms timer ticks only while a message loop runs, as one does inside a modal
			// message box, so each tick can find and answer the box that is blocking Main.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += (sender, e) =>
			{
				// ToList takes a snapshot, because clicking a button closes its form and changes
				// OpenForms. The button whose text equals answer is clicked, or else the first
				// one; with a null answer it is always the first.
				foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
				{
					boxes.Add(box.Text);
					List<Button> buttons = box.Controls.OfType<Button>().ToList();
					(buttons.FirstOrDefault(b => b.Text == answer) ?? buttons[0]).PerformClick();
				}
			};
			// Output is redirected before Main so the bar listing and the not-registered message
			// are captured; the finally block restores the console even when Main throws.
			Console.SetOut(output);
			timer.Start();
			try
			{
				Office.Main(args);
			}
			finally
			{
				timer.Stop();
				Console.SetOut(console);
			}
			return output.ToString();
		}

		// What TrustMe SPN was asked, once it has started.
		string HandedOver()
		{
			// Polls up to 600 × 100 ms = 60 s for the log, then waits 200 ms so a write can
			// finish. If the log never appears, ReadAllText throws and the test fails.
			for (int i = 0; i < 600 && !File.Exists("TrustMeSPN.log"); i++)
				Thread.Sleep(100);
			Thread.Sleep(200);
			return File.ReadAllText("TrustMeSPN.log").Trim();
		}

		string Temp(string name)
		{
			return Path.Combine(dir, "tmp", name);
		}

		[Fact]
		public void AddinLoadsItsSevenCommandBarsEachWithOneButtonShowingTheImage()
		{
			AddinModule module = new AddinModule();
			List<ADXCommandBar> bars = module.GetContainer().Components.OfType<ADXCommandBar>().ToList();

			// Bars are compared in container order: seven in all, of which only the first serves
			// Outlook alone.
			Assert.Equal(new[] { "TrustMe SPN", "Send To", "Send To", "TrustMe SPN", "TrustMe SPN", "TrustMe SPN", "Send To" }, bars.Select(b => b.CommandBarName));
			Assert.Equal(ADXOfficeHostApp.ohaOutlook, bars[0].SupportedApps);
			foreach (ADXOfficeHostApp app in new[] { ADXOfficeHostApp.ohaWord, ADXOfficeHostApp.ohaExcel, ADXOfficeHostApp.ohaPowerPoint })
				Assert.Equal(new[] { "Send To", "TrustMe SPN" }, bars.Where(b => b.SupportedApps == app).Select(b => b.CommandBarName).OrderBy(n => n));
			Assert.All(bars, bar =>
			{
				ADXCommandBarButton button = Assert.Single(bar.Controls);
				Assert.Equal(0, button.Image);
				Assert.Equal(new System.Drawing.Size(16, 16), button.ImageList.Images[button.Image].Size);
			});
		}

		[Fact]
		public void OutlookButtonComposesASecureMessage()
		{
			Run(null, "outlook", "TrustMe SPN", "Email Secure Message");

			Assert.Equal("TrustMe SPN -compose: new secure message", HandedOver());
			Assert.Empty(boxes);
		}

		/// <summary>
		/// "quarterly figures" is 17 characters, hence "(17 bytes)" in the client's report; the
		/// copy in tmp keeps the original file name.
		/// </summary>
		[Theory]
		[InlineData("word", "report.docx", "TrustMe SPN", "Email Secure Document")]
		[InlineData("word", "report.docx", "Send To", "Email Secure Document")]
		[InlineData("excel", "budget.xlsx", "TrustMe SPN", "Send Secure Spreedsheet")]
		[InlineData("excel", "budget.xlsx", "Send To", "Email Secure Spreedsheet")]
		[InlineData("powerpoint", "slides.pptx", "TrustMe SPN", "Email Secure PowerPoint")]
		[InlineData("powerpoint", "slides.pptx", "Send To", "Email Secure PowerPoint")]
		public void SavedFileIsCopiedIntoTempAndAttached(string host, string file, string bar, string caption)
		{
			File.WriteAllText(file, "quarterly figures");

			Run(null, host, file, bar, caption);

			Assert.Equal("quarterly figures", File.ReadAllText(Temp(file)));
			Assert.Equal("TrustMe SPN -attach: new secure message with " + Office.WindowsName(Temp(file)) + " attached (17 bytes)", HandedOver());
			Assert.Empty(boxes);
		}

		[Fact]
		public void NewWordDocumentIsSavedAndAttachedWhenTheUserSaysYes()
		{
			// Three arguments is an odd count, so the host takes no file and opens the unsaved
			// "Document1". Saving a name without ":\" adds .docx, which gives Document1.docx in
			// the working folder.
			Run("Yes", "word", "TrustMe SPN", "Email Secure Document");

			Assert.Equal(new[] { "Save Document" }, boxes);
			Assert.True(File.Exists("Document1.docx"));
			Assert.Equal("TrustMe SPN -attach: new secure message with " + Office.WindowsName(Temp("Document1.docx")) + " attached (0 bytes)", HandedOver());
		}

		[Fact]
		public void NewWordDocumentIsNotHandedOverWhenTheUserSaysNo()
		{
			Run("No", "word", "Send To", "Email Secure Document");

			// Answering No to "Save Document" is expected to bring a second box with an empty
			// caption and to leave no file and no log.
			Assert.Equal(new[] { "Save Document", "" }, boxes);
			Assert.False(File.Exists("Document1.docx"));
			Assert.False(File.Exists("TrustMeSPN.log"));
		}

		[Theory]
		[InlineData("excel", "Send Secure Spreedsheet", "Book1.xls")]
		[InlineData("powerpoint", "Email Secure PowerPoint", "Presentation1.ppt")]
		public void NewWorkbookOrPresentationIsCopiedUnderItsDefaultName(string host, string caption, string copy)
		{
			Run(null, host, "TrustMe SPN", caption);

			Assert.True(File.Exists(Temp(copy)));
			Assert.Equal("TrustMe SPN -attach: new secure message with " + Office.WindowsName(Temp(copy)) + " attached (0 bytes)", HandedOver());
		}

		[Fact]
		public void WithoutTrustMeSPNInstalledTheButtonShowsTheErrorAndStartsNothing()
		{
			// The command value is read before the key is deleted so that the finally block can
			// restore it for the tests that run later.
			const string key = @"Applications\TrustMeSPN.exe\shell\open\command";
			object command = Registry.ClassesRoot.OpenSubKey(key).GetValue("");
			Registry.ClassesRoot.DeleteSubKeyTree(@"Applications\TrustMeSPN.exe");
			try
			{
				Run(null, "outlook", "TrustMe SPN", "Email Secure Message");
			}
			finally
			{
				Registry.ClassesRoot.CreateSubKey(key).SetValue("", command);
			}

			Assert.Equal(new[] { "" }, boxes);
			Assert.False(File.Exists("TrustMeSPN.log"));
		}

		[Fact]
		public void OfficeLoadsTheAddinOnlyWhileItIsRegistered()
		{
			// Run(null, "word") is one argument, so nothing is pressed and only the bars are
			// listed. The add-in is registered again before any assert, so a failed assert still
			// leaves it registered for the other tests.
			Office.Main(new[] { "unregister" });
			string unregistered = Run(null, "word");
			Office.Main(new[] { "register" });

			Assert.Equal("The TrustMe SPN add-in is not registered in Word.", unregistered.Trim());
			Assert.Equal(new[] { "Send To > Email Secure Document", "TrustMe SPN > Email Secure Document" }, Run(null, "word").Trim().Split(new[] { Environment.NewLine }, StringSplitOptions.None));
		}
	}
}
