/*
 * Checks how processing marks rows it cannot handle and how the connection factory maps to MySQL
 * types. Rows with an unknown TaskID or missing data end with status 9 and a fixed Opis. An
 * incomplete row is logged once and is not returned again by GetUnprocessedTasks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using Xunit;

namespace LanlaVio.Tests
{
    [Collection("LanlaVio")]
    public class ObradaTests
    {
        [Fact]
        public void NepoznatiTaskSeOznacavaKaoGreska()
        {
            int racunId = Baza.NoviRed(new Dictionary<string, object> { ["TaskID"] = 7, ["DatumVrijemeIzdavanja"] = DateTime.Now });

            Dictionary<string, object> red = Baza.Obradi(racunId);

            Assert.Equal(9, red["task_status"]);
            Assert.Equal("ERROR: Nepoznati TaskTypeId: 7", red["Opis"]);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(null)]
        public void NepotpuniRedSeOznacavaINeDohvacaPonovo(int? taskId)
        {
            // With TaskID 1 only OIB is filled in, and with null there is no task type at all;
            // both must give the same incomplete-data result.
            int racunId = Baza.NoviRed(new Dictionary<string, object> { ["TaskID"] = taskId, ["OIB"] = "12345678901" });

            Dictionary<string, object> red = Baza.Obradi(racunId);

            Assert.Equal(9, red["task_status"]);
            Assert.Equal("Greška prilikom učitavanja podataka iz baze - nepotpuni podaci - provjeriti log.", red["Opis"]);
            // GetUnprocessedTasks must give null, so the failed row is not handed out again.
            Assert.Null(new DatabaseWrapper().GetUnprocessedTasks());
            // Exactly one exception line for this RacunID shows the row was handled once; the
            // parentheses are escaped because they are regex syntax.
            Assert.Single(Regex.Matches(Baza.Log("LanlaVio"), @"EXCEPTION CreateSelriNixTask \(RacunID: " + racunId + @"\)"));
        }

        [Fact]
        public void TvornicaDajeMySqlObjekteSaTipovimaParametara()
        {
            IDbConnection conn = DatabaseConnectionFactory.GetSqlConnectionObject();

            Assert.IsType<MySqlConnection>(conn);
            Assert.IsType<MySqlCommand>(DatabaseConnectionFactory.GetSqlCommandObject("SELECT 1", conn));
            Assert.Equal(MySqlDbType.DateTime, ((MySqlParameter)DatabaseConnectionFactory.GetSqlParameterObject("@a", DbType.DateTime, DateTime.Now)).MySqlDbType);
            Assert.Equal(MySqlDbType.Int32, ((MySqlParameter)DatabaseConnectionFactory.GetSqlParameterObject("@a", DbType.Int32, 1)).MySqlDbType);
            Assert.Equal(MySqlDbType.Decimal, ((MySqlParameter)DatabaseConnectionFactory.GetSqlParameterObject("@a", DbType.Decimal, 1.5m)).MySqlDbType);
            // DbType.Boolean is expected to become MySqlDbType.String, not a numeric or bit type.
            Assert.Equal(MySqlDbType.String, ((MySqlParameter)DatabaseConnectionFactory.GetSqlParameterObject("@a", DbType.Boolean, true)).MySqlDbType);
        }
    }
}
