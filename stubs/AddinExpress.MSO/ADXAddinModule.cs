// Add-in Express replacement: a small working stand-in for the commercial framework,
// with only the members that src/AddinModule.cs and the Office stand-in use.
namespace AddinExpress.MSO
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using Microsoft.Win32;

	public delegate void ADXClick_EventHandler(object sender);

	[Flags]
	public enum ADXOfficeHostApp { ohaOutlook = 1, ohaWord = 2, ohaExcel = 4, ohaPowerPoint = 8 }

	public enum ADXMsoBarPosition { adxMsoBarTop }

	public enum ADXMsoButtonStyle { adxMsoButtonIconAndCaption }

	public class ADXAddinModule : Component
	{
		public string AddinName { get; set; }
		public ADXOfficeHostApp SupportedApps { get; set; }
		// Set by the host when it connects the add-in to its Application object.
		public object HostApplication { get; set; }

		public virtual IContainer GetContainer()
		{
			return null;
		}

		// Removes the command bars that the module installed in its host.
		public virtual void UninstallControls()
		{
			IContainer container = GetContainer();
			foreach (ADXCommandBar bar in container.Components.OfType<ADXCommandBar>().ToList())
				container.Remove(bar);
		}

		// Writes HKCU\Software\Microsoft\Office\<app>\Addins\<ProgId> for each supported application.
		public static void ADXRegister(Type t)
		{
			ADXAddinModule module = (ADXAddinModule)Activator.CreateInstance(t);
			foreach (string key in AddinsKeys(module, t))
				using (RegistryKey addin = Registry.CurrentUser.CreateSubKey(key))
				{
					addin.SetValue("FriendlyName", module.AddinName);
					addin.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
				}
		}

		public static void ADXUnregister(Type t)
		{
			ADXAddinModule module = (ADXAddinModule)Activator.CreateInstance(t);
			foreach (string key in AddinsKeys(module, t))
				Registry.CurrentUser.DeleteSubKeyTree(key, false);
			module.UninstallControls();
		}

		private static IEnumerable<string> AddinsKeys(ADXAddinModule module, Type t)
		{
			return Enum.GetValues(typeof(ADXOfficeHostApp)).Cast<ADXOfficeHostApp>()
				.Where(app => module.SupportedApps.HasFlag(app))
				.Select(app => @"Software\Microsoft\Office\" + app.ToString().Substring(3) + @"\Addins\" + Marshal.GenerateProgIdForType(t));
		}
	}

	public class ADXCommandBar : Component
	{
		public ADXCommandBar(IContainer container)
		{
			container.Add(this);
		}

		public string CommandBarName { get; set; }
		public string CommandBarTag { get; set; }
		public List<ADXCommandBarButton> Controls { get; } = new List<ADXCommandBarButton>();
		public ADXMsoBarPosition Position { get; set; }
		public ADXOfficeHostApp SupportedApps { get; set; }
		public int UpdateCounter { get; set; }
	}

	public class ADXCommandBarButton : Component
	{
		public ADXCommandBarButton(IContainer container)
		{
			container.Add(this);
		}

		public int Before { get; set; }
		public string Caption { get; set; }
		public string ControlTag { get; set; }
		public int Image { get; set; }
		public ImageList ImageList { get; set; }
		public Color ImageTransparentColor { get; set; }
		public ADXMsoButtonStyle Style { get; set; }
		public int UpdateCounter { get; set; }

		public event ADXClick_EventHandler Click;

		// What the host calls when the user presses the button.
		public void RaiseClick()
		{
			Click?.Invoke(this);
		}
	}
}
