-- FMS database: the tables under the names the code uses. Keys are uuid.

create table companymaster (
    companyid uuid primary key,
    companyname varchar(200) not null
);

create table officemaster (
    officeid uuid primary key,
    companyid uuid not null references companymaster,
    officecode varchar(50) not null unique,
    officename varchar(200) not null,
    isheadoffice boolean not null default false,
    isactive boolean not null default true
);

create table employeemaster (
    employeeid uuid primary key,
    officeid uuid not null references officemaster,
    employeecode varchar(50) not null unique,
    employeename varchar(200) not null,
    password varchar(100),
    isactive boolean not null default true
);

create table menumaster (
    menukey varchar(100) primary key,
    menuname varchar(200) not null
);

create table fms_vendortypemaster (
    vendortypeid uuid primary key,
    vendortype varchar(200) not null,
    isactive boolean not null default true
);

create table countermaster (
    countername varchar(50) primary key,
    lastvalue integer not null
);

create table fms_fmsrequest (
    fmsrequestid uuid primary key,
    module varchar(200) not null,
    subject varchar(500) not null,
    remarks text not null,
    isupdated boolean not null default false
);

create table fms_billtypemaster (
    billtypeid uuid primary key,
    billtype varchar(200) not null,
    isactive boolean not null default true
);

create table fms_itemgroupmaster (
    itemgroupid uuid primary key,
    itemgroup varchar(200) not null,
    isactive boolean not null default true
);

create table fms_areamaster (
    areaid uuid primary key,
    areacode varchar(50) not null,
    areaname varchar(200) not null,
    isactive boolean not null default true
);

create table fms_categorymaster (
    categoryid uuid primary key,
    categorytype varchar(50) not null,
    category varchar(200) not null,
    isactive boolean not null default true
);

create table fms_skillmaster (
    skillmasterid uuid primary key,
    skilltype varchar(50) not null,
    categoryid uuid not null references fms_categorymaster,
    skilldescription varchar(500) not null,
    impact varchar(50) not null,
    isactive boolean not null default true
);
