/*
 * Builds provider-specific ADO.NET objects so that callers can work through IDbConnection,
 * IDbCommand and IDbDataParameter alone. Each method reads the SQLConnectionType setting on every
 * call. The MySQL value selects the MySQL client classes, and any other value selects OleDb. A
 * connection and the commands and parameters used with it must be created under the same setting,
 * because the command factory casts the connection to the matching provider class.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using System.Data.OleDb;

namespace LanlaVio
{
    class DatabaseConnectionFactory
    {
        /// <summary>
        /// Returns an unopened connection with no connection string; the caller sets
        /// ConnectionString and opens it.
        /// </summary>
        public static IDbConnection GetSqlConnectionObject()
        {
            if (Properties.Settings.Default.SQLConnectionType != (int)Constants.SQLConnectionType.MySQL)
                return new OleDbConnection();
            else
                return new MySqlConnection();
        }

        /// <summary>
        /// The cast throws InvalidCastException if conn belongs to the other provider, for example
        /// a MySqlConnection passed while the setting selects OleDb.
        /// </summary>
        public static IDbCommand GetSqlCommandObject(string sql, IDbConnection conn)
        {
            if (Properties.Settings.Default.SQLConnectionType != (int)Constants.SQLConnectionType.MySQL)
                return new OleDbCommand(sql, (OleDbConnection)conn);
            else
                return new MySqlCommand(sql, (MySqlConnection)conn);
        }

        /// <summary>
        /// Maps the five DbType values used by the callers to the provider's own type enum and
        /// passes the value through unchanged.
        /// </summary>
        public static IDbDataParameter GetSqlParameterObject(string parameterName, DbType paramType, object value)
        {
            if (Properties.Settings.Default.SQLConnectionType != (int)Constants.SQLConnectionType.MySQL)
            {
                OleDbType sqlType = System.Data.OleDb.OleDbType.VarChar;
                switch (paramType)
                {
                    // The default label shares the String case, so any other DbType, such as
                    // DbType.Boolean, becomes VarChar on OleDb and String on MySQL.
                    default:
                    case DbType.String:
                        sqlType = System.Data.OleDb.OleDbType.VarChar;
                        break;
                    case DbType.DateTime:
                        sqlType = System.Data.OleDb.OleDbType.Date;
                        break;
                    case DbType.Int32:
                        sqlType = System.Data.OleDb.OleDbType.Integer;
                        break;
                    case DbType.Decimal:
                        sqlType = System.Data.OleDb.OleDbType.Decimal;
                        break;
                    case DbType.Double:
                        sqlType = System.Data.OleDb.OleDbType.Double;
                        break;
                }

                return new OleDbParameter(parameterName, sqlType) { Value = value };
            }
            else
            {
                MySqlDbType sqlType = MySqlDbType.String;
                switch (paramType)
                {
                    default:
                    case DbType.String:
                        sqlType = MySqlDbType.String;
                        break;
                    case DbType.DateTime:
                        sqlType = MySqlDbType.DateTime;
                        break;
                    case DbType.Int32:
                        sqlType = MySqlDbType.Int32;
                        break;
                    case DbType.Decimal:
                        sqlType = MySqlDbType.Decimal;
                        break;
                    case DbType.Double:
                        sqlType = MySqlDbType.Double;
                        break;
                }

                return new MySqlParameter(parameterName, sqlType) { Value = value };
            }
        }

    }
}
