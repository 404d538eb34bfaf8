/*
 * Lets COM callers send declaration documents to a web gateway, fetch UPO receipts, upload SAF
 * files to a storage service, and list or load X.509 certificates. Most public methods return a
 * string: results joined by "\n", or failure text usually beginning "ERROR: " built from a caught
 * exception, so callers parse text rather than catch exceptions. The iCloud flag set by SetXlCloud
 * moves signing, file-existence checks, receipt saving and SAF uploads onto an RDPFile object that
 * acts on a remote client instead of this machine. Proxy settings are read from the current user's
 * registry through a native call before sending or uploading. Several methods force TLS 1.2
 * process-wide before gateway calls. The obsolete methods call the generated GateService proxy
 * directly, while the current ones go through EDeclaration and SAFStorageService.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using Dalnerix.EDeclarations;
using Struktury = Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

namespace Dalnerix.LORDAVEL.Internet
{
    /// <summary>
    /// The class is registered for COM with a fixed GUID and ProgId. With ClassInterfaceType.None,
    /// COM clients reach it only through the IeDeklaracje interface it implements.
    /// </summary>
    [Guid("11EBA713-1AE6-46EE-8186-F6322D8F0853"), ClassInterface(ClassInterfaceType.None), ProgId("CALREBEX.XLXLeDeklaracje.2022.0")]
    public class eDeklaracje : IeDeklaracje
    {
        /// <summary>
        /// When true, remote-client handling is used for signing in SendToWebService, for name
        /// checks and saving in PobierzUPO, and for SAF uploads. It stays false until SetXlCloud is
        /// called, and it is kept per instance for all later calls.
        /// </summary>
        private bool iCloud;

        // The registry root that GetFromRegistryExp reads the proxy settings from.
        private const uint HKEY_CURRENT_USER = unchecked((uint)Microsoft.Win32.RegistryHive.CurrentUser);

        /// <summary>
        /// Native reader for a string registry value. GetProxySettings passes a subkey path, a
        /// value name and the root constant above, and maps a null result to an empty string.
        /// </summary>
        [DllImport("cdncmn32.dll", CharSet = CharSet.Ansi, EntryPoint="GetFromRegistryExp")]
        [return: MarshalAs(UnmanagedType.BStr)]
        protected static extern string GetFromRegistryExp([MarshalAs(UnmanagedType.BStr)]string Key, [MarshalAs(UnmanagedType.BStr)]string Value, uint MainKey);

        public void SetXlCloud(bool isCloud)
        {
            iCloud = isCloud;
        }

        public string ShowCertificates()
        {
            return ListCertificates();
        }

        /// <summary>
        /// Loads a certificate from a file and returns one line in the same tab-separated layout as
        /// ListCertificates: subject, issuer, expiry and thumbprint, ending in "\n". Callers can
        /// therefore parse both outputs the same way. A load failure becomes "ERROR: " plus the
        /// exception message.
        /// </summary>
        public string GetCert(String filename)
        {
            string Res = String.Empty;
            try
            {
                X509Certificate2 cert = new X509Certificate2(filename);
                StringBuilder str = new StringBuilder();
                str.Append(cert.Subject + "\t" + cert.Issuer + "\t" + cert.GetExpirationDateString() + "\t" + cert.Thumbprint);
                str.Append("\n");
                Res = str.ToString();
            }
            catch (Exception e)
            {
                Res = String.Concat("ERROR: ", e.Message);
            }

            return Res;
        }

        /// <summary>
        /// Signs and sends a declaration and returns "refNum\ncode\ndescription" or an "ERROR: "
        /// string. When a proxy address is configured, all four proxy values are applied and proxy
        /// authorization is switched on, even if user and password are empty. The signed document
        /// is sent as PKCS#7.
        /// </summary>
        public string SendToWebService(string xmlstr, string cert_thumbprint)
        {
            string Res = string.Empty;
            try
            {
                    EDeclaration dekl = new EDeclaration();

                    string proxyAddress, proxyPort, proxyUser, proxyPassword;
                    if (GetProxySettings(out proxyAddress, out proxyPort, out proxyUser, out proxyPassword))
                    {
                        dekl.ProxyServerAdress = proxyAddress;
                        dekl.ProxyServerPort = proxyPort;
                        dekl.ProxyServerUserName = proxyUser;
                        dekl.ProxyServerPassword = proxyPassword;
                        dekl.UseProxyServer = true;
                        dekl.UseProxyServeAuthorization = true;
                    }
                    dekl.UseLogFile = false;

                    string signedDocument;
                    // Cloud mode signs on the remote client, and the thumbprint argument is not
                    // used there. Otherwise EDeclaration.Sign picks the certificate by thumbprint.
                    if(iCloud)
                    {
                        RDPFileLib.RDPFile rdp = new RDPFileLib.RDPFile();
                        string errorMessage;
                        // The remote signer returns its failure through the out parameter, so this
                        // path checks errorMessage rather than relying on an exception.
                        signedDocument = rdp.SignString(xmlstr, "", out errorMessage);
                        // A non-empty error from the remote signer ends the call before anything
                        // is sent.
                        if (!string.IsNullOrEmpty(errorMessage))
                            return String.Concat("ERROR: ", errorMessage);
                    }
                    else 
                        signedDocument = dekl.Sign(xmlstr, cert_thumbprint);

                    EDeclarationStatus res2 = dekl.SendPkcs7(signedDocument);
                    // Only a failed status that also carries exception text is reported as an
                    // error. A failed status without such text falls through to the three-line
                    // form, so callers must inspect the returned code.
                    if (res2.OperationSuccessful == false && string.IsNullOrEmpty(res2.Exception) == false)
                        Res = String.Concat("ERROR: ", res2.Exception);
                    else
                        Res = String.Concat(res2.RefNum, "\n", res2.Code.ToString(), "\n", res2.Description);

            }
            catch(Exception e)
            {
                // ShortenMessage trims the exception text, and replaces a connection failure with
                // a fixed hint about internet and proxy settings.
                Res = String.Concat("ERROR: ", ShortenMessage(e.Message));
            }
            return Res;
        }

        /// <summary>
        /// Downloads the UPO for a reference number and returns "code\ndescription\n". When a UPO
        /// came back, FormatUpo's excerpt follows it. The full UPO is saved as refId.xml under
        /// path, with a "(n)" suffix when that name is taken, either locally or on the remote
        /// client.
        /// </summary>
        public string PobierzUPO(string refId, string path)
        {
            string res = String.Empty;
            // The temporary file is also the location GetUPO receives, and on the remote path
            // it is where the receipt is saved before being copied to the client; it is
            // deleted at the end, whether or not an exception occurred.
            string tempFile = Path.GetTempPath() + Guid.NewGuid().ToString();
            // ServicePointManager.SecurityProtocol is process-wide, so forcing TLS 1.2 below also
            // affects every later HTTP call made by this process.
            try
            {
                // Pobieranie UPO z tls1.2
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                EDeclaration dekl = new EDeclaration();
                dekl.UseLogFile = false;

                UPOStatus upoStat = dekl.GetUPO(refId, tempFile, null);
                // The name is built as path + "\" + refId + ".xml". With path C:\UPO and refId
                // ab12, an existing C:\UPO\ab12.xml leads to ab12(2).xml. The name is worked out
                // even when no UPO is returned.
                string upoFile = GetUniqueFile(path + @"\" + refId + ".xml").FullName;

                StringBuilder str = new StringBuilder();
                str.Append(upoStat.Code);
                str.Append("\n");
                str.Append(upoStat.Description);
                str.Append("\n");
                if (string.IsNullOrEmpty(upoStat.Upo) == false)
                {
                    // FormatUpo throws if the UPO lacks one of its required elements. That aborts
                    // the call before anything is saved, and the result becomes an ERROR string.
                    str.Append(FormatUpo(upoStat.Upo));

                    XmlDocument dok = new XmlDocument();
                    dok.LoadXml(upoStat.Upo);
                    // In cloud mode the document is first written to the temporary file and then
                    // copied to the chosen path on the remote client. The finally block afterwards
                    // removes the local copy.
                    if (iCloud)
                    {
                        dok.Save(tempFile);
                        new RDPFileLib.RDPFile().SaveFileToRemoteClient(upoFile, tempFile);
                    }
                    else
                    {
                        dok.Save(upoFile);
                    }
                }

                res = str.ToString();
            }
            catch (Exception e)
            {
                res = String.Concat("ERROR: ", e.Message);
            }
            finally
            {
                if (File.Exists(tempFile))
                    File.Delete(tempFile);
            }
            return res;
        }

        /// <summary>
        /// Picks the existence check for the current mode. In both cases the returned FileInfo only
        /// carries the path, and in cloud mode that path belongs to the remote client's file
        /// system.
        /// </summary>
        private FileInfo GetUniqueFile(string fileName)
        {
            if (iCloud)
            {
                return GetUniqueRemoteFile(fileName);
            }
            else
            {
                return GetUniqueLocalFile(fileName);
            }
        }

        /// <summary>
        /// Inserts "(2)", "(3)" and so on before the extension until a free name is found. For
        /// example, with report.xml and report(2).xml present, the result is report(3).xml. If the
        /// first name is free, it is returned unchanged.
        /// </summary>
        private static FileInfo GetUniqueLocalFile(string fileName)
        {
            string directory = System.IO.Path.GetDirectoryName(fileName);
            string name = System.IO.Path.GetFileNameWithoutExtension(fileName);
            string extension = System.IO.Path.GetExtension(fileName);
            int counter = 2;
            while (System.IO.File.Exists(fileName))
            {
                fileName = System.IO.Path.Combine(directory, string.Format("{0}({1}){2}", name, counter, extension));
                counter++;
            }
            return new FileInfo(fileName);
        }

        /// <summary>
        /// Uses the same naming scheme as GetUniqueLocalFile but asks the remote client through
        /// RDPFile.FileExist. Each candidate name costs one FileExist call.
        /// </summary>
        private static FileInfo GetUniqueRemoteFile(string fileName)
        {
            string directory = System.IO.Path.GetDirectoryName(fileName);
            string name = System.IO.Path.GetFileNameWithoutExtension(fileName);
            string extension = System.IO.Path.GetExtension(fileName);
            RDPFileLib.RDPFile rdp = new RDPFileLib.RDPFile();
            int counter = 2;
            while (rdp.FileExist(fileName))
            {
                fileName = System.IO.Path.Combine(directory, string.Format("{0}({1}){2}", name, counter, extension));
                counter++;
            }
            return new FileInfo(fileName);
        }

        /// <summary>
        /// Produces an enveloping XML signature: the whole trimmed document goes inside an Object
        /// element with Id "document", referenced as "#document". The returned string is the
        /// Signature element, not the original document. An empty thumbprint selects the
        /// certificate by exact subject, otherwise by thumbprint. No match yields an empty string
        /// rather than an error.
        /// </summary>
        [Obsolete("This method has been deprecated.")]
        public string SignXml(String xmlstr, string cert_subject, string cert_thumbprint)

        {
            string Res = String.Empty;
            try
            {
                X509Certificate2 cert = null;

                if (cert_thumbprint.Equals(""))
                {
                    cert = FindCertificateBySubject(cert_subject);
                }
                else
                {
                    cert = FindCertificateByThumbprint(cert_subject, cert_thumbprint);
                }
                if (cert != null)
                {
                    XmlDocument xdoc = new XmlDocument();
                    // Whitespace is kept so the signed content matches the trimmed input text
                    // exactly. Changing this setting changes the computed digest.
                    xdoc.PreserveWhitespace = true;
                    String trimXmlstr = xmlstr.Trim();
                    xdoc.LoadXml(trimXmlstr);//wczytuje strukture dokumentu xml

                    SignedXmlExt signedXml = new SignedXmlExt(cert);//tworzy objekt z rozszerzeniami podpisu prywatnego xml
                    signedXml.SigningKey = cert.PrivateKey;

                    DataObject dataObject = new DataObject();
                    dataObject.Data = xdoc.ChildNodes;
                    dataObject.Id = "document";

                    signedXml.AddObject(dataObject);
                    Reference reference = new Reference("#document");
                    signedXml.AddReference(reference);

                    signedXml.ComputeSignature();//Tworzy podpis w formacie xml.

                    Res = signedXml.GetXml().OuterXml;
                }
                else
                    Res = "";

            }
            catch (Exception e)
            {
                Res = String.Concat("ERROR: ", e.Message);
            }

            return Res;
        }

        /// <summary>
        /// Sends the document straight to the gateway and authenticates with the certificate as a
        /// TLS client certificate. A non-empty filename imports the certificate from that file;
        /// otherwise the last certificate in the current user's store with that exact subject is
        /// used. Returns "refId\nstatus\nstatusOpis", or a not-found text.
        /// </summary>
        [Obsolete("This method has been deprecated. Use SendToWebService(string xmlstr, string cert_thumbprint) instead.")]
        public string SendToWebService(String xmlstr, string cert_subject, string filename)
        {
            string Res = String.Empty;
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                //Inicjalizacja klasy zawierajacej metody OR
                Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.GateService gate = new Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.GateService();
                X509Certificate2 cert = new X509Certificate2();

                // With a file path the certificate object is never null, so the not-found branch
                // can only follow a failed subject search.
                if (filename != "")
                    //Instalujemy certyfikat
                    cert.Import(filename);
                else
                    cert = FindCertificateBySubject(cert_subject);

                if (cert != null)
                {
                    gate.ClientCertificates.Add(cert);
                    //inicjalizacja parametrów przekazywanych do OR
                    Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.sendDocument doc = new Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.sendDocument();
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(System.Xml.XmlReader.Create(new System.IO.StringReader(xmlstr), new System.Xml.XmlReaderSettings()));

                    // The bytes sent are the reparsed document's OuterXml encoded as UTF-8, not
                    // the caller's original string.
                    doc.document = Encoding.Convert(Encoding.Default, Encoding.Default, Encoding.UTF8.GetBytes(xmlDoc.OuterXml));

                    //Wywolanie operacji sendDocument
                    var res = gate.sendDocument(doc);

                    Res = String.Concat(res.refId, "\n", res.status, "\n", res.statusOpis);
                    gate.Dispose();
                }
                else
                    Res = "Nie znaleziono certyfikatu.";
            }
            catch (Exception e)
            {
                Res = String.Concat("ERROR: ", e.Message);
            }

            return Res;
        }

        /// <summary>
        /// Same flow as the three-argument SendToWebService, except that without a file the
        /// certificate is matched by thumbprint, ignoring case. Here the gateway proxy is disposed
        /// before the result is formatted.
        /// </summary>
        [Obsolete("This method has been deprecated. Use SendToWebService(string xmlstr, string cert_thumbprint) instead.")]
        public string SendToWebService3(String xmlstr, string cert_subject, string filename, string cert_thumbprint)
        {
            string Res = String.Empty;
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                //Inicjalizacja klasy zawierajacej metody OR
                Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.GateService gate = new Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.GateService();
                X509Certificate2 cert = new X509Certificate2();
                if (filename != "")
                    //Instalujemy certyfikat
                    cert.Import(filename);
                else
                    cert = FindCertificateByThumbprint(cert_subject, cert_thumbprint);

                if (cert != null)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(System.Xml.XmlReader.Create(new System.IO.StringReader(xmlstr), new System.Xml.XmlReaderSettings()));

                    gate.ClientCertificates.Add(cert);

                    //inicjalizacja parametrów przekazywanych do OR
                    Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.sendDocument doc = new Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.sendDocument();
                    doc.document = Encoding.Convert(Encoding.Default, Encoding.Default, Encoding.UTF8.GetBytes(xmlDoc.OuterXml));

                    //Wywolanie operacji sendDocument
                    var res = gate.sendDocument(doc);
                    gate.Dispose();

                    Res = String.Concat(res.refId, "\n", res.status, "\n", res.statusOpis);
                }
                else
                    Res = "Nie znaleziono certyfikatu.";
            }
            catch (Exception e)
            {
                Res = String.Concat("ERROR: ", e.Message);
            }


            return Res;
        }

        /// <summary>
        /// Forces TLS 1.2, asks the gateway for the UPO and saves it as refId.xml under path. Any
        /// existing file of that name is overwritten, unlike PobierzUPO, which picks a free name.
        /// Returns "status\nstatusOpis\n" plus FormatUpo's excerpt when a UPO is present.
        /// </summary>
        [Obsolete("This method has been deprecated. Use PobierzUPO(string refId, string path) instead.")]
        public string PobierzUPO3(string refId, string path)
        {
            string Res = String.Empty;

            try
            {
                // Pobieranie UPO z tls1.2
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                Struktury.GateService gate = new Struktury.GateService();
                var req = new Struktury.requestUPO();
                req.refId = refId;
                var res = gate.requestUPO(req);
                gate.Dispose();
                StringBuilder str = new StringBuilder();
                str.Append(res.status);
                str.Append("\n");
                str.Append(res.statusOpis);
                str.Append("\n");

                if (res.upo != null)
                {
                    str.Append(FormatUpo(res.upo));

                    XmlDocument dok = new XmlDocument();
                    dok.LoadXml(res.upo);
                    dok.Save(path + @"\" + refId + ".xml");
                }
                Res = str.ToString();
            }
            catch (Exception e)
            {
                Res = "ERROR: " + e.Message;
            }

            return Res;
        }

        /// <summary>
        /// Works like PobierzUPO3, but calls a caller-given gateway URL and does not set the TLS
        /// protocol itself. The UPO is saved through SaveUpo under filename followed directly by
        /// refId.
        /// </summary>
        [Obsolete("This method has been deprecated. Use PobierzUPO(string refId, string path) instead.")]
        public string PobierzUPO2(String uri, String refId, string filename)
        {
            string Res = String.Empty;
            try
            {
                //Inicjalizacja klasy zawierajacej metody OR
                Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.GateService gate = new Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.GateService();
                //Wskazanie URL OR 
                gate.Url = uri;

                //Inicjalizacja parametrow przekazywanych do OR:
                //identyfikator z operacji sendDocument
                Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.requestUPO req = new Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.requestUPO();
                req.refId = refId;

                //requestUPO - wywolanie operacji pobrania dokumentu UPO
                Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.requestUPOResponse res = gate.requestUPO(req);
                gate.Dispose();
                StringBuilder str = new StringBuilder();
                str.Append(res.status);
                str.Append("\n");
                str.Append(res.statusOpis);
                str.Append("\n");

                if (res.upo != null)
                {
                    str.Append(FormatUpo(res.upo));
                    SaveUpo(res.upo, refId, filename);
                }
                Res = str.ToString();

            }
            catch (Exception e)
            {
                Res = String.Concat("ERROR: ", e.Message);
            }

            return Res;
        }

        /// <summary>
        /// Loads the declaration from a file and sends it to the gateway at uri. The certificate is
        /// the one the user picks in a dialog listing the current user's store. If the dialog
        /// returns no selection, indexing the empty collection throws and the method returns an
        /// ERROR string.
        /// </summary>
        [Obsolete("This method has been deprecated. Use SendToWebService(string xmlstr, string cert_thumbprint) instead.")]
        public String SendToWebService2(String uri, String filename)
        {
            string Res = string.Empty;
            try
            {

                //Inicjalizacja klasy zawierajacej metody OR
                Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.GateService gate = new Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.GateService();
                //Wskazanie URL OR 
                gate.Url = uri;

                X509Certificate2 cert = new X509Certificate2();
                X509Store st = new X509Store(StoreLocation.CurrentUser);
                st.Open(OpenFlags.ReadOnly);
                try
                {
                    cert = X509Certificate2UI.SelectFromCollection(new X509Certificate2Collection(st.Certificates), "Certyfikaty", "Wybierz certyfikat do podpisu", X509SelectionFlag.SingleSelection)[0];
                }
                finally
                {
                    st.Close();
                }

                if (cert != null)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    using (XmlReader xmlReader = XmlReader.Create(filename))
                        xmlDoc.Load(xmlReader);

                    gate.ClientCertificates.Add(cert);

                    //inicjalizacja parametrów przekazywanych do OR
                    Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.sendDocument doc = new Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka.sendDocument();
                    doc.document = Encoding.Convert(Encoding.Default, Encoding.Default, Encoding.UTF8.GetBytes(xmlDoc.OuterXml));

                    //Wywolanie operacji sendDocument
                    var res = gate.sendDocument(doc);

                    gate.Dispose();

                    Res = String.Concat(res.refId, "\n", res.status, "\n", res.statusOpis);
                }
                else
                    Res = "Nie znaleziono certyfikatu.";
            }
            catch (Exception e)
            {
                Res = String.Concat("ERROR: ", e.Message);
            }

            return Res;
        }

        /// <summary>
        /// Uploads the '|'-separated files to the SAF storage of the test or production gate. JPKAH
        /// selects the JPK_AH document type, otherwise JPK_SchemaVersion is used. Returns the
        /// reference number. When a message is reported, the result becomes "ERROR: " plus that
        /// message, and the same text stays in message.
        /// </summary>
        public String UploadFiles(bool testGate, string exchangePath, string fileNames, bool JPKAH, out string message)
        {
            string Res = string.Empty;

            SAFStorage.SAFDocumentType invoiceType;
            if (JPKAH)
            {
                invoiceType = SAFStorage.SAFDocumentType.JPK_AH;
            }
            else
            {
                invoiceType = SAFStorage.SAFDocumentType.JPK_SchemaVersion;
            }

            Res = UploadFilesToStorage(GetServerAddress(testGate), exchangePath, fileNames, invoiceType, GetPassword(), GetPasswordTable(testGate), out message);

            if (message != string.Empty)
            {
                Res = String.Concat("ERROR: ", message);
            }
            return Res;
        }

        /// <summary>
        /// Returns "code\ndescription\n" plus the UPO excerpt for a reference number, or text
        /// beginning "CheckStatus ERROR:". No proxy settings are applied on this path.
        /// </summary>
        public String CheckStatus(bool testGate, string exchangePath, string refId)
        {
            return CheckUploadStatus(GetServerAddress(testGate), exchangePath, refId);
        }

        public string XMLValidate(string xmlFilePath)
        {
            XMLSchemaValidation schemaValidator = new XMLSchemaValidation();
            return schemaValidator.Validate(xmlFilePath);
        }

        public string XMLValidateString(string xmlString)
        {
            return new XMLSchemaValidation().ValidateXMLString(xmlString);
        }

        /// <summary>
        /// Return server adresses based on settings
        /// </summary>
        /// <param name="testGate">determines if test or production server should be used </param>
        /// <returns>server adresses</returns>
        private string GetServerAddress(bool testGate)
        {
            if(testGate)
            {
                return "https://test-saf.mf.gov.pl:4444/";
            }
            else
            {
                return "https://saf.mf.gov.pl/";
            }
        }

        /// <summary>
        /// Converts the selected table to bytes by copying its raw UTF-16 code units, two bytes per
        /// character. A 10-character string gives 20 bytes, in the machine's byte order.
        /// </summary>
        private byte[] GetPasswordTable(bool testGate)
        {
            string passwordTable = String.Empty;
            if (testGate)
            {
                passwordTable = "<TEST_GATE_PASSWORD_TABLE>";
            }
            else
            {
                passwordTable = "<PRODUCTION_GATE_PASSWORD_TABLE>";
            }

            byte[] bytes = new byte[passwordTable.Length * sizeof(char)];
            Buffer.BlockCopy(passwordTable.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        private string GetPassword()
        {
            return "<SAF_STORAGE_PASSWORD>"; // stała wartość
        }

        /// <summary>
        /// Reports results on two channels: the reference number as the return value, and failures
        /// in message with an empty return. Cloud mode passes the file names, document type name,
        /// password and table to RDPFile and parses its XML reply. Local mode uses
        /// SAFStorageService directly. Proxy settings are applied in both modes when an address is
        /// configured.
        /// </summary>
        private string UploadFilesToStorage(string serverAdressExchange, string exchangePath, string fileNames, SAFStorage.SAFDocumentType invoiceType, string password, byte[] passwordTableProv, out string message)
        {
            string Res = string.Empty;
            message = string.Empty;
            string proxyAddress = "";
            string proxyPort = "";
            string proxyUser = "";
            string proxyPassword = "";
            // Splitting on '|' keeps empty entries. "a.xml||b.xml" gives three names, one of them
            // empty, and an empty fileNames gives a single empty name.
            IEnumerable<string> files = new FileNamesEnumarable(fileNames.Split('|'));

            if (iCloud)
            {
                try
                {
                    RDPFileLib.RDPFile rdp = new RDPFileLib.RDPFile();
                    rdp.SAFStorage(serverAdressExchange, exchangePath);
                    if (GetProxySettings(out proxyAddress, out proxyPort, out proxyUser, out proxyPassword))
                    {
                        rdp.SAFStorageSetProxyServerSettings(proxyAddress, proxyPort);
                        rdp.SAFStorageSetProxyUser(proxyUser, proxyPassword);
                    }
                    string response = rdp.SAFStorageUploadFiles(files.ToArray(), invoiceType.ToString(), password, passwordTableProv);
                    // A reply that cannot be parsed is reported separately from an upload the
                    // service rejected. Both carry the raw reply in the message.
                    eDeklaracje.RDPSAFStorageUploadFilesJPKResponse rdpResp = ParseUploadResponse(response);
                    if (rdpResp.ParseStatusOK)
                    {
                        if (rdpResp.Success)
                        {
                            Res = rdpResp.ReferenceNumber;
                            message = string.Empty;
                        }
                        else
                        {
                            Res = string.Empty;
                            message = string.Format("Wysyłka nie powiodła się. Kod statusu: {0}. Komunikat: {1}. Numer referencyjny: {2}.{3}Odpowiedź: {4}", rdpResp.ResponseStatusCode, rdpResp.Message, rdpResp.ReferenceNumber, Environment.NewLine, response);
                        }
                    }
                    else
                    {
                        Res = string.Empty;
                        message = string.Format("Błąd odczytu odpowiedzi: {0}. Odpowiedź: {1}", rdpResp.Message, response);
                    }
                }
                catch (Exception e)
                {
                    Res = string.Empty;
                    message = ShortenMessage(e.Message);
                }
            }
            else 
            {
                try
                {
                    // wysyłanie na MF nie tylko z eDeklaracji
                    SAFStorage.SAFStorageService fileUploader = new SAFStorage.SAFStorageService(serverAdressExchange, exchangePath);
                    if (GetProxySettings(out proxyAddress, out proxyPort, out proxyUser, out proxyPassword))
                    {
                        fileUploader.SetProxyServerSettings(proxyAddress, proxyPort);
                        fileUploader.SetProxyUser(proxyUser, proxyPassword);
                    }

                    SAFStorage.StorageOperationResult stat = fileUploader.UploadFiles(files, invoiceType, password, passwordTableProv);

                    // On success the reference number is read from Data as a dictionary; any other
                    // Data shape throws and is caught below as an upload error. A StatusCode of -1
                    // passes only the message on, while any other code is prefixed to it.
                    if (stat.OperationSucceeded)
                    {
                        Res = ((Dictionary<string, object>)stat.Data)["referenceNumber"].ToString();
                        message = string.Empty;
                    }
                    else if (stat.StatusCode != -1)
                    {
                        message = String.Concat("Kod błędu: ", stat.StatusCode.ToString(), " Komunikat błędu: ", stat.Message);
                        Res = string.Empty;
                    }
                    else
                    {
                        message = stat.Message;
                        Res = string.Empty;
                    }
                }
                catch (System.Net.Http.HttpRequestException httpexc)
                {
                    Res = string.Empty;
                    message = String.Concat("HttpStatusCode: ", httpexc.Message, httpexc.InnerException != null ? String.Concat("\tInnerException: ", httpexc.InnerException.Message) : "", "\n");
                }
                catch (Exception e)
                {
                    Res = string.Empty;
                    message = String.Concat("Upload error: ", e.Message);
                    if (e.InnerException != null)
                    {
                        message = String.Concat(message, "\n", e.InnerException.Message);
                        if (e.InnerException.InnerException != null)
                        {
                            message = String.Concat(message, "\n", e.InnerException.InnerException.Message);
                        }
                    }
                    message = String.Concat(message, "\n");
                }
            }
            return Res;
        }

        /// <summary>
        /// Reads success, message, responseStatusCode and referenceNumber from the first element
        /// with each name anywhere in the reply. For example, &lt;success&gt;true&lt;/success&gt;
        /// and &lt;responseStatusCode&gt;200&lt;/responseStatusCode&gt; give Success true and
        /// HttpStatusCode.OK. Invalid XML, a missing element or an unparsable value returns
        /// ParseStatusOK false with only Message set to the exception text.
        /// </summary>
        private static eDeklaracje.RDPSAFStorageUploadFilesJPKResponse ParseUploadResponse(string respStr)
        {
            XmlDocument xmlDoc; 
            try {
                xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(respStr);
                eDeklaracje.RDPSAFStorageUploadFilesJPKResponse rdpResp = new eDeklaracje.RDPSAFStorageUploadFilesJPKResponse();
                rdpResp.ParseStatusOK = true;
                rdpResp.Success = bool.Parse(xmlDoc.GetElementsByTagName("success")[0].InnerText);
                rdpResp.Message = xmlDoc.GetElementsByTagName("message")[0].InnerText;
                rdpResp.ResponseStatusCode = (HttpStatusCode)int.Parse(xmlDoc.GetElementsByTagName("responseStatusCode")[0].InnerText);
                rdpResp.ReferenceNumber = xmlDoc.GetElementsByTagName("referenceNumber")[0].InnerText;
                return rdpResp;
            } catch (Exception ex) {
                eDeklaracje.RDPSAFStorageUploadFilesJPKResponse rdpResp = new eDeklaracje.RDPSAFStorageUploadFilesJPKResponse();
                rdpResp.ParseStatusOK = false;
                rdpResp.Message = ex.Message;
                return rdpResp;
            }
        }

        /// <summary>
        /// Reads four values from one configuration key under HKEY_CURRENT_USER and maps null to
        /// empty. Returns true only when the address is not blank. Port, user and password may
        /// still be empty, and callers then apply them as they are.
        /// </summary>
        private bool GetProxySettings(out string proxyAddress, out string proxyPort, out string proxyUser, out string proxyPassword)
        {
            proxyAddress = GetFromRegistryExp("SOFTWARE\\Dalnerix ERP Enterprise\\Modules\\eDeklaracje\\Configuration", "Tables_Password", HKEY_CURRENT_USER) ?? string.Empty;
            proxyPort = GetFromRegistryExp("SOFTWARE\\Dalnerix ERP Enterprise\\Modules\\eDeklaracje\\Configuration", "Password_Assigner", HKEY_CURRENT_USER) ?? string.Empty;
            proxyUser = GetFromRegistryExp("SOFTWARE\\Dalnerix ERP Enterprise\\Modules\\eDeklaracje\\Configuration", "UserInfo", HKEY_CURRENT_USER) ?? string.Empty;
            proxyPassword = GetFromRegistryExp("SOFTWARE\\Dalnerix ERP Enterprise\\Modules\\eDeklaracje\\Configuration", "PassInfo", HKEY_CURRENT_USER) ?? string.Empty;
            return !string.IsNullOrWhiteSpace(proxyAddress);
        }

        /// <summary>
        /// A Upo equal to "" leaves only the code and description lines. Any failure, including one
        /// inside FormatUpo, becomes a single error line that carries refId and up to one inner
        /// message.
        /// </summary>
        private string CheckUploadStatus(string serverAdressExchange, string exchangePath, string refId)
        {
            string Res = string.Empty;
            try
            {
                SAFStorage.SAFStorageService fileUploadChecker = new SAFStorage.SAFStorageService(serverAdressExchange, exchangePath);
                SAFStorage.CheckStatusResult res = fileUploadChecker.CheckStatus(refId);

                Res = String.Concat(res.Code.ToString(), "\n", res.Description, "\n", (res.Upo != "" ? FormatUpo(res.Upo) : ""));
            }
            catch (Exception e)
            {
                Res = String.Concat("CheckStatus ERROR: EXCHANGE FOLDER: ", refId, " Exception: ", e.Message, (e.InnerException != null ? String.Concat("\tInnerException: ", e.InnerException.Message) : ""), "\n");
            }
            return Res;
        }

        /// <summary>
        /// Compares the full subject string exactly and case-sensitively. Because the loop does not
        /// stop at a match, the last match wins when several certificates share a subject. Any
        /// exception yields null.
        /// </summary>
        private System.Security.Cryptography.X509Certificates.X509Certificate2 FindCertificateBySubject(string cert_subject)
        {
            X509Certificate2 cert = null;
            try
            {
                X509Store store = new X509Store(StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);
                foreach (X509Certificate2 c in store.Certificates)
                {
                    if (c.Subject == cert_subject) cert = c;
                }
                store.Close();
            }
            catch
            {
                cert = null;
            }
            return cert;
        }

        /// <summary>
        /// Compares thumbprints ignoring case and returns the first match. Returns null when
        /// nothing matches or the store cannot be read.
        /// </summary>
        private System.Security.Cryptography.X509Certificates.X509Certificate2 FindCertificateByThumbprint(string cert_subject, string cert_thumbprint)
        {
            X509Certificate2 cert = null;

            try
            {
                X509Store store = new X509Store(StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);
                foreach (X509Certificate2 c in store.Certificates)
                {
                    if (String.Compare(c.GetCertHashString().ToUpper(), cert_thumbprint.ToUpper()) == 0)
                    {
                        cert = c;
                        break;
                    }
                }
                store.Close();
            }
            catch
            {
                cert = null;
            }
            return cert;
        }

        /// <summary>
        /// Lists every certificate in the current user's personal store, one line each: subject,
        /// issuer, expiry date and thumbprint separated by tabs, ending in "\n". An empty store
        /// gives an empty string.
        /// </summary>
        private string ListCertificates()
        {
            string Res = String.Empty;
            X509Store store = null;
            try
            {
                StringBuilder str = new StringBuilder();
                store = new X509Store(StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);
                foreach (X509Certificate2 cert in store.Certificates)
                {
                    str.Append(cert.Subject + "\t" + cert.Issuer + "\t" + cert.GetExpirationDateString() + "\t" + cert.Thumbprint);
                    str.Append("\n");
                }
                store.Close();
                Res = str.ToString();
            }
            catch (Exception e)
            {
                Res = String.Concat("ERROR: ", e.Message);
            }

            return Res;
        }

        /// <summary>
        /// Builds a short text excerpt of a UPO from the OuterXml of fixed elements in a fixed
        /// order, each followed by "\r\n". The elements KodFormularza through NoweDane, plus NIP,
        /// PelnaNazwa and Identyfikator, are required, and a missing one makes the call throw.
        /// AdresZlozenia is optional, and every NazwaFormularza element is appended at the end.
        /// </summary>
        private string FormatUpo(String upo)
        {
            #region Generowanie xml
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(upo);

            StringBuilder str = new StringBuilder();
            str.Append(xmlDoc.GetElementsByTagName(StrXmlElement.KodFormularza)[0].OuterXml + "\r\n");
            str.Append(xmlDoc.GetElementsByTagName(StrXmlElement.WariantFormularza)[0].OuterXml + "\r\n");
            str.Append(xmlDoc.GetElementsByTagName(StrXmlElement.CelZlozenia)[0].OuterXml + "\r\n");
            str.Append(xmlDoc.GetElementsByTagName(StrXmlElement.DataWplywu)[0].OuterXml + "\r\n");
            str.Append(xmlDoc.GetElementsByTagName(StrXmlElement.CzasWplywu)[0].OuterXml + "\r\n");
            str.Append(xmlDoc.GetElementsByTagName(StrXmlElement.SystemOpisujacy)[0].OuterXml + "\r\n");
            str.Append(xmlDoc.GetElementsByTagName(StrXmlElement.SystemInformatyczny)[0].OuterXml + "\r\n");
            str.Append(xmlDoc.GetElementsByTagName(StrXmlElement.NoweDane)[0].OuterXml + "\r\n");

            var adresZlozenia = xmlDoc.GetElementsByTagName(StrXmlElement.AdresZlozenia);
            if (adresZlozenia.Count > 0)
                str.Append(adresZlozenia[0].OuterXml + "\r\n");

            str.Append(xmlDoc.GetElementsByTagName(StrXmlElement.NIP)[0].OuterXml + "\r\n");
            str.Append(xmlDoc.GetElementsByTagName(StrXmlElement.PelnaNazwa)[0].OuterXml + "\r\n");
            str.Append(xmlDoc.GetElementsByTagName(StrXmlElement.Identyfikator)[0].OuterXml + "\r\n");

            // Falls back to the Typ element when no MFUPO element exists. Either is rewritten as
            // an element holding only its last child's value, with its local name and without
            // attributes: <x a="1">v</x> becomes <x>v</x>. An element with no child nodes throws
            // here.
            var mfUpo = xmlDoc.GetElementsByTagName(StrXmlElement.MFUPO);
            if (mfUpo.Count == 0)
                mfUpo = xmlDoc.GetElementsByTagName(StrXmlElement.Typ);
            if (mfUpo.Count > 0)
                str.Append("<" + mfUpo[0].LocalName + ">" + mfUpo[0].LastChild.Value.ToString() + "</" + mfUpo[0].LocalName + ">\r\n");

            var nazwaFormularza = xmlDoc.GetElementsByTagName(StrXmlElement.NazwaFormularza);
            for (int i = 0; i < nazwaFormularza.Count; i++)
                str.Append(nazwaFormularza[i].OuterXml + "\r\n");

            return str.ToString();
            #endregion
        }

        /// <summary>
        /// Zapis dokumentu UPO do pliku
        /// </summary>
        /// <param name="UPOContent">Treść dokumentu UPO</param>
        /// <param name="Identyfikator">Numer referencyjny dokumentu</param>
        /// <param name="filePrefix">Początek ścieżki pliku, do którego dopisywany jest numer referencyjny</param>
        private void SaveUpo(string UPOContent, string Identyfikator, string filePrefix)
        {
            // A receipt that can't be saved fails the call, as in PobierzUPO3.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(UPOContent);
            doc.Save(filePrefix + Identyfikator);
        }

        /// <summary>
        /// Replaces a connection failure message with fixed advice. Otherwise it drops everything
        /// from the last "\r\n" onward, so "Send failed\r\nDetails" becomes "Send failed". Text
        /// with no "\r\n", or with one only at the very start, is returned whole.
        /// </summary>
        private string ShortenMessage(string message)
        {
            if (message.StartsWith("Unable to connect to the remote server"))
                return "Brak połączenia z serwerem. Sprawdź połączenie z internetem oraz ustawienia serwera proxy.";

            int position = message.LastIndexOf("\r\n");
            if (position <= 0)
                return message;

            return message.Substring(0, position);
        }

        /// <summary>
        /// Holds the parsed cloud upload reply. ParseUploadResponse fills every field on success,
        /// but on failure sets only ParseStatusOK and Message, leaving the rest at default values.
        /// </summary>
        public class RDPSAFStorageUploadFilesJPKResponse
        {
            private bool parseStatusOK;
            private bool success;
            private string message;
            private string referenceNumber;
            private HttpStatusCode httpStatusCode;

            /// <summary>
            /// Flag informing wheather the result of the service operation was properly obtained or not
            /// </summary>
            public bool ParseStatusOK
            {
                get { return parseStatusOK; }
                set { parseStatusOK = value; }
            }
            /// <summary>
            /// Result of the file upload.
            /// True - upload succeeded.
            /// False - upload failed
            /// </summary>
            public bool Success
            {
                get { return success; }
                set { success = value; }
            }

            /// <summary>
            /// Message returned by the service
            /// </summary>
            public string Message
            {
                get { return message; }
                set { message = value; }
            }

            /// <summary>
            /// ReferenceNumber returned by the service
            /// </summary>
            public string ReferenceNumber
            {
                get { return referenceNumber; }
                set { referenceNumber = value; }
            }

            /// <summary>
            /// HttpStatusCode returned by the service
            /// </summary>
            public HttpStatusCode ResponseStatusCode
            {
                get { return httpStatusCode; }
                set { httpStatusCode = value; }
            }
        }

        /// <summary>
        /// Wraps the split file names. Each GetEnumerator call creates a new enumerator over the
        /// same array, so enumerating the sequence again starts from the first name.
        /// </summary>
        public class FileNamesEnumarable : IEnumerable<string>
        {
            string[] _myFileNames;

            public FileNamesEnumarable(string[] fNs)
            {
                _myFileNames = fNs;
            }

            public IEnumerator<string> GetEnumerator()
            {
                return new FileNamesEnumerator(_myFileNames);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        /// <summary>
        /// Walks the array by index, starting at -1. After the end, MoveNext keeps returning false.
        /// Reading Current before the first MoveNext or past the end turns the array's index error
        /// into InvalidOperationException, as IEnumerator expects.
        /// </summary>
        public class FileNamesEnumerator : IEnumerator<string>
        {
            public string[] _fileNames;

            // Enumerators are positioned before the first element
            // until the first MoveNext() call.
            int pos = -1;

            public FileNamesEnumerator(string[] list)
            {
                _fileNames = list;
            }

            public bool MoveNext()
            {
                pos++;
                return (pos < _fileNames.Length);
            }

            public void Reset()
            {
                pos = -1;
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public string Current
            {
                get
                {
                    try
                    {
                        return _fileNames[pos];
                    }
                    catch (IndexOutOfRangeException)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }

            public void Dispose()
            {
            }
        }
    }
}
