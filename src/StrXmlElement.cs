namespace Dalnerix.LORDAVEL.Internet
{
    /// <summary>
    /// Names of the receipt (UPO) elements that FormatUpo reads.
    /// </summary>
    internal static class StrXmlElement
    {
        /// <summary>
        /// Each value must match the receipt's element name exactly, including case, because XML
        /// names are case-sensitive.
        /// </summary>
        public const string KodFormularza = "KodFormularza";
        public const string WariantFormularza = "WariantFormularza";
        public const string CelZlozenia = "CelZlozenia";
        public const string DataWplywu = "DataWplywu";
        public const string CzasWplywu = "CzasWplywu";
        public const string SystemOpisujacy = "SystemOpisujacy";
        public const string SystemInformatyczny = "SystemInformatyczny";
        public const string NoweDane = "NoweDane";
        public const string AdresZlozenia = "AdresZlozenia";
        public const string NIP = "NIP";
        public const string PelnaNazwa = "PelnaNazwa";
        public const string Identyfikator = "Identyfikator";
        public const string MFUPO = "MFUPO";
        public const string Typ = "Typ";
        public const string NazwaFormularza = "NazwaFormularza";
    }
}
