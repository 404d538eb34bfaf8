/*
 * Downloads two dictionaries, a bank list and a branch list, from SOAP service proxies and saves
 * each as an XML file in the temp folder. ImportujBanki drives the flow: for each dictionary it
 * first calls CzyBladUslugi to check the key, then calls PobierzDaneSlownikowe to download,
 * stopping at the first failure with a message box. The encoded key sent in all these requests is
 * filled only by the NrKlucza setter, so that property is set before importing.
 * FirstLocalIPAddress supplies the machine's first IPv4 address to every request.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.Xml;

namespace Dalnerix.LORDAVEL.Internet {
    /// <summary>
    /// The fixed GUID and ProgId let COM clients create the class, and ClassInterfaceType.None
    /// exposes it to COM only through IImportBankowKir.
    /// </summary>
    [Guid("A5E31A1D-CA3C-4859-8D50-3BF4071C53F4"), ProgId("CALREBEX.XLXLAktualizacje.ImportKir.2022.0")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ImportBankowKir : IImportBankowKir {

        private string _nrKlucza;
        /// <summary>
        /// URL-encoded copy of the key, written only by the NrKlucza setter and sent to both the
        /// key check and the downloads.
        /// </summary>
        private string _calrebex_KeyNo;
        /// <summary>
        /// Path.GetTempPath ends with a directory separator, so file names are appended to it
        /// directly when writing.
        /// </summary>
        private string _tempPath;

        public string NrKlucza {
            get { return _nrKlucza; }
            set { _nrKlucza = value; _calrebex_KeyNo = WebUtils.UrlEncode(_nrKlucza); }
        }

        public string TempPath {
            get { return _tempPath; }
        }


        public ImportBankowKir() {
            _tempPath = Path.GetTempPath();
        }


        /// <summary>
        /// Returns true only after both files are written; every failure resets the cursor, shows a
        /// message and returns false instead of throwing.
        /// </summary>
        public bool ImportujBanki() {
            string message;
            Byte[] data;
            Byte[] dataFilie;
            Encoding cp852;


            try {

                Cursor.Current = Cursors.WaitCursor;

                message = "";
                // Sets TLS 1.2 as the only protocol for the whole process before any web call is
                // made.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;


                // sprawdzenie czy w odpowiedzi nie ma błedu
                if (CzyBladUslugi("Banki", out message)) {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(message, "Dalnerix ERP Optima", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }


                // pobieranie pliku xml z banki danych
                data = PobierzDaneSlownikowe("Banki");
                // A response of zero or one byte counts as a failed download, the same as null.
                if (data == null || data.Length <= 1) {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Nie udało się pobrać danych banków.", "Dalnerix ERP Optima", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }


                if (CzyBladUslugi("Filie", out message)) {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(message, "Dalnerix ERP Optima", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }


                // pobieranie pliku xml z filie danych
                dataFilie = PobierzDaneSlownikowe("Filie");
                if (dataFilie == null || dataFilie.Length <= 1) {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Nie udało się pobrać danych oddziałów.", "Dalnerix ERP Optima", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }


                // The downloaded bytes are decoded and the files are written with the same code
                // page 852.
                cp852 = Encoding.GetEncoding(852);
                string fileBanki;
                string fileFilie;

                // zapisanie w pliku banki
                fileBanki = cp852.GetString(data);
                // The false argument overwrites any file left by an earlier import.
                using (StreamWriter objStreamWriter = new StreamWriter(_tempPath + "DataSlownikoweBanki.xml", false, cp852)) {
                    objStreamWriter.Write(fileBanki);
                }


                // zapisanie w pliku filie
                fileFilie = cp852.GetString(dataFilie);
                using (StreamWriter objStreamWriter = new StreamWriter(_tempPath + "DataSlownikoweFilie.xml", false, cp852)) {
                    objStreamWriter.Write(fileFilie);
                }
                

                Cursor.Current = Cursors.Default;

                return true;

            } catch (System.Exception e) {

                // Catches network, XML and file errors alike; the inner exception's message is
                // appended directly after the outer one, with no separator.
                Cursor.Current = Cursors.Default;

                System.Text.StringBuilder error = new System.Text.StringBuilder("Błąd podczas importu danych. Komunikat: ");

                error.Append(e.Message);

                if (e.InnerException != null) {
                    error.Append(e.InnerException.Message);
                }

                MessageBox.Show(error.ToString(), "Dalnerix ERP Optima", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                return false;
            }
        }


        /// <summary>
        /// Returns the proxy's bytes for "Banki" or "Filie"; any other name returns null, which
        /// ImportujBanki treats as a failed download.
        /// </summary>
        private byte[] PobierzDaneSlownikowe(string nazwa) {

            if (nazwa == "Banki") {

                // na wypadek gdyby ktoś miał zablokowanego i wymuszonego http
                System.Net.ServicePointManager.Expect100Continue = false;

                BankiWrnty.BankiWrnty bankiWrnty = new BankiWrnty.BankiWrnty();
                bankiWrnty.Credentials = System.Net.CredentialCache.DefaultCredentials;

                return bankiWrnty.PobierzDaneSlownikowe(_calrebex_KeyNo, FirstLocalIPAddress(), "", "");
            }


            if (nazwa == "Filie") {

                System.Net.ServicePointManager.Expect100Continue = false;

                OddzialyWrnty.OddzialyWrnty oddzialyWrnty = new OddzialyWrnty.OddzialyWrnty();
                oddzialyWrnty.Credentials = System.Net.CredentialCache.DefaultCredentials;

                return oddzialyWrnty.PobierzDaneSlownikowe(_calrebex_KeyNo, FirstLocalIPAddress(), "", "");
            }


            return null;

        }


        /// <summary>
        /// Returns true when the import must stop, with komunikat holding the text to show; false
        /// means the key was accepted.
        /// </summary>
        private bool CzyBladUslugi(string nazwa, out string komunikat) {

            StringBuilder xml;
            XmlElement element;
            XmlDocument messages;


            komunikat = "";

            // zbudowanie zapytania
            xml = new StringBuilder("<Banki_KS DefBrowser=\"1\">");

            // The key and the local IPv4 address travel inside XML comments in the request body.
            xml.Append("<!--");
            xml.Append(_calrebex_KeyNo);
            xml.Append("-->");
            xml.Append("<!--");
            xml.Append(FirstLocalIPAddress());
            xml.Append("-->");

            xml.Append("<Baza Agent=\"17\" Wersja=\"2022\" Build=\"2022.0.1.0\" Serial=\"AAAAAAAAAAAAAAAN\" />");
            xml.Append("</Banki_KS>");
            xml.Append("</Filie_KS>");


            // wysłanie zapytania do usługi
            messages = (XmlDocument)WebUtils.WyslijZapytanie("https://uslugi.example/KluczWrnty.asmx", "http://uslugi.example/SprawdzKlucz", xml.ToString());

            // No response at all is treated as a service error, so the import stops.
            if (messages == null) {
                komunikat = "Brak odpowiedzi z usługi.";
                return true;
            }


            // odczytanie wyniku
            element = (XmlElement)messages["Messages"]["Message"]["WrProcedura"]["RecordAdd"];


            if (element == null && messages["Messages"]["Message"]["WrProcedura"]["RecordAdd"]["Blad"]["Kod"] != null) {
                komunikat = "Wymagane jest podanie prawidłowego numeru klucza!";
                return true;
            }

            // A RecordAdd text of "18" is reported as an invalid key.
            if (element.InnerText == "18") {
                komunikat = "Wymagane jest podanie prawidłowego numeru klucza!";
                return true;
            }

            return false;
        }


        string FirstLocalIPAddress() {

            var host = Dns.GetHostEntry(Dns.GetHostName());

            // First throws if the host has no IPv4 address; that exception reaches the catch in
            // ImportujBanki.
            return host.AddressList.First(ip => ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).ToString();

        }

    }
}
