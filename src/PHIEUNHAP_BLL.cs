/*
 * Sends PHIEUNHAP header rows and their detail lines to stored procedures through GetData. Each
 * method turns the caller's strings into typed SqlParameters, converting dates and numbers first,
 * then makes one MyExecuteNonQuery call by procedure name. Header methods take one code, detail
 * methods take the mapn and mamh pair, and the update methods carry both the previous and the new
 * key values. load hands back the ds field as it stands.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using QLLINHKIEN.DAL;

namespace QLLINHKIEN.BLL
{
    class PHIEUNHAP_BLL
    {
        GetData getdata = new GetData();
        private  Utility util = new Utility();
        DataSet ds = new DataSet();

        #region Quan ly phieu nhap
        public DataSet load(string MaPN)
        {
            return ds;
        }

        // insert phieu nhap
        public void insertPN(string mapn, string ngaynhap, string manv, string mansx)
        {
            SqlParameter[] para = new SqlParameter[4];
            para[0] = new SqlParameter("@mapn", mapn);
            // Convert.ToDateTime reads the text in the current culture. A null string gives
            // DateTime.MinValue instead of throwing, while text it cannot read throws
            // FormatException before any database call.
            para[1] = new SqlParameter("@ngaynhap", Convert.ToDateTime(ngaynhap));
            para[2] = new SqlParameter("@manv", manv);
            para[3] = new SqlParameter("@mansx", mansx);
            getdata.MyExecuteNonQuery("insertPN", para);
        }
        // sua phieu nhap
        public void updatePN(string mapn_prev, string mapn, string ngaynhap, string manv, string mansx)
        {
            SqlParameter[] para = new SqlParameter[5];
            para[0] = new SqlParameter("@mapn", mapn);
            para[1] = new SqlParameter("@ngaynhap", Convert.ToDateTime(ngaynhap));
            para[2] = new SqlParameter("@manv", manv);
            para[3] = new SqlParameter("@mansx", mansx);
            // The previous code goes last, in slot 4, after the new values.
            para[4] = new SqlParameter("@mapn_prev", mapn_prev);
            getdata.MyExecuteNonQuery("updatePN", para);
        }
        // xoa phieu nhap
        public void deletePN(string mapn)
        {
            SqlParameter[] para = new SqlParameter[1];
            para[0] = new SqlParameter("@mapn", mapn);
            getdata.MyExecuteNonQuery("deletePN", para);
        }
        #endregion
        
        #region chi tiet phieu nhap
        // them ctphieunhap
        public void insertCTPN(string mapn, string mamh, string soluongnhap, string dongianhap, string thue)
        {
            SqlParameter[] para = new SqlParameter[5];
            para[0] = new SqlParameter("@mapn", mapn);
            para[1] = new SqlParameter("@mamh", mamh);
            // Parsing happens while the array is built, so "12a" throws FormatException and
            // "3000000000" throws OverflowException before insertCTPN is ever called. Double.Parse
            // and float.Parse follow the current culture's decimal separator, so "1,5" and "1.5"
            // can read differently on different machines.
            para[2] = new SqlParameter("@soluongnhap", Int32.Parse(soluongnhap));
            para[3] = new SqlParameter("@dongianhap", Double.Parse(dongianhap));
            para[4] = new SqlParameter("@thue", float.Parse(thue));
            getdata.MyExecuteNonQuery("insertCTPN", para);
        }
        // sua ctphieunhap
        public void ChiTietPNhap_sua(string mapn_prev, string mamh_prev, string mapn, string mamh, string soluongnhap, string dongianhap, string thue)
        {
            // There are seven slots: the new key pair and values go in 0 to 4, and the previous
            // mapn and mamh pair goes in slots 5 and 6.
            SqlParameter[] para = new SqlParameter[7];
            para[0] = new SqlParameter("@mapn", mapn);
            para[1] = new SqlParameter("@mamh", mamh);
            para[2] = new SqlParameter("@soluongnhap", Int32.Parse(soluongnhap));
            para[3] = new SqlParameter("@dongianhap", Double.Parse(dongianhap));
            para[4] = new SqlParameter("@thue", float.Parse(thue));
            para[5] = new SqlParameter("@mapn_prev", mapn_prev);
            para[6] = new SqlParameter("@mamh_prev", mamh_prev);
            getdata.MyExecuteNonQuery("updateCTPN", para);
        }
        // xoa ctphieunhap
        public void ChiTietPNhap_xoa(string mapn, string mamh)
        {
            // Both codes are sent, because this class addresses a detail line by the mapn and mamh
            // pair.
            SqlParameter[] para = new SqlParameter[2];
            para[0] = new SqlParameter("@mapn", mapn);
            para[1] = new SqlParameter("@mamh", mamh);
            getdata.MyExecuteNonQuery("deleteCTPN", para);
}
        #endregion
    }
}
