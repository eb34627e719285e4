using System.Data;
using System.Configuration;
using System.Data.SqlClient;

namespace QLLINHKIEN.DAL
{
    /// <summary>
    /// Runs the BLL's queries and stored procedures on the database that the QLLINHKIEN
    /// connection string of the program's config names, one connection a call.
    /// </summary>
    class GetData
    {
        string connectionString = ConfigurationManager.ConnectionStrings["QLLINHKIEN"].ConnectionString;

        // query -> DataSet
        public DataSet GetDataSet(string query)
        {
            // Fill opens the connection and closes it again.
            DataSet ds = new DataSet();
            new SqlDataAdapter(query, connectionString).Fill(ds);
            return ds;
        }

        // stored procedure
        public void MyExecuteNonQuery(string procName, SqlParameter[] p)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(procName, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(p);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
