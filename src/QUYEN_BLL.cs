/*
 * Reads QUYEN rows for display through GetData with display aliases. load leaves out the 'AD' code
 * and listQuyen returns every row, and each call replaces the ds field.
 */
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using QLLINHKIEN.DAL;

namespace QLLINHKIEN.BLL
{
    class QUYEN_BLL
    {
        GetData getData = new GetData();
        DataSet ds = new DataSet();

        public DataSet load()
        {
            // The != test also drops rows whose KHQuyen is NULL, because the comparison is then
            // unknown rather than true.
            string query = "select KHQuyen as [KH Quyền],LoaiQuyen as [Loại quyền] from QUYEN where KHQuyen !='AD'";
            ds = getData.GetDataSet(query);
            return ds;
        }

        public DataSet listQuyen()
        {
            string query = "select KHQuyen as [KH Quyền],LoaiQuyen as [Loại quyền] from QUYEN";
            ds = getData.GetDataSet(query);
            return ds;
        }

    }
}
