/*
 * Declares string-returning operations for certificates, sending XML, fetching UPO, uploading,
 * status checks and XML validation; System is imported for the Obsolete attribute.
 */
using System;

namespace Dalnerix.LORDAVEL.Internet
{
	public interface IeDeklaracje
	{
		string ShowCertificates();

		string GetCert(string filename);

		string SendToWebService(string xmlstr, string cert_thumbprint);

		string PobierzUPO(string refId, string path);

		/// <summary>
		/// Returns a string and also passes a second text back through message, which the
		/// implementation must assign.
		/// </summary>
		string UploadFiles(bool testGate, string exchangePath, string fileNames, bool JPKAH, out string message);

		string CheckStatus(bool testGate, string exchangePath, string refId);

		string XMLValidate(string xmlFilePath);

		string XMLValidateString(string xmlString);

		void SetXlCloud(bool isCloud);

		/// <summary>
		/// Obsolete without the error flag, so calls to this and the three members below still
		/// compile, only with a warning.
		/// </summary>
		[Obsolete("This method has been deprecated.")]
		string PobierzUPO2(string uri, string refId, string filename);

		[Obsolete("This method has been deprecated.")]
		string SendToWebService2(string uri, string filename);

		[Obsolete("This method has been deprecated.")]
		string SendToWebService3(string xmlstr, string cert_subject, string filename, string cert_thumbprint);

		[Obsolete("This method has been deprecated.")]
		string SignXml(string xmlstr, string subject, string thumbprint);
	}
}
