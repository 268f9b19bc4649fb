-- The program's database (SQLite). Ids are the _auto_id of each table; -1 means none.
-- Dates are stored as 'yyyy/MM/dd HH:mm:ss' text, so the SQL's 'yyyy/MM/dd' literals compare right.
create table Settings (_auto_id integer primary key autoincrement, SET_Key text not null unique, SET_Value text);
create table ShiftType (_auto_id integer primary key autoincrement, sht_index int not null default 0, sht_name text, sht_enabled int not null default 1);
insert into ShiftType (_auto_id, sht_index, sht_name, sht_enabled) values (1, 1, '早更', 1), (2, 2, '夜更', 1), (3, 3, '特更', 1);
create table Owner (_auto_id integer primary key autoincrement, own_code text, own_name text);
create table Listings (_auto_id integer primary key autoincrement, lst_code text, lst_name text, lst_index int not null default 0, lst_type int not null);
create table Flat (_auto_id integer primary key autoincrement, flat_code text not null, flat_void int not null default 0,
    flat_own_auto_id bigint not null default -1, flat_lst_auto_id bigint not null default -1);
create table Employee (_auto_id integer primary key autoincrement, emp_code text, emp_name text, emp_othername text, emp_othername2 text,
    emp_tel1 text, emp_tel2 text, emp_tel3 text, emp_email1 text, emp_email2 text, emp_email3 text, emp_address text, emp_remark text,
    emp_sex int not null default 0, emp_dob datetime, emp_id text, emp_license1 text, emp_license2 text, emp_ref text,
    emp_shi_auto_id bigint not null default -1, emp_enabled int not null default 1, emp_haskey int not null default 0,
    emp_area_auto_id bigint not null default -1);
create table EmployeeFlat (_auto_id integer primary key autoincrement, emf_emp_auto_id bigint not null, emf_flat_auto_id bigint not null);
create table Shift (_auto_id integer primary key autoincrement, shi_index int not null default 0, shi_code text, shi_name text, shi_remark text);
create table ShiftPrice (_auto_id integer primary key autoincrement, shp_shi_auto_id bigint not null,
    shp_price1 decimal(18,2) not null default 0, shp_price2 decimal(18,2) not null default 0, shp_price3 decimal(18,2) not null default 0, shp_price4 decimal(18,2) not null default 0,
    shp_day0 int not null default 0, shp_day1 int not null default 0, shp_day2 int not null default 0, shp_day3 int not null default 0,
    shp_day4 int not null default 0, shp_day5 int not null default 0, shp_day6 int not null default 0,
    shp_dayall int not null default 0, shp_dayoption int not null default 0, shp_sht_auto_id int not null, shp_islong int not null default 0);
create table EmployeeShift (_auto_id integer primary key autoincrement, ems_emp_auto_id bigint not null, ems_shi_auto_id bigint not null default -1,
    ems_price1 decimal(18,2) not null default 0, ems_price2 decimal(18,2) not null default 0, ems_price3 decimal(18,2) not null default 0, ems_price4 decimal(18,2) not null default 0,
    ems_day0 int not null default 0, ems_day1 int not null default 0, ems_day2 int not null default 0, ems_day3 int not null default 0,
    ems_day4 int not null default 0, ems_day5 int not null default 0, ems_day6 int not null default 0,
    ems_dayall int not null default 0, ems_dayoption int not null default 0, ems_sht_auto_id int not null, ems_islong int not null default 0,
    ems_remark text, ems_enabled int not null default 1);
create table Leave (_auto_id integer primary key autoincrement, lea_index int not null default 0, lea_name text,
    lea_forecolor int not null default 0, lea_backcolor int not null default 0, lea_letter text, lea_needalt int not null default 0);
create table Holiday (_auto_id integer primary key autoincrement, hol_date datetime not null, hol_name text);
create table Event (_auto_id integer primary key autoincrement, eve_flat_auto_id bigint not null, eve_emp_auto_id bigint not null default -1,
    eve_startdate datetime not null, eve_remark text, eve_forecolor int not null default 0, eve_backcolor int not null default 0);
create table FlatSchedule (_auto_id integer primary key autoincrement, fls_flat_auto_id bigint not null, fls_datetime datetime not null,
    fls_sht_auto_id bigint not null, fls_emp_auto_id bigint not null, fls_price decimal(18,2) not null default 0,
    fls_lea_auto_id bigint not null default -1, fls_alt_auto_id bigint not null default -1, fls_alt_price decimal(18,2) not null default 0,
    fls_inv_auto_id bigint not null default -1, fls_remark text);
create table FlatExpense (_auto_id integer primary key autoincrement, exp_flat_auto_id bigint not null default -1, exp_emp_auto_id bigint not null default -1,
    exp_inv_auto_id bigint not null default -1, exp_date datetime not null, exp_amount decimal(18,2) not null default 0, exp_remark text);
create table Invoice (_auto_id integer primary key autoincrement, inv_code text, inv_date datetime not null, inv_emp_auto_id bigint not null);
