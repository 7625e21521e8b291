using System;

namespace CRMApp.Models.FI
{
    /// <summary>
    /// Compress Image and get it mapped to this
    /// 
    /// Compress Calling
    /// DependencyService.Get<IPdfConverter>().CompressInBinaryArray(MultiAttachments, multiDocBytes, DigitalSignBytes, signBytes)
    /// Implementation : UtilityComponents.Android.PdfConverter
    /// </summary>
    public class PDFImages
	{
		/// <summary>
		/// This property holds the File Path : string.Format("file://{0}", file.Path)
		/// The file must converted to Byte Array once received
		/// </summary>
		/// <value>The images.</value>
		public string Images { get; set; }
		public byte[] msArray { get; set; }

		public Guid TempGuid { get; set; }

		public string FileName { get; set; }
	}
}
