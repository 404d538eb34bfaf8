/*
 * Exposes a COM-registered checker through which a host program asks about company VAT status and
 * bank-account ownership, using a library assembly that is loaded at run time and reached only by
 * reflection. Initialize stores connection settings, and UstawCallbackWrzucPodatnikowDoKolejki
 * registers a native callback. Each public check then loads the library if needed, runs one
 * reflected call under a time limit and reads back the answer. Single-status checks copy the
 * result into properties. The Find methods turn each returned subject into a PobranyPodatnik
 * record, marshal it to unmanaged memory and pass it to the callback. Failures become return codes
 * plus a message in KomunikatBledu.
 */
using Dalnerix.LORDAVEL.Internet.WS.Common;
using Dalnerix.LORDAVEL.Internet.WS.Common.Exception;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using static Dalnerix.LORDAVEL.Internet.Utils.Clarion;
using static Dalnerix.LORDAVEL.Internet.WS.Common.Properties;

namespace Dalnerix.LORDAVEL.Internet.WS.VATStatus
{
    /// <summary>
    /// The GUID and ProgId are the registration under which COM clients create this class.
    /// ClassInterfaceType.None stops the runtime from generating a class interface.
    /// </summary>
    [Guid("3138DAB3-31A3-499A-9B99-88159A8DF3BA")]
    [ProgId("CALREBEX.VATSTATUS_XL.2022.0")]
    [ClassInterface(ClassInterfaceType.None)]
    public class VatStatusChecker
    {
        /// <summary>
        /// Native callback built from the address given to UstawCallbackWrzucPodatnikowDoKolejki.
        /// While it is null, records are marshalled and freed but never delivered.
        /// </summary>
        private XLCallbackWrzucPodatnikowDoKolejki callbackWrzucPodatnikow;
        /// <summary>
        /// Host-side instance handle that is passed back unchanged on every callback. While it is
        /// 0, every Find method returns -1 after its request and queues nothing.
        /// </summary>
        private int instancjaXLStatusWVatCheckerClass;
        /// <summary>
        /// Host-side queue address, passed back unchanged as the second callback argument.
        /// </summary>
        private int adresKolejki;
        /// <summary>
        /// Loaded library assembly. It is null until LoadVatStatusLibrary succeeds, and together
        /// with connectionChecker it decides whether a reload is needed.
        /// </summary>
        private Assembly vatStatusAssembly;
        /// <summary>
        /// Library object of the same full type name as this class, used by both CheckStatus
        /// methods and by ReadStatusFromLibrary.
        /// </summary>
        private object vatStatusChecker;
        /// <summary>
        /// Library object whose UpdateAfterStaleRequest overloads serve all bank-account and Find
        /// methods.
        /// </summary>
        private object connectionChecker;
        /// <summary>
        /// Stored by Initialize and handed to OleDBAdapter on each library load.
        /// </summary>
        private string connectionString;

        #region podstawowe
        /// <summary>
        /// A public parameterless constructor is what lets COM clients create the object. All setup
        /// happens later, in Initialize and UstawCallbackWrzucPodatnikowDoKolejki.
        /// </summary>
        public VatStatusChecker()
        {
        }

        /// <summary>
        /// Stdcall signature matching the host function. Its three 32-bit arguments are the
        /// instance handle, the queue address and the address of one marshalled PobranyPodatnik.
        /// </summary>
        [ComVisible(false), UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate Int32 XLCallbackWrzucPodatnikowDoKolejki(Int32 InstancjaXLStatusWVatCheckerClass, Int32 AdresKolejki, Int32 AdresPobranegoPodatnika);

        /// <summary>
        /// Pack = 1 with sequential layout fixes the byte layout the host reads through the
        /// callback pointer. Reordering or retyping any field changes what the host sees at each
        /// offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PobranyPodatnik
        {
            [MarshalAs(UnmanagedType.BStr)]
            public String Identyfikator;
            [MarshalAs(UnmanagedType.BStr)]
            public String Nip;
            [MarshalAs(UnmanagedType.BStr)]
            public String NrRachunkowBankowych; //lista numerów rachunków bankowych podatnika
            public Boolean PosiadaWirtualneKonta;
            public Int32 DataOdmowyRejestracjiPodatnika; //data w formacie Clarion
            public Int32 DataRejestracjiPodatnika; //data w formacie Clarion
            /// <summary>
            /// Clarion-format date like the two above, or 0 when the library gives no date.
            /// </summary>
            public Int32 DataWykresleniaOdmowyPodatnika;
            public Int32 DataPrzywroceniaPodatnika;
            [MarshalAs(UnmanagedType.BStr)]
            public String RequestId; //Identyfikator wniosku przekazany przez Aplikację Kliencką podczas sprawdzenia podatnika VATweryfikacja
            /// <summary>
            /// 1, 2 and 0 come from ParseStatusVat for the words "TAK", "ZW" and "NIE", -1 from any
            /// other word. The Find methods also write 9 for a validation error and 0 for an
            /// identifier with no subjects.
            /// </summary>
            public short StatusVAT;

            /*
             * Generator podatnikow dla przypadkow innych niz pobrano OK
             */
            public static PobranyPodatnik NiepoprawnyPodatnik(String identyfikator
                                                , String nip
                                                , String requestId
                                                , short statusVat)
            {
                // Record with no accounts, no virtual accounts and all four dates 0. The Find-many
                // methods pass the same AccountIdentifier as both identyfikator and nip.
                PobranyPodatnik podatnik = new PobranyPodatnik();
                podatnik.Identyfikator = identyfikator;
                podatnik.Nip = nip;
                podatnik.NrRachunkowBankowych = "";
                podatnik.PosiadaWirtualneKonta = false;
                podatnik.DataOdmowyRejestracjiPodatnika = 0;
                podatnik.DataRejestracjiPodatnika = 0;
                podatnik.DataWykresleniaOdmowyPodatnika = 0;
                podatnik.DataPrzywroceniaPodatnika = 0;
                podatnik.RequestId = requestId;
                podatnik.StatusVAT = statusVat;
                return podatnik;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// NIP firmy sprawdzony w wykazie podatników VAT.
        /// </summary>
        public string NIP { get; private set; }

        /// <summary>
        /// Informacja o dacie i godzinie sprawdzenia firmy na wykazie podatników VAT.
        /// </summary>
        public string RequestDate { get; private set; }
        /// <summary>
        /// Informacja o statusie VAT sprawdzonej firmy.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Słowny opis statusu VAT sprawdzonej firmy.
        /// </summary>
        public string StatusDescription { get; private set; }

        /// <summary>
        /// Zwracana z serwera kategoria aktualnego statusu podatnika
        /// </summary>
        public byte KodWeryfikacjiVAT { get; private set; }

        /// <summary>
        /// Kod błędu zwrócony przez serwis.
        /// </summary>
        public string KodBledu { get; internal set; }

        /// <summary>
        /// Opis błędu.
        /// </summary>
        public string KomunikatBledu { get; internal set; }
            #endregion

        /// <summary>
        /// Identyfikator wniosku przekazany przez Aplikację Kliencką podczas sprawdzenia podatnika VATweryfikacja
        /// </summary>
        public string RequestId { get; internal set; }

        /// <summary>
        /// Ustawia parametry połączenia z bazą danych, numer klucza HASP i numer operatora.
        /// </summary>
        public void Initialize(string connectionString, string haspKeyNumber, int operatorNumber)
        {
            // LoadVatStatusLibrary reads this field, so Initialize has to run before the first
            // check.
            this.connectionString = connectionString;
            // HASPKeyNumber and OperatorNumber are not members of this class. They resolve through
            // the static imports at the top, so they are shared rather than per instance.
            HASPKeyNumber = haspKeyNumber;
            OperatorNumber = operatorNumber;
        }

        /// <summary>
        /// Ustawia funkcję zwrotną, przez którą pobrani podatnicy są przekazywani do kolejki.
        /// </summary>
        public void UstawCallbackWrzucPodatnikowDoKolejki(int _ClbkAddr, int _XLStatusWVatCheckerClass, int _AdresKolejki)
        {
            instancjaXLStatusWVatCheckerClass = _XLStatusWVatCheckerClass;
            // The raw address arrives as a 32-bit int and is widened to IntPtr before being
            // wrapped as a callable delegate.
            callbackWrzucPodatnikow = (XLCallbackWrzucPodatnikowDoKolejki)Marshal.GetDelegateForFunctionPointer((IntPtr)_ClbkAddr, typeof(XLCallbackWrzucPodatnikowDoKolejki));
            adresKolejki = _AdresKolejki;
        }

        #region bankAccount
        /// <summary>
        ///  Sprawdza status VAT podatnika o podanym numerze NIP.
        /// </summary>
        /// <param name="nip"> 10-znakowy ciąg numeryczny
        /// NIP podmiotu. </param>
        /// <returns>Wynik sprawdzenia zwrócony przez bibliotekę,<br/>4 - gdy wystąpił błąd połączenia,<br/>2 - gdy wystąpił inny błąd, szczegóły w polu <see cref="KomunikatBledu"/></returns>
        public byte CheckStatus(string nip)
        {
            // Starts at 2 so that every failure path except a connection error returns 2.
            byte result = 2;

            try
            {
                // This method reloads the library on every call, unlike the other checks, which
                // load it only while the assembly or connectionChecker is missing.
                LoadVatStatusLibrary();
                // Exceptions raised inside the delegate reach this method wrapped: Invoke wraps
                // them in TargetInvocationException, and Task.Result wraps that in
                // AggregateException. The download catches below therefore match only exceptions
                // thrown outside the delegate, such as those from LoadVatStatusLibrary; the
                // connection-error catch also looks through that wrapping.
                result = (byte)RunWithTimeout(delegate
                {
                    // The library result comes back boxed. The (byte) cast unboxes it, so it
                    // succeeds only for an actual byte; any other type ends in the general catch
                    // with 2.
                    return vatStatusChecker.GetType().GetMethod("CheckStatus", new[] { typeof(string) }).Invoke(vatStatusChecker, new object[] { nip });
                }, 10);
                // Properties are refreshed only after a successful call. On failure they keep the
                // values from the previous check.
                ReadStatusFromLibrary();
            }
            catch (DownloadAssemblyException e1)
            {
                // Download failures leave result at 2 and only set KomunikatBledu.
                HandleDownloadAssemblyException(e1);
            }
            catch (DownloadVatStatusException e2)
            {
                HandleDownloadVatStatusException(e2);
            }
            catch (Exception c) when (c is System.Net.WebException || c.InnerException?.InnerException is System.Net.WebException)
            {
                // A connection error returns 4 and leaves KomunikatBledu as it was.
                result = 4;
            }
            catch (Exception c)
            {
                // Covers timeouts, missing reflected members and library errors, with result left
                // at 2.
                HandleException(c);
            }
            return result;
        }
        #endregion

        #region datePeriod
        /// <summary>
        ///  Sprawdza status VAT podatnika o podanym numerze NIP na wskazany dzień.
        /// </summary>
        /// <param name="nip"> 10-znakowy ciąg numeryczny
        /// NIP podmiotu. </param>
        /// <param name="year">Rok</param>
        /// <param name="month">Miesiąc</param>
        /// <param name="day">Dzień</param>
        /// <returns>Wynik sprawdzenia zwrócony przez bibliotekę,<br/>4 - gdy wystąpił błąd połączenia,<br/>2 - gdy wystąpił inny błąd, szczegóły w polu <see cref="KomunikatBledu"/></returns>
        public byte CheckStatusNaDzien(string nip, int year, int month, int day)
        {
            byte result = 2;

            try
            {
                // Skips the load when objects from an earlier call are still present, so one load
                // serves many calls.
                if (vatStatusAssembly == null || connectionChecker == null)
                    LoadVatStatusLibrary();
                result = (byte)RunWithTimeout(delegate
                {
                    // Chooses the library overload taking a NIP plus year, month and day, resolved
                    // by exact parameter types.
                    return vatStatusChecker.GetType().GetMethod("CheckStatus", new[] { typeof(string), typeof(int), typeof(int), typeof(int) }).Invoke(vatStatusChecker, new object[] { nip, year, month, day });
                }, 10);
                ReadStatusFromLibrary();
            }
            catch (DownloadAssemblyException e1)
            {
                HandleDownloadAssemblyException(e1);
            }
            catch (DownloadVatStatusException e2)
            {
                HandleDownloadVatStatusException(e2);
            }
            catch (Exception c) when (c is System.Net.WebException || c.InnerException?.InnerException is System.Net.WebException)
            {
                result = 4;
            }
            catch (Exception c)
            {
                HandleException(c);
            }
            return result;
        }
        #endregion

        /////////////////////////////////////////////METODY W WIRTUALNYCH KONTACH/////////////////////////////////////

        #region single
        /// <summary>
        /// Sprawdza, czy podany rachunek bankowy należy do podatnika o podanym NIP
        /// </summary>
        /// <param name="nip">NIP podmiotu</param>
        /// <param name="bankAccount">numer konta</param>
        /// <param name="lDate">Data sprawdzenia w formacie Clarion</param>
        /// <returns>-1 - gdy wystąpił błąd;<br/>numer z kodu błędu - gdy serwis zwrócił błąd;<br/>1 lub 0 - wynik sprawdzenia</returns>
        public int CheckBasedOnNip(string nip, string bankAccount, int lDate)
        {
            // -1 stays the result for any exception, including a bad Clarion date, a load failure
            // or a timeout.
            int result = -1;

            try
            {
                DateTime dt = DataClarionNaDateTime(lDate);
                if (vatStatusAssembly == null || connectionChecker == null)
                    LoadVatStatusLibrary();
                // Calls the (string, string, DateTime) overload of UpdateAfterStaleRequest with
                // the NIP, the account and the converted date.
                object obj = RunWithTimeout(() => connectionChecker.GetType().GetMethod("UpdateAfterStaleRequest", new[] { typeof(string), typeof(string), typeof(DateTime) }).Invoke(connectionChecker, new object[] { nip, bankAccount, dt }), 10);

                // A non-null Error means the service refused the request, and that branch takes
                // precedence over IsError.
                object p = obj.GetType().GetProperty("Error").GetValue(obj, null);

                if (p != null)
                {
                    KodBledu = (string)p.GetType().GetProperty("ErrorCode").GetValue(p, null);
                    KomunikatBledu = (string)p.GetType().GetProperty("ErrorDescription").GetValue(p, null);
                    // Drops the first two characters of ErrorCode and parses the rest, so a code
                    // whose remainder is "-110" returns -110. A remainder that is not a number
                    // throws and ends in HandleException with -1.
                    result = Convert.ToInt32(KodBledu.Substring(2));
                }
                else
                {
                    // IsError false gives 0 and true gives 1. RequestId is read only on this
                    // non-error path.
                    if (!(bool)obj.GetType().GetProperty("IsError").GetValue(obj, null))
                        result = 0;
                    else
                        result = 1;

                    RequestId = (string)obj.GetType().GetProperty("RequestId").GetValue(obj, null);
                }
            }
            catch (DownloadAssemblyException e1)
            {
                HandleDownloadAssemblyException(e1);
            }
            catch (DownloadVatStatusException e2)
            {
                HandleDownloadVatStatusException(e2);
            }
            catch (Exception e3)
            {
                HandleException(e3);
            }
            return result;
        }

        /// <summary>
        /// Pobiera informacje o podatkowym podmiocie po jego identyfikatorze przy aktualizacji slowników
        /// </summary>
        /// <param name="nip">NIP podmiotu</param>
        /// <param name="lDate">Nowa data informacji w slowniku</param>
        /// <returns>-1 - gdy wystąpił błąd;<br/>numer z kodu błędu - gdy serwis zwrócił błąd;<br/>1 - gdy operacja zakończyła się pomyślnie</returns>
        public int FindOneBasedOnNip(string nip, int lDate)
        {
            int result = -1;
            try
            {
                // The Clarion date is converted before any loading, so an invalid date fails fast
                // with -1.
                DateTime dt = DataClarionNaDateTime(lDate);
                if (vatStatusAssembly == null || connectionChecker == null)
                    LoadVatStatusLibrary();
                // Calls the (string, DateTime) overload, which FindOneBasedOnBankAccount also uses
                // with an account number instead.
                object obj = RunWithTimeout(() => connectionChecker.GetType().GetMethod("UpdateAfterStaleRequest", new[] { typeof(string), typeof(DateTime) }).Invoke(connectionChecker, new object[] { nip, dt }), 10);

                // Both properties are read up front. A service error returns before RequestId or
                // the queue is touched.
                object subject = obj.GetType().GetProperty("CheckResult").GetValue(obj, null);
                object p = obj.GetType().GetProperty("Error").GetValue(obj, null);

                if (p != null)
                {
                    KodBledu = (string)p.GetType().GetProperty("ErrorCode").GetValue(p, null);
                    KomunikatBledu = (string)p.GetType().GetProperty("ErrorDescription").GetValue(p, null);
                    result = Convert.ToInt32(KodBledu.Substring(2));
                    return result;
                }

                RequestId = (string)obj.GetType().GetProperty("RequestId").GetValue(obj, null);

                // Checked after the request, so without a registered host instance the service is
                // still called but its result is discarded with -1.
                if (instancjaXLStatusWVatCheckerClass == 0)
                {
                    result = -1;
                    return result;
                }

                // A null subject still returns 1, with nothing queued.
                if (subject != null)
                {
                    // The requested NIP becomes the record identifier. CreatePobranyPodatnik needs
                    // RequestId, which was set just above.
                    VatStatusChecker.PobranyPodatnik pp = CreatePobranyPodatnik(nip, subject);
                    this.WrzucPodatnikaDoKolejki(pp);
                }
                result = 1;
            }
            catch (DownloadAssemblyException e1)
            {
                HandleDownloadAssemblyException(e1);
            }
            catch (DownloadVatStatusException e2)
            {
                HandleDownloadVatStatusException(e2);
            }
            catch (Exception e3)
            {
                HandleException(e3);
            }
            return result;
        }

        /// <summary>
        /// Pobiera informacje o podatkowych podmiotach po ich identyfikatorach przy aktualizacji slowników
        /// </summary>
        /// <param name="nips">Lista identyfikatorów (NIP) podmiotow oddzielonych przecinkiem</param>
        /// <param name="lDate">Nowa data informacji w slowniku</param>
        /// <returns>-1 - gdy wystąpił błąd;<br/>1 - gdy operacja zakończyła się pomyślnie</returns>
        public int FindManyBasedOnNip(string nips, int lDate)
        {
            int result = -1;
            try
            {
                DateTime dt = DataClarionNaDateTime(lDate);
                if (vatStatusAssembly == null || connectionChecker == null)
                    LoadVatStatusLibrary();

                // Items are taken exactly as split on commas, without trimming, and this list form
                // gets a 20-second limit instead of 10.
                object obj = RunWithTimeout(() => connectionChecker.GetType().GetMethod("UpdateAfterStaleRequest", new[] { typeof(List<string>), typeof(DateTime) }).Invoke(connectionChecker, new object[] { nips.Split(',').ToList(), dt }), 20);

                // Batch results carry per-entry errors, so this method has no single Error check
                // and never sets KodBledu.
                object[] ps = (object[])obj.GetType().GetProperty("CheckResults").GetValue(obj, null);
                RequestId = (string)obj.GetType().GetProperty("RequestId").GetValue(obj, null);

                if (instancjaXLStatusWVatCheckerClass == 0)
                {
                    result = -1;
                    return result;
                }

                // A null result array skips the loop and still returns 1.
                for (int i = 0; i < (ps != null ? ps.Length : 0); i++)
                {
                    object p = ps[i];
                    string nip = (string)p.GetType().GetProperty("AccountIdentifier").GetValue(p, null);
                    object error = p.GetType().GetProperty("EntryError").GetValue(p, null);

                    if (error != null)
                    {
                        // Only validation-type entry errors, codes -104 to -115, produce a record
                        // with status 9. Any other entry error is skipped without telling the
                        // host.
                        if (IsValidationError(error))
                        {
                            WrzucPodatnikaDoKolejki(PobranyPodatnik.NiepoprawnyPodatnik(nip
                                                        , (string)p.GetType().GetProperty("AccountIdentifier").GetValue(p, null)
                                                        , RequestId
                                                        , 9));
                        }
                        continue;
                    }

                    object[] subjects = (object[])p.GetType().GetProperty("Subjects").GetValue(p, null);

                    // An entry with no subjects still sends one record with status 0, so the host
                    // gets a line for each queried identifier that had no entry error.
                    if (subjects == null || subjects.Length == 0)
                    {
                        WrzucPodatnikaDoKolejki(PobranyPodatnik.NiepoprawnyPodatnik(nip
                                                    , (string)p.GetType().GetProperty("AccountIdentifier").GetValue(p, null)
                                                    , RequestId
                                                    , 0));
                    }

                    // An identifier can match several subjects, and each subject becomes its own
                    // record under the same identifier.
                    for (int j = 0; j < (subjects != null ? subjects.Length : 0); j++)
                    {
                        WrzucPodatnikaDoKolejki(CreatePobranyPodatnik(nip, subjects[j]));
                    }
                }
                result = 1;
            }
            catch (DownloadAssemblyException e1)
            {
                HandleDownloadAssemblyException(e1);
            }
            catch (DownloadVatStatusException e2)
            {
                HandleDownloadVatStatusException(e2);
            }
            catch (Exception e3)
            {
                HandleException(e3);
            }
            return result;
        }

        /// <summary>
        /// Pobiera informacje o podatkowym podmiocie po jego numerze konta
        /// </summary>
        /// <param name="bankAccount">numer konta</param>
        /// <param name="lDate">Nowa data informacji w slowniku</param>
        /// <returns>-1 - gdy wystąpił błąd;<br/>numer z kodu błędu - gdy serwis zwrócił błąd;<br/>1 - gdy operacja zakończyła się pomyślnie</returns>
        public int FindOneBasedOnBankAccount(string bankAccount, int lDate)
        {
            int result = -1;
            try
            {
                DateTime dt = DataClarionNaDateTime(lDate);
                if (vatStatusAssembly == null || connectionChecker == null)
                    LoadVatStatusLibrary();

                // Same (string, DateTime) overload as the NIP lookup, called here with an account
                // number.
                object obj = RunWithTimeout(() => connectionChecker.GetType().GetMethod("UpdateAfterStaleRequest", new[] { typeof(string), typeof(DateTime) }).Invoke(connectionChecker, new object[] { bankAccount, dt }), 10);

                // Unlike the NIP variant, CheckResult is cast to an array here, so each matching
                // subject is queued separately.
                object[] subjects = (object[])obj.GetType().GetProperty("CheckResult").GetValue(obj, null);
                object p = obj.GetType().GetProperty("Error").GetValue(obj, null);

                if (p != null)
                {
                    KodBledu = (string)p.GetType().GetProperty("ErrorCode").GetValue(p, null);
                    KomunikatBledu = (string)p.GetType().GetProperty("ErrorDescription").GetValue(p, null);
                    result = Convert.ToInt32(KodBledu.Substring(2));
                    return result;
                }

                // Read only after the error check, so on a service error RequestId keeps its
                // earlier value.
                RequestId = (string)obj.GetType().GetProperty("RequestId").GetValue(obj, null);

                if (instancjaXLStatusWVatCheckerClass == 0)
                {
                    result = -1;
                    return result;
                }

                if (subjects != null)
                {
                    for (int i = 0; i < subjects.Length; i++)
                    {
                        // The queried account number is stored as the record identifier for every
                        // subject found.
                        VatStatusChecker.PobranyPodatnik pp = CreatePobranyPodatnik(bankAccount, subjects[i]);
                        WrzucPodatnikaDoKolejki(pp);
                    }
                }
                result = 1;
            }
            catch (DownloadAssemblyException e1)
            {
                HandleDownloadAssemblyException(e1);
            }
            catch (DownloadVatStatusException e2)
            {
                HandleDownloadVatStatusException(e2);
            }
            catch (Exception e3)
            {
                HandleException(e3);
            }
            return result;
        }


        /// <summary>
        /// Pobiera informacje o podatkowych podmiotach po ich numerze konta
        /// </summary>
        /// <param name="bankAccount">Lista numerów kont oddzielonych przecinkiem</param>
        /// <param name="lDate">Nowa data informacji w slowniku</param>
        /// <returns>-1 - gdy wystąpił błąd;<br/>1 - gdy operacja zakończyła się pomyślnie</returns>
        public int FindManyBasedOnBankAccount(string bankAccount, int lDate)
        {
            int result = -1;
            try
            {
                DateTime dt = DataClarionNaDateTime(lDate);
                if (vatStatusAssembly == null || connectionChecker == null)
                    LoadVatStatusLibrary();

                // Same comma split and 20-second limit as FindManyBasedOnNip, with account numbers
                // as the items.
                object obj = RunWithTimeout(() => connectionChecker.GetType().GetMethod("UpdateAfterStaleRequest", new[] { typeof(List<string>), typeof(DateTime) }).Invoke(connectionChecker, new object[] { bankAccount.Split(',').ToList(), dt }), 20);

                object[] ps = (object[])obj.GetType().GetProperty("CheckResults").GetValue(obj, null);
                RequestId = (string)obj.GetType().GetProperty("RequestId").GetValue(obj, null);

                if (instancjaXLStatusWVatCheckerClass == 0)
                {
                    result = -1;
                    return result;
                }

                for (int i = 0; i < (ps != null ? ps.Length : 0); i++)
                {
                    object p = ps[i];
                    // The per-entry identifier comes from the result, not from the input list, so
                    // records follow the result order.
                    string acct = (string)p.GetType().GetProperty("AccountIdentifier").GetValue(p, null);
                    object error = p.GetType().GetProperty("EntryError").GetValue(p, null);

                    if (error != null)
                    {
                        // Same rule as the NIP batch: status 9 only for codes -104 to -115, and
                        // other entry errors are dropped.
                        if (IsValidationError(error))
                        {
                            WrzucPodatnikaDoKolejki(PobranyPodatnik.NiepoprawnyPodatnik(acct
                                                        , (string)p.GetType().GetProperty("AccountIdentifier").GetValue(p, null)
                                                        , RequestId
                                                        , 9));
                        }
                        continue;
                    }

                    object[] subjects = (object[])p.GetType().GetProperty("Subjects").GetValue(p, null);

                    // Accounts with no owner found are still reported to the host, with status 0.
                    if (subjects == null || subjects.Length == 0)
                    {
                        WrzucPodatnikaDoKolejki(PobranyPodatnik.NiepoprawnyPodatnik(acct
                                                    , (string)p.GetType().GetProperty("AccountIdentifier").GetValue(p, null)
                                                    , RequestId
                                                    , 0));
                    }

                    for (int j = 0; j < (subjects != null ? subjects.Length : 0); j++)
                    {
                        WrzucPodatnikaDoKolejki(CreatePobranyPodatnik(acct, subjects[j]));
                    }
                }
                result = 1;
            }
            catch (DownloadAssemblyException e1)
            {
                HandleDownloadAssemblyException(e1);
            }
            catch (DownloadVatStatusException e2)
            {
                HandleDownloadVatStatusException(e2);
            }
            catch (Exception e3)
            {
                HandleException(e3);
            }
            return result;
        }
        #endregion

        #region metody prywatne
        /// <summary>
        /// Runs the work on the thread pool and waits at most the given seconds. On timeout the
        /// task is not cancelled; the call only stops waiting for it.
        /// </summary>
        private T RunWithTimeout<T>(Func<T> action, int seconds)
        {
            Task<T> task = Task.Run(action);
            // If the task faults, Wait throws before Result is read, with the same wrapping
            // already described in CheckStatus.
            if (task.Wait(TimeSpan.FromSeconds(seconds)))
                return task.Result;
            // The TimeoutException reaches the callers' general catch, so it becomes 2 or -1 with
            // this message in KomunikatBledu.
            throw new TimeoutException(string.Format("Przekroczono limit czasu oczekiwania na odpowiedź ({0} s).", seconds));
        }

        private void ReadStatusFromLibrary()
        {
            // Reads the library object's state after CheckStatus, so the property names and types
            // here must match the loaded library. The byte casts unbox and need exact byte values.
            NIP = (string)vatStatusChecker.GetType().GetProperty("NIP").GetValue(vatStatusChecker, null);
            RequestDate = (string)vatStatusChecker.GetType().GetProperty("RequestDate").GetValue(vatStatusChecker, null);
            Status = (byte)vatStatusChecker.GetType().GetProperty("Status").GetValue(vatStatusChecker, null);
            KodWeryfikacjiVAT = (byte)vatStatusChecker.GetType().GetProperty("KodWeryfikacjiVAT").GetValue(vatStatusChecker, null);
            StatusDescription = (string)vatStatusChecker.GetType().GetProperty("StatusDescription").GetValue(vatStatusChecker, null);
        }

        private void HandleException(Exception e)
        {
            // Joins the message of every exception in the chain with "; ". A timeout yields a
            // single message, while a library error shows the wrapper and inner messages in order.
            KomunikatBledu = "Wystąpił nieoczekiwany wyjątek w bibliotece VATstatus XL. " + string.Join("; ", GetExceptionMessages(e));

        }

        private string[] GetExceptionMessages(Exception e)
        {
            List<string> eMsg = new List<string>();

            // Follows only InnerException, outermost first. Of an AggregateException with several
            // inner exceptions, only the first one is included.
            while (e != null)
            {
                eMsg.Add(e.Message);
                e = e.InnerException;
            }

            return eMsg.ToArray();
        }

        private void HandleDownloadVatStatusException(DownloadVatStatusException e)
        {
            // The library's download error message is passed on as it is.
            KomunikatBledu = e.Message;
        }

        private void HandleDownloadAssemblyException(DownloadAssemblyException e)
        {
            // Prefers the inner exception's message and falls back to the outer one. A period is
            // added only when missing, so the advice sentence always starts after exactly one
            // period.
            KomunikatBledu = "Błąd połączenia z Internetem, nie można pobrać biblioteki: " + (e.InnerException?.Message ?? e.Message);
            if (!KomunikatBledu.EndsWith("."))
                KomunikatBledu = KomunikatBledu + ".";
            KomunikatBledu = KomunikatBledu + " Sprawdź połączenie z Internetem.";
        }

        private void LoadVatStatusLibrary()
        {
            try
            {
                //SecurityProtocolType wymagany do połączenia przez protokół 'https'
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                // The adapter is stored in the shared Connection member and disposed in finally,
                // whether the load succeeds or fails, so it lives only for the load.
                Connection = new OleDBAdapter(connectionString);

                vatStatusAssembly = VatStatusAssembly.Load();

                // Assembly.CreateInstance returns null when the named type is absent. The later
                // reflected calls on that object then throw and end in HandleException.
                vatStatusChecker = vatStatusAssembly.CreateInstance("Dalnerix.LORDAVEL.Internet.WS.VATStatus.VatStatusChecker");
                // Builds the connection checker through its constructor taking one argument, with
                // true as the value.
                connectionChecker = vatStatusAssembly.CreateInstance("Dalnerix.LORDAVEL.Internet.WS.VATStatus.XLCallbackConnectionChecker", false, BindingFlags.CreateInstance, null, new object[] { true }, null, null);
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Copies one library subject into the record layout the host expects. Nullable dates
        /// become Clarion dates or 0, and a missing virtual-account flag becomes false.
        /// </summary>
        private VatStatusChecker.PobranyPodatnik CreatePobranyPodatnik(string identyfikator, object p)
        {
            VatStatusChecker.PobranyPodatnik pp = new VatStatusChecker.PobranyPodatnik();

            string nip = (string)p.GetType().GetProperty("NipKontaBankowego").GetValue(p, null);
            // The account array is joined with commas. A null array makes string.Join throw, which
            // ends the whole calling method with -1.
            string nrRachunkowBankowych = string.Join(",", (string[])p.GetType().GetProperty("NrRachunkowBankowych").GetValue(p, null));
            bool posiadaWirtualneKonta = ((bool?)p.GetType().GetProperty("PosiadacKontaWirtualne").GetValue(p, null)) ?? false;
            DateTime? dataRejestracjiPodatnika = (DateTime?)p.GetType().GetProperty("DataRejestracjiPodatnikaWynikdCRBP").GetValue(p, null);
            DateTime? dataOdmowyRejestracjiPodatnika = (DateTime?)p.GetType().GetProperty("DataOdmowyRejestracjiPodatnikaWynikdCRBP").GetValue(p, null);
            DateTime? dataWykresleniaOdmowyPodatnika = (DateTime?)p.GetType().GetProperty("DataWykresleniaPodatnikaWynikdCRBP").GetValue(p, null);
            DateTime? dataPrzywroceniaPodatnika = (DateTime?)p.GetType().GetProperty("DataPrzywroceniaPodatnikaWynikdCRBP").GetValue(p, null);
            // The status word is mapped by ParseStatusVat, so an unknown or null word gives -1.
            short statusVAT = ParseStatusVat((string)p.GetType().GetProperty("StatusVAT").GetValue(p, null));

            int DtR = 0;
            if (dataRejestracjiPodatnika.HasValue == true)
                DtR = DateTimeNaDataClarion(dataRejestracjiPodatnika.Value);

            int DtOdR = 0;
            if (dataOdmowyRejestracjiPodatnika.HasValue == true)
                DtOdR = DateTimeNaDataClarion(dataOdmowyRejestracjiPodatnika.Value);

            int DtWdR = 0;
            if (dataWykresleniaOdmowyPodatnika.HasValue == true)
                DtWdR = DateTimeNaDataClarion(dataWykresleniaOdmowyPodatnika.Value);

            int DtPivR = 0;
            if (dataPrzywroceniaPodatnika.HasValue == true)
                DtPivR = DateTimeNaDataClarion(dataPrzywroceniaPodatnika.Value);

            pp.Identyfikator = identyfikator;
            pp.Nip = nip;
            pp.NrRachunkowBankowych = nrRachunkowBankowych;
            pp.PosiadaWirtualneKonta = posiadaWirtualneKonta;
            pp.DataOdmowyRejestracjiPodatnika = DtOdR;
            pp.DataRejestracjiPodatnika = DtR;
            pp.DataWykresleniaOdmowyPodatnika = DtWdR;
            pp.DataPrzywroceniaPodatnika = DtPivR;
            // Takes RequestId from the instance, so callers must set it from the current response
            // before building records.
            pp.RequestId = RequestId;
            pp.StatusVAT = statusVAT;

            return pp;
        }

        private void WrzucPodatnikaDoKolejki(VatStatusChecker.PobranyPodatnik pp)
        {
            // The record is copied into unmanaged memory and freed as soon as the callback
            // returns, so the host must copy what it needs during the callback. The BStr fields
            // are converted to native strings by StructureToPtr and freed by DestroyStructure.
            IntPtr pPP = Marshal.AllocHGlobal(Marshal.SizeOf(pp));
            // fDeleteOld is false because the block was just allocated and holds no earlier
            // strings to free.
            Marshal.StructureToPtr(pp, pPP, false);

            // The callback runs synchronously, so the host must finish with the record before this
            // method continues.
            if (callbackWrzucPodatnikow != null)
                callbackWrzucPodatnikow(instancjaXLStatusWVatCheckerClass, adresKolejki, (int)pPP);

            Marshal.DestroyStructure(pPP, typeof(VatStatusChecker.PobranyPodatnik));
            Marshal.FreeHGlobal(pPP);
        }

        private static bool IsValidationError(object error)
        {
            try
            {
                // Uses the same ErrorCode rule as the single lookups: the first two characters are
                // dropped and the rest is parsed.
                int code = Convert.ToInt32(((string)error.GetType().GetProperty("ErrorCode").GetValue(error, null)).Substring(2));
                // Both bounds are exclusive, so -104 through -115 count as validation errors while
                // -103 and -116 do not.
                return code < -103 && code > -116;
            }
            catch
            {
                // A missing property, a null code or an unparsable number all mean "not a
                // validation error", so that entry is skipped rather than ending the batch.
                return false;
            }
        }

        private short ParseStatusVat(string st)
        {
            // Exact, case-sensitive comparisons, so a word such as "tak" or one with spaces maps
            // to -1.
            if (st == "TAK") return 1;
            if (st == "ZW") return 2;
            if (st == "NIE") return 0;
            return -1;
        }
        #endregion
    }
}
