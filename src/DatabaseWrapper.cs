/*
 * Reads and writes rows of the transakcije table. GetUnprocessedTasks selects one row whose
 * task_status is Unprocessed and maps it to a SelriNixTask. UpdateTask writes a SelriNixTaskResult
 * back to the row with a given RacunID, and GetUnprocessedTasks also calls it to mark a row it
 * could not map. Each call opens its own connection from the connection string captured at
 * construction, gets provider objects from DatabaseConnectionFactory, and builds SQL in the
 * dialect chosen by the SQLConnectionType setting. Errors caught while opening, querying or
 * mapping are logged through Static.LogToFile and show up as a null task or a false result.
 */
using System;
using MySql.Data.MySqlClient;
using System.Data;
using System.Data.OleDb;

namespace LanlaVio
{
    class DatabaseWrapper
    {
        /// <summary>
        /// Read once in the constructor, so a later change to the ConnectionString setting only
        /// affects wrappers created afterwards.
        /// </summary>
        private string connectionString = string.Empty;

        public DatabaseWrapper()
        {
            this.connectionString = Properties.Settings.Default.ConnectionString;
        }

        /// <summary>
        /// Returns at most one task: the first row the database returns with task_status equal to
        /// Unprocessed. It returns null when the connection does not open, the query fails, no row
        /// matches, or the row cannot be mapped.
        /// </summary>
        public SelriNixTask GetUnprocessedTasks()
        {
            IDbConnection conn = null;
            try
            {
                conn = DatabaseConnectionFactory.GetSqlConnectionObject();
                conn.ConnectionString = connectionString;
                conn.Open();
            }
            catch (MySqlException mse)
            {
                Static.LogToFile("ERROR OPENING CONNECTION (GetUnprocessedTasks-MySql): " + mse.Message + "\n" + mse.StackTrace);
            }
            catch (OleDbException oleDbEx)
            {
                Static.LogToFile("ERROR OPENING CONNECTION (GetUnprocessedTasks-OleDb): " + oleDbEx.Message + "\n" + oleDbEx.StackTrace);
            }
            catch (Exception e)
            {
                Static.LogToFile("ERROR OPENING CONNECTION (GetUnprocessedTasks): " + e.Message + "\n" + e.StackTrace);
            }

            // The catch blocks above only log, so this check is what skips the query when opening
            // failed.
            if (conn.State == ConnectionState.Open)
            {
                SelriNixTask task = null;

                // The two dialects limit the result to one row in different places: OleDb puts TOP
                // 1 after SELECT, and MySQL puts LIMIT 1 at the end. For that reason the SELECT
                // and FROM parts are built separately around the shared column list.
                string selectClause = string.Empty;
                if (Properties.Settings.Default.SQLConnectionType == (int)Constants.SQLConnectionType.MySQL)
                    selectClause = "SELECT ";
                else
                    selectClause = "SELECT TOP 1 ";

                // The trailing space joins the list to the FROM clause. The mapping below looks
                // columns up by these same names, so renaming a column means changing both places.
                string columns = "RacunID, TaskID, BrojRacuna, PoslovniProstor, NaplatniUredaj, OIB, OibOperatera, DatumVrijemeIzdavanja, OznakaSlijednosti, PDV, UkupanIznos, NacinPlacanja, NazivNaknade, IznosNaknade, Paragon, NaknadnaDostava, Ulica, KB, KBplus, Posta, Naselje, Opcina, RV, DatumOd, ZTV ";

                string fromClause = string.Empty;
                if (Properties.Settings.Default.SQLConnectionType == (int)Constants.SQLConnectionType.MySQL)
                    fromClause = "FROM transakcije WHERE task_status = " + (int)TaskStatus.Unprocessed + " LIMIT 1;";
                else
                    fromClause = "FROM transakcije WHERE task_status = " + (int)TaskStatus.Unprocessed + ";";

                string sql = selectClause + columns + fromClause;
                IDbCommand cmd = DatabaseConnectionFactory.GetSqlCommandObject(sql, conn);
                IDataReader reader = null;
                try
                {
                    reader = cmd.ExecuteReader();
                }
                catch (Exception ex) { Static.LogToFile("EXCEPTION: GetUnprocessedTasks (" + sql + ").\n" + ex.Message); }

                // reader stays null when ExecuteReader threw, which skips the mapping and leaves
                // task null.
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        try
                        {
                            // Columns guarded by IsDBNull get defaults when null: the Unknown
                            // sequence mark, 0 for the integer and decimal fields, null for
                            // NazivNaknade and Paragon, DateTime.MinValue for DatumOd, and false
                            // for ZTV. Unguarded string columns go through Convert.ToString, which
                            // turns DBNull into an empty string. Unguarded RacunID, TaskID and
                            // DatumVrijemeIzdavanja throw on DBNull and land in the catch below.
                            // For ZTV, a non-zero number gives true.
                            task = new SelriNixTask()
                            {
                                TaskId = Convert.ToInt32(reader["RacunID"]),
                                TaskTypeId = Convert.ToInt32(reader["TaskID"]),
                                BrojRacuna = Convert.ToString(reader["BrojRacuna"]),
                                PoslovniProstor = Convert.ToString(reader["PoslovniProstor"]),
                                NaplatniUredjaj = Convert.ToString(reader["NaplatniUredaj"]),
                                OIB = Convert.ToString(reader["OIB"]),
                                OIBOperatera = Convert.ToString(reader["OibOperatera"]),
                                DatumVrijemeIzdavanja = Convert.ToDateTime(reader["DatumVrijemeIzdavanja"]),
                                OznakaSlijednosti = (reader.IsDBNull(reader.GetOrdinal("OznakaSlijednosti")) ? (int)Constants.OznakaSlijednosti.Unknown : Convert.ToInt32(reader["OznakaSlijednosti"])),
                                USustavuPDVa = (reader.IsDBNull(reader.GetOrdinal("PDV")) ? 0 : Convert.ToInt32(reader["PDV"])),
                                UkupanIznos = (reader.IsDBNull(reader.GetOrdinal("UkupanIznos")) ? 0.0m : Convert.ToDecimal(reader["UkupanIznos"])),
                                NacinPlacanja = (reader.IsDBNull(reader.GetOrdinal("NacinPlacanja")) ? 0 : Convert.ToInt32(reader["NacinPlacanja"])),
                                NazivNaknade = (reader.IsDBNull(reader.GetOrdinal("NazivNaknade")) ? null : Convert.ToString(reader["NazivNaknade"])),
                                IznosNaknade = (reader.IsDBNull(reader.GetOrdinal("IznosNaknade")) ? 0.0m : Convert.ToDecimal(reader["IznosNaknade"])),
                                Paragon = (reader.IsDBNull(reader.GetOrdinal("Paragon")) ? null : Convert.ToString(reader["Paragon"])),
                                NaknadnaDostava = (reader.IsDBNull(reader.GetOrdinal("NaknadnaDostava")) ? 0 : Convert.ToInt32(reader["NaknadnaDostava"])),
                                Ulica = Convert.ToString(reader["Ulica"]),
                                KucniBroj = Convert.ToString(reader["KB"]),
                                KucniBrojDodatak = Convert.ToString(reader["KBplus"]),
                                BrojPoste = Convert.ToString(reader["Posta"]),
                                Naselje = Convert.ToString(reader["Naselje"]),
                                Opcina = Convert.ToString(reader["Opcina"]),
                                RadnoVrijeme = Convert.ToString(reader["RV"]),
                                DatumPocetkaPrimjene = (reader.IsDBNull(reader.GetOrdinal("DatumOd")) ? DateTime.MinValue : Convert.ToDateTime(reader["DatumOd"])),
                                ZatvaranjePoslovnogProstora = (!reader.IsDBNull(reader.GetOrdinal("ZTV")) && Convert.ToBoolean(reader["ZTV"]))
                            };
                        }
                        catch (Exception ex)
                        {
                            int RacunID = Convert.ToInt32(reader["RacunID"]);
                            Static.LogToFile("EXCEPTION CreateSelriNixTask (RacunID: " + RacunID + "): " + ex.Message + "\n" + ex.StackTrace);

                            // The TaskID column holds the task type. It only sets the result's
                            // TaskTypeId; a null TaskID gives 0.
                            int taskTypeId = (reader.IsDBNull(reader.GetOrdinal("TaskID")) ? 0 : Convert.ToInt32(reader["TaskID"]));
                            // UpdateTask opens a second connection of its own, so this write does
                            // not go through conn while its reader is still open. The row receives
                            // Error status and the Opis text, and task stays null for the caller.
                            UpdateTask(RacunID, new SelriNixTaskResult(taskTypeId)
                            {
                                TaskStatus = (int)TaskStatus.Error,
                                Opis = "Greška prilikom učitavanja podataka iz baze - nepotpuni podaci - provjeriti log."
                            });
                        }
                    }

                    reader.Close();
                }

                conn.Close();
                cmd.Dispose();

                // Here null means either no matching row or a mapping failure; in the second case
                // an update to Error has already been attempted.
                return task;
            }

            return null;
        }

        /// <summary>
        /// Writes the result's message id, times, JIR, Opis, ZKI and status to the row whose
        /// RacunID equals taskId. It returns true only when at least one row changed, and opening
        /// or executing failures are logged and give false.
        /// </summary>
        public bool UpdateTask(int taskId, SelriNixTaskResult result)
        {
            IDbConnection conn = null;
            try
            {
                conn = DatabaseConnectionFactory.GetSqlConnectionObject();
                conn.ConnectionString = connectionString;
                conn.Open();
            }
            catch (MySqlException mse)
            {
                Static.LogToFile("ERROR OPENING CONNECTION (UpdateTask): " + mse.Message);
            }
            catch (OleDbException oleDbEx)
            {
                Static.LogToFile("ERROR OPENING CONNECTION (UpdateTask): " + oleDbEx.Message);
            }
            catch (Exception e)
            {
                Static.LogToFile("ERROR OPENING CONNECTION (UpdateTask): " + e.Message);
            }

            if (conn.State == ConnectionState.Open)
            {
                // A time that has a value is formatted with escaped slashes, so the separator is
                // always '/' whatever the culture: month/day/year, then 24-hour
                // hours:minutes:seconds. It is wrapped in # for Access and in quotes for the other
                // OleDb form. A null time leaves its column out of SET, so the stored value is
                // kept.
                string sql = null;
                // Three SQL forms are built. MS Access 2007 and other OleDb providers get
                // positional ? placeholders for the four strings, with the status, the id and any
                // set times written into the text. MySQL gets named parameters for every value.
                if (Properties.Settings.Default.SQLConnectionType == (int)Constants.SQLConnectionType.MSAccess2007)
                    sql = "UPDATE transakcije " +
                           "SET " +
                           "IdentifikatorPoruke=?, " +
                           (result.VrijemeSlanja.HasValue ? "VrijemeSlanja=#" + result.VrijemeSlanja.Value.ToString("MM\\/dd\\/yyyy HH:mm:ss") + "#, " : "") +
                           (result.VrijemeObrade.HasValue ? "VrijemeObrade=#" + result.VrijemeObrade.Value.ToString("MM\\/dd\\/yyyy HH:mm:ss") + "#, " : "") +
                           "JIR=?, " +
                           "Opis=?, " +
                           "ZastitniKodIzdavatelja=?, " +
                           "task_status=" + result.TaskStatus +
                           " WHERE RacunID=" + taskId + ";";
                else if (Properties.Settings.Default.SQLConnectionType == (int)Constants.SQLConnectionType.MySQL)
                {
                    // In this form both times are always in SET, so a null time is bound as a null
                    // parameter value rather than left out.
                    sql = "UPDATE transakcije " +
                           "SET " +
                           "IdentifikatorPoruke=@IdentifikatorPoruke, " +
                           "VrijemeSlanja=@VrijemeSlanja, " +
                           "VrijemeObrade=@VrijemeObrade, " +
                           "JIR=@JIR, " +
                           "Opis=@Opis, " +
                           "task_status=@task_status, " +
                           "ZastitniKodIzdavatelja=@ZKI " +
                           "WHERE RacunID=@RacunID;";
                }
                else
                    sql = "UPDATE transakcije " +
                           "SET " +
                           "IdentifikatorPoruke=?, " +
                           (result.VrijemeSlanja.HasValue ? "VrijemeSlanja='" + result.VrijemeSlanja.Value.ToString("MM\\/dd\\/yyyy HH:mm:ss") + "', " : "") +
                           (result.VrijemeObrade.HasValue ? "VrijemeObrade='" + result.VrijemeObrade.Value.ToString("MM\\/dd\\/yyyy HH:mm:ss") + "', " : "") +
                           "JIR=?, " +
                           "Opis=?, " +
                           "ZastitniKodIzdavatelja=?, " +
                           "task_status=" + result.TaskStatus +
                           " WHERE RacunID=" + taskId + ";";

                IDbCommand cmd = DatabaseConnectionFactory.GetSqlCommandObject(sql, conn);

                if (Properties.Settings.Default.SQLConnectionType == (int)Constants.SQLConnectionType.MySQL)
                {
                    // MySQL binds by name, so the order of these Add calls does not matter, but
                    // every @ name in the SQL needs an entry here.
                    cmd.Parameters.Add(DatabaseConnectionFactory.GetSqlParameterObject("@IdentifikatorPoruke", DbType.String, result.IdentifikatorPoruke));
                    cmd.Parameters.Add(DatabaseConnectionFactory.GetSqlParameterObject("@VrijemeSlanja", DbType.DateTime, result.VrijemeSlanja));
                    cmd.Parameters.Add(DatabaseConnectionFactory.GetSqlParameterObject("@VrijemeObrade", DbType.DateTime, result.VrijemeObrade));
                    cmd.Parameters.Add(DatabaseConnectionFactory.GetSqlParameterObject("@JIR", DbType.String, result.JIR));
                    cmd.Parameters.Add(DatabaseConnectionFactory.GetSqlParameterObject("@Opis", DbType.String, result.Opis));
                    cmd.Parameters.Add(DatabaseConnectionFactory.GetSqlParameterObject("@task_status", DbType.Int32, result.TaskStatus));
                    cmd.Parameters.Add(DatabaseConnectionFactory.GetSqlParameterObject("@RacunID", DbType.Int32, taskId));
                    cmd.Parameters.Add(DatabaseConnectionFactory.GetSqlParameterObject("@ZKI", DbType.String, result.ZKI));
                }
                else
                {
                    // OleDb binds ? placeholders by position and ignores the names, so these four
                    // must stay in the order IdentifikatorPoruke, JIR, Opis,
                    // ZastitniKodIzdavatelja used in the SQL. Null strings are sent as empty
                    // strings.
                    cmd.Parameters.Add(DatabaseConnectionFactory.GetSqlParameterObject("@IdentifikatorPoruke", DbType.String, result.IdentifikatorPoruke ?? string.Empty));
                    cmd.Parameters.Add(DatabaseConnectionFactory.GetSqlParameterObject("@JIR", DbType.String, result.JIR ?? string.Empty));
                    cmd.Parameters.Add(DatabaseConnectionFactory.GetSqlParameterObject("@Opis", DbType.String, result.Opis ?? string.Empty));
                    cmd.Parameters.Add(DatabaseConnectionFactory.GetSqlParameterObject("@ZKI", DbType.String, result.ZKI ?? string.Empty));
                }

                // Stays -1 when ExecuteNonQuery throws, so the method then returns false.
                int numResults = -1;
                try
                {
                    numResults = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) { Static.LogToFile("EXCEPTION: UpdateTask (" + sql + ").\n" + ex.Message); }

                conn.Close();
                cmd.Dispose();

                // Zero rows affected, for example when no row has this RacunID, also returns
                // false.
                if (numResults > 0)
                    return true;
                else
                    return false;
            }

            // Reached only when the connection did not open, so nothing was written.
            return false;
        }
    }
}
