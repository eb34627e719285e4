/*
 * Starts the server class once, then drives each BLL job and checks the result through the BLL's
 * own reads or through Rows on the raw table. All tests share one database seeded by the script,
 * so expected lists include seed rows such as VN and TW. Counts from Rows include the header line,
 * so Single means the table holds no rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using QLLINHKIEN.BLL;
using QLLINHKIEN.DAL;
using Xunit;

namespace QLLINHKIEN.Tests
{
    /// <summary>
    /// The jobs through the BLL, against the SQL Server stand-in; each test has its own keys.
    /// </summary>
    public class BllTests
    {
        static BllTests()
        {
            // The static constructor runs before the first test, so the tables exist and the
            // listener is up before any GetData call. The path climbs four folders from the test
            // output to the script.
            Stubs.SqlServer.Start(14331, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../db/QLLINHKIEN.sql"));
        }

        // The headers, then each row, values joined by '|'.
        static string[] Rows(DataSet ds)
        {
            DataTable t = ds.Tables[0];
            // Dates print as yyyy-MM-dd so checks don't depend on culture or time of day; text
            // values, such as the dd/MM/yyyy dates of PHIEUXUAT_BLL.load, stay as they came.
            return new[] { string.Join("|", t.Columns.Cast<DataColumn>()) }.Concat(t.Rows.Cast<DataRow>().Select(r =>
                string.Join("|", r.ItemArray.Select(v => v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd") : v)))).ToArray();
        }

        static string[] Rows(string table)
        {
            return Rows(new GetData().GetDataSet("select * from " + table));
        }

        [Fact]
        public void NuocSX()
        {
            NUOCSX_BLL bll = new NUOCSX_BLL();
            bll.insertNUOCSX("T1", "Nhật Bản");
            // The database refuses a second insert on key T1, and the server's error token reaches
            // here as a SqlException.
            Assert.Throws<SqlException>(() => bll.insertNUOCSX("T1", "Nhật"));
            bll.updateNUOCSX("T1", "T2", "Hàn Quốc");
            Assert.Equal(new[] { "Mã Nước Sản Xuất|Tên Nước Sản Xuất", "VN|Việt Nam", "TW|Đài Loan", "T2|Hàn Quốc" }, Rows(bll.load()));
            bll.deleteNUOCSX("T2");
            // Three lines are the header and the two seed rows, so T2 is gone.
            Assert.Equal(3, Rows("NUOCSX").Length);
        }

        [Fact]
        public void PhieuNhap()
        {
            PHIEUNHAP_BLL bll = new PHIEUNHAP_BLL();
            bll.insertPN("PN1", "2024-05-01", "NV01", "VN");
            bll.updatePN("PN1", "PN2", "2024-06-02", "NV02", "TW");
            Assert.Equal(new[] { "MaPN|NgayNhap|MaNV|MaNSX", "PN2|2024-06-02|NV02|TW" }, Rows("PHIEUNHAP"));
            Assert.Empty(bll.load("PN2").Tables);
            bll.deletePN("PN2");
            Assert.Single(Rows("PHIEUNHAP"));
        }

        [Fact]
        public void ChiTietPhieuNhap()
        {
            PHIEUNHAP_BLL bll = new PHIEUNHAP_BLL();
            bll.insertCTPN("PN3", "MH01", "5", "1500000", "10");
            bll.ChiTietPNhap_sua("PN3", "MH01", "PN4", "MH02", "8", "750000", "5");
            // Index 1 is the first data row, now under the new keys PN4 and MH02 with the replaced
            // values.
            Assert.Equal("PN4|MH02|8|750000|5", Rows("CTPHIEUNHAP")[1]);
            bll.ChiTietPNhap_xoa("PN4", "MH02");
            Assert.Single(Rows("CTPHIEUNHAP"));
        }

        [Fact]
        public void PhieuXuat()
        {
            PHIEUXUAT_BLL bll = new PHIEUXUAT_BLL();
            bll.insertPX("PX1", "2024-05-03", "NV01", "KH01");
            bll.updatePX("PX1", "2024-07-04", "NV02", "KH02");
            Assert.Equal(new[] { "MaPX|NgayXuat|MaNV|MaKH", "PX1|2024-07-04|NV02|KH02" }, Rows("PHIEUXUAT"));
            bll.deletePX("PX1");
            Assert.Single(Rows("PHIEUXUAT"));
        }

        [Fact]
        public void ChiTietPhieuXuat_LoadShowsTheVoucherLinesWithNames()
        {
            PHIEUXUAT_BLL bll = new PHIEUXUAT_BLL();
            bll.insertPX("PX2", "2024-05-03", "NV01", "KH02");
            bll.insertCTPX("PX3", "MH01", "2", "1800000", "Tặng chuột", "3600000", "36", "10");
            // Moves the line of PX3 onto the header PX2 inserted above, so load can show it with
            // its names.
            bll.updateCTPX("PX3", "MH01", "PX2", "MH02", "1", "900000", "", "900000", "24", "8");
            Assert.Equal(new[] {
                "Mã Phiếu|Ngày Xuất|Nhân Viên Xuất|Tên Khách Hàng|Mã MH|Tên Mặt Hàng|Số Lượng|Đơn Giá (Đồng)|Thuế (%)|TGBH (Tháng)|Thành Tiền (Đồng)",
                "PX2|03/05/2024|Nguyễn Văn An|Phạm Thị Dung|MH02|Ổ cứng SSD|1|900000|8|24|900000" }, Rows(bll.load("PX2")));
            // A key with quotes in it gives the header alone and no voucher rows.
            Assert.Single(Rows(bll.load("PX2' or 'a'='a")));
            bll.deleteCTPX("PX2", "MH02");
            // With its one line deleted, PX2 shows no rows, though its header row is still stored.
            Assert.Single(Rows(bll.load("PX2")));
        }

        [Fact]
        public void Quyen_LoadLeavesOutAdWhereListQuyenHasIt()
        {
            Assert.Equal(new[] { "KH Quyền|Loại quyền", "AD|Quản trị", "QL|Quản lý", "NV|Nhân viên" }, Rows(new QUYEN_BLL().listQuyen()));
            Assert.Equal(new[] { "KH Quyền|Loại quyền", "QL|Quản lý", "NV|Nhân viên" }, Rows(new QUYEN_BLL().load()));
        }

        [Fact]
        public void UnparsableTextThrowsBeforeReachingTheDatabase()
        {
            Assert.Throws<FormatException>(() => new PHIEUNHAP_BLL().insertPN("PN5", "not a date", "NV01", "VN"));
            Assert.Throws<FormatException>(() => new PHIEUNHAP_BLL().insertCTPN("PN5", "MH01", "5", "1500000", "ten"));
            Assert.Throws<FormatException>(() => new PHIEUXUAT_BLL().insertPX("PX5", "31/31/2024", "NV01", "KH01"));
            // No row contains "5|", so neither PN5 nor PX5 was written.
            Assert.DoesNotContain(Rows("PHIEUNHAP").Concat(Rows("CTPHIEUNHAP")).Concat(Rows("PHIEUXUAT")), r => r.Contains("5|"));
        }
    }
}
