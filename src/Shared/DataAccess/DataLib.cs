using System;
using System.Collections;
using System.Data;
using MySqlConnector;

namespace Bralerio.Shared.DataAccess
{
	/// <summary>
	/// The project's data library: holds the database connection settings and runs stored
	/// procedures on MariaDB.
	/// </summary>
	public class DataLib
	{
		#region memmvars
		private string connectionString = null;
		#endregion

		#region constructor
		public DataLib(string connectionString)
		{
			this.connectionString = connectionString;
		}
		#endregion

		#region public members
		/// <summary>
		/// Runs a stored procedure and returns every result set, in order, as the tables of one
		/// DataSet. A non-empty databaseName names the database the procedure runs in; else the
		/// connection's own. Each table of tempTables is first loaded into a temporary table of its
		/// name. Only the values whose names the procedure declares are passed to it; a declared
		/// parameter with no value gets NULL.
		/// </summary>
		public DataSet RunProcedure(string databaseName, string procedureName, Hashtable parameterValues, ArrayList tempTables)
		{
			MySqlConnection connection = null;
			MySqlCommand command = null;
			MySqlDataAdapter adapter = null;
			DataSet dataSet = null;
			string argumentList = "";
			try
			{
				connection = new MySqlConnection(connectionString);
				connection.Open();
				if (databaseName != null && databaseName != "")
					connection.ChangeDatabase(databaseName);

				foreach (DataTable table in tempTables)
					CreateTempTable(connection, table);

				command = new MySqlCommand();
				command.Connection = connection;
				foreach (string name in GetProcedureParameters(connection, procedureName))
				{
					if (argumentList != "")
						argumentList += ", ";
					argumentList += "@" + name;
					command.Parameters.AddWithValue("@" + name, parameterValues.ContainsKey(name) ? parameterValues[name] : DBNull.Value);
				}
				command.CommandText = "CALL `" + procedureName + "`(" + argumentList + ")";

				dataSet = new DataSet();
				adapter = new MySqlDataAdapter(command);
				adapter.Fill(dataSet);
				return dataSet;
			}
			catch
			{
				throw;
			}
			finally
			{
				if (connection != null)
					connection.Close();
				adapter = null;
				command = null;
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// Returns the names of the procedure's parameters, in their declared order.
		/// </summary>
		private ArrayList GetProcedureParameters(MySqlConnection connection, string procedureName)
		{
			MySqlCommand command = null;
			MySqlDataReader reader = null;
			ArrayList names = new ArrayList();
			try
			{
				command = new MySqlCommand("SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @procedureName AND ROUTINE_TYPE = 'PROCEDURE' ORDER BY ORDINAL_POSITION", connection);
				command.Parameters.AddWithValue("@procedureName", procedureName);
				reader = command.ExecuteReader();
				while (reader.Read())
					names.Add(reader.GetString(0));
				return names;
			}
			catch
			{
				throw;
			}
			finally
			{
				if (reader != null)
					reader.Close();
				command = null;
			}
		}

		/// <summary>
		/// Creates a temporary table of the table's name and columns on the connection and inserts
		/// its rows. Int columns become INT, all others VARCHAR.
		/// </summary>
		private void CreateTempTable(MySqlConnection connection, DataTable table)
		{
			MySqlCommand command = null;
			string columnList = "";
			string valueList = "";
			try
			{
				foreach (DataColumn column in table.Columns)
				{
					if (columnList != "")
					{
						columnList += ", ";
						valueList += ", ";
					}
					columnList += "`" + column.ColumnName + "` " + (column.DataType == typeof(int) ? "INT" : "VARCHAR(255)");
					valueList += "@p" + column.Ordinal;
				}

				command = new MySqlCommand("DROP TEMPORARY TABLE IF EXISTS `" + table.TableName + "`", connection);
				command.ExecuteNonQuery();
				command.CommandText = "CREATE TEMPORARY TABLE `" + table.TableName + "` (" + columnList + ")";
				command.ExecuteNonQuery();

				command.CommandText = "INSERT INTO `" + table.TableName + "` VALUES (" + valueList + ")";
				foreach (DataRow row in table.Rows)
				{
					command.Parameters.Clear();
					foreach (DataColumn column in table.Columns)
						command.Parameters.AddWithValue("@p" + column.Ordinal, row[column]);
					command.ExecuteNonQuery();
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				command = null;
			}
		}
		#endregion
	}
}
