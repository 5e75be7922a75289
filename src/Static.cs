/*
 * Helpers for rounding and formatting amounts, for parsing the header date text, and for logging
 * through Logger. Plain messages go to the LanlaVio module; request and answer objects are written
 * as JSON to the Racun or Poslovnica module.
 */
using LanlaVio.Fiskalizacija;
using Newtonsoft.Json;
using System;

namespace LanlaVio
{
    public static class Static
    {
        /// <summary>
        /// A null value converts to 0, and midpoints round to even: 2.345 gives 2.34, while 2.355
        /// gives 2.36.
        /// </summary>
        public static decimal Round(double? val)
        {
            return Math.Round(Convert.ToDecimal(val), 2);
        }

        public static DateTime ParseDateTimeString(this string dateTime)
        {
            // Reverses the DatumVrijeme text form: every 'T' becomes a space before an exact
            // parse, and any other shape throws FormatException.
            return DateTime.ParseExact(dateTime.Replace("T", " "), "dd.MM.yyyy HH:mm:ss", null);
        }

        public static string ConvertCurrencyToString(this decimal val)
        {
            // Uses the invariant culture with no grouping, so 1234.5 gives "1234.50".
            return val.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string ConvertCurrencyToString(double val)
        {
            // Uses the current culture with grouping, so 1234.5 gives "1,234.50" under en-US but
            // other separators elsewhere.
            return val.ToString("#,##0.00");
        }

        public static void LogToFile(string message)
        {
            Logger.Log(message, null, "LanlaVio");
        }

        public static void DumpRacunZahtjevToFile(RacunZahtjev racun)
        {
            string racunParsed = JsonConvert.SerializeObject(racun);
            Logger.Log("RacunZahtjev\n" + racunParsed, null, "Racun");
        }

        public static void DumpRacunOdgovorToFile(RacunOdgovor odgovor)
        {
            // Clears Signature on the caller's object before serializing, so the signature is not
            // logged and is also gone afterwards.
            odgovor.Signature = null;
            string odgovorParsed = JsonConvert.SerializeObject(odgovor);
            Logger.Log("RacunOdgovor\n" + odgovorParsed, null, "Racun");
        }

        public static void DumpPoslovniProstorZahtjevToFile(PoslovniProstorZahtjev ppz)
        {
            string pprostorParsed = JsonConvert.SerializeObject(ppz);
            Logger.Log(pprostorParsed, null, "Poslovnica");
        }

        public static void DumpPoslovniProstorOdgovorToFile(PoslovniProstorOdgovor odgovor)
        {
            odgovor.Signature = null;
            string odgovorParsed = JsonConvert.SerializeObject(odgovor);
            Logger.Log(odgovorParsed, null, "Poslovnica");
        }
    }
}
