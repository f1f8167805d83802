-- The example's departments and users, run after the schema on a fresh database.
insert into Division (dId, Name, sortIndex) values (1, '编辑部', 1);
insert into Division (dId, Name, sortIndex) values (2, '运营部', 2);
insert into Division (dId, Name, sortIndex) values (3, '技术部', 3);
insert into users (userId, nickname, DivisionDId, Online) values ('zhangsan', '张三', 1, 1);
insert into users (userId, nickname, DivisionDId, Online) values ('lisi', '李四', 1, 0);
insert into users (userId, nickname, DivisionDId, Online) values ('wangwu', '王五', 2, 1);
insert into users (userId, nickname, DivisionDId, Online) values ('zhaoliu', '赵六', 3, 1);
