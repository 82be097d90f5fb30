// Office interop replacement: the Word, Excel, PowerPoint and Office core types that
// src/AddinModule.cs uses, with only the members it calls. The Office stand-in implements them.
namespace Microsoft.Office.Core
{
	/// <summary>
	/// msoTrue is this stub's only member and so has the value 0, unlike the Office core library,
	/// where msoTrue is -1 and msoFalse is 0.
	/// </summary>
	public enum MsoTriState { msoTrue }
}

namespace Microsoft.Office.Interop.Word
{
	public interface _Application
	{
		Document ActiveDocument { get; }
		Documents Documents { get; }
	}

	public interface Documents
	{
		Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible);
	}

	public interface Document
	{
		string FullName { get; }
		void Save();
		void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
			ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
			ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
			ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks);
		void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
	}
}

namespace Microsoft.Office.Interop.Excel
{
	public interface _Application
	{
		Workbook ActiveWorkbook { get; }
	}

	public interface Workbook
	{
		string FullName { get; }
		void SaveCopyAs(object Filename);
	}
}

namespace Microsoft.Office.Interop.PowerPoint
{
	public interface _Application
	{
		Presentation ActivePresentation { get; }
	}

	public interface Presentation
	{
		string FullName { get; }
		void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat, Microsoft.Office.Core.MsoTriState EmbedTrueTypeFonts);
	}

	public enum PpSaveAsFileType { ppSaveAsPresentation }
}
