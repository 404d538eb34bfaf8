/*
 * Sends an XML document to the PUESC web service, or polls it for replies, and turns the reply
 * into a byte status code plus keys, a number, dates and an error text that COM callers read
 * through properties. Both Send and GetDocuments log in, take the caller's sent/received counters
 * and fetch the document list for one document id. They parse the last reply only when the number
 * of fetched replies equals the sent counter and exceeds the received counter. OdczytajOdpowiedz
 * then checks the reply's checksum against CheckSum. Status 0 means accepted, 1 means no matching
 * reply or a checksum mismatch, 3 means an exception and 5 means a rejection whose text is in
 * Error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Net;

using Puesc;

using System.Runtime.InteropServices;

namespace Dalnerix.LORDAVEL.Internet
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach the members only through Sent.ISent, and the
    /// ProgId is the name they create the object by.
    /// </summary>
    [Guid("650ee3be-4c73-4759-82f6-7e9f5c401498")]
    [ClassInterface(ClassInterfaceType.None), ProgId("CALREBEX.SENT.2022.0")]
    public class SENT: Sent.ISent
    {
        private string m4_Komunikat_bledu;
        private string m13_NUMER_SENT;
        private string m8_KluczW;
        private string m6_KluczO;
        private string m7_KluczP;
        private string m14_KOR;
        private DateTime m3_DataRejestracji;
        private DateTime m1_DataModyf;
        private string m18_NSUM;
        /// <summary>
        /// The sent and received counters come from the caller on each call, and
        /// IleWyslano/IleOdebrano return them so the caller can pass them back on the next call.
        /// </summary>
        private int m10_LICZBA_WYSLANYCH;
        private int m11_LICZBA_ODEBRANYCH;
        private bool m_TrybTestowy;

        //--------------------------------------------------------------------------------
        public int DataModyfikacji
        {
            // Until a reply has been parsed, this converts default(DateTime).
            get { return Utils.Clarion.DateTimeNaDataClarion(m1_DataModyf); }
        }

        public int DataRejestracji
        {
            get { return Utils.Clarion.DateTimeNaDataClarion(m3_DataRejestracji); }
        }

        public string Error { get { return m4_Komunikat_bledu; } }
        public string KluczO { get { return m6_KluczO; } }
        public string KluczP { get { return m7_KluczP; } }
        public string KluczW { get { return m8_KluczW; } }
        public string NumerSent { get { return m13_NUMER_SENT; } }
        public string Korelacja { get { return m14_KOR; } }
        public string CheckSum { get { return m18_NSUM; } }

        public int IleWyslano { get { return m10_LICZBA_WYSLANYCH; } }
        public int IleOdebrano { get { return m11_LICZBA_ODEBRANYCH; } }
        //--------------------------------------------------------------------------------

        public byte Send(int komunikat, string xml, string name, string user, string password, string idDok, int ileWys, int ileOdb)
        {
            string w_numer = "";
            string w_kor;

            // Starts at 3 so that the value matches the exception path.
            byte error = 3;

            try
            {
                var objPuesc = new PuescWS(PuescSystemType.PUR);

                if (m_TrybTestowy)
                    objPuesc.PuescUrl = Teksty.Pobierz(15032);

                // This setting is process-wide and affects every later connection from this
                // process. Here it is applied before Login, so the login uses TLS 1.2 as well.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                objPuesc.Login(user, password);
                m10_LICZBA_WYSLANYCH = ileWys;
                m11_LICZBA_ODEBRANYCH = ileOdb;

                // Filled by SendDocument through ref and kept as the expected checksum that
                // replies are compared against.
                w_numer = "";

                w_kor = objPuesc.SendDocument(Encoding.UTF8.GetBytes(xml), name, ref w_numer);

                m14_KOR = w_kor;

                m18_NSUM = w_numer;

                List<string> odbiorkaNotes;

                odbiorkaNotes = objPuesc.GetDocuments("", "", idDok);
                // The counter is raised only after the fetch, so the sent counter now includes
                // this document. For example, with ileWys 2 and ileOdb 2 the counter becomes 3,
                // and the reply is parsed only if exactly 3 documents came back.
                m10_LICZBA_WYSLANYCH++;

                if (m_TrybTestowy)
                    PokazDiagnostyke(odbiorkaNotes, idDok, 1, w_kor, w_numer, odbiorkaNotes.Count);

                // All three conditions must hold. A result of zero documents, no unread reply, or
                // a count that differs from the sent counter all give status 1.
                if (odbiorkaNotes.Count >= 1
                    && m10_LICZBA_WYSLANYCH > m11_LICZBA_ODEBRANYCH
                    && m10_LICZBA_WYSLANYCH == odbiorkaNotes.Count)
                {
                    // Marks every fetched reply as read, so the same reply list fails the second
                    // condition on a later call.
                    m11_LICZBA_ODEBRANYCH = odbiorkaNotes.Count;

                    error = OdczytajOdpowiedz(odbiorkaNotes.Last());
                }
                else
                {
                    m4_Komunikat_bledu = Teksty.Pobierz(15162);
                    error = 1;
                }
            }
            catch (Exception e)
            {
                m4_Komunikat_bledu = e.Message;
                error = 3;
                // Only Send shows a message box on failure. GetDocuments just records the message.
                MessageBox.Show(Teksty.Pobierz(15232) + e.Message);
            }

            return error;

        }
        //------------------------------------------

        private string NazwaKomunikatu(string xml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);

            // Malformed XML throws XmlException here, and the caller's catch turns it into status
            // 3.
            return xmlDoc.DocumentElement.Name;
        }

        private void PokazDiagnostyke(List<string> odbiorkaNot, string idd, byte tep, string kor, string checkSu, int ileOdd)
        {
            string t = "";

            t = Teksty.Pobierz(15254) + (odbiorkaNot.Count).ToString() + Teksty.Pobierz(15318);

            if (odbiorkaNot.Count >= 1)
            {
                foreach (string tot in odbiorkaNot)
                {
                    t += Teksty.Pobierz(15328) + NazwaKomunikatu(tot) + Teksty.Pobierz(15340);
                }
            }

            // The value 1 is passed from Send and 0 from GetDocuments. This chooses only the
            // leading text, and the rest of the message is the same.
            if (tep == 1)
                t = Teksty.Pobierz(15346) + idd + Teksty.Pobierz(15404) + kor + Teksty.Pobierz(15422) + checkSu + Teksty.Pobierz(15442) + t + Teksty.Pobierz(15450) + IleWyslano.ToString() + Teksty.Pobierz(15478) + IleOdebrano.ToString() + Teksty.Pobierz(15528) + ileOdd.ToString();
            else
                t = Teksty.Pobierz(15570) + idd + Teksty.Pobierz(15404) + kor + Teksty.Pobierz(15422) + checkSu + Teksty.Pobierz(15442) + t + Teksty.Pobierz(15450) + IleWyslano.ToString() + Teksty.Pobierz(15478) + IleOdebrano.ToString() + Teksty.Pobierz(15528) + ileOdd.ToString();

            System.Windows.Forms.MessageBox.Show(t);
        }

        private byte OdczytajOdpowiedz(string doc)
        {
            XmlDocument xmlDoc = new XmlDocument();

            string Str_OPERACJA_ODPOWIEDZ;
            string Str_NSUM;

            xmlDoc.LoadXml(doc);
            Str_OPERACJA_ODPOWIEDZ = xmlDoc.DocumentElement.Name;

            // This root name is checked first and needs no NSUM element. A matching checksum turns
            // its message element into Error with status 5. A mismatch gives status 1.
            if (Str_OPERACJA_ODPOWIEDZ == Teksty.Pobierz(15624))
            {
                if (ZgodnaSumaKontrolna(xmlDoc.GetElementsByTagName(Teksty.Pobierz(15652))[0].InnerText))
                {
                    m4_Komunikat_bledu = xmlDoc.GetElementsByTagName(Teksty.Pobierz(8934))[0].InnerText;
                    return 5;
                }

                return 1;
            }

            // GetElementsByTagName returns an empty list when the tag is missing, so [0] is null
            // and InnerText throws. The caller reports that as status 3.
            Str_NSUM = xmlDoc.GetElementsByTagName(Teksty.Pobierz(15692))[0].InnerText;

            // Only the first of these two root names also supplies KluczW. Both of them set
            // KluczO, KluczP, NumerSent and both dates.
            if (Str_OPERACJA_ODPOWIEDZ == Teksty.Pobierz(15744) || Str_OPERACJA_ODPOWIEDZ == Teksty.Pobierz(15772))
            {
                if (!ZgodnaSumaKontrolna(Str_NSUM))
                    return 1;

                if (Str_OPERACJA_ODPOWIEDZ == Teksty.Pobierz(15744))
                    m8_KluczW = xmlDoc.GetElementsByTagName(Teksty.Pobierz(15800))[0].InnerText;

                m6_KluczO = xmlDoc.GetElementsByTagName(Teksty.Pobierz(15822))[0].InnerText;
                m7_KluczP = xmlDoc.GetElementsByTagName(Teksty.Pobierz(15850))[0].InnerText;
                m13_NUMER_SENT = xmlDoc.GetElementsByTagName(Teksty.Pobierz(15874))[0].InnerText;

                // DateTime.Parse uses the current culture, and unparsable text throws, which ends
                // in status 3.
                m3_DataRejestracji = DateTime.Parse(xmlDoc.GetElementsByTagName(Teksty.Pobierz(15906))[0].InnerText);
                m1_DataModyf = DateTime.Parse(xmlDoc.GetElementsByTagName(Teksty.Pobierz(15934))[0].InnerText);

                return 0;
            }
            else if (Str_OPERACJA_ODPOWIEDZ == Teksty.Pobierz(15970) || Str_OPERACJA_ODPOWIEDZ == Teksty.Pobierz(15998))
            {
                if (!ZgodnaSumaKontrolna(Str_NSUM))
                    return 1;

                m3_DataRejestracji = DateTime.Parse(xmlDoc.GetElementsByTagName(Teksty.Pobierz(15906))[0].InnerText);
                m1_DataModyf = DateTime.Parse(xmlDoc.GetElementsByTagName(Teksty.Pobierz(15934))[0].InnerText);

                return 0;
            }

            // An unrecognised root name throws rather than returning a code, so the caller's catch
            // yields status 3 with this text as Error.
            throw new Exception(Teksty.Pobierz(16026) + xmlDoc.DocumentElement.Name + Teksty.Pobierz(8794));
        }

        private bool ZgodnaSumaKontrolna(string nsum)
        {
            // Only the reply value is uppercased and CheckSum is compared as stored. For example,
            // a reply "ab12" matches a stored "AB12" but not a stored "ab12". A null CheckSum
            // never matches.
            nsum = nsum.ToUpper();

            if (nsum.Equals(CheckSum))
                return true;

            m4_Komunikat_bledu = Teksty.Pobierz(15162);
            return false;
        }


        /// <summary>
        /// This polls without sending, so the sent counter is not raised. With ileWys 3 and ileOdb
        /// 2 it needs exactly 3 documents, and equal counters always give status 1. The korelacja
        /// argument is used only in the diagnostics.
        /// </summary>
        public byte GetDocuments(string korelacja, string user, string password, string idDok, string checkSum, int ileWys, int ileOdb)
        {
            string w_numer = "";
            string w_kor;
            byte error = 3;


            try
            {
                var objPuesc = new PuescWS(PuescSystemType.PUR);

                if (m_TrybTestowy)
                    objPuesc.PuescUrl = Teksty.Pobierz(15032);

                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                objPuesc.Login(user, password);

                w_numer = "";
                w_kor = "";

                m10_LICZBA_WYSLANYCH = ileWys;
                m11_LICZBA_ODEBRANYCH = ileOdb;

                // Sets the expected checksum from the caller, because no send in this call
                // supplies one through ref.
                m18_NSUM = checkSum;

                List<string> odbiorkaNotes;

                // The number and correlation are passed as empty strings, so the list is selected
                // by idDok alone.
                odbiorkaNotes = objPuesc.GetDocuments(w_numer, w_kor, idDok);

                if (m_TrybTestowy)
                    PokazDiagnostyke(odbiorkaNotes, idDok, 0, korelacja, checkSum, odbiorkaNotes.Count);

                if (odbiorkaNotes.Count >= 1
                    && m10_LICZBA_WYSLANYCH > m11_LICZBA_ODEBRANYCH
                    && m10_LICZBA_WYSLANYCH == odbiorkaNotes.Count)
                {
                    m11_LICZBA_ODEBRANYCH = odbiorkaNotes.Count;

                    error = OdczytajOdpowiedz(odbiorkaNotes.Last());
                }
                else
                {
                    m4_Komunikat_bledu = Teksty.Pobierz(15162);
                    error = 1;
                }
            }
            catch (Exception e)
            {
                m4_Komunikat_bledu = e.Message;
                error = 3;
            }


            return error;
        }

    }
}
