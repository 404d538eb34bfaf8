/*
 * Wraps the checkVatService SOAP client as a COM class. CheckVatNumber or CheckVatApproxNumber
 * cleans the inputs, calls the service and stores the answer in private fields, and the read-only
 * properties expose those fields to the COM caller. Each call returns 0 on success, 1 when the VAT
 * number is missing or blank, and 2 when the service throws, with the message mapped by
 * HandleException. The address properties split the stored address on line breaks and apply the
 * postal-code pattern that Resolvers.PostalCodeFormats gives for the country code kept from the
 * last successful call.
 */
using System;
using System.Linq;
using Dalnerix.LORDAVEL.Internet.VATInformationExchangeSystem;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Dalnerix.LORDAVEL.Internet
{
    [ClassInterface(ClassInterfaceType.None), Guid("1DB287E5-EC6C-47B1-87E2-1FEFD7E68B45"),
    ProgId("CALREBEX.XLXLAktualizacje.VIES.2022.0")]
    public class VIES : IXLVIES
    {
        private string m_cntName;
        private string m_cntAdress;
        private DateTime m_queryDate;
        private bool m_valid;
        private string m_requestIdentifier;
        /// <summary>
        /// Null means the last call was rejected for a blank VAT number, so ErrorMessage returns
        /// its fixed fallback text. Empty means the last call succeeded, and any other text was set
        /// by HandleException.
        /// </summary>
        private string m_soapError;
        /// <summary>
        /// Set only after a successful call, from the code the service handed back; it picks the
        /// postal-code pattern for the address properties.
        /// </summary>
        private string m_countryCode;



        public string CntName { get { return m_cntName; } }
        public string CntAdress
        {
            get
            {
                string postalCodePattern = Resolvers.PostalCodeFormats.GetPattern(m_countryCode);
                // With no pattern for the country, the stored address is returned as is, even when
                // it is null.
                if (String.IsNullOrEmpty(postalCodePattern)) return m_cntAdress;

                Regex r = new Regex("\\s*" + postalCodePattern + "\\s*");
                // Split accepts both CRLF and a bare LF and always yields at least one element, so
                // the last-line index holds even for a null address.
                String[] lines = (m_cntAdress ?? "").Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.None);
                Match m = r.Match(lines[lines.Length - 1]);
                if (m.Success)
                {
                    // The last line is replaced by group 1 of the country's pattern, appended
                    // right after the earlier lines with no separator; for a one-line address
                    // Take(0) leaves only that group. If the pattern has no capture group,
                    // Groups[1] is empty and the last line just drops out.
                    return String.Join(Environment.NewLine, lines.Take(Math.Max(0, lines.Length - 1))) + m.Groups[1];
                }

                return m_cntAdress ?? String.Empty;
            }
        }
        public int RequestDate { get { return Utils.Clarion.DateTimeNaDataClarion(m_queryDate); } }
        public byte VatNumberState
        {
            get
            {
                // Gives 1 for a valid number and 0 otherwise, including before any check has run.
                if (m_valid) return 1;
                return 0;
            }
        }
        public string RequestIdentifier { get { return m_requestIdentifier; } }
        public string ErrorMessage
        {
            get
            {
                return m_soapError ?? "WlasneBledy";
            }
        }
        public string CntPostalCode
        {
            get
            {
                string postalCodePattern = Resolvers.PostalCodeFormats.GetPattern(m_countryCode);
				if (String.IsNullOrEmpty(postalCodePattern)) return String.Empty;

                // Wrapping the whole pattern in an outer group makes it group 1, ahead of any
                // groups inside the pattern, so the full postal code is returned.
                Regex r = new Regex("(" + postalCodePattern + ")");
				String[] lines = (m_cntAdress ?? "").Split(new string [] { Environment.NewLine, "\n" }, StringSplitOptions.None);
                Match m = r.Match(lines[lines.Length - 1]);
                // When the last line holds no postal code, the whole address is searched and the
                // first match is taken.
                if (!m.Success)
                {
                    m = r.Match(m_cntAdress ?? "");
                }
                if (m.Success)
                {
                    return m.Groups[1].Value;
                }

                return String.Empty;
            }
        }
        public string CntCity
        {
            get
            {
                var postalCodePattern = Resolvers.PostalCodeFormats.GetPattern(m_countryCode);
				if (String.IsNullOrEmpty(postalCodePattern)) return String.Empty;

                // The city is everything after the postal code and one space, up to the end of
                // that line, since . does not match a newline. For example, '00-950 Warszawa'
                // gives 'Warszawa' when the pattern matches '00-950'.
                Regex r = new Regex(postalCodePattern + " (?<miasto>.*)");
				String[] lines = (m_cntAdress ?? "").Split(new string [] { Environment.NewLine, "\n" }, StringSplitOptions.None);
                Match m = r.Match(lines[lines.Length - 1]);
                if (!m.Success)
                {
                    m = r.Match(m_cntAdress ?? "");
                }
                // A successful match always has at least one group, so only m.Success decides
                // here.
                if (m.Success && m.Groups.Count > 0)
                {
                    // Returns the text after the postal code, whatever groups the pattern has of
                    // its own.
                    var city = m.Groups["miasto"].Value;
                    return city;
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Starting with empty strings makes the properties return empty text instead of null
        /// before the first check; the query date starts at construction time.
        /// </summary>
        public VIES()
        {
            
            m_cntName = String.Empty;
            m_cntAdress = String.Empty;
            m_queryDate = DateTime.Now;
            m_requestIdentifier = String.Empty;
            m_soapError = String.Empty;
            m_countryCode = String.Empty;
        }

		/// <summary>
		/// Przycina białe znaki na początku i końcu adresu oraz nazwy kontrahenta.
		/// </summary>
		private void TrimNameAndAddress()
		{
			// The service may leave these fields null, hence the null-conditional trims.
			m_cntAdress = m_cntAdress?.Trim();
			m_cntName = m_cntName?.Trim();
		}

		/// <summary>
		/// Sprawdza czy podane kod kraju i numer identyfikacyjny zawierają choć jeden znak.
		/// </summary>
		private bool NonemptyArguments(ref string countryCode, ref string vatNumber)
		{
			if (vatNumber == null)
				return false;

			// Spaces and hyphens are removed, so ' 123-456 78' becomes '12345678', and the cleaned
			// value reaches the caller through ref.
			vatNumber = vatNumber.Replace(" ", "").Replace("-", "");

			if (vatNumber.Length == 0)
				return false;

			// A null or blank country code falls back to 'PL', while a non-blank code is passed on
			// untrimmed.
			if (countryCode == null)
			{
				countryCode = "PL";
				return true;
			}

			if (countryCode.Trim().Length == 0)
			{
				countryCode = "PL";
			}
			
			return true;
		}



        public byte CheckVatNumber(string countryCode, string vatNumber)
        {
            // A blank VAT number skips the service call and leaves all earlier results in place;
            // only m_soapError is reset, to null.
            if (!NonemptyArguments(ref countryCode, ref vatNumber))
            {
                m_soapError = null;
                return 1;
            }

            try
            {
                using (checkVatService service = new checkVatService())
                {
                    // The service may rewrite countryCode and vatNumber through ref, and its
                    // return value becomes the query date.
                    m_queryDate = service.checkVat(ref countryCode, ref vatNumber, out m_valid, out m_cntName, out m_cntAdress);
                }
                m_countryCode = countryCode;
                // This call returns no request identifier, so any identifier left from an earlier
                // approximate check is cleared.
                m_requestIdentifier = String.Empty;
                m_soapError = String.Empty;
                TrimNameAndAddress();
                return 0;
            }
            catch (Exception ex)
            {
                // On failure the previous country code and request identifier are kept, and
                // m_soapError holds the mapped message.
                HandleException(ex);
                return 2;
            }
        }

        public byte CheckVatApproxNumber(string countryCode, string vatNumber, string requesterCountryCode, string requesterVatNumber)
        {
            if (!NonemptyArguments(ref countryCode, ref vatNumber))
            {
                m_soapError = null;
                return 1;
            }

            try
            {
                // Trader details are sent as null, and the match codes returned for them are not
                // kept.
                string traderCompanyType = null, traderStreet = null, traderPostcode = null, traderCity = null;
                matchCode nameMatch, companyTypeMatch, streetMatch, postcodeMatch, cityMatch;
                bool nameMatchSpecified, companyTypeMatchSpecified, streetMatchSpecified, postcodeMatchSpecified, cityMatchSpecified;
                // m_cntName goes by ref as the trader name, so it is cleared to null first and
                // then read back from that argument.
                m_cntName = null;
                using (checkVatService service = new checkVatService())
                {
                    // The requester's country code and VAT number are passed as given, and
                    // m_requestIdentifier is filled from the response.
                    m_queryDate = service.checkVatApprox(ref countryCode, ref vatNumber, ref m_cntName, ref traderCompanyType, ref traderStreet, ref traderPostcode, ref traderCity,
                        requesterCountryCode, requesterVatNumber, out m_valid, out m_cntAdress,
                        out nameMatch, out nameMatchSpecified, out companyTypeMatch, out companyTypeMatchSpecified, out streetMatch, out streetMatchSpecified,
                        out postcodeMatch, out postcodeMatchSpecified, out cityMatch, out cityMatchSpecified, out m_requestIdentifier);
                }
                m_countryCode = countryCode;
                m_soapError = String.Empty;
                TrimNameAndAddress();
                return 0;
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return 2;
            }
        }

        private void HandleException(Exception ex)
        {
            // Matching uses the upper-cased message, so 'timeout' and 'TIMEOUT' pick the same
            // branch. Several branches append the original message, and any message not listed
            // falls to the default branch with its text attached.
            string msg = ex.Message.ToUpper();
            switch( msg )
            {
                case "INVALID_INPUT": m_soapError = "Błedny parametr wejściowy!";
                    break;
                case "SERVICE_UNAVAILABLE": m_soapError = "Wewnętrzny błąd serwera!";
                    break;
                case "MS_UNAVAILABLE": m_soapError = "Kraj nieobsługiwany! (" + ex.Message + ")";
                    break;
                case "TIMEOUT": m_soapError = "Przekroczono czas oczekiwania na odpowiedź. Spróbuj ponownie później.";
                    break;
                case "SERVER_BUSY": m_soapError = "Wewnętrzny błąd aplikacji! (" + ex.Message + ")";
                    break;
                case "GLOBAL_MAX_CONCURRENT_REQ": m_soapError = "Limit wejściowy został przekroczony! (" + ex.Message + ")";
                    break;
                case "MS_MAX_CONCURRENT_REQ": m_soapError = "Limit zapytań dla kraju został przekroczony! (" + ex.Message + ")";
                    break;
                default:
                    m_soapError = "Nieznany błąd! " + ex.Message;
                    break;
            }
        }
    }
}
