INSERT INTO "DEPENDENT_UNITS" ("ID","NAME","DISTRICT") VALUES (1,'Tòa án nhân dân tỉnh','Thành phố');
INSERT INTO "USERS" ("ID","USER_NUMBER","USERNAME","PASSWORD","ACTIVE","ROLE","REQUIRED_CHANGE_PASSWORD","PARENT_ID","USER_TYPE","FULLNAME","DEPENDENT_UNITS_ID")
VALUES (1,'1','admin','admin123',1,1,0,1,1,'Quản trị hệ thống',1);
INSERT INTO "USER_PROFILE" ("ID","USER_ID","NAME","ADDRESS") VALUES (1,1,'Quản trị hệ thống','Tòa án nhân dân tỉnh');
INSERT INTO "ADMISSION" ("ID","NAME","ICON_CSS","URL","PARENT_ID","STATUS_ID") VALUES
(1,'Trang chủ','fa fa-home','#',0,1),
(2,'Quản lý bài viết','fa fa-newspaper-o','#',0,1),
(3,'Quản lý danh mục','fa fa-list','#',0,1),
(4,'Quản lý người dùng','fa fa-users','#',0,1),
(5,'Thủ tục hành chính','fa fa-file-text','#',0,1),
(6,'Quản lý tài liệu','fa fa-folder-open','#',0,1),
(7,'Câu hỏi pháp luật','fa fa-question-circle','#',0,1),
(8,'Quản lý video','fa fa-video-camera','#',0,1),
(9,'Liên kết website','fa fa-link','#',0,1),
(10,'Lịch xét xử','fa fa-calendar','#',0,1),
(11,'Tổng quan',NULL,'/Home/Index',1,1),
(12,'Thống kê truy cập',NULL,'/Home/About',1,1),
(13,'Bài viết theo đơn vị',NULL,'/Home/Contact',1,1),
(14,'Danh sách bài viết',NULL,'/Post/Index',2,1),
(15,'Bài viết chờ phê duyệt',NULL,'/Post/CheckPost',2,1),
(16,'Tin liên quan',NULL,'/Post/MngTag',2,1),
(17,'Chuyên mục',NULL,'/QuanLyDanhMuc/Index',3,1),
(18,'Menu trang chủ',NULL,'/QuanLyDanhMuc/Menu',3,1),
(19,'Cấp xét xử',NULL,'/QuanLyDanhMuc/Capxetxu',3,1),
(20,'Loại tài liệu',NULL,'/QuanLyDanhMuc/Loaitailieu',3,1),
(21,'Đơn vị',NULL,'/QuanLyDanhMuc/Donvi',3,1),
(22,'Loại câu hỏi',NULL,'/QuanLyDanhMuc/Loaicauhoi',3,1),
(23,'Danh sách nhân viên',NULL,'/Quanlyuser/Index',4,1),
(24,'Tài khoản người dùng',NULL,'/Quanlyuser/RegisterUser',4,1),
(25,'Phân quyền',NULL,'/Quanlyuser/Roles',4,1),
(26,'Danh sách thủ tục',NULL,'/ThuTuc/Index',5,1),
(27,'Danh sách tài liệu',NULL,'/Tailieu/Index',6,1),
(28,'Danh sách câu hỏi',NULL,'/Cauhoiphapluat/Index',7,1),
(29,'Danh sách video',NULL,'/Quanlyvideo/Index',8,1),
(30,'Danh sách liên kết',NULL,'/LinkLienket/Index',9,1),
(31,'Lịch xét xử các đơn vị',NULL,'/Lichxetxu/Index',10,1);
INSERT INTO "USER_RIGHTS" ("ID","ADMINSSION_ID","USERS_ID","ACTIVER") SELECT "ID","ID",1,1 FROM "ADMISSION";
INSERT INTO "STATUS" ("ID","CODE","NAME","INFO") VALUES
(1,1,'Hiển thị','Menu hiển thị'),
(11,1,'Ẩn','Menu không hiển thị'),
(4,2,'Đã đóng','Bài viết đã đóng'),
(5,2,'Đã đăng','Bài viết đã phê duyệt'),
(7,2,'Chờ phê duyệt','Bài viết chờ phê duyệt'),
(12,3,'Đang hiển thị','Video hiển thị trên trang chủ'),
(13,3,'Không hiển thị','Video không hiển thị');
INSERT INTO "CAP_THU_TUC" ("ID","TEN_CAP") VALUES (1,'Cấp tỉnh'),(2,'Cấp huyện'),(3,'Cấp xã');
INSERT INTO "STATISTICS_VISITOR" ("ID","COUNT") VALUES (1,0);
SELECT setval(pg_get_serial_sequence('"DEPENDENT_UNITS"','ID'),(SELECT max("ID") FROM "DEPENDENT_UNITS")),
setval(pg_get_serial_sequence('"USERS"','ID'),(SELECT max("ID") FROM "USERS")),
setval(pg_get_serial_sequence('"USER_PROFILE"','ID'),(SELECT max("ID") FROM "USER_PROFILE")),
setval(pg_get_serial_sequence('"ADMISSION"','ID'),(SELECT max("ID") FROM "ADMISSION")),
setval(pg_get_serial_sequence('"USER_RIGHTS"','ID'),(SELECT max("ID") FROM "USER_RIGHTS")),
setval(pg_get_serial_sequence('"STATUS"','ID'),(SELECT max("ID") FROM "STATUS")),
setval(pg_get_serial_sequence('"CAP_THU_TUC"','ID'),(SELECT max("ID") FROM "CAP_THU_TUC")),
setval(pg_get_serial_sequence('"STATISTICS_VISITOR"','ID'),(SELECT max("ID") FROM "STATISTICS_VISITOR"));
