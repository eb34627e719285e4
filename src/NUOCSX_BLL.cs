/*
 * Reads and changes NUOCSX rows through GetData. load runs a fixed SELECT that renames the columns
 * to display headers and keeps the result in the ds field. insert, update and delete each pack
 * their string arguments into SqlParameters and run a stored procedure by name through
 * MyExecuteNonQuery, returning nothing.
 */
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using QLLINHKIEN.DAL;

namespace QLLINHKIEN.BLL
{
    class NUOCSX_BLL
    {
        #region Quan ly nuoc san xuat - phan BLL

        GetData getData = new GetData();
        private Utility util = new Utility();
        DataSet ds = new DataSet();

        // load
        public DataSet load()
        {
            string query = "select MaNuocSX as [Mã Nước Sản Xuất], TenNuocSX as [Tên Nước Sản Xuất] from NUOCSX";
            // The new DataSet replaces the shared ds field on every call, so the field always
            // holds the latest load result.
            ds = getData.GetDataSet(query);
            return ds;
        }

        // insert
        public void insertNUOCSX(string manuocsx, string tennuocsx)
        {
            SqlParameter[] p = new SqlParameter[2];
            p[0] = new SqlParameter("@manuocsx", manuocsx);
            p[1] = new SqlParameter("@tennuocsx", tennuocsx);
            getData.MyExecuteNonQuery("insertNUOCSX", p);
        }

        // update
        public void updateNUOCSX(string manuocsx_prev, string manuocsx, string tennuocsx)
        {
            // The array is filled out of order, but p[0] ends up holding the earlier code as
            // @manuocsx_prev and the new values sit in p[1] and p[2].
            SqlParameter[] p = new SqlParameter[3];
            p[1] = new SqlParameter("@manuocsx", manuocsx);
            p[2] = new SqlParameter("@tennuocsx", tennuocsx);
            p[0] = new SqlParameter("@manuocsx_prev", manuocsx_prev);
            getData.MyExecuteNonQuery("updateNUOCSX", p);
        }

        // delete
        public void deleteNUOCSX(string manuocsx)
        {
            // Only the code is sent; the name plays no part in a delete.
            SqlParameter[] p = new SqlParameter[1];
            p[0] = new SqlParameter("@manuocsx", manuocsx);
            getData.MyExecuteNonQuery("deleteNUOCSX", p);
        }
        #endregion
    }
}
