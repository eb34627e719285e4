/*
 * Backs the PHIEUXUAT screens. load reads one PHIEUXUAT with its detail lines from View_PhieuXuat
 * for display, and the other methods send header and detail changes to stored procedures. Reads
 * build a SQL string, while writes pass typed SqlParameters to MyExecuteNonQuery by procedure
 * name. String inputs are parsed to DateTime, int, double and float before the call, so bad text
 * throws here and nothing reaches the database.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using QLLINHKIEN.DAL;

namespace QLLINHKIEN.BLL
{
    class PHIEUXUAT_BLL
    {
        #region Quan ly phieu xuat - phan BLL
        GetData getData = new GetData();
        private Utility util = new Utility();
        DataSet ds = new DataSet();

        public DataSet load(string MaPX)
        {
            // Style 103 turns NgayXuat into day/month/year text. The code is put straight into the
            // string: a null MaPX becomes an empty string and each single quote is doubled, so an
            // input of A'1 becomes the literal 'A''1' rather than ending the quote early.
            string query = "select MaPX as [Mã Phiếu], "
                    + "convert(varchar,NgayXuat,103) as [Ngày Xuất], "
                    + "TenNV as [Nhân Viên Xuất], TenKH as [Tên Khách Hàng], "
                    + "MaMH as [Mã MH], TenMH as [Tên Mặt Hàng], "
                    + "SoLuongXuat as [Số Lượng], DonGiaXuat as [Đơn Giá (Đồng)], "
                    + "Thue as [Thuế (%)], TGBaoHanh as [TGBH (Tháng)], "
                    + "ThanhTien as [Thành Tiền (Đồng)] "
                    + "from View_PhieuXuat where MaPX = '" + (MaPX ?? "").Replace("'", "''") + "'";
            // The result replaces the shared ds field.
            ds = getData.GetDataSet(query);

            return ds;
        }

        #region PHIEUXUAT

        public void insertPX(string mapx, string ngayxuat, string manv,
            string makh)
        {
            SqlParameter[] p = new SqlParameter[4];
            p[0] = new SqlParameter("@mapx", mapx);
            // DateTime.Parse throws ArgumentNullException on null and FormatException on text it
            // cannot read in the current culture. This differs from Convert.ToDateTime, used for
            // PHIEUNHAP, which returns DateTime.MinValue for null.
            p[1] = new SqlParameter("@ngayxuat", DateTime.Parse(ngayxuat));
            p[2] = new SqlParameter("@manv", manv);
            p[3] = new SqlParameter("@makh", makh);
            getData.MyExecuteNonQuery("insertPX", p);
        }

        public void updatePX(string mapx, string ngayxuat, string manv,
            string makh)
        {
            // The same mapx value goes into both @mapx_prev, in p[0], and @mapx, in p[1].
            SqlParameter[] p = new SqlParameter[5];
            p[1] = new SqlParameter("@mapx", mapx);
            p[2] = new SqlParameter("@ngayxuat", DateTime.Parse(ngayxuat));
            p[3] = new SqlParameter("@manv", manv);
            p[4] = new SqlParameter("@makh", makh);
            p[0] = new SqlParameter("@mapx_prev", mapx);
            getData.MyExecuteNonQuery("updatePX", p);
        }

        public void deletePX(string mapx)
        {
            // Only the code is sent for the delete.
            SqlParameter[] p = new SqlParameter[1];
            p[0] = new SqlParameter("@mapx", mapx);
            getData.MyExecuteNonQuery("deletePX", p);
        }
        #endregion // PHIEUXUAT

        #region CHITIETPHIEUXUAT

        public void insertCTPX(string mapx, string mamh, string soluongxuat,
                string dongiaxuat, string khuyenmai,
                string thanhtien, string tgbaohanh, string thue)
        {
            SqlParameter[] p = new SqlParameter[8];
            p[0] = new SqlParameter("@mapx", mapx);
            p[1] = new SqlParameter("@mamh", mamh);
            // Quantity and warranty months must parse as Int32, and price, total and tax as double
            // or float, while khuyenmai goes through as raw text. thanhtien comes from the caller,
            // and nothing here checks it against soluongxuat times dongiaxuat.
            p[2] = new SqlParameter("@soluongxuat", Int32.Parse(soluongxuat));
            p[3] = new SqlParameter("@dongiaxuat", Double.Parse(dongiaxuat));
            p[4] = new SqlParameter("@khuyenmai", khuyenmai);
            p[5] = new SqlParameter("@thanhtien", Double.Parse(thanhtien));
            p[6] = new SqlParameter("@tgbaohanh", Int32.Parse(tgbaohanh));
            p[7] = new SqlParameter("@thue", float.Parse(thue));

            getData.MyExecuteNonQuery("insertCTPX", p);
        }

        public void updateCTPX(string mapx_prev, string mamh_prev, string mapx,
                string mamh, string soluongxuat, string dongiaxuat,
                string khuyenmai, string thanhtien, string tgbaohanh,
                string thue)
        {
            // There are ten slots: the previous pair goes in p[0] and p[1], filled last, and the
            // new values go in p[2] through p[9].
            SqlParameter[] p = new SqlParameter[10];
            p[2] = new SqlParameter("@mapx", mapx);
            p[3] = new SqlParameter("@mamh", mamh);
            p[4] = new SqlParameter("@soluongxuat", Int32.Parse(soluongxuat));
            p[5] = new SqlParameter("@dongiaxuat", Double.Parse(dongiaxuat));
            p[6] = new SqlParameter("@khuyenmai", khuyenmai);
            p[7] = new SqlParameter("@thanhtien", Double.Parse(thanhtien));
            p[8] = new SqlParameter("@tgbaohanh", Int32.Parse(tgbaohanh));
            p[9] = new SqlParameter("@thue", float.Parse(thue));
            p[0] = new SqlParameter("@mapx_prev", mapx_prev);
            p[1] = new SqlParameter("@mamh_prev", mamh_prev);

            getData.MyExecuteNonQuery("updateCTPX", p);
        }

        public void deleteCTPX(string mapx, string mamh)
        {
            // A detail line is addressed by the mapx and mamh pair.
            SqlParameter[] p = new SqlParameter[2];
            p[0] = new SqlParameter("@mapx", mapx);
            p[1] = new SqlParameter("@mamh", mamh);
            getData.MyExecuteNonQuery("deleteCTPX", p);
        }

        #endregion // CHITIETPHIEUXUAT
        #endregion // #region Quan ly phieu xuat - phan BLL

    }
}
