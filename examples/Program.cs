/*
 * Runs each BLL class through its jobs in order against the configured database and prints what
 * the reads return. Each update takes the key its insert just wrote and may rename it, and each
 * later call uses the renamed key, so the calls only work in this order. The first call that
 * throws ends the run.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using QLLINHKIEN.BLL;

namespace QLLINHKIEN.Example
{
    /// <summary>
    /// Plays the forms' part: calls each job of the BLL once and prints what the reads return.
    /// </summary>
    class Program
    {
        static void Main()
        {
            // No byte-order mark is written, and the Vietnamese names print as UTF-8.
            Console.OutputEncoding = new UTF8Encoding(false);
            NUOCSX_BLL nuocsx = new NUOCSX_BLL();
            nuocsx.insertNUOCSX("JP", "Nhật");
            // The key JP is renamed to KR here, which is why the delete below uses KR.
            nuocsx.updateNUOCSX("JP", "KR", "Hàn Quốc");
            Print(nuocsx.load());
            nuocsx.deleteNUOCSX("KR");

            PHIEUNHAP_BLL phieunhap = new PHIEUNHAP_BLL();
            phieunhap.insertPN("PN01", "2024-05-01", "NV01", "VN");
            phieunhap.updatePN("PN01", "PN02", "2024-05-02", "NV02", "TW");
            phieunhap.insertCTPN("PN02", "MH01", "5", "1500000", "10");
            phieunhap.ChiTietPNhap_sua("PN02", "MH01", "PN02", "MH02", "8", "750000", "10");
            // Only the table count is printed, because the tests show load returns no tables here
            // and Print would fail on Tables[0].
            Console.WriteLine("PHIEUNHAP_BLL.load: " + phieunhap.load("PN02").Tables.Count + " tables");
            phieunhap.ChiTietPNhap_xoa("PN02", "MH02");
            phieunhap.deletePN("PN02");

            PHIEUXUAT_BLL phieuxuat = new PHIEUXUAT_BLL();
            phieuxuat.insertPX("PX01", "2024-05-03", "NV01", "KH01");
            phieuxuat.updatePX("PX01", "2024-05-04", "NV02", "KH02");
            phieuxuat.insertCTPX("PX01", "MH01", "2", "1800000", "Tặng chuột", "3600000", "36", "10");
            phieuxuat.updateCTPX("PX01", "MH01", "PX01", "MH02", "1", "900000", "", "900000", "24", "10");
            Print(phieuxuat.load("PX01"));
            phieuxuat.deleteCTPX("PX01", "MH02");
            phieuxuat.deletePX("PX01");

            Print(new QUYEN_BLL().load());
            Print(new QUYEN_BLL().listQuyen());
        }

        static void Print(DataSet ds)
        {
            // Only the first table is shown, and a DataSet with no tables throws here.
            DataTable table = ds.Tables[0];
            Console.WriteLine(string.Join(" | ", table.Columns.Cast<DataColumn>()));
            foreach (DataRow row in table.Rows)
                Console.WriteLine(string.Join(" | ", row.ItemArray));
        }
    }
}
