using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using CisStub;
using LanlaVio.Properties;
using MySql.Data.MySqlClient;
using Xunit;

namespace LanlaVio.Tests
{
    /// <summary>
    /// Every test class shares one table, so all of them run in this collection, one at a time.
    /// </summary>
    [CollectionDefinition("LanlaVio")]
    public class LanlaVioKolekcija : ICollectionFixture<Okolina>
    {
    }

    /// <summary>
    /// The service's settings from LanlaVio.exe.config, which Mono's settings provider does not read
    /// under the test host, with the certificate path taken from the checkout's root, and the CIS
    /// stand-in at FiskalURL.
    /// </summary>
    public class Okolina : IDisposable
    {
        public CisServer Cis;

        public Okolina()
        {
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LanlaVio.exe.config"));
            foreach (XmlElement setting in config.GetElementsByTagName("setting"))
            {
                string name = setting.GetAttribute("name");
                Settings.Default[name] = Convert.ChangeType(setting.InnerText, Settings.Default.Properties[name].PropertyType);
            }
            Settings.Default.CertificatPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../..", Settings.Default.CertificatPath));
            Cis = new CisServer(Settings.Default.FiskalURL);
            Cis.Start();
        }

        /// <summary>
        /// Stops the stand-in and empties transakcije, so that no test row is left pending for the service.
        /// </summary>
        public void Dispose()
        {
            Cis.Stop();
            Baza.Isprazni();
        }
    }

    /// <summary>
    /// Rows in the local MariaDB that App.config names, and a TaskProcessor run as OnStart starts it.
    /// </summary>
    static class Baza
    {
        /// <summary>
        /// Empties transakcije.
        /// </summary>
        public static void Isprazni()
        {
            using (MySqlConnection conn = new MySqlConnection(Settings.Default.ConnectionString))
            {
                conn.Open();
                new MySqlCommand("DELETE FROM transakcije", conn).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Empties transakcije and inserts one pending row with the given columns; returns its RacunID.
        /// </summary>
        public static int NoviRed(Dictionary<string, object> stupci)
        {
            Isprazni();
            using (MySqlConnection conn = new MySqlConnection(Settings.Default.ConnectionString))
            {
                conn.Open();
                MySqlCommand cmd = new MySqlCommand("INSERT INTO transakcije (" + string.Join(", ", stupci.Keys) + ") VALUES (" +
                    string.Join(", ", stupci.Keys.Select(k => "@" + k)) + ")", conn);
                foreach (KeyValuePair<string, object> stupac in stupci)
                    cmd.Parameters.AddWithValue("@" + stupac.Key, stupac.Value);
                cmd.ExecuteNonQuery();
                return (int)cmd.LastInsertedId;
            }
        }

        public static Dictionary<string, object> Red(int racunId)
        {
            using (MySqlConnection conn = new MySqlConnection(Settings.Default.ConnectionString))
            {
                conn.Open();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM transakcije WHERE RacunID = @RacunID", conn);
                cmd.Parameters.AddWithValue("@RacunID", racunId);
                using (MySqlDataReader reader = cmd.ExecuteReader())
                {
                    reader.Read();
                    return Enumerable.Range(0, reader.FieldCount).ToDictionary(reader.GetName, reader.GetValue);
                }
            }
        }

        /// <summary>
        /// Logs into a fresh folder, runs a TaskProcessor until the row leaves task_status 0 or the
        /// time is up, stops it and returns the row.
        /// </summary>
        public static Dictionary<string, object> Obradi(int racunId, int sekunde = 15)
        {
            Settings.Default.LogPath = Path.Combine(Path.GetTempPath(), "lanlavio-" + Guid.NewGuid());
            TaskProcessor processor = new TaskProcessor();
            processor.StartTaskProcessor();
            DateTime kraj = DateTime.Now.AddSeconds(sekunde);
            while (Convert.ToInt32(Red(racunId)["task_status"]) == 0 && DateTime.Now < kraj)
                Thread.Sleep(50);
            processor.StopTaskProcessor();
            Thread.Sleep(3 * Settings.Default.ThreadInterval);
            return Red(racunId);
        }

        /// <summary>
        /// Today's log of the module in LogPath.
        /// </summary>
        public static string Log(string modul)
        {
            return File.ReadAllText(Path.Combine(Settings.Default.LogPath, DateTime.Now.ToString("yyyy.MM.dd") + "_" + modul + ".log"));
        }
    }
}
