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

create table departmentmaster (
    departmentid uuid primary key,
    departmentname varchar(200) not null unique,
    isactive boolean not null default true
);

create table fms_virtualauditrequest (
    virtualauditrequestid uuid primary key,
    officeid uuid not null references officemaster,
    areaname varchar(200) not null,
    auditcompletiondate timestamp not null,
    auditcompletiontime varchar(50),
    isimagerequired boolean not null default false,
    isvideorequired boolean not null default false,
    remarks varchar(1000),
    requestedby uuid references employeemaster,
    requesteddatetime timestamp not null default now(),
    imagepath varchar(500),
    videopath varchar(500),
    auditorremarks varchar(1000)
);

create table fms_complainthandlers (
    complainthandlerid uuid primary key,
    departmentid uuid not null references departmentmaster,
    employeeid uuid not null references employeemaster,
    emailid varchar(200) not null,
    mobile varchar(50),
    isactive boolean not null default true
);

create table fms_jobskillratingsummary (
    jobskillratingsummaryid uuid primary key,
    officeid uuid not null references officemaster,
    employeeid uuid references employeemaster,
    auditby uuid references employeemaster,
    auditdate timestamp not null,
    skilltype varchar(100) not null,
    employeetype varchar(50) not null,
    tpemployeename varchar(200)
);

create table fms_jobskillratingdetail (
    jobskillratingdetailid uuid primary key,
    jobskillratingsummaryid uuid not null references fms_jobskillratingsummary,
    categoryid uuid not null,
    rating integer not null default 0,
    yes_no varchar(10),
    remarks varchar(1000),
    createdby uuid,
    createdon timestamp
);
