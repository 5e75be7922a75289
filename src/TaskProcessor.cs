/*
 * Runs a background polling thread that, on each pass, reads one unprocessed task from the
 * database and builds a fiscalization request from it. The request goes to the tax administration
 * through FiskalConnector, and the outcome is written back with UpdateTask. StartTaskProcessor
 * creates and starts the thread once. StopTaskProcessor clears a shared running flag, which the
 * loop reads only at the top of each pass. Invoice tasks become a signed RacunZahtjev with a ZKI,
 * workplace registration tasks become a PoslovniProstor, and any other task type is marked as an
 * error.
 */
using LanlaVio.Fiskalizacija;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace LanlaVio
{
    class TaskProcessor
    {
        #region Variables
        /// <summary>
        /// Worker thread created by StartTaskProcessor; once assigned it is never reset to null
        /// here.
        /// </summary>
        Thread taskProcessor;
        /// <summary>
        /// Shared with the worker thread: the loop runs while this is true, so clearing it stops
        /// the thread only after the current pass and its sleep finish.
        /// </summary>
        bool taskProcessorRunning;
        #endregion

        #region Public functions

        public TaskProcessor()
        {

        }

        public void StartTaskProcessor()
        {
            // A second call finds the thread already created and only logs, so at most one worker
            // thread is started per instance.
            if (taskProcessor == null)
            {
                taskProcessor = new Thread(ProcessTasks);
                // Set before Start so the loop's first check of the flag sees true and the thread
                // does not exit immediately.
                taskProcessorRunning = true;
                taskProcessor.Start();
            }
            else
            {
                Static.LogToFile("Unable to start TaskProcessor thread. Thread is already running.");
            }
        }

        public void StopTaskProcessor()
        {
            // Does not wait for or abort the thread; it leaves the loop the next time the
            // condition is checked.
            taskProcessorRunning = false;
        }
        #endregion

        #region Private functions

        /// <summary>
        /// Polling loop for unprocessed tasks
        /// </summary>
        private void ProcessTasks()
        {
            Static.LogToFile("Starting TaskProcessor thread.");
            while (taskProcessorRunning)
            {
                // A new wrapper is created on each pass and shared by the read and the UpdateTask
                // calls for that task.
                DatabaseWrapper databaseWrapper = new DatabaseWrapper();
                // Only one task is fetched per pass, so with the sleep at the end at most one task
                // is handled per configured interval.
                SelriNixTask unprocessedTask = databaseWrapper.GetUnprocessedTasks();
                if (unprocessedTask != null)
                {
                    FiskalConnector fiskalConnector = null;

                    // The integer type id selects the request to build; values 1 and 2 match
                    // TaskTypeId, anything else falls to default.
                    switch (unprocessedTask.TaskTypeId)
                    {
                        case (int)TaskTypeId.ProcessInvoice:
                            Static.LogToFile("--- Slanje racuna na poreznu upravu. RacunID: " + unprocessedTask.TaskId);
                            RacunZahtjev racunZahtjev = new RacunZahtjev();
                            // The header time uses the format dd.MM.yyyyTHH:mm:ss: two-digit day
                            // and month, four-digit year, a literal T and 24-hour time. A fresh
                            // GUID identifies the message and is later stored as
                            // IdentifikatorPoruke.
                            ZaglavljeType zaglavlje = new ZaglavljeType()
                            {
                                DatumVrijeme = DateTime.Now.ToString("dd.MM.yyyyTHH:mm:ss"),
                                IdPoruke = Guid.NewGuid().ToString()
                            };
                            racunZahtjev.Zaglavlje = zaglavlje;

                            RacunType racun = new RacunType();
                            racunZahtjev.Racun = racun;

                            racun.BrRac = new BrojRacunaType()
                            {
                                BrOznRac = unprocessedTask.BrojRacuna,
                                OznNapUr = unprocessedTask.NaplatniUredjaj,
                                OznPosPr = unprocessedTask.PoslovniProstor
                            };
                            racun.Oib = unprocessedTask.OIB;
                            racun.OibOper = unprocessedTask.OIBOperatera;
                            racun.DatVrijeme = unprocessedTask.DatumVrijemeIzdavanja.ToString("dd.MM.yyyyTHH:mm:ss");
                            // The cast maps by enum order, so 0 becomes N and 1 becomes P; the
                            // cast itself does not reject other integers.
                            racun.OznSlijed = (OznakaSlijednostiType)unprocessedTask.OznakaSlijednosti;
                            // Only the value 1 counts as true; 0, 2 or any other value gives
                            // false. The same rule applies to NaknadnaDostava below.
                            racun.USustPdv = unprocessedTask.USustavuPDVa == 1;
                            racun.IznosUkupno = unprocessedTask.UkupanIznos.ConvertCurrencyToString();
                            // Maps by declaration order: 0 G, 1 K, 2 C, 3 T, 4 O.
                            racun.NacinPlac = (NacinPlacanjaType)unprocessedTask.NacinPlacanja;
                            racun.NakDost = unprocessedTask.NaknadnaDostava == 1;

                            // At most one fee is sent, and only when a fee name is present; with
                            // an empty or null name Naknade is not assigned.
                            if (!String.IsNullOrEmpty(unprocessedTask.NazivNaknade))
                            {
                                racun.Naknade = new NaknadaType[1];
                                racun.Naknade[0] = new NaknadaType()
                                {
                                    NazivN = unprocessedTask.NazivNaknade,
                                    IznosN = unprocessedTask.IznosNaknade.ConvertCurrencyToString()
                                };
                            }

                            try
                            {
                                // Certificate path, password and service URL come from settings;
                                // any failure here leaves fiskalConnector null.
                                fiskalConnector = new FiskalConnector(new X509Certificate2(Properties.Settings.Default.CertificatPath, Properties.Settings.Default.CertificatePassword), new Uri(Properties.Settings.Default.FiskalURL));
                            }
                            catch (Exception ex)
                            {
                                // The password is masked in the log while the path and URL are
                                // written out to help find the misconfigured setting.
                                Static.LogToFile("EXCEPTION: " + ex.Message + "\nCertificatePath: " + Properties.Settings.Default.CertificatPath + "\nCertificatePass: ***" + "\nFiskalURL: " + Properties.Settings.Default.FiskalURL);
                            }

                            // When the connector could not be created no UpdateTask call is made,
                            // so the task row is left as it was.
                            if (fiskalConnector != null)
                            {
                                // The ZKI is computed from the same formatted values that go into
                                // the request (OIB, time string, invoice number parts and total
                                // string).
                                string zkiKod = fiskalConnector.GetZastitniKod(racun.Oib, racun.DatVrijeme, racun.BrRac.BrOznRac, racun.BrRac.OznPosPr, racun.BrRac.OznNapUr, racun.IznosUkupno);
                                // Set before PotpisiRacun so the protection code is part of the
                                // request object that gets signed and sent.
                                racun.ZastKod = zkiKod;
                                FiskalConnectorRacunOdgovor connectorOdgovor = fiskalConnector.PotpisiRacun(racunZahtjev);
                                if (connectorOdgovor != null)
                                {
                                    SelriNixTaskResult taskResult = null;
                                    // A response with no Greske array is treated as success; only
                                    // then are the JIR and processing time stored.
                                    if (connectorOdgovor.RacunOdgovor.Greske == null)
                                    {
                                        taskResult = new SelriNixTaskResult(unprocessedTask.TaskTypeId)
                                        {
                                            IdentifikatorPoruke = racunZahtjev.Zaglavlje.IdPoruke,
                                            JIR = connectorOdgovor.RacunOdgovor.Jir,
                                            VrijemeObrade = connectorOdgovor.RacunOdgovor.Zaglavlje.DatumVrijeme.ParseDateTimeString(),
                                            VrijemeSlanja = zaglavlje.DatumVrijeme.ParseDateTimeString(),
                                            ZKI = zkiKod,
                                            Opis = "SUCCESS.",
                                            TaskStatus = (int)TaskStatus.Processed
                                        };
                                    }
                                    else
                                    {
                                        string errorGreske = "ERROR: ";

                                        // Each error is appended as code, "; Msg: ", message, with
                                        // no separator between entries. For example, codes A and B
                                        // with messages x and y give "ERROR: A; Msg: xB; Msg: y".
                                        for (int i = 0; i < connectorOdgovor.RacunOdgovor.Greske.Length; i++)
                                        {
                                            errorGreske += connectorOdgovor.RacunOdgovor.Greske[i].SifraGreske + "; Msg: " + connectorOdgovor.RacunOdgovor.Greske[i].PorukaGreske;
                                        }

                                        // Error results keep the ZKI but carry no message id, JIR
                                        // or times.
                                        taskResult = new SelriNixTaskResult(unprocessedTask.TaskTypeId)
                                        {
                                            ZKI = zkiKod,
                                            Opis = errorGreske,
                                            TaskStatus = (int)TaskStatus.Error
                                        };
                                    }

                                    // The original invoice task type is passed to the result.
                                    if (!databaseWrapper.UpdateTask(unprocessedTask.TaskId, taskResult))
                                    {
                                        Static.LogToFile("ERROR: Neuspjesan update baze nakon dobivenog odgovora od PU! RacunID: " + unprocessedTask.TaskId);
                                        // Leaves the switch early so the delivery log line is
                                        // skipped; the loop still sleeps and continues with the
                                        // next pass.
                                        break;
                                    }

                                    Static.LogToFile("--- RacunID " + unprocessedTask.TaskId + " uspjesno dostavljen u poreznu upravu.");
                                }
                                else
                                {
                                    // A null response from PotpisiRacun is stored as an error; its
                                    // details are expected in the log rather than in Opis.
                                    SelriNixTaskResult taskResult = new SelriNixTaskResult(unprocessedTask.TaskTypeId)
                                    {
                                        ZKI = zkiKod,
                                        TaskStatus = (int)TaskStatus.Error,
                                        Opis = "ERROR: Greska kod potpisivanja racuna - provjeriti log."
                                    };

                                    if (!databaseWrapper.UpdateTask(unprocessedTask.TaskId, taskResult))
                                    {
                                        Static.LogToFile("ERROR: Neuspjesan update baze nakon greske kod potpisivanja racuna! RacunID: " + unprocessedTask.TaskId);
                                        break;
                                    }

                                    Static.LogToFile("--- RacunID " + unprocessedTask.TaskId + " nije uspjesno dostavljen u poreznu upravu.");
                                }
                            }

                            break;
                        case (int)TaskTypeId.ProcessWorkplaceRegistration:
                            Static.LogToFile("--- Slanje registracije poslovnog prostora na poreznu upravu. TaskId: " + unprocessedTask.TaskId);

                            // Captured once so the same time is passed in the request and stored
                            // as VrijemeSlanja in the result.
                            DateTime vrijemeSlanja = DateTime.Now;

                            // Empty address parts are turned into null so the address holds no
                            // empty-string values.
                            PoslovniProstor poslovniProstor = new PoslovniProstor(unprocessedTask.OIB,
                                                                                        unprocessedTask.PoslovniProstor,
                                                                                        new AdresaType()
                                                                                        {
                                                                                            BrojPoste = String.IsNullOrEmpty(unprocessedTask.BrojPoste) ? null : unprocessedTask.BrojPoste,
                                                                                            KucniBroj = String.IsNullOrEmpty(unprocessedTask.KucniBroj) ? null : unprocessedTask.KucniBroj,
                                                                                            KucniBrojDodatak = String.IsNullOrEmpty(unprocessedTask.KucniBrojDodatak) ? null : unprocessedTask.KucniBrojDodatak,
                                                                                            Naselje = String.IsNullOrEmpty(unprocessedTask.Naselje) ? null : unprocessedTask.Naselje,
                                                                                            Opcina = String.IsNullOrEmpty(unprocessedTask.Opcina) ? null : unprocessedTask.Opcina,
                                                                                            Ulica = String.IsNullOrEmpty(unprocessedTask.Ulica) ? null : unprocessedTask.Ulica
                                                                                        },
                                                                                        unprocessedTask.RadnoVrijeme,
                                                                                        unprocessedTask.DatumPocetkaPrimjene,
                                                                                        unprocessedTask.ZatvaranjePoslovnogProstora,
                                                                                        "00000000001",
                                                                                        vrijemeSlanja);

                            try
                            {
                                fiskalConnector = new FiskalConnector(new X509Certificate2(Properties.Settings.Default.CertificatPath, Properties.Settings.Default.CertificatePassword), new Uri(Properties.Settings.Default.FiskalURL));
                            }
                            catch (Exception ex)
                            {
                                Static.LogToFile("EXCEPTION: " + ex.Message + "\nCertificatePath: " + Properties.Settings.Default.CertificatPath + "\nCertificatePass: ***" + "\nFiskalURL: " + Properties.Settings.Default.FiskalURL);
                            }

                            if (fiskalConnector != null)
                            {
                                // Follows the same pattern as the invoice branch: null response,
                                // response with Greske, or success.
                                PoslovniProstorOdgovor poslovniProstorOdgovor = fiskalConnector.RegistracijaPoslovnogProstora(poslovniProstor);
                                if (poslovniProstorOdgovor != null)
                                {
                                    SelriNixTaskResult fiskalTaskResult = null;
                                    if (poslovniProstorOdgovor.Greske == null)
                                    {
                                        fiskalTaskResult = new SelriNixTaskResult(unprocessedTask.TaskTypeId)
                                        {
                                            IdentifikatorPoruke = poslovniProstorOdgovor.Zaglavlje.IdPoruke,
                                            VrijemeSlanja = vrijemeSlanja,
                                            VrijemeObrade = poslovniProstorOdgovor.Zaglavlje.DatumVrijeme.ParseDateTimeString(),
                                            Opis = "SUCCESS.",
                                            TaskStatus = (int)TaskStatus.Processed
                                        };
                                    }
                                    else
                                    {
                                        string errorGreske = "ERROR: ";

                                        for (int i = 0; i < poslovniProstorOdgovor.Greske.Length; i++)
                                        {
                                            errorGreske += poslovniProstorOdgovor.Greske[i].SifraGreske + "; Msg: " + poslovniProstorOdgovor.Greske[i].PorukaGreske;
                                        }

                                        fiskalTaskResult = new SelriNixTaskResult(unprocessedTask.TaskTypeId)
                                        {
                                            Opis = errorGreske,
                                            TaskStatus = (int)TaskStatus.Error
                                        };
                                    }

                                    if (!databaseWrapper.UpdateTask(unprocessedTask.TaskId, fiskalTaskResult))
                                    {
                                        Static.LogToFile("ERROR: Neuspjesan update baze nakon dobivenog odgovora od PU! TaskId: " + unprocessedTask.TaskId);
                                        // Exits the switch without the delivery log line; the pass
                                        // still ends with the sleep below.
                                        break;
                                    }

                                    Static.LogToFile("--- Registracija poslovnog prostora uspjesno dostavljena u poreznu upravu. TaskId: " + unprocessedTask.TaskId);
                                }
                                else
                                {
                                    // Records the failed registration without a message id or
                                    // times.
                                    SelriNixTaskResult fiskalTaskResult = new SelriNixTaskResult(unprocessedTask.TaskTypeId)
                                    {
                                        TaskStatus = (int)TaskStatus.Error,
                                        Opis = "ERROR: Greska kod slanja registracije poslovnog prostora - provjeriti log."
                                    };

                                    if (!databaseWrapper.UpdateTask(unprocessedTask.TaskId, fiskalTaskResult))
                                    {
                                        Static.LogToFile("ERROR: Neuspjesan update baze nakon greske kod slanja registracije poslovnog prostora! TaskID: " + unprocessedTask.TaskId);
                                        break;
                                    }

                                    Static.LogToFile("--- Poslovni prostor nije uspjesno dostavljen u poreznu upravu. TaskID: " + unprocessedTask.TaskId);
                                }
                            }

                            break;
                        default:
                            // Unknown types are not retried here: they are written back with Error
                            // status so they are not handled as plain unprocessed tasks.
                            Static.LogToFile("ERROR: Nepoznati TaskTypeId: " + unprocessedTask.TaskTypeId);
                            SelriNixTaskResult defaultTaskResult = new SelriNixTaskResult(unprocessedTask.TaskTypeId)
                            {
                                TaskStatus = (int)TaskStatus.Error,
                                Opis = String.Concat("ERROR: Nepoznati TaskTypeId: ", unprocessedTask.TaskTypeId)
                            };

                            // Unlike the other branches, a failed update here is only logged and
                            // the switch ends normally.
                            if (!databaseWrapper.UpdateTask(unprocessedTask.TaskId, defaultTaskResult))
                            {
                                Static.LogToFile(String.Format("ERROR: Greska prilikom updatea baze nakon obrade nepoznatog tipa taska. TaskId: {0}, TaskTypeId: {1}", unprocessedTask.TaskId, unprocessedTask.TaskTypeId));
                            }
                            break;
                    }
                }

                // Runs after every pass, whether or not a task was found or an exception was
                // logged.
                Thread.Sleep(Properties.Settings.Default.ThreadInterval);
            }
            // Reached only after StopTaskProcessor cleared the flag and the current pass
            // completed.
            Static.LogToFile("Stopping TaskProcessor thread.");
        }
        #endregion
    }
}
