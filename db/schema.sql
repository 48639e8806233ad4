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

-- States carry their two-digit GST code; cities belong to a state.
create table statemaster (
    stateid uuid primary key,
    statecode varchar(2) not null unique,
    statename varchar(100) not null unique
);

create table citymaster (
    cityid uuid primary key,
    stateid uuid not null references statemaster,
    citycode varchar(20) not null unique,
    cityname varchar(100) not null
);

create table fms_activityrecurrencemaster (
    activityrecurrenceid uuid primary key,
    activityrecurrence varchar(50) not null unique
);

create table fms_itemmaster (
    itemid uuid primary key,
    itemcode varchar(50) not null,
    itemname varchar(200) not null,
    itemgroupid uuid not null,
    itemtype varchar(50),
    itemmaxpurchaserate numeric(18,2) not null default 0,
    minimumqty integer not null default 0,
    isallowpurchaselocally boolean not null default false,
    isgstapplicable boolean not null default false,
    gstpercentage numeric(18,2) not null default 0,
    hsncode varchar(200),
    itemimagepath varchar(500),
    isactive boolean not null default true
);

create table fms_vendormaster (
    vendorid uuid primary key,
    vendortypeid uuid not null references fms_vendortypemaster,
    vendorcode varchar(50) not null,
    vendorname varchar(200) not null,
    address varchar(500),
    cityid uuid not null references citymaster,
    phone varchar(50),
    gstno varchar(50),
    isactive boolean not null default true
);

create table fms_auditchecklistmaster (
    auditchecklistmasterid uuid primary key,
    audittype varchar(50) not null,
    categoryid uuid not null,
    auditdescription varchar(500) not null,
    activityrecurrenceid uuid not null references fms_activityrecurrencemaster,
    isimagerequired boolean not null default false,
    isvideorequired boolean not null default false,
    isremarksrequired boolean not null default false,
    isactive boolean not null default true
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
