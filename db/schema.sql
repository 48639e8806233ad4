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

create table fms_workstationmaster (
    workstationid uuid primary key,
    officeid uuid not null references officemaster,
    asset varchar(50),
    month varchar(2),
    year varchar(4),
    areaname varchar(200),
    subareaname varchar(200),
    remarks varchar(500),
    wscode varchar(500),
    isactive boolean not null default true
);

create table fms_workstationallocation (
    workstationallocationid uuid primary key,
    allocationdate timestamp,
    officeid uuid references officemaster,
    workstationid uuid references fms_workstationmaster,
    employeeid uuid references employeemaster
);

create table fms_assetsmanagement (
    assetsid uuid primary key,
    officeid uuid references officemaster,
    itemgroupid uuid,
    assetscode varchar(100),
    assetsname varchar(200),
    qty varchar(50),
    assetsmake varchar(200),
    assetsowner varchar(50),
    status varchar(50),
    expectedrepairingcost varchar(50),
    supplierid uuid,
    billno varchar(100),
    billdate timestamp,
    value varchar(50),
    remarks varchar(500),
    documentpath varchar(500),
    underwarranty varchar(3),
    warrantyenddate timestamp,
    undermaintenance varchar(3),
    maintenanceenddate timestamp,
    vendorid uuid,
    vendorphone varchar(50),
    isactive boolean not null default true
);
