-- time.track database (PostgreSQL 15). Ids are GUID text; times of day and durations are timestamps on 1900-01-01.
-- Passwords are stored as salted bcrypt hashes (pgcrypto's crypt).
create extension if not exists pgcrypto;

create table parameters (name varchar(100) primary key, value varchar(255));

create table countries (idCountries varchar(36) primary key default gen_random_uuid()::varchar, name varchar(100) not null);
create table profiles (idProfile varchar(36) primary key default gen_random_uuid()::varchar, name varchar(100) not null);
create table departments (idDepartments varchar(36) primary key default gen_random_uuid()::varchar, name varchar(100) not null);

create table employees (
  idEmployees varchar(36) primary key default gen_random_uuid()::varchar,
  number int not null,
  name varchar(200) not null,
  idDepartments varchar(36) references departments,
  idProfile varchar(36) references profiles,
  idCountries varchar(36) references countries,
  enabled boolean not null default true,
  allowAllTasks int not null default 1,
  allowAllZones int not null default 1,
  differentParameters boolean not null default false,
  differentTypeExtraHours boolean not null default false,
  ignoreExtraHours boolean,
  hoursPackage boolean not null default false,
  differentPackageHoursConfigurations boolean not null default false,
  idSectors varchar(36)
);
create table employeesPackageHours (idEmployees varchar(36) references employees, name varchar(100), value varchar(255), primary key (idEmployees, name));
create table employeesParameters (idEmployees varchar(36) references employees, name varchar(100), value varchar(255), primary key (idEmployees, name));

create table users (
  idUsers varchar(36) primary key default gen_random_uuid()::varchar,
  username varchar(100) not null unique,
  password varchar(64) not null,
  idEmployees varchar(36) references employees,
  language varchar(2) not null default 'PT',
  enabled boolean not null default true
);

create table functions (idFunctions varchar(36) primary key, name varchar(200) not null);
create table usersFunctions (idUsers varchar(36) references users, idFunctions varchar(36) references functions, primary key (idUsers, idFunctions));
create table usersDepartments (idUsers varchar(36) references users, idDepartments varchar(36) references departments, primary key (idUsers, idDepartments));

create table systemAuditTypes (idSystemAuditTypes varchar(36) primary key, name varchar(100) not null);
create table systemAudit (
  idSystemAudit varchar(36) primary key default gen_random_uuid()::varchar,
  date timestamp not null default localtimestamp,
  idSystemAuditTypes varchar(36) references systemAuditTypes,
  textPT text, textEN text, textFR text, textES text,
  idUsers varchar(36),
  origin varchar(100)
);
create table accessLog (
  idAccessLog varchar(36) primary key default gen_random_uuid()::varchar,
  date timestamp not null default localtimestamp,
  idUsers varchar(36), username varchar(100), accountId varchar(100), url varchar(500)
);

create table movimentsTypes (idMovimentsTypes varchar(36) primary key, name varchar(100) not null);
-- contingent: hours of the reason an employee may take in a year, 0 for no limit
create table reasons (idReasons varchar(36) primary key default gen_random_uuid()::varchar, code varchar(20), name varchar(100) not null, contingent int not null default 0,
  abbreviation varchar(10), backColor varchar(50), textColor varchar(50), differentColorsWhenMovements boolean not null default false,
  backColorWhenMovements varchar(50), textColorWhenMovements varchar(50),
  absenceTimeIsAddedToTheEffectiveHoursColumn boolean not null default false, countInScheduleDay boolean not null default false);
create table typeExtraHours (idTypeExtraHours varchar(36) primary key, name varchar(100) not null, factor numeric not null default 0, numberHours int not null default 0);
create table workInformation (idWorkInformation varchar(36) primary key, name varchar(100) not null);
create table exceptionTypes (idExceptionTypes varchar(36) primary key, name varchar(100) not null);
create table devicesTypes (idDevicesTypes varchar(36) primary key, name varchar(100) not null);
create table devices (
  idDevices varchar(36) primary key default gen_random_uuid()::varchar,
  name varchar(100) not null,
  type varchar(36) references devicesTypes,
  isAccessDevice boolean not null default false,
  isTimeDevice boolean not null default true,
  allMovsTimeAndAccess boolean not null default false
);
create table schedules (
  idSchedules varchar(36) primary key default gen_random_uuid()::varchar,
  name varchar(100) not null,
  code varchar(20), abbreviation varchar(10), color varchar(50), textColor varchar(50),
  minWorkHours timestamp not null default '1900-01-01',
  entryHour timestamp not null default '1900-01-01', exitHour timestamp not null default '1900-01-01',
  startEntryHour timestamp not null default '1900-01-01', stopEntryHour timestamp not null default '1900-01-01', startExitHour timestamp not null default '1900-01-01', stopExitHour timestamp not null default '1900-01-01',
  hourToChangeDay timestamp not null default '1900-01-01', startPreviousDay boolean not null default false,
  isento boolean not null default false, isentoBreakTime timestamp not null default '1900-01-01', ignoreBreakHours boolean not null default false,
  minEmpQuant int not null default 0, maxEmpQuant int not null default 0,
  weekSchedule boolean not null default false, minWeekWorkHours timestamp not null default '1900-01-01', toleranceWeekIsento timestamp not null default '1900-01-01',
  monthIsento boolean not null default false, minMonthWorkHours timestamp not null default '1900-01-01', toleranceMonthIsento timestamp not null default '1900-01-01',
  fixed1 boolean not null default false, fixedStart1 timestamp not null default '1900-01-01', fixedStop1 timestamp not null default '1900-01-01',
  fixed2 boolean not null default false, fixedStart2 timestamp not null default '1900-01-01', fixedStop2 timestamp not null default '1900-01-01',
  notDiscount timestamp not null default '1900-01-01',
  availableToAllDepartments boolean not null default true, enabled boolean not null default true,
  restWeek boolean not null default false, restRequired boolean not null default false, countAsNightHours boolean not null default false,
  weeklyComplementaryBreak boolean not null default false, weeklyRequiredBreak boolean not null default false
);
create table schedulesBreaks (
  idSchedulesBreaks varchar(36) primary key default gen_random_uuid()::varchar,
  idSchedules varchar(36) not null references schedules on delete cascade,
  breakType varchar(50),
  duration timestamp not null default '1900-01-01', exitHour timestamp not null default '1900-01-01', entryHour timestamp not null default '1900-01-01',
  startEntryHour timestamp not null default '1900-01-01', stopEntryHour timestamp not null default '1900-01-01', startExitHour timestamp not null default '1900-01-01', stopExitHour timestamp not null default '1900-01-01',
  countToRemoveLunchHour boolean not null default false, proccessTimeAndMovs boolean not null default false
);
create table schedulesDepartments (idSchedules varchar(36) references schedules on delete cascade, idDepartments varchar(36) references departments, primary key (idSchedules, idDepartments));

create table costCenters (idCostCenters varchar(36) primary key default gen_random_uuid()::varchar, name varchar(100) not null);
create table taskManagement (
  idTaskManagement varchar(36) primary key default gen_random_uuid()::varchar,
  code varchar(20) not null,
  name varchar(200) not null,
  idCostCenters varchar(36) references costCenters,
  idEmployees varchar(36) references employees,
  active boolean not null default true,
  ignoreToSgm boolean not null default false,
  createdAt timestamp not null default localtimestamp
);

create table zones (
  idZones varchar(36) primary key default gen_random_uuid()::varchar,
  name varchar(100) not null,
  coordinates varchar(100) not null,
  radius int not null,
  idEmployees varchar(36) references employees
);
create table zonesTaskManagement (
  idZones varchar(36) references zones on delete cascade,
  idTaskManagement varchar(36) references taskManagement,
  primary key (idZones, idTaskManagement)
);

create table employeesTaskManagement (idEmployees varchar(36) references employees, idTaskManagement varchar(36) references taskManagement, primary key (idEmployees, idTaskManagement));
create table employeesZones (idEmployees varchar(36) references employees, idZones varchar(36) references zones on delete cascade, primary key (idEmployees, idZones));

create table moviments (
  idMoviments varchar(36) primary key default gen_random_uuid()::varchar,
  date timestamp not null,
  idEmployees varchar(36) not null references employees,
  movimentType varchar(36) not null references movimentsTypes,
  device varchar(36) references devices,
  photo varchar(255),
  idUsers varchar(36),
  ipOrigin varchar(100),
  workCode varchar(20) not null default '0',
  latitude varchar(30), longitude varchar(30),
  approved boolean not null default true,
  checkWorkSchedule boolean not null default true,
  checkAccess boolean not null default false,
  active boolean not null default true,
  insertType int not null default 0,
  manualyClassified boolean not null default false,
  info text,
  sentToEticadata boolean not null default false
);

-- the raw events of the devices
create table movimentsLog (
  idMovimentsLog varchar(36) primary key default gen_random_uuid()::varchar,
  date timestamp not null, idEmployees varchar(36) references employees, device varchar(36),
  enrollNumber int, verifyMethod int, attState int, workCode varchar(20)
);
-- type 0 whole days, 1 part of a day
create table employeesAbsences (
  idEmployeesAbsences varchar(36) primary key default gen_random_uuid()::varchar,
  idEmployees varchar(36) not null references employees,
  startDate timestamp not null, endDate timestamp not null,
  type int not null default 1,
  idReasons varchar(36) references reasons,
  text text, document varchar(255),
  approved boolean not null default false, approvedBySystem boolean not null default false,
  hours int not null default 0, minutes int not null default 0,
  idUsers varchar(36), origin varchar(100)
);
create table exceptions (
  idExceptions varchar(36) primary key default gen_random_uuid()::varchar,
  date timestamp not null, idEmployees varchar(36) references employees, idMoviments varchar(36),
  idExceptionTypes varchar(36) references exceptionTypes, status int not null default 0, text text
);

create table holidays (idHolidays varchar(36) primary key default gen_random_uuid()::varchar, date date not null, name varchar(100) not null, halfDay boolean not null default false);
create table monthSchedules (
  idMonthSchedules varchar(36) primary key default gen_random_uuid()::varchar,
  day1 varchar(36) references schedules,
  day2 varchar(36) references schedules,
  day3 varchar(36) references schedules,
  day4 varchar(36) references schedules,
  day5 varchar(36) references schedules,
  day6 varchar(36) references schedules,
  day7 varchar(36) references schedules,
  day8 varchar(36) references schedules,
  day9 varchar(36) references schedules,
  day10 varchar(36) references schedules,
  day11 varchar(36) references schedules,
  day12 varchar(36) references schedules,
  day13 varchar(36) references schedules,
  day14 varchar(36) references schedules,
  day15 varchar(36) references schedules,
  day16 varchar(36) references schedules,
  day17 varchar(36) references schedules,
  day18 varchar(36) references schedules,
  day19 varchar(36) references schedules,
  day20 varchar(36) references schedules,
  day21 varchar(36) references schedules,
  day22 varchar(36) references schedules,
  day23 varchar(36) references schedules,
  day24 varchar(36) references schedules,
  day25 varchar(36) references schedules,
  day26 varchar(36) references schedules,
  day27 varchar(36) references schedules,
  day28 varchar(36) references schedules,
  day29 varchar(36) references schedules,
  day30 varchar(36) references schedules,
  day31 varchar(36) references schedules
);
create table profileMonthSchedules (idProfile varchar(36) references profiles, year int not null, month int not null, idMonthSchedules varchar(36) references monthSchedules, primary key (idProfile, year, month));

-- task management by sector: employees' and machines' task movements
create table sectors (idSectors varchar(36) primary key default gen_random_uuid()::varchar, name varchar(100) not null);
create table usersSectors (idUsers varchar(36) references users, idSectors varchar(36) references sectors, primary key (idUsers, idSectors));
create table taskManagementSectors (idTaskManagement varchar(36) references taskManagement, idSectors varchar(36) references sectors, primary key (idTaskManagement, idSectors));
create table machines (idMachines varchar(36) primary key default gen_random_uuid()::varchar, name varchar(100) not null, idSectors varchar(36) references sectors);
create table taskManagementEmployeesOrMachinesMovements (
  idTaskManagementEmployeesOrMachinesMovements varchar(36) primary key default gen_random_uuid()::varchar,
  idTaskManagement varchar(36) not null references taskManagement,
  idEmployees varchar(36) not null references employees,
  idMachines varchar(36) references machines,
  idSectors varchar(36) references sectors,
  startDate timestamp not null,
  endDate timestamp,
  onBreak boolean not null default false,
  approved boolean not null default true,
  idDevices varchar(36),
  latitude varchar(30), longitude varchar(30)
);

-- canteen
create table canteenMenu (idCanteenMenu varchar(36) primary key default gen_random_uuid()::varchar, date date not null, name varchar(100) not null);
create table canteenMenuPlates (idCanteenMenuPlates varchar(36) primary key default gen_random_uuid()::varchar, idCanteenMenu varchar(36) references canteenMenu, name varchar(100) not null);
create table canteenMenuReservations (
  idCanteenMenuReservations varchar(36) primary key default gen_random_uuid()::varchar,
  idCanteenMenuPlates varchar(36) references canteenMenuPlates,
  idEmployees varchar(36) references employees,
  date timestamp not null,
  confirmed boolean not null default false
);

-- warning documents given to employees
create table warningsDocuments (idWarningsDocuments varchar(36) primary key default gen_random_uuid()::varchar, name varchar(200) not null, date timestamp not null);
create table warningsDocumentsEmployees (
  idWarningsDocumentsEmployees varchar(36) primary key default gen_random_uuid()::varchar,
  idWarningsDocuments varchar(36) references warningsDocuments,
  idEmployees varchar(36) references employees,
  readed boolean not null default false, readedDate timestamp,
  download boolean not null default false, downloadDate timestamp
);

-- proof of life: status 0 not made, 1 made by the date, 2 made late
create table employeesProofOfLife (
  idEmployeesProofOfLife varchar(36) primary key default gen_random_uuid()::varchar,
  idEmployees varchar(36) references employees,
  dateProofOfLife timestamp not null,
  dateNextProofOfLife timestamp not null,
  dateRealProofOfLife timestamp,
  status int generated always as (case when dateRealProofOfLife is null then 0 when dateRealProofOfLife <= dateProofOfLife then 1 else 2 end) stored
);

create table workResume (
  idWorkResume varchar(36) primary key default gen_random_uuid()::varchar,
  idEmployees varchar(36) not null references employees,
  date timestamp not null,
  idSchedules varchar(36),
  onAbsences boolean not null default false, onVacancies boolean not null default false, changedSchedule boolean not null default false, isento boolean not null default false,
  expectedWorkHours timestamp not null default '1800-01-01',
  effectiveWorkHours timestamp not null default '1800-01-01',
  extraHours timestamp not null default '1800-01-01',
  comments text, resumeInfo varchar(36),
  late boolean not null default false, fault boolean not null default false,
  lateTime timestamp not null default '1800-01-01',
  existExceptions boolean not null default false,
  expectedBreakTime timestamp not null default '1800-01-01',
  breakTime timestamp not null default '1800-01-01',
  mealAllowance numeric not null default 0, status int not null default 0,
  removeBreakHour boolean not null default false, extraHoursAproved boolean not null default false,
  team varchar(100), teamLeader varchar(100),
  fullEffectiveWorkHours timestamp not null default '1800-01-01',
  extraHoursUsed timestamp not null default '1800-01-01',
  moment1 timestamp not null default '1800-01-01',
  moment2 timestamp not null default '1800-01-01',
  moment3 timestamp not null default '1800-01-01',
  moment4 timestamp not null default '1800-01-01',
  moment5 timestamp not null default '1800-01-01',
  moment6 timestamp not null default '1800-01-01',
  moment7 timestamp not null default '1800-01-01',
  moment8 timestamp not null default '1800-01-01',
  moment9 timestamp not null default '1800-01-01',
  moment10 timestamp not null default '1800-01-01',
  time7 timestamp not null default '1800-01-01',
  time7o timestamp not null default '1800-01-01',
  time7d timestamp not null default '1800-01-01',
  timeex7 timestamp not null default '1800-01-01',
  timer7 timestamp not null default '1800-01-01',
  timech7 timestamp not null default '1800-01-01',
  timessq7 timestamp not null default '1800-01-01',
  time7s timestamp not null default '1800-01-01',
  timeofer7 timestamp not null default '1800-01-01',
  time7i timestamp not null default '1800-01-01',
  expectedBreak timestamp not null default '1800-01-01',
  timessc7 timestamp not null default '1800-01-01',
  timessf7 timestamp not null default '1800-01-01',
  breakPercent int not null default 0, expectedBreakMinutes int not null default 0,
  hoursPackagesAplications boolean not null default false, exceptionsOfTheDay boolean not null default false,
  extraHoursText varchar(10), textColor varchar(50), backColor varchar(50),
  textTypeAbsence text, colorTypeAbsence text, abbreviationTypeAbsence text, absenceCountInScheduleDayTypeAbsence text,
  startDay timestamp not null default '1800-01-01',
  endDay timestamp not null default '1800-01-01',
  calculateNightWorkWhenNoExitBreak timestamp not null default '1800-01-01',
  extraHoursManual boolean not null default false,
  extraHoursManualValue timestamp not null default '1800-01-01',
  movimentsToApprove boolean not null default false, absencesToApprove boolean not null default false,
  vacationsToApprove boolean not null default false, hoursPackageToApprove boolean not null default false,
  isHoliday boolean not null default false
);
create table workResumeExtraHours (
  idWorkResumeExtraHours varchar(36) primary key default gen_random_uuid()::varchar,
  idWorkResume varchar(36) references workResume on delete cascade,
  extraStart timestamp not null, extraEnd timestamp not null, extraTime timestamp not null, approved boolean not null default false
);

-- extra hours: the types of a country and of an employee, and the hours booked per employee and day
create table typeExtraHoursByCountry (
  idTypeExtraHoursByCountry varchar(36) primary key default gen_random_uuid()::varchar,
  idTypeExtraHours varchar(36) references typeExtraHours, idCountries varchar(36) references countries,
  factor numeric not null default 0, numberHours int not null default 0
);
create table employeesTypeExtraHours (
  idEmployees varchar(36) references employees, idTypeExtraHours varchar(36) references typeExtraHours,
  factor numeric not null default 0, numberHours int not null default 0, primary key (idEmployees, idTypeExtraHours)
);
create table employeesExtraHours (
  idEmployeesExtraHours varchar(36) primary key default gen_random_uuid()::varchar,
  idEmployees varchar(36) references employees, date timestamp not null, quantity numeric not null,
  idTypeExtraHours varchar(36) references typeExtraHours, idTypeExtraHoursByCountry varchar(36) references typeExtraHoursByCountry
);

-- requests waiting for approval
create table vacations (idVacations varchar(36) primary key default gen_random_uuid()::varchar, idEmployees varchar(36) references employees, startDate date not null, endDate date not null, approved boolean not null default false);
create table hoursPackage (idHoursPackage varchar(36) primary key default gen_random_uuid()::varchar, idEmployees varchar(36) references employees, date timestamp not null, hours numeric not null, approved boolean not null default false);

-- fixed rows named by time.track.logic.Oids
insert into systemAuditTypes (idSystemAuditTypes, name) values
  ('ac981d1c-f776-4eda-9a88-4d4bdcb525a9', 'Action'),
  ('36c59e2e-8031-4420-98f1-87ddc1a57511', 'Create'),
  ('81a97220-a6a5-4e93-9d30-8eebc497bfa8', 'Read'),
  ('dca0d5c0-bdc1-49ba-bd9a-8abc154ba243', 'Update');
insert into movimentsTypes (idMovimentsTypes, name) values
  ('e8691285-8421-47e9-b67b-36dc8bba6cd2', 'Entrada'),
  ('499691c5-dd0e-4f0c-81c1-86c204488a1e', 'Saída'),
  ('510ae038-d327-4c07-8ef9-6e18024919fe', 'Entrada de pausa'),
  ('a2392c7a-d419-4c04-833a-7489fdb35095', 'Saída para pausa'),
  ('8c7dc7d1-ffe4-4f51-b5d7-270d5989e1d2', 'Entrada horas extra'),
  ('6f991b29-8827-488c-93a6-7117804c8d41', 'Saída horas extra'),
  ('cf7983d5-935f-4c10-b746-907525b937a1', 'Acesso permitido'),
  ('1a805cc8-990e-482c-ad66-f5e379210f74', 'Início de tarefa'),
  ('652d3730-9139-4144-9a07-8e8894cf5849', 'Fim de tarefa');
insert into reasons (idReasons, name) values
  ('f9de1fc0-b234-4b10-bd8f-d35f9cc9beef', 'Falta'),
  ('6a0abb78-43c9-4049-b021-f5ec9b0c4522', 'Falta horário fixo'),
  ('1ae4d48b-9fd1-4fb5-a7e2-ac2cf1045782', 'Atraso');
insert into typeExtraHours (idTypeExtraHours, name) values
  ('0a564f9e-3df5-4233-9642-11abd7d69b9e', 'OnDayOff'),
  ('1436eeba-a534-4064-b7e2-5f300d3096f3', 'Holidays'),
  ('1001a35f-0c3f-468b-8d0e-778fad46756f', 'Saturdays'),
  ('5f49ff37-b555-4349-b2ec-589105db96a2', 'Sundays'),
  ('ea9a9e04-cb10-4381-9523-842b42b41aa7', 'UntilLimit'),
  ('d5c2e4d0-e111-4709-a995-8883a7f8fa2a', 'AfterLimit'),
  ('c5a17e89-1fc0-4c30-a8ab-f568f853a727', 'Night'),
  ('0cab6df8-f7db-4bdc-abdf-fdf8b1beb16b', 'Nocturnal'),
  ('da31182f-59ab-4144-9ba9-3152aa044fc8', 'WorkOnHolidays'),
  ('29dbb26b-cc72-47ce-86db-d18305c9d2bc', 'ThirdExtraHour'),
  ('d5397e44-0101-4df1-a241-9e71b9d0122f', 'SecondExtraHour'),
  ('b107c6f1-4bb6-4eb3-aa65-aef02be4cd5e', 'Day'),
  ('de2f6528-9377-4b1c-842e-a4d47c36ea10', 'FirstExtraHour'),
  ('e285e404-c2e1-48ca-aa38-dbed370eb046', 'Default');
-- the factors of the extra-hour types (0 leaves a type out)
update typeExtraHours set factor = case name when 'OnDayOff' then 1.5 when 'Holidays' then 2 when 'Saturdays' then 1.5 when 'Sundays' then 2
  when 'UntilLimit' then 1.25 when 'AfterLimit' then 1.5 when 'Night' then 1.5 when 'Nocturnal' then 0.25 when 'WorkOnHolidays' then 1
  when 'ThirdExtraHour' then 1.75 when 'SecondExtraHour' then 1.5 when 'FirstExtraHour' then 1.25 else 0 end;
insert into workInformation (idWorkInformation, name) values
  ('a878aeb3-2f39-4e81-9718-33d7847dd149', 'Default'),
  ('3387b02e-fc21-4127-87ca-29a9324c8f97', 'ExtraHours');
insert into exceptionTypes (idExceptionTypes, name) values
  ('9dd5ef24-38f7-4eda-bbe5-547566333e80', 'ExtraHours');
insert into devicesTypes (idDevicesTypes, name) values
  ('0f885543-0885-4345-9a14-6091102871c8', 'Default'),
  ('fc6519d3-7f2f-422c-b7a9-837957aced4f', 'Suprema2'),
  ('3d1ff7f6-1db4-4ae9-b4fc-aab950066db9', 'SupremaBioEntry'),
  ('2b95cfea-9c58-4938-a74a-a518a7249d7b', 'SupremaBioEntryW'),
  ('fb4b5829-18bc-4074-8c68-163d727ad09e', 'SupremaBiolite'),
  ('43d43c9b-13d6-4296-a4bb-f0ea7cc4dc8a', 'SupremaBiostation'),
  ('29677a55-e06f-4fb8-8208-ee0d59e9a866', 'SupremaBiostation2'),
  ('5d2bb5bf-93ef-4ac3-815e-3c442426c522', 'SupremaDStation'),
  ('328fb95f-bdd8-42fd-ad9b-85e819270979', 'SupremaFacestation'),
  ('e8108e83-f1f4-4b45-99ce-32a464fe2918', 'SupremaXPass'),
  ('264eee2b-3db4-4f1f-96dd-8742e8186f44', 'SupremaXPassSlim'),
  ('37dcbc42-10ce-448d-8b9b-a9de542f3f3a', 'SupremaXStation');
insert into devices (idDevices, name, type) values
  ('a00aae15-5e46-4cea-a7c3-43ae542c360c', 'Servidor', '0f885543-0885-4345-9a14-6091102871c8');
insert into schedules (idSchedules, name) values
  ('5f0ba941-2748-4376-bf09-1fc35adda6e8', 'Sem horário');
insert into profiles (idProfile, name) values
  ('d15f299f-b6bf-4e55-8dcb-496e78303891', 'Perfil padrão');
insert into countries (idCountries, name) values
  ('546db608-3ab4-44ae-ab5c-9e6daf3d15e6', 'Portugal');
insert into functions (idFunctions, name) values
  ('08158b20-6352-4c79-bc49-ef95f54429c1', 'Portal - Zonas - Criar'),
  ('ebc6f9eb-c299-44eb-8308-5b8e2dde3fea', 'Portal - Zonas - Alterar'),
  ('d6ab4dbb-c340-4feb-95bd-481bb9525f7f', 'Portal - Construir escalas');

-- the administrator: user admin (password admin), employee number 1, every portal function
insert into departments (idDepartments, name) values ('640911b0-1b3b-43ff-bad4-7d531c2b5ded', 'Geral');
insert into employees (idEmployees, number, name, idDepartments, idProfile, idCountries) values ('d8a88348-30d9-489b-a562-b6baa27a82bc', 1, 'Administrador', '640911b0-1b3b-43ff-bad4-7d531c2b5ded', 'd15f299f-b6bf-4e55-8dcb-496e78303891', '546db608-3ab4-44ae-ab5c-9e6daf3d15e6');
insert into users (idUsers, username, password, idEmployees) values ('dd47d51d-88b0-4b88-bbf8-6aba1a292bfc', 'admin', crypt('admin', gen_salt('bf', 10)), 'd8a88348-30d9-489b-a562-b6baa27a82bc');
insert into usersFunctions (idUsers, idFunctions) select 'dd47d51d-88b0-4b88-bbf8-6aba1a292bfc', idFunctions from functions;
insert into usersDepartments (idUsers, idDepartments) values ('dd47d51d-88b0-4b88-bbf8-6aba1a292bfc', '640911b0-1b3b-43ff-bad4-7d531c2b5ded');

insert into parameters (name, value) values ('GmtTime', 'Europe/Lisbon'), ('ExtraHourNightShift', '22:00'), ('ExtraHourNightShiftEnd', '07:00');
