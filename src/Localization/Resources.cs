namespace Localization.Properties
{
	/// <summary>
	/// Teksty walidatora pobierania bibliotek: ścieżki XPath odpowiedzi usługi i komunikaty ({0} to nazwa biblioteki).
	/// </summary>
	internal class Resources
	{
		internal static string RESULT => "//Wynik";

		internal static string NEW_VER_AVAILABLE => "//NowaWersja";

		internal static string MSG_USER_MESSAGE => "//KomunikatUzytkownika";

		internal static string MSG_BRAK_BIBLIOTEKI => "Usługa nie udostępnia biblioteki {0}.";

		internal static string RESULT_DOWNLOAD_EXCEPTION => "Brak odpowiedzi usługi bibliotek.";

		internal static string MSG_NO_NECESSARY_IMPLEMENTED_BUSINESS_LOGIC => "Biblioteka {0} nie jest dostępna dla tego klucza.";
	}
}
