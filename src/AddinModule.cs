namespace TrustMeSPNOfficeAIOAddin
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using AddinExpress.MSO;
	

	/// <summary>
	///   Add-in Express Add-in Module
	/// </summary>
	[GuidAttribute("7B7D7042-E97C-4860-92BA-A03D3FF79134"), ProgId("TrustMeSPNOfficeAIOAddin.AddinModule")]
	public class AddinModule : AddinExpress.MSO.ADXAddinModule
	{
		private AddinExpress.MSO.ADXCommandBar adxCommandBar1;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButton1;
		private System.Windows.Forms.ImageList imageList1;
		private AddinExpress.MSO.ADXCommandBar adxCommandBar2;
		private AddinExpress.MSO.ADXCommandBar adxCommandBar3;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButton4;
		private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButton5;
		private AddinExpress.MSO.ADXCommandBar cbarToolbarExcel;
		private AddinExpress.MSO.ADXCommandBarButton cbarToolbarButtonExcel;
		private AddinExpress.MSO.ADXCommandBar cbarToolbarWord;
		private AddinExpress.MSO.ADXCommandBarButton cbarToolbarButtonWord;
		private AddinExpress.MSO.ADXCommandBar cbarToolbarPowerPoint;
		private AddinExpress.MSO.ADXCommandBarButton cbarToolbarButtonPowerPoint;
		private AddinExpress.MSO.ADXCommandBar cbarMenuPowerPoint;
		private AddinExpress.MSO.ADXCommandBarButton cbarMenuButtonPowerPoint;
		private System.ComponentModel.IContainer components;
		
		public AddinModule()
		{
			// This call is required by the Class Designer.
			InitializeComponent();
		}

		// NOTE: The following procedure is required by the Class Designer
		// It can be modified using the Class Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
			this.adxCommandBar1 = new AddinExpress.MSO.ADXCommandBar(this.components);
			this.adxCommandBarButton1 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.adxCommandBar2 = new AddinExpress.MSO.ADXCommandBar(this.components);
			this.adxCommandBarButton4 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxCommandBar3 = new AddinExpress.MSO.ADXCommandBar(this.components);
			this.adxCommandBarButton5 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.cbarToolbarExcel = new AddinExpress.MSO.ADXCommandBar(this.components);
			this.cbarToolbarButtonExcel = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.cbarToolbarWord = new AddinExpress.MSO.ADXCommandBar(this.components);
			this.cbarToolbarButtonWord = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.cbarToolbarPowerPoint = new AddinExpress.MSO.ADXCommandBar(this.components);
			this.cbarToolbarButtonPowerPoint = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.cbarMenuPowerPoint = new AddinExpress.MSO.ADXCommandBar(this.components);
			this.cbarMenuButtonPowerPoint = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			// 
			// adxCommandBar1
			// 
			this.adxCommandBar1.CommandBarName = "TrustMe SPN";
			this.adxCommandBar1.CommandBarTag = "46e39737-9f5d-4226-b804-b96039309c80";
			this.adxCommandBar1.Controls.Add(this.adxCommandBarButton1);
			this.adxCommandBar1.Position = AddinExpress.MSO.ADXMsoBarPosition.adxMsoBarTop;
			this.adxCommandBar1.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
			this.adxCommandBar1.UpdateCounter = 5;
			// 
			// adxCommandBarButton1
			// 
			this.adxCommandBarButton1.Caption = "Email Secure Message";
			this.adxCommandBarButton1.ControlTag = "bf943db3-21b0-46fd-b44d-86448dc12ea3";
			this.adxCommandBarButton1.Image = 0;
			this.adxCommandBarButton1.ImageList = this.imageList1;
			this.adxCommandBarButton1.ImageTransparentColor = System.Drawing.Color.White;
			this.adxCommandBarButton1.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
			this.adxCommandBarButton1.UpdateCounter = 7;
			this.adxCommandBarButton1.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarButton1_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "trustme-green.bmp");
			// 
			// adxCommandBar2
			// 
			this.adxCommandBar2.CommandBarName = "Send To";
			this.adxCommandBar2.CommandBarTag = "637d5bf3-0284-41ec-a042-92abc3626f39";
			this.adxCommandBar2.Controls.Add(this.adxCommandBarButton4);
			this.adxCommandBar2.Position = AddinExpress.MSO.ADXMsoBarPosition.adxMsoBarTop;
			this.adxCommandBar2.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
			this.adxCommandBar2.UpdateCounter = 6;
			// 
			// adxCommandBarButton4
			// 
			this.adxCommandBarButton4.Before = 1;
			this.adxCommandBarButton4.Caption = "Email Secure Document";
			this.adxCommandBarButton4.ControlTag = "5b9f8d15-c626-4159-946b-7df2d27c226f";
			this.adxCommandBarButton4.Image = 0;
			this.adxCommandBarButton4.ImageList = this.imageList1;
			this.adxCommandBarButton4.ImageTransparentColor = System.Drawing.Color.White;
			this.adxCommandBarButton4.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
			this.adxCommandBarButton4.UpdateCounter = 6;
			this.adxCommandBarButton4.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarButton4_Click);
			// 
			// adxCommandBar3
			// 
			this.adxCommandBar3.CommandBarName = "Send To";
			this.adxCommandBar3.CommandBarTag = "d8942d5f-92ae-4b81-bb36-8804c4fa05a2";
			this.adxCommandBar3.Controls.Add(this.adxCommandBarButton5);
			this.adxCommandBar3.Position = AddinExpress.MSO.ADXMsoBarPosition.adxMsoBarTop;
			this.adxCommandBar3.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
			this.adxCommandBar3.UpdateCounter = 4;
			// 
			// adxCommandBarButton5
			// 
			this.adxCommandBarButton5.Before = 1;
			this.adxCommandBarButton5.Caption = "Email Secure Spreedsheet";
			this.adxCommandBarButton5.ControlTag = "b2e856b0-7a78-4305-85c6-f8fe9ceee262";
			this.adxCommandBarButton5.Image = 0;
			this.adxCommandBarButton5.ImageList = this.imageList1;
			this.adxCommandBarButton5.ImageTransparentColor = System.Drawing.Color.White;
			this.adxCommandBarButton5.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
			this.adxCommandBarButton5.UpdateCounter = 6;
			this.adxCommandBarButton5.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarButton5_Click);
			// 
			// cbarToolbarExcel
			// 
			this.cbarToolbarExcel.CommandBarName = "TrustMe SPN";
			this.cbarToolbarExcel.CommandBarTag = "2c8c9041-311c-444f-83d9-1125dbb1114e";
			this.cbarToolbarExcel.Controls.Add(this.cbarToolbarButtonExcel);
			this.cbarToolbarExcel.Position = AddinExpress.MSO.ADXMsoBarPosition.adxMsoBarTop;
			this.cbarToolbarExcel.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
			this.cbarToolbarExcel.UpdateCounter = 8;
			// 
			// cbarToolbarButtonExcel
			// 
			this.cbarToolbarButtonExcel.Caption = "Send Secure Spreedsheet";
			this.cbarToolbarButtonExcel.ControlTag = "7bfd19d8-6756-420e-81ea-eaea60480328";
			this.cbarToolbarButtonExcel.Image = 0;
			this.cbarToolbarButtonExcel.ImageList = this.imageList1;
			this.cbarToolbarButtonExcel.ImageTransparentColor = System.Drawing.Color.White;
			this.cbarToolbarButtonExcel.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
			this.cbarToolbarButtonExcel.UpdateCounter = 8;
			this.cbarToolbarButtonExcel.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cbarToolbarButtonExcel_Click);
			// 
			// cbarToolbarWord
			// 
			this.cbarToolbarWord.CommandBarName = "TrustMe SPN";
			this.cbarToolbarWord.CommandBarTag = "c60aa621-7c96-4bb5-a3a7-1225c71b6e99";
			this.cbarToolbarWord.Controls.Add(this.cbarToolbarButtonWord);
			this.cbarToolbarWord.Position = AddinExpress.MSO.ADXMsoBarPosition.adxMsoBarTop;
			this.cbarToolbarWord.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
			this.cbarToolbarWord.UpdateCounter = 6;
			// 
			// cbarToolbarButtonWord
			// 
			this.cbarToolbarButtonWord.Caption = "Email Secure Document";
			this.cbarToolbarButtonWord.ControlTag = "5180e539-9829-44f3-bd32-1dda87f497b9";
			this.cbarToolbarButtonWord.Image = 0;
			this.cbarToolbarButtonWord.ImageList = this.imageList1;
			this.cbarToolbarButtonWord.ImageTransparentColor = System.Drawing.Color.White;
			this.cbarToolbarButtonWord.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
			this.cbarToolbarButtonWord.UpdateCounter = 9;
			this.cbarToolbarButtonWord.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cbarToolbarButtonWord_Click);
			// 
			// cbarToolbarPowerPoint
			// 
			this.cbarToolbarPowerPoint.CommandBarName = "TrustMe SPN";
			this.cbarToolbarPowerPoint.CommandBarTag = "ebfcfca6-a30b-4bcf-a162-e718d03c0c65";
			this.cbarToolbarPowerPoint.Controls.Add(this.cbarToolbarButtonPowerPoint);
			this.cbarToolbarPowerPoint.Position = AddinExpress.MSO.ADXMsoBarPosition.adxMsoBarTop;
			this.cbarToolbarPowerPoint.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint;
			this.cbarToolbarPowerPoint.UpdateCounter = 6;
			// 
			// cbarToolbarButtonPowerPoint
			// 
			this.cbarToolbarButtonPowerPoint.Caption = "Email Secure PowerPoint";
			this.cbarToolbarButtonPowerPoint.ControlTag = "8ec383cc-1147-4b1a-b718-89e83507cee9";
			this.cbarToolbarButtonPowerPoint.Image = 0;
			this.cbarToolbarButtonPowerPoint.ImageList = this.imageList1;
			this.cbarToolbarButtonPowerPoint.ImageTransparentColor = System.Drawing.Color.White;
			this.cbarToolbarButtonPowerPoint.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
			this.cbarToolbarButtonPowerPoint.UpdateCounter = 8;
			this.cbarToolbarButtonPowerPoint.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cbarToolbarButtonPowerPoint_Click);
			// 
			// cbarMenuPowerPoint
			// 
			this.cbarMenuPowerPoint.CommandBarName = "Send To";
			this.cbarMenuPowerPoint.CommandBarTag = "d9146523-bd14-47ee-839b-7e12d066b26c";
			this.cbarMenuPowerPoint.Controls.Add(this.cbarMenuButtonPowerPoint);
			this.cbarMenuPowerPoint.Position = AddinExpress.MSO.ADXMsoBarPosition.adxMsoBarTop;
			this.cbarMenuPowerPoint.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint;
			this.cbarMenuPowerPoint.UpdateCounter = 6;
			// 
			// cbarMenuButtonPowerPoint
			// 
			this.cbarMenuButtonPowerPoint.Before = 1;
			this.cbarMenuButtonPowerPoint.Caption = "Email Secure PowerPoint";
			this.cbarMenuButtonPowerPoint.ControlTag = "79c6465f-61b6-4f8e-9eba-3491526c5f20";
			this.cbarMenuButtonPowerPoint.Image = 0;
			this.cbarMenuButtonPowerPoint.ImageList = this.imageList1;
			this.cbarMenuButtonPowerPoint.ImageTransparentColor = System.Drawing.Color.White;
			this.cbarMenuButtonPowerPoint.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
			this.cbarMenuButtonPowerPoint.UpdateCounter = 9;
			this.cbarMenuButtonPowerPoint.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cbarMenuButtonPowerPoint_Click);
			// 
			// AddinModule
			// 
			this.AddinName = "TrustMeSPNOfficeAIOAddin";
			this.SupportedApps = ((AddinExpress.MSO.ADXOfficeHostApp)((((AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook | AddinExpress.MSO.ADXOfficeHostApp.ohaWord) 
            | AddinExpress.MSO.ADXOfficeHostApp.ohaExcel) 
            | AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint)));

		}

		// The method GetContainer is required to design the add-in
		public override System.ComponentModel.IContainer GetContainer()
		{
			if (this.components == null) 
				this.components = new System.ComponentModel.Container();

			return this.components;
		}

		// These 2 static procedures are the COM object registration and unregistration procedures
		// They are required to ensure Add-in Express Add-ins are correctly located and loaded.
		// DO NOT EDIT!
		[ComRegisterFunction]
		public static void AddinRegister(System.Type t)
		{
			AddinExpress.MSO.ADXAddinModule.ADXRegister(t);
		}

		[ComUnregisterFunction]
		public static void AddinUnregister(System.Type t)
		{
			AddinExpress.MSO.ADXAddinModule.ADXUnregister(t);
		}

		public override void UninstallControls()
		{
			base.UninstallControls();
		}

        #region configuration and uninstall
        private string GetAppPath()
        {
            string appPath = "";
            
            try
            {

                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"Applications\TrustMeSPN.exe\shell\open\command");
                appPath = key.GetValue("").ToString();
            }
            catch
            { }

            return appPath;


        }
        #endregion


        #region Helpers
        public Microsoft.Office.Interop.Word._Application WordApp
        {
	        get 
	        {
		        return this.HostApplication as Microsoft.Office.Interop.Word._Application;
	        }
        }

        public Microsoft.Office.Interop.Excel._Application ExcelApp
        {
	        get 
	        {
		        return this.HostApplication as Microsoft.Office.Interop.Excel._Application;
	        }
        }

        public Microsoft.Office.Interop.PowerPoint._Application PowerPointApp
        {
	        get 
	        {
		        return this.HostApplication as Microsoft.Office.Interop.PowerPoint._Application;
	        }
        }

        #endregion

        #region Send from Office

        public void SendFromWord()
        {
            Microsoft.Office.Interop.Word.Document oActiveDoc = null;
            Microsoft.Office.Interop.Word.Document oTempDoc = null;


            string appPath = GetAppPath().Replace("%1", "");
            appPath = appPath.Replace("\"", "");

            object oMissing = System.Reflection.Missing.Value;
            string tempFolder = System.Environment.GetEnvironmentVariable("temp");
            object fvisible = false;

            try
            {
                oActiveDoc = WordApp.ActiveDocument;

                if (oActiveDoc != null)
                {
                    //if the active document is a new document

                    if (oActiveDoc.FullName.Contains(":\\") == false)
                    {
                        //Asks the user if want to save the document
                        if (MessageBox.Show("Would you like to save your document?", "Save Document", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            oActiveDoc.Save();
                        }
                    }

                    //if saved document
                    if (oActiveDoc.FullName.Contains(":\\"))
                    {
                        //open a new File in hidden mode
                        object originalFile = oActiveDoc.FullName;
                        oTempDoc = WordApp.Documents.Add(ref originalFile, ref oMissing, ref oMissing, ref fvisible);
                        int found = oActiveDoc.FullName.LastIndexOf(@"\");
                        string filename = oActiveDoc.FullName.Substring(found + 1);
                        string addFile = tempFolder + @"\" + filename;
                        object saveFile = addFile;
                        oTempDoc.SaveAs(ref saveFile, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                                        ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                                        ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing);

                       System.Diagnostics.Process.Start(appPath, "-attach \"" + addFile + "\"");
               
                    }
                    else
                    {
                        MessageBox.Show("Document not saved on hard drive. Please save document and try again");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (oTempDoc != null)
                {
                oTempDoc.Close(ref oMissing, ref oMissing, ref oMissing);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(oTempDoc);
                oTempDoc = null;
                }
            }

        }

        public void SendFromExcel()
        {
            string appPath = GetAppPath().Replace("%1", "");
            appPath = appPath.Replace("\"", "");
           
            string spreadsheetName = "";
            string tempFolder = System.Environment.GetEnvironmentVariable("temp");
            try
            {


                int found = ExcelApp.ActiveWorkbook.FullName.LastIndexOf(@"\");
                if (found == -1)
                    spreadsheetName = ExcelApp.ActiveWorkbook.FullName + ".xls";
                else
                    spreadsheetName = ExcelApp.ActiveWorkbook.FullName.Substring(found + 1);
           
                ExcelApp.ActiveWorkbook.SaveCopyAs(tempFolder + @"\" + spreadsheetName);


                System.Diagnostics.Process.Start(appPath, @"-attach """ + tempFolder + @"\" + spreadsheetName + "\"");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


        }

        private void SendFromOutlook()
        {
            string appPath = GetAppPath().Replace("%1", "");
            appPath = appPath.Replace("\"", "");

            try
            {

                System.Diagnostics.Process.Start(appPath, @"-compose");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        public void SendFromPowerPoint()
        {

            String appPath = GetAppPath().Replace("%1", "");
            appPath = appPath.Replace("\"", "");
            string presentationName = "";
            String tempFolder = System.Environment.GetEnvironmentVariable("temp");
            try
            {


               
                int found = this.PowerPointApp.ActivePresentation.FullName.LastIndexOf(@"\");
                if (found == -1)
                    presentationName = this.PowerPointApp.ActivePresentation.FullName + ".ppt";
                else
                    presentationName = this.PowerPointApp.ActivePresentation.FullName.Substring(found + 1);

             
                this.PowerPointApp.ActivePresentation.SaveCopyAs(tempFolder + @"\" + presentationName,
                                 Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsPresentation,
                                 Microsoft.Office.Core.MsoTriState.msoTrue);



                System.Diagnostics.Process.Start(appPath, @"-attach """ + tempFolder + @"\" + presentationName + "\"");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void adxCommandBarButton1_Click(object sender)
        {
            this.SendFromOutlook();
        }

        private void adxCommandBarButton5_Click(object sender)
        {
            this.SendFromExcel();
        }

        private void adxCommandBarButton4_Click(object sender)
        {
            this.SendFromWord();
        }

        private void cbarToolbarButtonExcel_Click(object sender)
        {
            this.SendFromExcel();
        }
        
        private void cbarToolbarButtonWord_Click(object sender)
        {
            this.SendFromWord();
        }

        private void cbarToolbarButtonPowerPoint_Click(object sender)
        {
            this.SendFromPowerPoint();
        }

        private void cbarMenuButtonPowerPoint_Click(object sender)
        {
            this.SendFromPowerPoint();
        }

        #endregion
	}
}
