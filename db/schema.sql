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
    parentofficeid uuid,
    address varchar(500),
    branchtype varchar(50),
    cityid uuid,
    pincode varchar(10),
    isactive boolean not null default true
);

create table employeemaster (
    employeeid uuid primary key,
    officeid uuid not null references officemaster,
    employeecode varchar(50) not null unique,
    employeename varchar(200) not null,
    password varchar(100),
    reportingto uuid references employeemaster,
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

create table fms_auditplanner (
    auditplannerid uuid primary key,
    employeeid uuid not null references employeemaster,
    officeid uuid not null references officemaster,
    visitstartdate timestamp not null,
    visitenddate timestamp not null,
    remarks varchar(500),
    isactive boolean not null default true,
    isauditdone boolean not null default false,
    auditdoneby uuid,
    auditdoneon timestamp
);

create table fms_auditormappingwithbranches (
    mappingid uuid primary key,
    officeid uuid not null references officemaster,
    employeeid uuid not null references employeemaster,
    isactive boolean not null default true
);

create table fms_auditsummary (
    fmsauditsummaryid uuid primary key,
    officeid uuid not null references officemaster,
    employeeid uuid not null references employeemaster,
    auditdate timestamp not null
);

create table fms_auditdeteil (
    fmsauditdeteilid uuid primary key,
    fmsauditsummaryid uuid not null references fms_auditsummary,
    auditchecklistmasterid uuid not null,
    yes_no varchar(10),
    rating integer,
    remarks text,
    createdby uuid,
    createdon timestamp
);

create table fms_supervisorauditrequest (
    supervisorauditrequestid uuid primary key,
    officeid uuid not null references officemaster,
    employeeid uuid not null references employeemaster,
    requestdate timestamp not null default now(),
    isclosed boolean not null default false,
    closedby uuid,
    closedon timestamp
);

create table fms_supervisorauditsummary (
    fmssupervisorauditsummaryid uuid primary key,
    officeid uuid not null references officemaster,
    employeeid uuid not null references employeemaster,
    auditdate timestamp not null
);

create table fms_supervisorauditdetail (
    fmssupervisorauditdetailid uuid primary key,
    fmssupervisorauditsummaryid uuid not null references fms_supervisorauditsummary,
    auditchecklistmasterid uuid not null,
    yes_no varchar(10),
    remarks text,
    imagepath varchar(300),
    videopath varchar(300),
    createdby uuid,
    createdon timestamp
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

create table fms_billentry (
    billentryid uuid primary key,
    officeid uuid not null references officemaster,
    billtypeid uuid not null,
    vendorid uuid not null,
    billno varchar(100) not null,
    billdate timestamp,
    billperiodfrom timestamp,
    billperiodto timestamp,
    billduedate timestamp,
    billamount numeric(18,2),
    billpath varchar(500),
    remarks varchar(500)
);

create table fms_billregistration (
    billregistrationid uuid primary key,
    officeid uuid not null references officemaster,
    billtypeid uuid not null,
    vendorid uuid not null,
    consumeracno varchar(100) not null,
    billreceivingday integer,
    billduedays integer,
    estimatedamount numeric(18,2),
    expencetype varchar(50),
    isgstapplicable boolean not null default false,
    isactive boolean not null default true
);

create table fms_officerentmanagement (
    rentid uuid primary key,
    officeid uuid not null references officemaster,
    landlordname varchar(200) not null,
    officearea numeric(18,2),
    contractstartdate timestamp,
    renewaldate timestamp,
    rentamount numeric(18,2),
    securitydeposit numeric(18,2),
    increaseterm integer,
    increasepersentage numeric(9,2),
    remarks varchar(500),
    isactive boolean not null default true,
    documentpath varchar(500)
);

-- Purchase workflow: suppliers quoted on indents, indents (PI), purchases (PO), stock in hand and stock issues.
create table fms_suppliermaster (
    supplierid uuid primary key,
    suppliername varchar(200) not null,
    createdby uuid,
    createdon timestamp not null default now()
);

create table fms_pisummary (
    pisummaryid uuid primary key,
    officeid uuid not null references officemaster,
    pidate timestamp not null,
    pinumber varchar(50),
    isprocesscompleted boolean not null default false,
    isapproved boolean not null default false,
    ispartialapproved boolean not null default false,
    approvalremarks varchar(500),
    ispocompleted boolean not null default false,
    createdby uuid,
    createdon timestamp not null default now(),
    updatedby uuid,
    updatedon timestamp
);

create table fms_pidetail (
    pidetailid uuid primary key,
    pisummaryid uuid not null references fms_pisummary,
    itemid uuid not null references fms_itemmaster,
    quantity integer not null,
    balancequantity integer not null default 0,
    expecteddeliverydate timestamp not null,
    supplierid uuid not null references fms_suppliermaster,
    brandname varchar(200),
    rate numeric(18,2) not null,
    remarks varchar(500),
    isapproved boolean not null default false,
    isreject boolean not null default false,
    approvalremarks varchar(500),
    updatedby uuid,
    updatedon timestamp
);

create table fms_posummary (
    posummaryid uuid primary key,
    pisummaryid uuid not null references fms_pisummary,
    officeid uuid not null references officemaster,
    supplierid uuid not null references fms_suppliermaster,
    purchasesupplierid uuid not null references fms_vendormaster,
    billno varchar(100) not null,
    billdate timestamp not null,
    purchasedate timestamp not null,
    billpath varchar(500),
    createdby uuid,
    createdon timestamp not null default now()
);

create table fms_podetail (
    podetailid uuid primary key,
    posummaryid uuid not null references fms_posummary,
    pidetailid uuid not null references fms_pidetail,
    itemid uuid not null references fms_itemmaster,
    buyqty integer not null,
    buyrate numeric(18,2) not null,
    remarks varchar(500),
    createdby uuid,
    createdon timestamp not null default now()
);

create table fms_stock (
    officeid uuid not null references officemaster,
    itemid uuid not null references fms_itemmaster,
    stockqty integer not null default 0 check (stockqty >= 0),
    updatedby uuid,
    updatedon timestamp,
    primary key (officeid, itemid)
);

create table fms_stockissue (
    stockissueid uuid primary key,
    officeid uuid not null references officemaster,
    fromofficeid uuid not null references officemaster,
    toofficeid uuid not null references officemaster,
    issuetype varchar(50) not null,
    issuedtoemployeeid uuid not null references employeemaster,
    issuedate timestamp not null,
    itemid uuid not null references fms_itemmaster,
    issueqty integer not null,
    remarks varchar(500),
    createdby uuid,
    createdon timestamp not null default now()
);

-- Roles and their tag permissions, voice of customer with its statuses and status history, the FMS library.
create table rolemaster (
    roleid uuid primary key,
    rolename varchar(200) not null unique,
    isactive boolean not null default true
);

create table fms_rolewisetagpermission (
    rolewisetagpermissionid uuid primary key,
    roleid uuid not null references rolemaster,
    pendingpi boolean not null default false,
    pendingpo boolean not null default false,
    voc boolean not null default false,
    itemminimumlevel boolean not null default false,
    fmsaudit boolean not null default false,
    supervisoraudit boolean not null default false,
    virtualaudit boolean not null default false,
    supervisorauditchart boolean not null default false,
    jobskillauditchart boolean not null default false
);

create table fms_vocstatusmaster (
    vocstatusid uuid primary key,
    vocstatus varchar(50) not null unique,
    sortorder integer not null
);

create table fms_voiceofcustomer (
    vocid uuid primary key,
    departmentid uuid not null references departmentmaster,
    employeeid uuid not null references employeemaster,
    type varchar(50) not null,
    priority varchar(50) not null,
    date timestamp not null,
    remarks text not null,
    assignto uuid references employeemaster,
    caseno varchar(100) unique,
    vocstatusid uuid references fms_vocstatusmaster,
    laststatusremarks text,
    laststatusdate timestamp,
    laststatusupdateby uuid references employeemaster
);

create table fms_vocstatushistory (
    vocstatushistoryid uuid primary key,
    vocid uuid not null references fms_voiceofcustomer,
    vocstatusid uuid not null references fms_vocstatusmaster,
    remarks text not null,
    assignto uuid references employeemaster,
    updatedby uuid not null references employeemaster,
    updatedate timestamp not null
);

create table fms_library (
    fmslibraryid uuid primary key,
    uploaddate timestamp not null,
    documentname varchar(200) not null,
    documenttype varchar(50) not null,
    documentdetails varchar(500) not null,
    filepath varchar(500) not null
);
