// Office stand-in: a plain console host that does Office's part for the add-in and no more.
//   Office register | unregister                        what regasm does at install and removal
//   Office outlook|word|excel|powerpoint [FILE] [BAR CAPTION]
// plays that host with FILE open (or a new unsaved one), loads the add-in when it is registered
// there, lists the command bars it gives the host and presses the button named.
// This machine's files are shown under drive Z: (Z:\home\me\report.docx for /home/me/report.docx).
namespace Office
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Runtime.InteropServices;
	using AddinExpress.MSO;
	using Microsoft.Win32;
	using TrustMeSPNOfficeAIOAddin;
	using Word = Microsoft.Office.Interop.Word;
	using Excel = Microsoft.Office.Interop.Excel;
	using PowerPoint = Microsoft.Office.Interop.PowerPoint;

	public static class Program
	{
		public static void Main(string[] args)
		{
			if (args[0] == "register")
			{
				AddinModule.AddinRegister(typeof(AddinModule));
				return;
			}
			if (args[0] == "unregister")
			{
				AddinModule.AddinUnregister(typeof(AddinModule));
				return;
			}

			ADXOfficeHostApp host = (ADXOfficeHostApp)Enum.Parse(typeof(ADXOfficeHostApp), "oha" + args[0], true);
			string name = host.ToString().Substring(3);
			RegistryKey addin = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\" + name + @"\Addins\" + Marshal.GenerateProgIdForType(typeof(AddinModule)));
			// Only LoadBehavior 3 loads the add-in here. Office also loads add-ins registered to
			// load on demand, such as 9.
			if (!(addin?.GetValue("LoadBehavior") is int loadBehavior && loadBehavior == 3))
			{
				Console.WriteLine("The TrustMe SPN add-in is not registered in " + name + ".");
				return;
			}

			int press = args.Length % 2 == 0 ? 2 : 1;
			string file = press == 2 ? args[1] : null;
			AddinModule module = new AddinModule();
			switch (host)
			{
				case ADXOfficeHostApp.ohaWord: module.HostApplication = new WordApp(Doc.Open(file, "Document1")); break;
				case ADXOfficeHostApp.ohaExcel: module.HostApplication = new ExcelApp(Doc.Open(file, "Book1")); break;
				case ADXOfficeHostApp.ohaPowerPoint: module.HostApplication = new PowerPointApp(Doc.Open(file, "Presentation1")); break;
				default: module.HostApplication = new object(); break; // Outlook's interop is not used
			}

			foreach (ADXCommandBar bar in module.GetContainer().Components.OfType<ADXCommandBar>().Where(b => b.SupportedApps.HasFlag(host)))
				foreach (ADXCommandBarButton button in bar.Controls)
				{
					Console.WriteLine(bar.CommandBarName + " > " + button.Caption);
					if (args.Length > press + 1 && bar.CommandBarName == args[press] && button.Caption == args[press + 1])
						try
						{
							button.RaiseClick();
						}
						catch (Exception ex) // Office ignores what escapes an add-in's handler
						{
							Console.WriteLine("The add-in's handler failed: " + ex.GetType().Name + ": " + ex.Message);
						}
				}
		}

		public static string WindowsName(string path)
		{
			return "Z:" + path.Replace('/', '\\');
		}

		public static string UnixPath(string name)
		{
			return (name.StartsWith("Z:") ? name.Substring(2) : name).Replace('\\', '/');
		}
	}

	// A Word document, Excel workbook or PowerPoint presentation: a name and its content.
	class Doc : Word.Document, Excel.Workbook, PowerPoint.Presentation
	{
		byte[] content;

		Doc(string fullName, byte[] content)
		{
			FullName = fullName;
			this.content = content;
		}

		public static Doc Open(string file, string newName)
		{
			return file == null ? new Doc(newName, new byte[0]) : new Doc(Program.WindowsName(Path.GetFullPath(file)), File.ReadAllBytes(file));
		}

		public static Doc FromTemplate(object template, string newName)
		{
			return new Doc(newName, File.ReadAllBytes(Program.UnixPath((string)template)));
		}

		public string FullName { get; private set; }

		public void Save()
		{
			// A document that was never saved is written as NAME.docx in the current folder with
			// no dialog. Word shows Save As instead.
			if (!FullName.Contains(":\\"))
				FullName = Program.WindowsName(Path.GetFullPath(FullName + ".docx"));
			SaveCopyAs(FullName);
		}

		public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
			ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
			ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
			ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
		{
			SaveCopyAs(FileName);
		}

		public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
			// SaveChanges is ignored and nothing is written. Word saves, discards or prompts as
			// that argument says.
			content = null; // a closed document holds nothing
		}

		public void SaveCopyAs(object Filename)
		{
			File.WriteAllBytes(Program.UnixPath((string)Filename), content);
		}

		public void SaveCopyAs(string FileName, PowerPoint.PpSaveAsFileType FileFormat, Microsoft.Office.Core.MsoTriState EmbedTrueTypeFonts)
		{
			SaveCopyAs(FileName);
		}
	}

	class WordApp : Word._Application, Word.Documents
	{
		public WordApp(Doc active)
		{
			ActiveDocument = active;
		}

		public Word.Document ActiveDocument { get; }
		public Word.Documents Documents => this;

		// A new document from the template's content; the add-in's hidden copy.
		public Word.Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
		{
			return Doc.FromTemplate(Template, "Document2");
		}
	}

	class ExcelApp : Excel._Application
	{
		public ExcelApp(Doc active)
		{
			ActiveWorkbook = active;
		}

		public Excel.Workbook ActiveWorkbook { get; }
	}

	class PowerPointApp : PowerPoint._Application
	{
		public PowerPointApp(Doc active)
		{
			ActivePresentation = active;
		}

		public PowerPoint.Presentation ActivePresentation { get; }
	}
}
