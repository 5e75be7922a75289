/*
 * Data carriers for one transakcije row: SelriNixTask holds the values GetUnprocessedTasks reads,
 * and SelriNixTaskResult holds what UpdateTask writes back to that row.
 */
using System;
using LanlaVio.Fiskalizacija;

namespace LanlaVio
{
    public class SelriNixTask
    {
        /// <summary>
        /// Filled from RacunID, the row key UpdateTask matches on; TaskTypeId comes from the TaskID
        /// column.
        /// </summary>
        public int TaskId { get; set; }
        public int TaskTypeId { get; set; }
        public string BrojRacuna { get; set; }
        public string PoslovniProstor { get; set; }
        public string NaplatniUredjaj { get; set; }
        public string OIB { get; set; }
        public string OIBOperatera { get; set; }
        public DateTime DatumVrijemeIzdavanja { get; set; }
        public int OznakaSlijednosti { get; set; }

        public int USustavuPDVa { get; set; }
        public decimal UkupanIznos { get; set; }
        public int NacinPlacanja { get; set; }
        public string NazivNaknade { get; set; }
        public decimal IznosNaknade { get; set; }
        public string Paragon { get; set; }
        public int NaknadnaDostava { get; set; }

        // Izmjena poslovnog prostora
        public AdresniPodatakType Adresa { get; set; }
        public string RadnoVrijeme { get; set; }
        public bool ZatvaranjePoslovnogProstora { get; set; }
        /// <summary>
        /// GetUnprocessedTasks sets neither Adresa nor SpecificnaNamjena; the address arrives in
        /// the separate string fields below.
        /// </summary>
        public string SpecificnaNamjena { get; set; }
        /// <summary>
        /// Holds DateTime.MinValue when DatumOd is null in the row.
        /// </summary>
        public DateTime DatumPocetkaPrimjene { get; set; }
        public string BrojPoste { get; set; }
        public string KucniBroj { get; set; }
        public string KucniBrojDodatak { get; set; }
        public string Naselje { get; set; }
        public string Opcina { get; set; }
        public string Ulica { get; set; }
    }

    public class SelriNixTaskResult
    {
        /// <summary>
        /// The private setter means it is fixed by the constructor, and UpdateTask does not write
        /// it to the table.
        /// </summary>
        public int TaskTypeId { get; private set; }

        public string IdentifikatorPoruke { get; set; }
        /// <summary>
        /// A null time is left out of the OleDb UPDATE and is bound as a null value for MySQL.
        /// </summary>
        public DateTime? VrijemeSlanja { get; set; }
        public DateTime? VrijemeObrade { get; set; }
        public string JIR { get; set; }
        public string Opis { get; set; }
        public int TaskStatus { get; set; }
        public string ZKI { get; set; }

        public SelriNixTaskResult(int taskTypeId)
        {
            this.TaskTypeId = taskTypeId;
        }
    }
}
