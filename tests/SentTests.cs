using System;
using System.IO;
using Dalnerix.LORDAVEL.Internet;
using Puesc;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Replies are built with the marker names that the string store stand-in gives: root S15744 is
	/// the kind carrying KluczW; S15692 the checksum, S15800/S15822/S15850 KluczW/O/P, S15874 the
	/// SENT number, S15906/S15934 the registration and modification dates.
	/// </summary>
	public class SentTests
	{
		private const string Dokument = "<ZGL><Towar>paliwo</Towar></ZGL>";

		private static string Odpowiedz(string korzen, string suma)
		{
			return "<" + korzen + "><S15692>" + suma + "</S15692><S15800>W-1</S15800><S15822>O-2</S15822><S15850>P-3</S15850>"
				+ "<S15874>SENT20240305000001</S15874><S15906>2024-03-05T10:00:00</S15906><S15934>2024-03-07T08:30:00</S15934></" + korzen + ">";
		}

		private static void Poloz(string idDok, string notatka)
		{
			// Replies are looked for in a folder per document, under any file name.
			string folder = Directory.CreateDirectory(Path.Combine(PuescWS.MailboxFolder, idDok)).FullName;
			File.WriteAllText(Path.Combine(folder, Guid.NewGuid().ToString("N") + ".xml"), notatka);
		}

		[Fact]
		public void ASendThenItsReplyFillsTheKeysTheNumberAndTheClarionDates()
		{
			string idDok = Guid.NewGuid().ToString("N");
			SENT sent = new SENT();

			Assert.Equal(1, sent.Send(1, Dokument, "zgl.xml", "user", "haslo", idDok, 0, 0));
			Assert.Equal(1, sent.IleWyslano);
			Assert.Equal(0, sent.IleOdebrano);
			Assert.Equal("S15162", sent.Error);
			// The checksum is 40 upper-case hex digits.
			Assert.Matches("^[0-9A-F]{40}$", sent.CheckSum);

			// The reply carries the checksum in lower case, so the match must ignore case.
			Poloz(idDok, Odpowiedz("S15744", sent.CheckSum.ToLower()));
			SENT odbior = new SENT();
			// The receiving instance gets the send's counters and checksum, and 0 means the reply
			// was read.
			Assert.Equal(0, odbior.GetDocuments(sent.Korelacja, "user", "haslo", idDok, sent.CheckSum, sent.IleWyslano, sent.IleOdebrano));

			Assert.Equal(1, odbior.IleOdebrano);
			Assert.Equal("W-1", odbior.KluczW);
			Assert.Equal("O-2", odbior.KluczO);
			Assert.Equal("P-3", odbior.KluczP);
			Assert.Equal("SENT20240305000001", odbior.NumerSent);
			// Clarion day numbers: 2024-03-05 is 81517 and 2024-03-07 is 81519. The time of day is
			// dropped.
			Assert.Equal(81517, odbior.DataRejestracji);
			Assert.Equal(81519, odbior.DataModyfikacji);
		}

		[Theory]
		[InlineData("S15744", "0000000000000000000000000000000000000000", 1, "S15162")]
		[InlineData("Nieznany", "ABC", 3, "S16026NieznanyS8794")]
		public void AReplyWithAnotherChecksumOrAnUnknownRootIsNotRead(string korzen, string suma, byte status, string blad)
		{
			string idDok = Guid.NewGuid().ToString("N");
			Poloz(idDok, Odpowiedz(korzen, suma));
			SENT sent = new SENT();

			// A checksum that differs gives 1 and an unknown root gives 3. Either way no key is
			// filled.
			Assert.Equal(status, sent.GetDocuments("", "user", "haslo", idDok, "ABC", 1, 0));
			Assert.Equal(blad, sent.Error);
			Assert.Null(sent.KluczW);
		}
	}
}
