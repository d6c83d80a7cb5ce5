/*
 * Wraps one SQL Anywhere connection used to run single-value queries. Connect opens it from a
 * connection string, and ExecuteQuery runs a query and returns the first column of its first row
 * as text. Disconnect closes the connection, and Dispose releases it and clears the field.
 * Failures are logged rather than thrown: Connect reports them as false, ExecuteQuery as an empty
 * string.
 */
using System;
using System.Data;
using ManagedCommon.Utils.Tracing;
using iAnywhere.Data.SQLAnywhere;

namespace LeftNavigationPane.AlertsAndNotifications.DataAccess
{
    class SqlAnywhereDBInterface : IDisposable
    {
        private SAConnection _connection;

        public Boolean Connect(String connectionString)
        {
            Boolean connectionSuccess = true;

            try
            {
                if (!String.IsNullOrEmpty(connectionString))
                {
                    _connection = new SAConnection(connectionString);
                    _connection.Open();
                }
                else
                {
                    // An empty string leaves _connection null, so a later ExecuteQuery throws into
                    // its own catch and returns an empty string.
                    connectionSuccess = false;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(ex.StackTrace);
                // The failed connection is disposed and cleared, so Disconnect and Dispose called
                // afterwards do nothing.
                this.Dispose();
                connectionSuccess = false;
            }

            return connectionSuccess;

    	}

        public void Disconnect()
        {
            //Disconnect from the database
            if (_connection != null)
            {
                _connection.Close();
            }
        }

        public string ExecuteQuery(string queryString)
        {
            string queryResult = String.Empty;
            
            try
            {
                //Check for empty query string
                if (!String.IsNullOrEmpty(queryString))
                {
                    // The query runs only on an open connection; otherwise the exception thrown
                    // below is caught and logged here.
                    if (null != _connection && System.Data.ConnectionState.Open == _connection.State)
                    {
                        using (SACommand command = _connection.CreateCommand())
                        {
                            command.CommandText = queryString;
                            // Only the first row is read; the reader is closed when it is left,
                            // as disposing the command does not close it.
                            using (IDataReader sqlResult = command.ExecuteReader(CommandBehavior.SingleResult))
                            {
                                sqlResult.Read();

                                //Since we are not interested in the complete reader return the query output string back 
                                if ((0 < sqlResult.FieldCount) && (null != sqlResult[0]))
                                {
                                    queryResult = sqlResult[0].ToString();
                                }
                            }

                        }
                    }
                    else
                    {
                        throw new DataException("Not connected to database");
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception in ExecuteQuery " + ex.ToString());
            }

            return queryResult;
        }

        /// <summary>
        /// Disposing the connection also closes it, so Dispose alone is enough; Disconnect only
        /// closes the connection and keeps the object.
        /// </summary>
        public void Dispose()
        {
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
        }
    }
}
