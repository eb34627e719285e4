-- QLLINHKIEN: the tables, view, stored procedures and reference rows that the BLL uses.
CREATE TABLE NUOCSX(MaNuocSX varchar(10) PRIMARY KEY, TenNuocSX nvarchar(50));
CREATE TABLE QUYEN(KHQuyen varchar(10) PRIMARY KEY, LoaiQuyen nvarchar(50));
CREATE TABLE NHANVIEN(MaNV varchar(10) PRIMARY KEY, TenNV nvarchar(50));
CREATE TABLE KHACHHANG(MaKH varchar(10) PRIMARY KEY, TenKH nvarchar(50));
CREATE TABLE MATHANG(MaMH varchar(10) PRIMARY KEY, TenMH nvarchar(100));
CREATE TABLE PHIEUNHAP(MaPN varchar(10) PRIMARY KEY, NgayNhap datetime, MaNV varchar(10), MaNSX varchar(10));
CREATE TABLE CTPHIEUNHAP(MaPN varchar(10), MaMH varchar(10), SoLuongNhap int, DonGiaNhap float, Thue real,
    PRIMARY KEY (MaPN, MaMH));
CREATE TABLE PHIEUXUAT(MaPX varchar(10) PRIMARY KEY, NgayXuat datetime, MaNV varchar(10), MaKH varchar(10));
CREATE TABLE CTPHIEUXUAT(MaPX varchar(10), MaMH varchar(10), SoLuongXuat int, DonGiaXuat float,
    KhuyenMai nvarchar(100), ThanhTien float, TGBaoHanh int, Thue real, PRIMARY KEY (MaPX, MaMH));

INSERT INTO NUOCSX VALUES ('VN', N'Việt Nam'), ('TW', N'Đài Loan');
INSERT INTO QUYEN VALUES ('AD', N'Quản trị'), ('QL', N'Quản lý'), ('NV', N'Nhân viên');
INSERT INTO NHANVIEN VALUES ('NV01', N'Nguyễn Văn An'), ('NV02', N'Trần Thị Bình');
INSERT INTO KHACHHANG VALUES ('KH01', N'Lê Văn Cường'), ('KH02', N'Phạm Thị Dung');
INSERT INTO MATHANG VALUES ('MH01', N'Bo mạch chủ'), ('MH02', N'Ổ cứng SSD');
GO
CREATE VIEW View_PhieuXuat AS
SELECT ct.MaPX, NgayXuat, TenNV, TenKH, ct.MaMH, TenMH, SoLuongXuat, DonGiaXuat, Thue, TGBaoHanh, ThanhTien
FROM CTPHIEUXUAT ct JOIN PHIEUXUAT px ON px.MaPX = ct.MaPX JOIN NHANVIEN nv ON nv.MaNV = px.MaNV
    JOIN KHACHHANG kh ON kh.MaKH = px.MaKH JOIN MATHANG mh ON mh.MaMH = ct.MaMH
GO
CREATE PROCEDURE insertNUOCSX @manuocsx varchar(10), @tennuocsx nvarchar(50) AS
INSERT INTO NUOCSX VALUES (@manuocsx, @tennuocsx)
GO
CREATE PROCEDURE updateNUOCSX @manuocsx_prev varchar(10), @manuocsx varchar(10), @tennuocsx nvarchar(50) AS
UPDATE NUOCSX SET MaNuocSX = @manuocsx, TenNuocSX = @tennuocsx WHERE MaNuocSX = @manuocsx_prev
GO
CREATE PROCEDURE deleteNUOCSX @manuocsx varchar(10) AS
DELETE FROM NUOCSX WHERE MaNuocSX = @manuocsx
GO
CREATE PROCEDURE insertPN @mapn varchar(10), @ngaynhap datetime, @manv varchar(10), @mansx varchar(10) AS
INSERT INTO PHIEUNHAP VALUES (@mapn, @ngaynhap, @manv, @mansx)
GO
CREATE PROCEDURE updatePN @mapn_prev varchar(10), @mapn varchar(10), @ngaynhap datetime, @manv varchar(10),
    @mansx varchar(10) AS
UPDATE PHIEUNHAP SET MaPN = @mapn, NgayNhap = @ngaynhap, MaNV = @manv, MaNSX = @mansx WHERE MaPN = @mapn_prev
GO
CREATE PROCEDURE deletePN @mapn varchar(10) AS
DELETE FROM PHIEUNHAP WHERE MaPN = @mapn
GO
CREATE PROCEDURE insertCTPN @mapn varchar(10), @mamh varchar(10), @soluongnhap int, @dongianhap float,
    @thue real AS
INSERT INTO CTPHIEUNHAP VALUES (@mapn, @mamh, @soluongnhap, @dongianhap, @thue)
GO
CREATE PROCEDURE updateCTPN @mapn_prev varchar(10), @mamh_prev varchar(10), @mapn varchar(10),
    @mamh varchar(10), @soluongnhap int, @dongianhap float, @thue real AS
UPDATE CTPHIEUNHAP SET MaPN = @mapn, MaMH = @mamh, SoLuongNhap = @soluongnhap, DonGiaNhap = @dongianhap,
    Thue = @thue WHERE MaPN = @mapn_prev AND MaMH = @mamh_prev
GO
CREATE PROCEDURE deleteCTPN @mapn varchar(10), @mamh varchar(10) AS
DELETE FROM CTPHIEUNHAP WHERE MaPN = @mapn AND MaMH = @mamh
GO
CREATE PROCEDURE insertPX @mapx varchar(10), @ngayxuat datetime, @manv varchar(10), @makh varchar(10) AS
INSERT INTO PHIEUXUAT VALUES (@mapx, @ngayxuat, @manv, @makh)
GO
CREATE PROCEDURE updatePX @mapx_prev varchar(10), @mapx varchar(10), @ngayxuat datetime, @manv varchar(10),
    @makh varchar(10) AS
UPDATE PHIEUXUAT SET MaPX = @mapx, NgayXuat = @ngayxuat, MaNV = @manv, MaKH = @makh WHERE MaPX = @mapx_prev
GO
CREATE PROCEDURE deletePX @mapx varchar(10) AS
DELETE FROM PHIEUXUAT WHERE MaPX = @mapx
GO
CREATE PROCEDURE insertCTPX @mapx varchar(10), @mamh varchar(10), @soluongxuat int, @dongiaxuat float,
    @khuyenmai nvarchar(100), @thanhtien float, @tgbaohanh int, @thue real AS
INSERT INTO CTPHIEUXUAT VALUES (@mapx, @mamh, @soluongxuat, @dongiaxuat, @khuyenmai, @thanhtien, @tgbaohanh, @thue)
GO
CREATE PROCEDURE updateCTPX @mapx_prev varchar(10), @mamh_prev varchar(10), @mapx varchar(10),
    @mamh varchar(10), @soluongxuat int, @dongiaxuat float, @khuyenmai nvarchar(100), @thanhtien float,
    @tgbaohanh int, @thue real AS
UPDATE CTPHIEUXUAT SET MaPX = @mapx, MaMH = @mamh, SoLuongXuat = @soluongxuat, DonGiaXuat = @dongiaxuat,
    KhuyenMai = @khuyenmai, ThanhTien = @thanhtien, TGBaoHanh = @tgbaohanh, Thue = @thue
    WHERE MaPX = @mapx_prev AND MaMH = @mamh_prev
GO
CREATE PROCEDURE deleteCTPX @mapx varchar(10), @mamh varchar(10) AS
DELETE FROM CTPHIEUXUAT WHERE MaPX = @mapx AND MaMH = @mamh
