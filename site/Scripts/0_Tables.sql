-- Set 0: the tables. Generated from the DTOs ([TableName], their mapped properties) and the tables
-- and columns the given SQL names besides. A bit column holds 0/1.

CREATE TABLE [Absences] (
    [IdAbsences] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [DateOfProccess] DATETIME NULL,
    [StartDate] DATETIME NULL,
    [EndDate] DATETIME NULL,
    [Reason] UNIQUEIDENTIFIER NULL,
    [NumberDays] INT NULL,
    [Hours] INT NULL,
    [Minutes] INT NULL,
    [Comments] NVARCHAR(MAX) NULL,
    [Approved] BIT NULL,
    [SetBySoftware] BIT NULL,
    [Justify] NVARCHAR(MAX) NULL,
    [IdAbsencesImport] UNIQUEIDENTIFIER NULL,
    [ApprovedBySuperior] BIT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [AbsencesJustification] (
    [IdAbsencesJustification] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdAbsences] UNIQUEIDENTIFIER NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [JustificationBytes] VARBINARY(MAX) NULL,
    [JustificationName] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [AcademicDegree] (
    [IdAcademicDegree] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [AccessSchedules] (
    [IdAccessSchedules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Enable] BIT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Start] DATETIME NULL,
    [Stop] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [AccessZones] (
    [IdAccessZones] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(MAX) NULL
);

CREATE TABLE [AccessZonesCapacityLog] (
    [IdAccessZonesCapacityLog] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Status] INT NULL,
    [ActualCapacity] INT NULL,
    [ActualMaxCapacity] INT NULL,
    [IdAccessZones] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [AccessZonesDevices] (
    [IdAccessZonesDevices] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdAccessZones] UNIQUEIDENTIFIER NULL,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [AccessZonesEmployees] (
    [IdAccessZonesEmployees] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdAccessZones] UNIQUEIDENTIFIER NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [AccessZonesGroups] (
    [IdAccessZonesGroups] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdAccessZones] UNIQUEIDENTIFIER NULL,
    [IdGroups] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Alarms] (
    [IdAlarms] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(200) NULL,
    [time] NVARCHAR(10) NULL,
    [date] DATETIME NULL,
    [active] BIT NULL,
    [repeat] BIT NULL,
    [daysToRepeat] NVARCHAR(50) NULL,
    [secondsToPlay] INT NULL,
    [allDevices] BIT NULL,
    [devices] NVARCHAR(MAX) NULL,
    [relay] INT NULL
);

CREATE TABLE [Alerts] (
    [IdAlerts] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Active] INT NULL,
    [AssociateWithNewEmployees] BIT NULL,
    [Date] DATETIME NULL,
    [DayOfMonth] INT NULL,
    [DaysToRepeat] NVARCHAR(MAX) NULL,
    [EmployeesBodyTemplate] NVARCHAR(MAX) NULL,
    [EmployeesSubjectTemplate] NVARCHAR(MAX) NULL,
    [IdAlertType] UNIQUEIDENTIFIER NULL,
    [MergeEmailsIntoOne] BIT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [OneTimePerMonth] BIT NULL,
    [OnlySendIfEmployeeHasFingerPrint] BIT NULL,
    [OnlySendOnScheduledTime] BIT NULL,
    [Properties] NVARCHAR(MAX) NULL,
    [Repeat] INT NULL,
    [SendToEmployees] BIT NULL,
    [SendToEmployeesSMS] BIT NULL,
    [SendToSpecificEmail] NVARCHAR(MAX) NULL,
    [SendToSpecificSMS] NVARCHAR(MAX) NULL,
    [SendToSuperior] BIT NULL,
    [SendToSuperiorSMS] BIT NULL,
    [SuperiorBodyTemplate] NVARCHAR(MAX) NULL,
    [SuperiorSubjectTemplate] NVARCHAR(MAX) NULL,
    [Time] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [AlertsEmail] (
    [IdAlertsEmail] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployeesAlerts] UNIQUEIDENTIFIER NULL,
    [sendTo] NVARCHAR(MAX) NULL,
    [subject] NVARCHAR(500) NULL,
    [body] NVARCHAR(MAX) NULL,
    [attachment] NVARCHAR(500) NULL,
    [sended] BIT NULL,
    [error] BIT NULL,
    [mergeEmailsIntoOne] BIT NULL,
    [date] DATETIME NULL
);

CREATE TABLE [AlertsEmailTemplate] (
    [IdAlertsEmailTemplate] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [Value] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [AlertsSMS] (
    [IdAlertsSMS] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [sended] BIT NULL,
    [idEmployeesAlerts] UNIQUEIDENTIFIER NULL,
    [sendTo] NVARCHAR(50) NULL,
    [message] NVARCHAR(MAX) NULL,
    [date] DATETIME NULL
);

CREATE TABLE [AlertsType] (
    [IdAlertsType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IsTime] BIT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [ResourceKey] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Approvals] (
    [IdApprovals] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Approved] BIT NULL,
    [IdEmployeesWhoApproved] NVARCHAR(MAX) NULL,
    [IdGeneral] UNIQUEIDENTIFIER NULL,
    [LevelOfApproval] INT NULL,
    [NumberOfApprovals] INT NULL,
    [TypeOfApproval] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [AppsVersion] (
    [idAppsVersion] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [app] NVARCHAR(100) NULL,
    [version] NVARCHAR(50) NULL,
    [hardwareId] NVARCHAR(200) NULL,
    [url] NVARCHAR(500) NULL,
    [createdAt] DATETIME NULL,
    [updatedAt] DATETIME NULL,
    [deletedAt] DATETIME NULL
);

CREATE TABLE [AptitudeExams] (
    [IdAptitudeExams] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [AptitudeExamsEmployee] (
    [IdAptitudeExamsEmployee] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [exameDate] DATETIME NULL,
    [idAptitudeExam] UNIQUEIDENTIFIER NULL,
    [idEmployee] UNIQUEIDENTIFIER NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [date] DATETIME NULL
);

CREATE TABLE [Articles] (
    [IdArticles] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Number] INT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Price] NVARCHAR(MAX) NULL,
    [Image] NVARCHAR(MAX) NULL,
    [EntryNumber] INT NULL,
    [ArticleType] UNIQUEIDENTIFIER NULL,
    [Enable] BIT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ArticlesHistory] (
    [IdArticlesHistory] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdArticle] UNIQUEIDENTIFIER NULL,
    [BarcodeNumber] NVARCHAR(MAX) NULL,
    [IdDevice] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ArticleType] (
    [IdArticleType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [AuditLog] (
    [IdAuditLog] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Action] NVARCHAR(MAX) NULL,
    [ActionDate] DATETIME NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [NewValues] NVARCHAR(MAX) NULL,
    [OldValues] NVARCHAR(MAX) NULL,
    [RecordId] NVARCHAR(MAX) NULL,
    [TableName] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [App] NVARCHAR(MAX) NULL,
    [IpAddress] NVARCHAR(MAX) NULL,
    [BrowserInfo] NVARCHAR(MAX) NULL,
    [DeviceInfo] NVARCHAR(MAX) NULL
);

CREATE TABLE [AuthenticationPath] (
    [IdAuthenticationPath] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [ValidateEnable] INT NULL,
    [ValidateIdentityTicketDate] INT NULL,
    [ValidateAptitudeExams] INT NULL,
    [ValidateA1] INT NULL,
    [MovementsRules] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [AuthenticationPathDevices] (
    [IdAuthenticationPathDevices] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdAuthenticationPath] UNIQUEIDENTIFIER NULL,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [DeviceType] INT NULL,
    [OrderPath] INT NULL,
    [IdDevicesGranted] UNIQUEIDENTIFIER NULL,
    [IdDevicesDenied] UNIQUEIDENTIFIER NULL,
    [IdDevicesPair] NVARCHAR(MAX) NULL,
    [RelayGranted] INT NULL,
    [IdDevicesExit] NVARCHAR(MAX) NULL,
    [RelayGrantedExit] INT NULL,
    [RelayDenied] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [BioPhoto] (
    [IdBioPhoto] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Breaks] (
    [IdBreaks] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BreakType] UNIQUEIDENTIFIER NULL,
    [CountToRemoveLunchHour] BIT NULL,
    [Duration] DATETIME NULL,
    [EntryHour] DATETIME NULL,
    [ExitHour] DATETIME NULL,
    [IdSchedules] UNIQUEIDENTIFIER NULL,
    [ProccessTimeAndMovs] BIT NULL,
    [StartEntryHour] DATETIME NULL,
    [StartExitHour] DATETIME NULL,
    [StopEntryHour] DATETIME NULL,
    [StopExitHour] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [BreaksType] (
    [IdBreaksType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [DefaultDuration] DATETIME NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [CanteenMenu] (
    [IdCanteenMenu] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(MAX) NULL,
    [onlyOnePlateType] BIT NULL,
    [allowSelectIndividualPlates] BIT NULL,
    [startTime] DATETIME NULL,
    [endTime] DATETIME NULL,
    [reservationsNeedToBeInWeekBefore] BIT NULL,
    [dayOfWeekUntilAllowReservation] INT NULL,
    [minNumberDaysToMakeReservation] INT NULL,
    [minNumberOfDaysToCancel] INT NULL
);

CREATE TABLE [CanteenMenuPlates] (
    [IdCanteenMenuPlates] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idCanteenMenu] UNIQUEIDENTIFIER NULL,
    [idCanteenPlates] UNIQUEIDENTIFIER NULL,
    [date] DATETIME NULL,
    [submenuNumber] INT NULL
);

CREATE TABLE [CanteenMenuReservations] (
    [IdCanteenMenuReservations] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [idCanteenMenuPlates] UNIQUEIDENTIFIER NULL,
    [date] DATETIME NULL,
    [checkIn] BIT NULL
);

CREATE TABLE [CanteenMoviments] (
    [IdCanteenMoviments] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [CanteenPlates] (
    [IdCanteenPlates] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(MAX) NULL,
    [idCanteenPlatesType] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [CanteenPlatesType] (
    [IdCanteenPlatesType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(MAX) NULL,
    [idFather] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [CardsProfile] (
    [IdCardsProfile] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [CardsType] (
    [IdCardsType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [CareerFunction] (
    [IdCareerFunction] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ChatAttachments] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [FileBytes] VARBINARY(MAX) NULL,
    [FileName] NVARCHAR(MAX) NULL,
    [FileSize] BIGINT NULL,
    [FileType] NVARCHAR(MAX) NULL,
    [IdChatMessages] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ChatConversationParticipants] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdChatConversations] UNIQUEIDENTIFIER NULL,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [IsAdmin] BIT NULL,
    [JoinDate] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ChatConversations] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployeeWhoCreated] UNIQUEIDENTIFIER NULL,
    [IsGroup] BIT NULL,
    [LastMessageAt] DATETIME NULL,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ChatMessageReads] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdChatMessages] UNIQUEIDENTIFIER NULL,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [ReadAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ChatMessages] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Content] NVARCHAR(MAX) NULL,
    [IdChatConversations] UNIQUEIDENTIFIER NULL,
    [IdEmployeeWhoSent] UNIQUEIDENTIFIER NULL,
    [SendDate] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [City] (
    [IdCity] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [CloudServices] (
    [IdCloudServices] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(200) NULL,
    [daysToRepeat] NVARCHAR(50) NULL,
    [active] INT NULL,
    [repeat] INT NULL,
    [repeatTime] BIT NULL
);

CREATE TABLE [CloudServicesEmployees] (
    [IdCloudServicesEmployees] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [CloudServicesType] (
    [IdCloudServicesType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(MAX) NULL
);

CREATE TABLE [CommandsDevices] (
    [IdCommandsDevices] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Command] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [IdCommandsDevicesType] UNIQUEIDENTIFIER NULL,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [IdUsers] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [type] INT NULL,
    [done] BIT NULL DEFAULT 0,
    [requestDate] DATETIME NULL,
    [conclusionDate] DATETIME NULL
);

CREATE TABLE [CommandsDevicesType] (
    [IdCommandsDevicesType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(MAX) NULL
);

CREATE TABLE [CompensatoryBreakManualAdjustments] (
    [IdCompensatoryBreakManualAdjustments] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Constructions] (
    [IdConstructions] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(MAX) NULL
);

CREATE TABLE [ConstructionsCostCenter] (
    [IdConstructionsCostCenter] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ConstructionsDevices] (
    [IdConstructionsDevices] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ConstructionsEmployees] (
    [IdConstructionsEmployees] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Contingent] (
    [IdContingent] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CalcValues] INT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [DaysOrHours] INT NULL,
    [Description] NVARCHAR(MAX) NULL,
    [FixedValue] FLOAT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Period] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Contracts] (
    [IdContract] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [CostCenter] (
    [IdCostCenter] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [IdParent] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Country] (
    [IdCountry] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DatabaseVersion] (
    [version] NVARCHAR(50) NULL
);

CREATE TABLE [Department] (
    [IdDepartment] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Css] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [IdFather] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DepartmentHistory] (
    [idDepartmentHistory] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [idEmployee] UNIQUEIDENTIFIER NULL,
    [idDepartment] UNIQUEIDENTIFIER NULL,
    [startDate] DATETIME NULL,
    [endDate] DATETIME NULL,
    [createdAt] DATETIME NULL,
    [updatedAt] DATETIME NULL,
    [deletedAt] DATETIME NULL
);

CREATE TABLE [DeviceRestrictTimeZone] (
    [IdDeviceRestrictTimezone] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdDevice] UNIQUEIDENTIFIER NULL,
    [IdTimezone] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Devices] (
    [IdDevices] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AllMovsTimeAndAccess] BIT NULL DEFAULT 0,
    [AnvizMode] INT NULL,
    [CommunicationLogin] NVARCHAR(MAX) NULL,
    [CommunicationPassword] NVARCHAR(MAX) NULL,
    [DeleteMovimentsAfterImport] BIT NULL,
    [DeviceTimeZone] INT NULL,
    [Enable] BIT NULL,
    [ExclusiveTaskDevice] BIT NULL DEFAULT 0,
    [FleetActive] BIT NULL,
    [FleetImei] NVARCHAR(MAX) NULL,
    [FleetPassword] NVARCHAR(MAX) NULL,
    [FleetURL] NVARCHAR(MAX) NULL,
    [FleetUsername] NVARCHAR(MAX) NULL,
    [IdCostCenter] UNIQUEIDENTIFIER NULL,
    [IdCostCenterAffectation] UNIQUEIDENTIFIER NULL,
    [IdDevicesTypeBrand] UNIQUEIDENTIFIER NULL,
    [IdDevicesTypeModel] UNIQUEIDENTIFIER NULL,
    [ImportFaces] BIT NULL,
    [ImportFingerPrints] BIT NULL,
    [IpAddress] NVARCHAR(MAX) NULL,
    [IsAccessDevice] BIT NULL,
    [IsAdms] BIT NULL,
    [IsTimeDevice] BIT NULL,
    [Location] NVARCHAR(MAX) NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Number] INT NULL,
    [Port] INT NULL,
    [SerialNumber] NVARCHAR(MAX) NULL,
    [SupremaMode] INT NULL,
    [TimeAndAccessMovementDefinedInDevice] BIT NULL,
    [TimezonePushDevices] INT NULL,
    [Type] UNIQUEIDENTIFIER NULL,
    [ValueAddInSummerTime] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DevicesAuthenticationType] (
    [IdDevicesAuthenticationType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DevicesInbioAuthorization] (
    [IdDevicesInbioAuthorization] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DevicesInbioConfiguration] (
    [IdDevicesInbioConfiguration] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [DoorName] NVARCHAR(MAX) NULL,
    [DoorNumber] NVARCHAR(MAX) NULL,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DevicesInbioEvents] (
    [IdDevicesInbioEvents] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DevicesInbioMultiCard] (
    [IdDevicesInbioMultiCard] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DevicesInbioTriggerEvents] (
    [IdDevicesInbioTriggerEvents] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DevicesOpenTimeZones] (
    [IdDevicesOpenTimeZones] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DevicesRaspberry] (
    [IdDevicesRaspberry] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [DevicePath] NVARCHAR(MAX) NULL,
    [DeviceSerialNumber] NVARCHAR(MAX) NULL,
    [EntryOrExit] INT NULL,
    [IdDevicesToOpen] UNIQUEIDENTIFIER NULL,
    [RelayToOpen] INT NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DevicesSchedules] (
    [IdDevicesSchedules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [StartHour] DATETIME NULL,
    [StopHour] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DevicesSynchronization] (
    [IdDevicesSynchronization] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [IdDevicesToSync] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DevicesTickets] (
    [IdDevicesTickets] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [PrinterNameButton1] NVARCHAR(MAX) NULL,
    [PrinterNameButton2] NVARCHAR(MAX) NULL,
    [PrinterNameButton3] NVARCHAR(MAX) NULL,
    [PrinterNameButton4] NVARCHAR(MAX) NULL,
    [TemplateLocation] NVARCHAR(MAX) NULL,
    [PrinterDriver] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DevicesTimeZones] (
    [IdDevicesTimeZones] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [IdTimeZones] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DevicesType] (
    [IdDevicesType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(MAX) NULL
);

CREATE TABLE [DevicesTypeBrand] (
    [IdDevicesTypeBrand] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ImageUrl] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(MAX) NULL
);

CREATE TABLE [DevicesTypeModel] (
    [IdDevicesTypeModel] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [DeviceType] BIT NULL,
    [IdDevicesTypeBrand] UNIQUEIDENTIFIER NULL,
    [ImageUrl] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(MAX) NULL
);

CREATE TABLE [DiscountsResume] (
    [IdDiscountsResume] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [IdMovimentsVisitos] UNIQUEIDENTIFIER NULL,
    [IdAccessSchedules] UNIQUEIDENTIFIER NULL,
    [Discount] NVARCHAR(MAX) NULL,
    [CardNumber] NVARCHAR(MAX) NULL,
    [IdVisitorCardRequisition] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Documents] (
    [IdDocuments] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [expirationDate] DATETIME NULL,
    [idDocumentsType] UNIQUEIDENTIFIER NULL,
    [idEmployee] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [DocumentsType] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Doors] (
    [IdDoor] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdDoorType] UNIQUEIDENTIFIER NULL,
    [IdReader] UNIQUEIDENTIFIER NULL,
    [IdRelay] UNIQUEIDENTIFIER NULL,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [IdDoorMovimentType] UNIQUEIDENTIFIER NULL,
    [DoorName] NVARCHAR(MAX) NULL,
    [ReleaseTime] INT NULL,
    [Active] BIT NULL,
    [IdRelayDeny] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DoorSounds] (
    [IdDoorSounds] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdDoor] UNIQUEIDENTIFIER NULL,
    [IdSounds] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [DoorType] (
    [IdDoorType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [TypeName] NVARCHAR(MAX) NULL,
    [TypeDescription] NVARCHAR(MAX) NULL,
    [Number] INT NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeeCareerFunction] (
    [IdEmployeeCareerFunction] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdCareerFunction] UNIQUEIDENTIFIER NULL,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [StartDate] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [endDate] DATETIME NULL
);

CREATE TABLE [EmployeeContract] (
    [IdEmployeeContract] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdContract] UNIQUEIDENTIFIER NULL,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [StartDate] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [idContracts] UNIQUEIDENTIFIER NULL,
    [endDate] DATETIME NULL
);

CREATE TABLE [EmployeeOperationalSkill] (
    [IdEmployeeOperationalSkill] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [dateEnd] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [idOperationalRequirements] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [EmployeeProfile] (
    [IdEmployeeProfile] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [DataEnd] DATETIME NULL,
    [DataInit] DATETIME NULL,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [IdProfile] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Employees] (
    [IdEmployees] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [DateBirth] NVARCHAR(MAX) NULL,
    [Number] INT NULL,
    [IdDepartment] UNIQUEIDENTIFIER NULL,
    [IdProfile] UNIQUEIDENTIFIER NULL,
    [Gender] INT NULL,
    [FiscalNumber] NVARCHAR(MAX) NULL,
    [IdentityTicket] NVARCHAR(MAX) NULL,
    [IdentityTicketDate] NVARCHAR(MAX) NULL,
    [IdentityTicketCity] UNIQUEIDENTIFIER NULL,
    [PassportNumber] NVARCHAR(MAX) NULL,
    [PassportCountry] UNIQUEIDENTIFIER NULL,
    [JoinDate] NVARCHAR(MAX) NULL,
    [Nationality] UNIQUEIDENTIFIER NULL,
    [IdAcademicDegree] UNIQUEIDENTIFIER NULL,
    [Address] NVARCHAR(MAX) NULL,
    [PostalCode] NVARCHAR(MAX) NULL,
    [CompanyMobilePhone] NVARCHAR(MAX) NULL,
    [City] UNIQUEIDENTIFIER NULL,
    [Country] UNIQUEIDENTIFIER NULL,
    [PersonalHousePhone] NVARCHAR(MAX) NULL,
    [PersonalMobilePhone] NVARCHAR(MAX) NULL,
    [PersonalEmail] NVARCHAR(MAX) NULL,
    [CompanyPhone] NVARCHAR(MAX) NULL,
    [CompanyEmail] NVARCHAR(MAX) NULL,
    [Password] NVARCHAR(MAX) NULL,
    [Photo] NVARCHAR(MAX) NULL,
    [EmergencyName1] NVARCHAR(MAX) NULL,
    [EmergencyPhone1] NVARCHAR(MAX) NULL,
    [EmergencyName2] NVARCHAR(MAX) NULL,
    [EmergencyPhone2] NVARCHAR(MAX) NULL,
    [BloodType] NVARCHAR(MAX) NULL,
    [Enable] BIT NULL,
    [OldEmployee] BIT NULL,
    [Notes] NVARCHAR(MAX) NULL,
    [SocialSecurity] NVARCHAR(MAX) NULL,
    [WorkType] NVARCHAR(MAX) NULL,
    [DevicePrivilege] INT NULL,
    [DeviceName] NVARCHAR(MAX) NULL,
    [MinWeekHours] NVARCHAR(MAX) NULL,
    [MaritalStatus] INT NULL,
    [VigilantNumber] INT NULL,
    [Nib] NVARCHAR(MAX) NULL,
    [RhEmployeeNumber] NVARCHAR(MAX) NULL,
    [Initials] NVARCHAR(MAX) NULL,
    [TypeID1] INT NULL,
    [TypeID2] INT NULL,
    [DependenceNumber] NVARCHAR(MAX) NULL,
    [Id_ScalesServices] UNIQUEIDENTIFIER NULL,
    [YearVacationDays] INT NULL,
    [Id_Grupo_Profissional] UNIQUEIDENTIFIER NULL,
    [IdEmployeePreferences] UNIQUEIDENTIFIER NULL,
    [IdSuperior] UNIQUEIDENTIFIER NULL,
    [ActiveDirName] NVARCHAR(MAX) NULL,
    [Imported] INT NULL,
    [Showdata] INT NULL,
    [RecicleDate] DATETIME NULL,
    [Quadro] BIT NULL,
    [WorkCity] UNIQUEIDENTIFIER NULL,
    [HoursPackage] INT NULL,
    [Nib2] NVARCHAR(MAX) NULL,
    [Nib3] NVARCHAR(MAX) NULL,
    [Nib4] NVARCHAR(MAX) NULL,
    [RemoveLunchHour] INT NULL,
    [Desc_Grupo_Profissional] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [Deleted] BIT NULL,
    [HasAccess] BIT NULL,
    [Price] NVARCHAR(MAX) NULL,
    [IgnoreHolidays] BIT NULL,
    [Deficiency] INT NULL,
    [RemoveLunchHourWithoutMoviments] INT NULL,
    [GenerateRandomQrcode] BIT NULL,
    [PublicFunctionJoinDate] NVARCHAR(MAX) NULL,
    [ProfessionalSituation] NVARCHAR(MAX) NULL,
    [NumberProfessionalSituation] NVARCHAR(MAX) NULL,
    [TypeOfApproval] INT NULL,
    [LunchAllowed] INT NULL,
    [LunchEntryAllowed] INT NULL,
    [DifferentPackageHoursConfigurations] INT NULL,
    [IgnoreExtraHours] BIT NULL,
    [DifferentTypeExtraHours] BIT NULL,
    [TaskManagementDifferentValue] INT NULL,
    [TaskManagementIndexType] INT NULL,
    [TaskManagementIndexValue] REAL NULL,
    [PaymentDate] NVARCHAR(MAX) NULL,
    [Auxiliar] NVARCHAR(MAX) NULL,
    [DifferentParameters] INT NULL,
    [DeviceNumber] NVARCHAR(MAX) NULL,
    [AllowAllZones] INT NULL,
    [AllowAllTasks] INT NULL,
    [CompanyNumber] NVARCHAR(MAX) NULL,
    [IdCostCenter] UNIQUEIDENTIFIER NULL,
    [PharmaceuticalAssociationRegistrationNumber] NVARCHAR(MAX) NULL,
    [PharmaceuticalAssociationProfessionalCard] NVARCHAR(MAX) NULL,
    [InsuranceType] NVARCHAR(MAX) NULL,
    [InsuranceCompany] NVARCHAR(MAX) NULL,
    [InsurancePolicy] NVARCHAR(MAX) NULL,
    [InsuranceStartDate] NVARCHAR(MAX) NULL,
    [InsuranceEndDate] NVARCHAR(MAX) NULL,
    [CompanyName] NVARCHAR(MAX) NULL,
    [ExitDate] NVARCHAR(MAX) NULL,
    [Dislocated] BIT NULL,
    [IsPensioner] BIT NULL,
    [IsDeceased] BIT NULL,
    [A1] DATETIME NULL,
    [Measure] NVARCHAR(MAX) NULL,
    [MeasureDescription] NVARCHAR(MAX) NULL,
    [HumanResourcesArea] NVARCHAR(MAX) NULL,
    [HumanResourcesAreaDescription] NVARCHAR(MAX) NULL,
    [HumanResourcesSubarea] NVARCHAR(MAX) NULL,
    [HumanResourcesSubareaDescription] NVARCHAR(MAX) NULL,
    [EmployeeGroup] NVARCHAR(MAX) NULL,
    [EmployeeGroupDescription] NVARCHAR(MAX) NULL,
    [EmployeeSubgroup] NVARCHAR(MAX) NULL,
    [EmployeeSubgroupDescription] NVARCHAR(MAX) NULL,
    [ProcessingArea] NVARCHAR(MAX) NULL,
    [ProcessingAreaDescription] NVARCHAR(MAX) NULL,
    [Position] NVARCHAR(MAX) NULL,
    [PositionDescription] NVARCHAR(MAX) NULL,
    [Profession] NVARCHAR(MAX) NULL,
    [ProfessionDescription] NVARCHAR(MAX) NULL,
    [AllowAllDocumentsType] BIT NULL,
    [FixedCostCenter] BIT NULL,
    [CreatedAt] DATETIME NULL
);

CREATE TABLE [EmployeesAccessSchedules] (
    [idEmployeesAccessSchedules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [idAccessSchedules] UNIQUEIDENTIFIER NULL,
    [createdAt] DATETIME NULL,
    [updatedAt] DATETIME NULL,
    [deletedAt] DATETIME NULL
);

CREATE TABLE [EmployeesAlerts] (
    [IdEmployeesAlerts] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdAlerts] UNIQUEIDENTIFIER NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [LastProcess] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeesAutomaticInsOuts] (
    [IdEmployeesAutomaticInsOuts] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AccordingToSchedule] INT NULL,
    [Active] BIT NULL,
    [AddBreakMovements] BIT NULL,
    [AddEntryExitMovements] BIT NULL,
    [BeginDate] DATETIME NULL,
    [DaysToRepeat] NVARCHAR(MAX) NULL,
    [EndDate] DATETIME NULL,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [LastRun] DATETIME NULL,
    [MovimentType] UNIQUEIDENTIFIER NULL,
    [OnlyAddIfHaveMovements] BIT NULL,
    [RandomTime] DATETIME NULL,
    [Time] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeesBioPhoto] (
    [IdEmployeesBioPhoto] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [EmployeesContingent] (
    [IdEmployeesContingent] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CalcValues] INT NULL,
    [DaysOrHours] INT NULL,
    [EndDate] DATETIME NULL,
    [FixedValue] REAL NULL,
    [IdContingent] UNIQUEIDENTIFIER NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [Period] INT NULL,
    [StartDate] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeesContingentValues] (
    [IdEmployeesContingentValues] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BalanceDays] REAL NULL,
    [BalanceHours] REAL NULL,
    [EndDate] DATETIME NULL,
    [IdContingent] UNIQUEIDENTIFIER NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [IdEmployeesContingent] UNIQUEIDENTIFIER NULL,
    [StartDate] DATETIME NULL,
    [UsedDays] REAL NULL DEFAULT 0,
    [UsedHours] REAL NULL DEFAULT 0,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeesCostCenter] (
    [IdEmployeesCostCenter] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdCostCenter] UNIQUEIDENTIFIER NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [total] FLOAT NULL,
    [older] FLOAT NULL,
    [used] FLOAT NULL
);

CREATE TABLE [EmployeesCostCenterAllocation] (
    [IdEmployeesCostCenterAllocation] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [idCostCenter] UNIQUEIDENTIFIER NULL,
    [startDate] DATETIME NULL,
    [endDate] DATETIME NULL,
    [changedByEmployee] BIT NULL
);

CREATE TABLE [EmployeesDataChanged] (
    [IdEmployeesDataChanged] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Approved] BIT NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [OldValue] NVARCHAR(MAX) NULL,
    [Value] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [nameType] NVARCHAR(200) NULL
);

CREATE TABLE [EmployeesDependencies] (
    [IdEmployeesDependencies] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployeesChild] UNIQUEIDENTIFIER NULL,
    [IdEmployeesParent] UNIQUEIDENTIFIER NULL,
    [IndexNumber] INT NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeesDocumentsType] (
    [IdEmployeesDocumentsType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idDocumentsType] UNIQUEIDENTIFIER NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [EmployeesDoors] (
    [IdEmployeesDoors] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdDoor] UNIQUEIDENTIFIER NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeesFace] (
    [IdEmployeesFace] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [EmployeesFaceVisibleLight] (
    [IdEmployeesFaceVisibleLight] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [EmployeesFingerPrint] (
    [IdEmployeesFingerPrint] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [EmployeeSkill] (
    [IdEmployeeSkill] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [DateEnd] DATETIME NULL,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [IdSkill] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeesMonthBalance] (
    [IdEmployeesMonthBalance] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeesNotAllowVacations] (
    [IdEmployeesNotAllowVacations] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [EndDate] DATETIME NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [StartDate] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeesPackageHours] (
    [idEmployeesPackageHours] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Value] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeesParameters] (
    [IdEmployeesParameters] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Value] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeesPicture] (
    [IdEmployeesPictures] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [ImageBytes] VARBINARY(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [name] NVARCHAR(200) NULL,
    [picture] VARBINARY(MAX) NULL
);

CREATE TABLE [EmployeesProofOfLife] (
    [IdEmployeesProofOfLife] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [date] DATETIME NULL
);

CREATE TABLE [EmployeesQRCode] (
    [IdEmployeesQRCode] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [ImageName] NVARCHAR(MAX) NULL,
    [ImageBytes] VARBINARY(MAX) NULL,
    [GenerationDate] DATETIME NULL,
    [Used] BIT NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [qrCode] NVARCHAR(200) NULL
);

CREATE TABLE [EmployeesRfidCards] (
    [IdEmployeesRfidCards] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [IdRfidCards] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeesSalary] (
    [IdEmployeesSalary] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [IdSalaryType] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [year] INT NULL,
    [month] INT NULL
);

CREATE TABLE [EmployeesScalesServices] (
    [IdEmployeesScalesServices] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [Id_ScalesServices] UNIQUEIDENTIFIER NULL,
    [StartDate] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [endDate] DATETIME NULL
);

CREATE TABLE [EmployeesTaskManagement] (
    [IdEmployeesTaskManagement] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [idTaskManagement] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [EmployeesToDelete] (
    [IdEmployeesToDelete] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Number] INT NULL
);

CREATE TABLE [EmployeesToReactivate] (
    [IdEmployeesToReactivate] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Number] INT NULL
);

CREATE TABLE [EmployeesTypeExtraHours] (
    [IdEmployeesTypeExtraHours] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Factor] DECIMAL(18,4) NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [IdTypeExtraHours] UNIQUEIDENTIFIER NULL,
    [NumberHours] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeeSuperior] (
    [IdEmployeeSuperior] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [IdEmployeesSuperior] UNIQUEIDENTIFIER NULL,
    [Level] INT NULL,
    [TypeOfLevel] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeesWarnings] (
    [IdEmployeesWarnings] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idWarnings] UNIQUEIDENTIFIER NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [readed] BIT NULL,
    [readDate] DATETIME NULL
);

CREATE TABLE [EmployeesZones] (
    [IdEmployeesZones] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [IdZones] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [EmployeeWorkCity] (
    [IdEmployeeWorkCity] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdCity] UNIQUEIDENTIFIER NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [StartDate] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Exceptions] (
    [IdExceptions] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [date] DATETIME NULL,
    [idEmployee] UNIQUEIDENTIFIER NULL,
    [ignored] BIT NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [idMoviments] UNIQUEIDENTIFIER NULL,
    [idExceptionsType] UNIQUEIDENTIFIER NULL,
    [description] NVARCHAR(500) NULL
);

CREATE TABLE [ExceptionsType] (
    [IdExceptionsType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(MAX) NULL
);

CREATE TABLE [ExpenseApprovals] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdExpenses] UNIQUEIDENTIFIER NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [ApprovalStatus] BIT NULL,
    [ApprovalDate] DATETIME NULL,
    [ApprovalLevel] INT NULL,
    [Comments] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ExpenseAttachments] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdExpenses] UNIQUEIDENTIFIER NULL,
    [FileName] NVARCHAR(MAX) NULL,
    [FileBytes] VARBINARY(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Expenses] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [IdExpenseTypes] UNIQUEIDENTIFIER NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Status] INT NULL,
    [RequestedValue] DECIMAL(18,4) NULL,
    [ApprovedValue] DECIMAL(18,4) NULL,
    [ApprovalLevel] INT NULL,
    [Paid] BIT NULL,
    [RequestDate] DATETIME NULL,
    [ExpectedPaymentDate] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ExpenseTypes] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ExtraHours] (
    [IdExtraHours] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Date] DATETIME NULL,
    [DateOfProccess] DATETIME NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [IdTypeExtraHours] UNIQUEIDENTIFIER NULL,
    [IdTypeExtraHoursByCountry] UNIQUEIDENTIFIER NULL,
    [Quantity] DECIMAL(18,4) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Face] (
    [IdFace] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [FaceVisibleLight] (
    [IdFaceVisibleLight] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [FactoryPlatesCorrected] (
    [IdFactoryPlatesCorrected] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Plate] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [FactoryPlatesPairs] (
    [IdFactoryPlatesPairs] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [FrontPlate] NVARCHAR(MAX) NULL,
    [BackPlate] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [FactoryRegisterVehicles] (
    [IdFactoryRegisterVehicles] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [OperationType] NVARCHAR(MAX) NULL,
    [Plate] NVARCHAR(MAX) NULL,
    [ArriveTime] DATETIME NULL,
    [Weight] NVARCHAR(MAX) NULL,
    [WeightNet] NVARCHAR(MAX) NULL,
    [Tare] NVARCHAR(MAX) NULL,
    [LastWeight] NVARCHAR(MAX) NULL,
    [LoadTime] DATETIME NULL,
    [FinishTime] DATETIME NULL,
    [Operator] NVARCHAR(MAX) NULL,
    [Place] NVARCHAR(MAX) NULL,
    [Product] NVARCHAR(MAX) NULL,
    [ClientProvider] NVARCHAR(MAX) NULL,
    [State] INT NULL,
    [WeighingType] NVARCHAR(MAX) NULL,
    [Finished] BIT NULL,
    [TicketNumber] NVARCHAR(MAX) NULL,
    [CorrectedPlate] NVARCHAR(MAX) NULL,
    [Tareavel] BIT NULL,
    [CodigoDocumento] NVARCHAR(MAX) NULL,
    [CodigoSerie] NVARCHAR(MAX) NULL,
    [NumeroDoc] NVARCHAR(MAX) NULL,
    [NDocOrig] NVARCHAR(MAX) NULL,
    [DescEntidade] NVARCHAR(MAX) NULL,
    [NTalao] NVARCHAR(MAX) NULL,
    [Origem] NVARCHAR(MAX) NULL,
    [TipoDocumento] NVARCHAR(MAX) NULL,
    [Impressao] BIT NULL,
    [BackPlate] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [FingerPrint] (
    [IdFingerPrint] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [FingerPrintType] (
    [IdFingerPrintType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Functions] (
    [IdFunctions] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [FunctionsRoles] (
    [IdFunctionsRoles] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdFunctions] UNIQUEIDENTIFIER NULL,
    [IdRoles] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Gates] (
    [IdGates] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [OpenGateTimeMonday] DATETIME NULL,
    [CloseGateTimeMonday] DATETIME NULL,
    [OpenGateTimeTuesday] DATETIME NULL,
    [CloseGateTimeTuesday] DATETIME NULL,
    [OpenGateTimeWednesday] DATETIME NULL,
    [CloseGateTimeWednesday] DATETIME NULL,
    [OpenGateTimeThursday] DATETIME NULL,
    [CloseGateTimeThursday] DATETIME NULL,
    [OpenGateTimeFriday] DATETIME NULL,
    [CloseGateTimeFriday] DATETIME NULL,
    [OpenGateTimeSaturday] DATETIME NULL,
    [CloseGateTimeSaturday] DATETIME NULL,
    [OpenGateTimeSunday] DATETIME NULL,
    [CloseGateTimeSunday] DATETIME NULL,
    [IdDeviceOpen] UNIQUEIDENTIFIER NULL,
    [RelayOpen] NVARCHAR(MAX) NULL,
    [IdDeviceClose] UNIQUEIDENTIFIER NULL,
    [RelayClose] NVARCHAR(MAX) NULL,
    [OpenMonday] BIT NULL,
    [OpenTuesday] BIT NULL,
    [OpenWednesday] BIT NULL,
    [OpenThursday] BIT NULL,
    [OpenFriday] BIT NULL,
    [OpenSaturday] BIT NULL,
    [OpenSunday] BIT NULL,
    [OpenHolidays] BIT NULL,
    [OpenTime] INT NULL,
    [LastOpen] DATETIME NULL,
    [LastClose] DATETIME NULL,
    [EntryMinutes] INT NULL,
    [ExitMinutes] INT NULL,
    [NumberEntries] INT NULL,
    [NumberExits] INT NULL,
    [IdTimeZones] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [GatesReaders] (
    [IdGatesReaders] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdGates] UNIQUEIDENTIFIER NULL,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [IdMovimentsDirection] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Groups] (
    [IdGroups] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [DaillyEntries] INT NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Enable] BIT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [WeekEntries] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [GroupsAccessSchedules] (
    [IdGroupsAccessSchedules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdGroups] UNIQUEIDENTIFIER NULL,
    [IdAccessSchedules] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME NULL,
    [Day] INT NULL,
    [Month] INT NULL,
    [Year] INT NULL,
    [Enable] BIT NULL,
    [IdTimeZones] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [GroupsEmployees] (
    [IdGroupsEmployees] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdGroups] UNIQUEIDENTIFIER NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [GroupsVisitors] (
    [IdGroupsVisitors] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [IdGroups] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Holidays] (
    [IdHolidays] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Date] DATETIME NULL,
    [Day] INT NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Fixed] BIT NULL,
    [HalfDay] BIT NULL,
    [HolidayCity] UNIQUEIDENTIFIER NULL,
    [Month] INT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Year] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [HoursPackage] (
    [IdHoursPackage] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Balance] INT NULL,
    [Date] DATETIME NULL,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [Month] INT NULL,
    [Year] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [HoursPackageManualAdjustments] (
    [IdHoursPackageManualAdjustments] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Balance] INT NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [Month] INT NULL,
    [Year] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [HoursPackageRealTime] (
    [IdHoursPackageRealTime] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [HoursPackageRealTimeResume] (
    [IdHoursPackageRealTimeResume] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [HoursPackageReasonsConfiguration] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdReasons] UNIQUEIDENTIFIER NULL,
    [NumberMinutes] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [HoursPackageResume] (
    [IdHoursPackageResume] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Approved] BIT NULL,
    [Date] DATETIME NULL,
    [Day] INT NULL,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [IdTypeHourPackageReal] UNIQUEIDENTIFIER NULL,
    [JustificationByEmployee] BIT NULL,
    [Locked] BIT NULL,
    [Manual] BIT NULL,
    [Month] INT NULL,
    [NotesByEmployee] NVARCHAR(MAX) NULL,
    [Total] REAL NULL,
    [TotalManual] REAL NULL,
    [Year] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [LedPanelMessages] (
    [IdLedPanelMessages] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [IdLedPanelMessagesType] UNIQUEIDENTIFIER NULL,
    [Window] INT NULL,
    [Type] INT NULL,
    [Message] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [LedPanelMessagesType] (
    [IdLedPanelMessagesType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [LprInfoReceived] (
    [IdLprInfoReceived] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Machines] (
    [IdMachines] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(MAX) NULL,
    [code] NVARCHAR(MAX) NULL,
    [price] NVARCHAR(MAX) NULL,
    [active] INT NULL,
    [nameDevice] NVARCHAR(MAX) NULL,
    [card] NVARCHAR(MAX) NULL,
    [serialNumber] NVARCHAR(MAX) NULL,
    [iconName] NVARCHAR(MAX) NULL,
    [iconBytes] VARBINARY(MAX) NULL,
    [canWorkWithoutEmployee] BIT NULL
);

CREATE TABLE [MailBox] (
    [IdMailBox] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [idAlertsType] UNIQUEIDENTIFIER NULL,
    [occurrenceDate] DATETIME NULL,
    [message] NVARCHAR(MAX) NULL,
    [readed] BIT NULL,
    [sendEmail] BIT NULL
);

CREATE TABLE [ManualOpenRegister] (
    [IdManualOpenRegister] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [MaterialRequest] (
    [IdMaterialRequest] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Description] NVARCHAR(MAX) NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [IdMaterialRequestOptions] UNIQUEIDENTIFIER NULL,
    [Quantity] NVARCHAR(MAX) NULL,
    [Size] NVARCHAR(MAX) NULL,
    [Status] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [MaterialRequestFiles] (
    [IdMaterialRequestFiles] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [FileBytes] VARBINARY(MAX) NULL,
    [FileName] NVARCHAR(MAX) NULL,
    [IdMaterialRequest] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [MaterialRequestMessages] (
    [IdMaterialRequestMessages] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [IdMaterialRequest] UNIQUEIDENTIFIER NULL,
    [Message] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [MaterialRequestOptions] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Enable] BIT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [MonthSchedules] (
    [IdMonthSchedules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [day1] UNIQUEIDENTIFIER NULL,
    [day2] UNIQUEIDENTIFIER NULL,
    [day3] UNIQUEIDENTIFIER NULL,
    [day4] UNIQUEIDENTIFIER NULL,
    [day5] UNIQUEIDENTIFIER NULL,
    [day6] UNIQUEIDENTIFIER NULL,
    [day7] UNIQUEIDENTIFIER NULL,
    [day8] UNIQUEIDENTIFIER NULL,
    [day9] UNIQUEIDENTIFIER NULL,
    [day10] UNIQUEIDENTIFIER NULL,
    [day11] UNIQUEIDENTIFIER NULL,
    [day12] UNIQUEIDENTIFIER NULL,
    [day13] UNIQUEIDENTIFIER NULL,
    [day14] UNIQUEIDENTIFIER NULL,
    [day15] UNIQUEIDENTIFIER NULL,
    [day16] UNIQUEIDENTIFIER NULL,
    [day17] UNIQUEIDENTIFIER NULL,
    [day18] UNIQUEIDENTIFIER NULL,
    [day19] UNIQUEIDENTIFIER NULL,
    [day20] UNIQUEIDENTIFIER NULL,
    [day21] UNIQUEIDENTIFIER NULL,
    [day22] UNIQUEIDENTIFIER NULL,
    [day23] UNIQUEIDENTIFIER NULL,
    [day24] UNIQUEIDENTIFIER NULL,
    [day25] UNIQUEIDENTIFIER NULL,
    [day26] UNIQUEIDENTIFIER NULL,
    [day27] UNIQUEIDENTIFIER NULL,
    [day28] UNIQUEIDENTIFIER NULL,
    [day29] UNIQUEIDENTIFIER NULL,
    [day30] UNIQUEIDENTIFIER NULL,
    [day31] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [Moviments] (
    [IdMoviments] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Approved] BIT NULL,
    [ApprovedBySuperior] BIT NULL,
    [AprovmentLevel] INT NULL,
    [AutomaticInOut] INT NULL,
    [Date] DATETIME NULL,
    [DateAdd] DATETIME NULL,
    [Day] INT NULL,
    [DescriptionA] NVARCHAR(MAX) NULL,
    [DescriptionB] NVARCHAR(MAX) NULL,
    [DescriptionC] NVARCHAR(MAX) NULL,
    [DescriptionD] NVARCHAR(MAX) NULL,
    [DescriptionE] NVARCHAR(MAX) NULL,
    [Device] UNIQUEIDENTIFIER NULL,
    [DoorID] INT NULL,
    [DriveMovement] BIT NULL,
    [EventType] INT NULL,
    [Exported] BIT NULL,
    [IdDoor] UNIQUEIDENTIFIER NULL,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [IdMovimentsDirection] UNIQUEIDENTIFIER NULL,
    [IdTaskManagement] UNIQUEIDENTIFIER NULL,
    [IdUser] UNIQUEIDENTIFIER NULL,
    [IdUserJust] UNIQUEIDENTIFIER NULL,
    [IdZones] UNIQUEIDENTIFIER NULL,
    [IgnoreMove] BIT NULL,
    [IgnoreToBreakTime] BIT NULL,
    [Ignored] BIT NULL,
    [InfoString] NVARCHAR(MAX) NULL,
    [InsertType] INT NULL,
    [IsAccessMoviment] BIT NULL,
    [IsTimeMoviment] BIT NULL,
    [Justification] NVARCHAR(MAX) NULL,
    [JustificationObs] NVARCHAR(MAX) NULL,
    [Latitude] FLOAT NULL,
    [Longitude] FLOAT NULL,
    [ManualyClassified] BIT NULL,
    [Month] INT NULL,
    [MovementSource] INT NULL,
    [MovimentType] UNIQUEIDENTIFIER NULL,
    [Photo] NVARCHAR(MAX) NULL,
    [SentToEticadata] BIT NULL,
    [StreetName] NVARCHAR(MAX) NULL,
    [WorkCode] NVARCHAR(MAX) NULL,
    [Year] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [temperature] DECIMAL(5,2) NULL,
    [temperatureAlarm] BIT NULL
);

CREATE TABLE [MovimentsDirection] (
    [IdMovimentsDirection] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [MovimentsFromDevices] (
    [IdMovimentsFromDevices] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [MovimentsLog] (
    [IdMovimentsLog] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [MovimentsLogs] (
    [idMovimentsLogs] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [date] DATETIME NULL,
    [inOutMode] INT NULL,
    [eventType] INT NULL,
    [workCode] INT NULL,
    [verifyMethod] INT NULL,
    [idDevices] UNIQUEIDENTIFIER NULL,
    [createdAt] DATETIME NULL,
    [updatedAt] DATETIME NULL,
    [deletedAt] DATETIME NULL
);

CREATE TABLE [MovimentsReasons] (
    [IdMovimentsReasons] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [MovimentsSuggested] (
    [IdMovimentsSuggested] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [MovimentsType] (
    [IdMovimentsType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(MAX) NULL
);

CREATE TABLE [MovimentsVisitors] (
    [IdMovimentsVisitors] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [MovimentsVisitorsLog] (
    [IdMovimentsVisitorsLog] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Nationality] (
    [IdNationality] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [News] (
    [IdNews] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(200) NULL,
    [description] NVARCHAR(MAX) NULL,
    [idNewsType] UNIQUEIDENTIFIER NULL,
    [start] DATETIME NULL,
    [stop] DATETIME NULL
);

CREATE TABLE [NewsType] (
    [IdNewsType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(200) NULL
);

CREATE TABLE [NGDispensers] (
    [IdNGDispensers] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [NGReaders] (
    [IdNGReaders] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [NGRelays] (
    [IdNGRelays] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [OperationalRequirements] (
    [IdOperationalRequirements] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Palm] (
    [IdPalm] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [Parameters] (
    [IdParameters] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [DefaultValue] NVARCHAR(MAX) NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Value] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Plates] (
    [IdPlates] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [Plate] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Profile] (
    [IdProfile] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AvailableToAllDepartments] BIT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Enabled] BIT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [WorkType] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ProfileDepartments] (
    [IdProfileDepartments] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdDepartment] UNIQUEIDENTIFIER NULL,
    [IdProfile] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ProfileMonthSchedules] (
    [IdProfileMonthSchedules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idProfile] UNIQUEIDENTIFIER NULL,
    [year] INT NULL,
    [month] INT NULL,
    [idMonthSchedules] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [Readers] (
    [IdReaders] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Reasons] (
    [IdReasons] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [Abbreviation] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Code] NVARCHAR(MAX) NULL,
    [BackColor] NVARCHAR(MAX) NULL,
    [TextColor] NVARCHAR(MAX) NULL,
    [WorkDays] INT NULL,
    [MinDuration] INT NULL,
    [MaxDuration] INT NULL,
    [CalendarDays] INT NULL,
    [NeedContingent] INT NULL,
    [AddToEffectiveHours] INT NULL,
    [CountAbsenteeism] INT NULL,
    [DiscountFromExpectedHours] INT NULL,
    [AdjustFixedPeriod] INT NULL,
    [SeparateFixedPeriod] INT NULL,
    [DiscountFromPackageHours] INT NULL,
    [DiscountFromSalary] BIT NULL,
    [DiscountFromVacations] INT NULL,
    [CountAsPresence] INT NULL,
    [CountToMealAllowance] INT NULL,
    [JustifiedAbsences] BIT NULL,
    [DiscountMealAllowance] BIT NULL,
    [CountBalanceReport] BIT NULL,
    [DiscountBalanceReport] BIT NULL,
    [DiscountFromCompensatoryBreak] BIT NULL,
    [CountToEffectiveHours] BIT NULL,
    [IsExported] BIT NULL,
    [DiscountFromVacationsNextYear] INT NULL,
    [ShowInVacations] INT NULL,
    [BackColorYellowExportGerhup] INT NULL,
    [DifferentColorsWhenMovements] INT NULL,
    [BackColorWhenMovements] NVARCHAR(MAX) NULL,
    [TextColorWhenMovements] NVARCHAR(MAX) NULL,
    [AlertsWhenMovements] INT NULL,
    [AllowEditHours] BIT NULL,
    [StandardReason] BIT NULL,
    [AllSuperiorLevels] BIT NULL,
    [CustomApprovalLevels] NVARCHAR(MAX) NULL,
    [NumberOfApprovalsRequired] INT NULL,
    [MinDurationMinutes] INT NULL,
    [MaxDurationMinutes] INT NULL,
    [GroupOnExport] BIT NULL,
    [ExportedInDays] BIT NULL,
    [DeleteVacationDay] BIT NULL,
    [MandatoryAddJustificationDocument] BIT NULL,
    [AbsenceTimeIsAddedToTheEffectiveHoursColumn] BIT NULL,
    [AddAbsencesOnHolidaysIfHaveSchedule] BIT NULL,
    [CountAsDayOff] BIT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ReasonsContingent] (
    [IdReasonsContingent] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdContingent] UNIQUEIDENTIFIER NULL,
    [IdReasons] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [RegisterEntryControl] (
    [IdRegisterEntryControl] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [RegisterEntryControlUsers] (
    [IdRegisterEntryControlUsers] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Relays] (
    [IdRelays] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Reserves] (
    [IdReserves] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [RfidCards] (
    [IdRfidCards] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Number] NVARCHAR(MAX) NULL,
    [IdDevicesType] UNIQUEIDENTIFIER NULL,
    [Active] BIT NULL,
    [CustomID] INT NULL,
    [OriginalNumber] NVARCHAR(MAX) NULL,
    [Balance] NVARCHAR(MAX) NULL,
    [NumberIntegration] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Roles] (
    [IdRoles] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Description] NVARCHAR(MAX) NULL,
    [IsAdmin] BIT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [OnlyIsData] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Rooms] (
    [IdRooms] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdSpaces] UNIQUEIDENTIFIER NULL,
    [Active] BIT NULL,
    [MinDuration] INT NULL,
    [MaxDuration] INT NULL,
    [IdTimeZones] UNIQUEIDENTIFIER NULL,
    [OnlyAllowReservationWithSpacePlaceReservationTime] INT NULL,
    [NumberTicketsOnHold] INT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [StartDate] DATETIME NULL,
    [EndDate] DATETIME NULL,
    [Code] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [RoomsDevices] (
    [IdRoomsDevices] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdRooms] UNIQUEIDENTIFIER NULL,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [RoomsPlaces] (
    [IdRoomsPlaces] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdRooms] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SalaryType] (
    [IdSalaryType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Scale] (
    [IdScale] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [Id_ScalesServices] UNIQUEIDENTIFIER NULL,
    [IdSchedules] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME NULL,
    [IdUsers] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ScalesRules] (
    [IdScalesRules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ScalesServices] (
    [Id_ScalesServices] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdFather] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [SwitchTimeLimit] INT NULL,
    [PreferenceTimeLimit] INT NULL,
    [Unitary] INT NULL,
    [MinEmpQuant] INT NULL,
    [MaxEmpQuant] INT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Abbreviation] NVARCHAR(MAX) NULL,
    [XmlRules] NVARCHAR(MAX) NULL,
    [IdDepartment] UNIQUEIDENTIFIER NULL,
    [ServicePeriod] INT NULL,
    [OtherText] NVARCHAR(MAX) NULL,
    [StartDate] DATETIME NULL,
    [EndDate] DATETIME NULL,
    [ClientName] NVARCHAR(MAX) NULL,
    [ClientPhone] NVARCHAR(MAX) NULL,
    [ClientMail] NVARCHAR(MAX) NULL,
    [ServType] NVARCHAR(MAX) NULL,
    [FinanceData] NVARCHAR(MAX) NULL,
    [ContactPerson] NVARCHAR(MAX) NULL,
    [InspPeriod] NVARCHAR(MAX) NULL,
    [ServiceLocal] NVARCHAR(MAX) NULL,
    [ServiceResp] NVARCHAR(MAX) NULL,
    [CharacterizationPhysicalSpace] NVARCHAR(MAX) NULL,
    [DeliverReport] NVARCHAR(MAX) NULL,
    [ReportFrequency] NVARCHAR(MAX) NULL,
    [NumberOfHoursPerWorkingDay] INT NULL,
    [Observations] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ScalesServicesRules] (
    [IdScalesServicesRules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdScalesRules] UNIQUEIDENTIFIER NULL,
    [IdScalesServices] UNIQUEIDENTIFIER NULL,
    [Restrictions] NVARCHAR(MAX) NULL,
    [TextColor] NVARCHAR(MAX) NULL,
    [BackColor] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ScalesServicesSchedules] (
    [IdScalesServicesSchedules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Id_ScalesServices] UNIQUEIDENTIFIER NULL,
    [IdSchedules] UNIQUEIDENTIFIER NULL,
    [NumberOfEmployees] INT NULL,
    [Seg] BIT NULL,
    [Ter] BIT NULL,
    [Qua] BIT NULL,
    [Qui] BIT NULL,
    [Sex] BIT NULL,
    [Sab] BIT NULL,
    [Dom] BIT NULL,
    [Fer] BIT NULL,
    [VFer] BIT NULL,
    [AFer] BIT NULL,
    [NumberOfHoursCompensation] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Schedules] (
    [IdSchedules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Abbreviation] NVARCHAR(MAX) NULL,
    [AvailableToAllDepartments] BIT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Color] NVARCHAR(MAX) NULL,
    [CountAsNightHours] BIT NULL,
    [Enabled] BIT NULL,
    [EntryHour] DATETIME NULL,
    [ExitHour] DATETIME NULL,
    [Fixed1] BIT NULL,
    [Fixed2] BIT NULL,
    [FixedStart1] DATETIME NULL,
    [FixedStart2] DATETIME NULL,
    [FixedStop1] DATETIME NULL,
    [FixedStop2] DATETIME NULL,
    [HourToChangeDay] DATETIME NULL,
    [IgnoreBreakHours] BIT NULL,
    [Isento] BIT NULL,
    [IsentoBreakTime] DATETIME NULL,
    [MinMonthWorkHours] DATETIME NULL,
    [MinWeekWorkHours] DATETIME NULL,
    [MinWorkHours] DATETIME NULL,
    [MonthIsento] BIT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [NotDiscountBreakIfWorkLessThan] DATETIME NULL,
    [SchoolSchedule] BIT NULL,
    [StartEntryHour] DATETIME NULL,
    [StartExitHour] DATETIME NULL,
    [StartPreviousDay] BIT NULL,
    [StopEntryHour] DATETIME NULL,
    [StopExitHour] DATETIME NULL,
    [TextColor] NVARCHAR(MAX) NULL,
    [ToleranceMonthIsento] DATETIME NULL,
    [ToleranceWeekIsento] DATETIME NULL,
    [WeekSchedule] BIT NULL,
    [WeeklyComplementaryBreak] BIT NULL,
    [WeeklyRequiredBreak] BIT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SchedulesBreaks] (
    [IdSchedulesBreaks] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdSchedules] UNIQUEIDENTIFIER NULL,
    [IdBreaks] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SchedulesChanges] (
    [IdSchedulesChange] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Date] DATETIME NULL,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [IdScheduleAfter] UNIQUEIDENTIFIER NULL,
    [IdScheduleBefore] UNIQUEIDENTIFIER NULL,
    [Comments] NVARCHAR(MAX) NULL,
    [Day] INT NULL,
    [Month] INT NULL,
    [Year] INT NULL,
    [Status] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SchedulesChangesRequests] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployeesRequest] UNIQUEIDENTIFIER NULL,
    [IdEmployeesTarget1] UNIQUEIDENTIFIER NULL,
    [IdEmployeesTarget2] UNIQUEIDENTIFIER NULL,
    [IdSchedulesEmployee1] UNIQUEIDENTIFIER NULL,
    [IdSchedulesEmployee2] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME NULL,
    [Status] INT NULL,
    [StatusSuperior] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SchedulesDepartments] (
    [IdSchedulesDepartments] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdSchedules] UNIQUEIDENTIFIER NULL,
    [IdDepartment] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [ScheduleSequence] (
    [IdScheduleSequence] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Name] NVARCHAR(MAX) NULL,
    [NumberDays] INT NULL,
    [Enable] BIT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SchoolSchedules] (
    [IdSchoolSchedules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdCostCenter] UNIQUEIDENTIFIER NULL,
    [Number] NVARCHAR(MAX) NULL,
    [Name] NVARCHAR(MAX) NULL,
    [CourseNumber] NVARCHAR(MAX) NULL,
    [Course] NVARCHAR(MAX) NULL,
    [AcademicGroup] NVARCHAR(MAX) NULL,
    [Matter] NVARCHAR(MAX) NULL,
    [StartTime] DATETIME NULL,
    [EndTime] DATETIME NULL,
    [ClassSection] NVARCHAR(MAX) NULL,
    [Model] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SchoolSchedulesScales] (
    [IdSchoolSchedulesScales] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [StartDate] DATETIME NULL,
    [EndDate] DATETIME NULL,
    [MondaySchoolSchedules] NVARCHAR(MAX) NULL,
    [TuesdaySchoolSchedules] NVARCHAR(MAX) NULL,
    [WednesdaySchoolSchedules] NVARCHAR(MAX) NULL,
    [ThursdaySchoolSchedules] NVARCHAR(MAX) NULL,
    [FridaySchoolSchedules] NVARCHAR(MAX) NULL,
    [SaturdaySchoolSchedules] NVARCHAR(MAX) NULL,
    [SundaySchoolSchedules] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Sectors] (
    [IdSectors] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Number] INT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Active] BIT NULL,
    [LastSector] BIT NULL,
    [CodeEticadata] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SectorsDependent] (
    [IdSectorsDependent] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdSectorsMain] UNIQUEIDENTIFIER NULL,
    [IdSectorsSecondary] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SectorsMachines] (
    [IdSectorsMachines] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdSectors] UNIQUEIDENTIFIER NULL,
    [IdMachines] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Sensors] (
    [IdSensor] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [SensorName] NVARCHAR(MAX) NULL,
    [SensorNumber] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Skill] (
    [IdSkill] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Spaces] (
    [IdSpaces] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdTimeZones] UNIQUEIDENTIFIER NULL,
    [Active] BIT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [MinDuration] INT NULL,
    [MaxDuration] INT NULL,
    [AllowCancellations] BIT NULL,
    [TimeToCancel] INT NULL,
    [TimeToReservation] INT NULL,
    [StartDate] DATETIME NULL,
    [EndDate] DATETIME NULL,
    [NumberTicketsOnHold] INT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SpacesDevices] (
    [IdSpacesDevices] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdSpaces] UNIQUEIDENTIFIER NULL,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SpacesPlaces] (
    [IdSpacesPlaces] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdSpaces] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SportClasses] (
    [IdSportClasses] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdAccessZones] UNIQUEIDENTIFIER NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [Enable] BIT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Start] DATETIME NULL,
    [Stop] DATETIME NULL,
    [DaysWeek] NVARCHAR(MAX) NULL,
    [MaxUsers] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SportClassesEntries] (
    [IdSportClassesEntries] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdSportClasses] UNIQUEIDENTIFIER NULL,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [DateClass] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SportTeamClasses] (
    [IdSportTeamClasses] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Enable] BIT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SportTeamClassesSportClasses] (
    [IdSportTeamClassesSportClasses] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdSportTeamClasses] UNIQUEIDENTIFIER NULL,
    [Sun] UNIQUEIDENTIFIER NULL,
    [Mon] UNIQUEIDENTIFIER NULL,
    [Tue] UNIQUEIDENTIFIER NULL,
    [Wed] UNIQUEIDENTIFIER NULL,
    [Thu] UNIQUEIDENTIFIER NULL,
    [Fri] UNIQUEIDENTIFIER NULL,
    [Sat] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SSElement] (
    [IdSsElement] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdScheduleSequence] UNIQUEIDENTIFIER NULL,
    [IdSchedule] UNIQUEIDENTIFIER NULL,
    [Number] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Statistics] (
    [IdStatistics] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Date] DATETIME NULL,
    [EmployeesIn] NVARCHAR(MAX) NULL,
    [EmployeesLate] NVARCHAR(MAX) NULL,
    [EmployeesLateOut] NVARCHAR(MAX) NULL,
    [EmployeesOnBreak] NVARCHAR(MAX) NULL,
    [EmployeesFault] NVARCHAR(MAX) NULL,
    [EmployeesVacation] NVARCHAR(MAX) NULL,
    [EmployeesAbsences] NVARCHAR(MAX) NULL,
    [EmployeesExtraHours] NVARCHAR(MAX) NULL,
    [ConnectedDevices] NVARCHAR(MAX) NULL,
    [EmployeesOthers] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [SystemAudit] (
    [IdSystemAudit] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdUsers] UNIQUEIDENTIFIER NULL,
    [IdSystemAuditType] UNIQUEIDENTIFIER NULL,
    [App] NVARCHAR(MAX) NULL,
    [Date] DATETIME NULL,
    [DescriptionPT] NVARCHAR(MAX) NULL,
    [DescriptionEN] NVARCHAR(MAX) NULL,
    [DescriptionFR] NVARCHAR(MAX) NULL,
    [DescriptionES] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [UpdatedBy] UNIQUEIDENTIFIER NULL,
    [DeletedAt] DATETIME NULL,
    [DeletedBy] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [SystemAuditType] (
    [IdSystemAuditType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Token] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Resources] NVARCHAR(MAX) NULL,
    [DisplayOrder] INT NULL,
    [CreatedAt] DATETIME NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [UpdatedBy] UNIQUEIDENTIFIER NULL,
    [DeletedAt] DATETIME NULL,
    [DeletedBy] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [Tag] (
    [IdTag] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [Number] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [TaskManagement] (
    [IdTaskManagement] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdTaskManagementProfile] UNIQUEIDENTIFIER NULL,
    [IdCostCenter] UNIQUEIDENTIFIER NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [CodeAuxiliar] NVARCHAR(MAX) NULL,
    [Name] NVARCHAR(MAX) NULL,
    [BarcodeNumber] NVARCHAR(MAX) NULL,
    [IdParent] UNIQUEIDENTIFIER NULL,
    [IdMachine] UNIQUEIDENTIFIER NULL,
    [IdTaskManagementUnits] UNIQUEIDENTIFIER NULL,
    [NameDevice] NVARCHAR(MAX) NULL,
    [ExpectedHours] DATETIME NULL,
    [Card] NVARCHAR(MAX) NULL,
    [CodSeccao] NVARCHAR(MAX) NULL,
    [CodExercicio] NVARCHAR(MAX) NULL,
    [NumDoc] NVARCHAR(MAX) NULL,
    [TipoDoc] NVARCHAR(MAX) NULL,
    [CodSeccaoEncomenda] NVARCHAR(MAX) NULL,
    [CodExercicioEncomenda] NVARCHAR(MAX) NULL,
    [NumDocEncomenda] NVARCHAR(MAX) NULL,
    [TipoDocEncomenda] NVARCHAR(MAX) NULL,
    [Active] INT NULL,
    [MinNumberEmployees] INT NULL,
    [MaxNumberEmployees] INT NULL,
    [Observations] NVARCHAR(MAX) NULL,
    [TaskManagementIndexType] INT NULL,
    [TaskManagementIndexValue] REAL NULL,
    [SendedEticadata] BIT NULL,
    [IconName] NVARCHAR(MAX) NULL,
    [IconBytes] VARBINARY(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [OnPause] BIT NULL,
    [ClosedOnSgm] BIT NULL,
    [IgnoreToSgm] BIT NULL
);

CREATE TABLE [TaskManagementEmployeesOrMachinesMovements] (
    [IdTaskManagementEmployeesOrMachinesMovements] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdTaskManagement] UNIQUEIDENTIFIER NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [IdMachines] UNIQUEIDENTIFIER NULL,
    [IdSectors] UNIQUEIDENTIFIER NULL,
    [IdEmployeesThatStarted] UNIQUEIDENTIFIER NULL,
    [IdEmployeesThatFinished] UNIQUEIDENTIFIER NULL,
    [StartDate] DATETIME NULL,
    [EndDate] DATETIME NULL,
    [Approved] BIT NULL,
    [Done] BIT NULL,
    [NormalHours] DATETIME NULL,
    [ExtraHours] DATETIME NULL,
    [BreakHours] DATETIME NULL,
    [DriveHours] DATETIME NULL,
    [OnBreak] BIT NULL,
    [Observations] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [TaskManagementMoviments] (
    [IdTaskManagementMoviments] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CardNumber] NVARCHAR(MAX) NULL,
    [TaskNumber] NVARCHAR(MAX) NULL,
    [Date] DATETIME NULL,
    [Ip] NVARCHAR(MAX) NULL,
    [Imported] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [TaskManagementProfile] (
    [IdTaskManagementProfile] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [TaskManagementSectors] (
    [IdTaskManagementSectors] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdTaskManagement] UNIQUEIDENTIFIER NULL,
    [IdSectors] UNIQUEIDENTIFIER NULL,
    [OrderSectors] INT NULL,
    [Done] BIT NULL,
    [IsAvailable] BIT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [TaskManagementUnits] (
    [IdTaskManagementUnits] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [TeleworkPictures] (
    [IdTeleworkPictures] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [IdMoviments] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME NULL,
    [ImageName] NVARCHAR(MAX) NULL,
    [ImageBytes] VARBINARY(MAX) NULL,
    [Type] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [TimeZones] (
    [IdTimeZones] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Active] BIT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [TimeZonesEmployeesSchedules] (
    [IdTimeZonesEmployeesSchedules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdTimeZones] UNIQUEIDENTIFIER NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [DoorsInBio] INT NULL,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [StartDate] DATETIME NULL,
    [EndDate] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [TimeZonesGroupsSchedules] (
    [IdTimeZonesGroupsSchedules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdTimeZones] UNIQUEIDENTIFIER NULL,
    [IdGroups] UNIQUEIDENTIFIER NULL,
    [DoorsInBio] INT NULL,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [StartDate] DATETIME NULL,
    [EndDate] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [TimeZonesSchedules] (
    [IdTimeZonesSchedules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdTimeZones] UNIQUEIDENTIFIER NULL,
    [Sun] UNIQUEIDENTIFIER NULL,
    [Mon] UNIQUEIDENTIFIER NULL,
    [Tue] UNIQUEIDENTIFIER NULL,
    [Wed] UNIQUEIDENTIFIER NULL,
    [Thu] UNIQUEIDENTIFIER NULL,
    [Fri] UNIQUEIDENTIFIER NULL,
    [Sat] UNIQUEIDENTIFIER NULL,
    [Hol] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [TimeZonesVisitorsSchedules] (
    [IdTimeZonesVisitorsSchedules] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdTimeZones] UNIQUEIDENTIFIER NULL,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [StartDate] DATETIME NULL,
    [EndDate] DATETIME NULL,
    [DoorsInBio] INT NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [TrackingRequests] (
    [IdTrackingRequests] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [TypeOfTracking] NVARCHAR(MAX) NULL,
    [IdGeneral] UNIQUEIDENTIFIER NULL,
    [IdEmployeesRequest] UNIQUEIDENTIFIER NULL,
    [IdEmployeesWhoMadeTheRequest] UNIQUEIDENTIFIER NULL,
    [DateRequest] DATETIME NULL,
    [ApprovedRejected] NVARCHAR(MAX) NULL,
    [IdEmployeesApprovedRejected] NVARCHAR(MAX) NULL,
    [DateApprovedRejected] DATETIME NULL,
    [Deleted] NVARCHAR(MAX) NULL,
    [IdEmployeesDeleted] NVARCHAR(MAX) NULL,
    [DateDeleted] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Trailer] (
    [IdTrailer] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [Brand] NVARCHAR(MAX) NULL,
    [Model] NVARCHAR(MAX) NULL,
    [Color] NVARCHAR(MAX) NULL,
    [Plate] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Training] (
    [IdTraining] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [Area] NVARCHAR(MAX) NULL,
    [Initiative] NVARCHAR(MAX) NULL,
    [Schedule] NVARCHAR(MAX) NULL,
    [Entity] NVARCHAR(MAX) NULL,
    [Certified] NVARCHAR(MAX) NULL,
    [Theme] NVARCHAR(MAX) NULL,
    [EntityName] NVARCHAR(MAX) NULL,
    [ValueTraining] NVARCHAR(MAX) NULL,
    [DateTraining] DATETIME NULL,
    [NumberOfHours] INT NULL,
    [Presence] BIT NULL,
    [Efficiency] BIT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [startDate] DATETIME NULL
);

CREATE TABLE [TypeExtraHours] (
    [IdTypeExtraHours] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [NumberHours] INT NULL,
    [Factor] DECIMAL(18,4) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [name] NVARCHAR(200) NULL
);

CREATE TABLE [TypeExtraHoursByCountry] (
    [IdTypeExtraHoursByCountry] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdTypeExtraHours] UNIQUEIDENTIFIER NULL,
    [IdCountry] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [NumberHours] INT NULL,
    [Factor] DECIMAL(18,4) NULL,
    [UpdatedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [TypeHoursPackageReal] (
    [IdTypeHoursPackageReal] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Users] (
    [IdUsers] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Email] NVARCHAR(MAX) NULL,
    [Username] NVARCHAR(MAX) NULL,
    [UsernameAD] NVARCHAR(MAX) NULL,
    [Password] NVARCHAR(MAX) NULL,
    [Active] BIT NULL,
    [AllReasonsAvailable] BIT NULL,
    [AllScalesAvailable] BIT NULL,
    [AllSectorsAvailable] BIT NULL,
    [AllowCloseTasks] BIT NULL,
    [ShowAllTasks] BIT NULL,
    [ShowAllSectorOnSectorsAddMovements] BIT NULL,
    [AutomaticApproval] BIT NULL,
    [ChangePasswordNextLogin] BIT NULL,
    [AdminApproval] INT NULL,
    [Need2FA] BIT NULL,
    [NotAppearOnSectorsAddMovements] BIT NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [Phone] NVARCHAR(MAX) NULL,
    [IdVisitors] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [UsersCostCenter] (
    [IdUsersCostCenter] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdCostCenter] UNIQUEIDENTIFIER NULL,
    [IdUsers] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [UsersDepartment] (
    [IdUsersDepartment] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdDepartment] UNIQUEIDENTIFIER NULL,
    [IdUsers] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [UsersDevices] (
    [IdUsersDevices] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [IdUsers] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [UsersFunctions] (
    [IdUsersFunctions] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [UsersInDevice] (
    [IdUsersInDevice] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [UsersPasswordRequestChange] (
    [IdUsersPasswordRequestChange] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idUsers] UNIQUEIDENTIFIER NULL,
    [passwordChanged] BIT NULL
);

CREATE TABLE [UsersReasons] (
    [IdUsersReasons] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdReasons] UNIQUEIDENTIFIER NULL,
    [IdUsers] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [UsersRoles] (
    [IdUsersRoles] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdRoles] UNIQUEIDENTIFIER NULL,
    [IdUsers] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [UsersScales] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdUsers] UNIQUEIDENTIFIER NULL,
    [Id_ScalesServices] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [UsersSectors] (
    [IdUsersSectors] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdSectors] UNIQUEIDENTIFIER NULL,
    [IdUsers] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [UsersVerificationCode] (
    [IdUsersVerificationCode] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Vacations] (
    [IdVacations] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Approved] BIT NULL,
    [ApprovedBySuperior] BIT NULL,
    [DateOfProccess] DATETIME NULL,
    [EndDate] DATETIME NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [NumberDays] REAL NULL,
    [StartDate] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [description] NVARCHAR(500) NULL,
    [idVacationsType] UNIQUEIDENTIFIER NULL,
    [fullDay] BIT NULL,
    [justification] NVARCHAR(500) NULL
);

CREATE TABLE [VacationsConfiguration] (
    [IdVacationsConfiguration] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [FirstYear] INT NULL,
    [LastYear] INT NULL,
    [NumberDaysToAdd] INT NULL,
    [OneDayForEachMonthOfWork] BIT NULL,
    [TwoDayForEachMonthOfWork] BIT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VacationsResume] (
    [IdVacationsResume] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [ManualyClassified] BIT NULL,
    [Notes] NVARCHAR(MAX) NULL,
    [Older] REAL NULL,
    [OlderApproved] BIT NULL,
    [Total] REAL NULL,
    [Used] REAL NULL,
    [Year] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VacationsType] (
    [IdVacationsType] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [VacationsDescription] NVARCHAR(MAX) NULL
);

CREATE TABLE [Vehicle] (
    [IdVehicle] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [Brand] NVARCHAR(MAX) NULL,
    [Model] NVARCHAR(MAX) NULL,
    [Color] NVARCHAR(MAX) NULL,
    [Plate] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VehicleService] (
    [IdVehicleService] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VehicleTrailer] (
    [IdVehicleTrailer] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVehicle] UNIQUEIDENTIFIER NULL,
    [IdTrailer] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorAssociation] (
    [IdAssociations] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [MasterCardNumber] NVARCHAR(MAX) NULL,
    [IdVisitorMaster] INT NULL,
    [AssociationCardNumber] NVARCHAR(MAX) NULL,
    [IdAssociationVisitor] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorCardRequisition] (
    [IdVisitorCardRequisition] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CardNumber] NVARCHAR(MAX) NULL,
    [RequisitionDate] DATETIME NULL,
    [ReturnDate] DATETIME NULL,
    [IdVisitor] UNIQUEIDENTIFIER NULL,
    [IdDevicesType] UNIQUEIDENTIFIER NULL,
    [OriginalNumber] NVARCHAR(MAX) NULL,
    [Balance] NVARCHAR(MAX) NULL,
    [ExpiringDate] DATETIME NULL,
    [IdCardProfile] UNIQUEIDENTIFIER NULL,
    [CardsInHexa] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorCurrentAcount] (
    [IdVisitorCurrentAcount] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [Credit] NVARCHAR(MAX) NULL,
    [Debit] NVARCHAR(MAX) NULL,
    [Comments] NVARCHAR(MAX) NULL,
    [RegisterDate] DATETIME NULL,
    [OutDate] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Visitors] (
    [IdVisitors] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Number] INT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Company] NVARCHAR(MAX) NULL,
    [Observations] NVARCHAR(MAX) NULL,
    [IdDocuments] UNIQUEIDENTIFIER NULL,
    [DocNumber] NVARCHAR(MAX) NULL,
    [Password] NVARCHAR(MAX) NULL,
    [Active] BIT NULL,
    [Template] NVARCHAR(MAX) NULL,
    [AllowAcess] BIT NULL,
    [IdUsers] UNIQUEIDENTIFIER NULL,
    [RegisterDate] NVARCHAR(MAX) NULL,
    [Gender] INT NULL,
    [Master] INT NULL,
    [IdVisitorCardRequisition] UNIQUEIDENTIFIER NULL,
    [IdCardProfile] UNIQUEIDENTIFIER NULL,
    [DateBirth] NVARCHAR(MAX) NULL,
    [Profession] NVARCHAR(MAX) NULL,
    [Address] NVARCHAR(MAX) NULL,
    [FiscalNumber] NVARCHAR(MAX) NULL,
    [MaritalStatus] NVARCHAR(MAX) NULL,
    [Phone] NVARCHAR(MAX) NULL,
    [Cellphone] NVARCHAR(MAX) NULL,
    [Email] NVARCHAR(MAX) NULL,
    [Protocol] NVARCHAR(MAX) NULL,
    [Package] NVARCHAR(MAX) NULL,
    [Family] NVARCHAR(MAX) NULL,
    [DateRegistration] NVARCHAR(MAX) NULL,
    [HealthObservations] NVARCHAR(MAX) NULL,
    [EmergencyName] NVARCHAR(MAX) NULL,
    [EmergencyPhone] NVARCHAR(MAX) NULL,
    [Weight] NVARCHAR(MAX) NULL,
    [Goals] NVARCHAR(MAX) NULL,
    [Preferences] NVARCHAR(MAX) NULL,
    [PersonalTrainerName] NVARCHAR(MAX) NULL,
    [PersonalTrainerSchedule] NVARCHAR(MAX) NULL,
    [LastPayment] NVARCHAR(MAX) NULL,
    [Annuity] NVARCHAR(MAX) NULL,
    [MonthlyPayment] NVARCHAR(MAX) NULL,
    [AllowNegativeBalance] BIT NULL,
    [AllowMasterAssociation] BIT NULL,
    [OidClientPos] UNIQUEIDENTIFIER NULL,
    [GenerateRandomQrcode] BIT NULL,
    [Username] NVARCHAR(MAX) NULL,
    [LoginPassword] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorsAlerts] (
    [IdVisitorsAlerts] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [IdAlerts] UNIQUEIDENTIFIER NULL,
    [LastProcess] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorsAssociations] (
    [IdVisitorsAssociations] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVisitorsMaster] UNIQUEIDENTIFIER NULL,
    [IdVisitorsUnder] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorsCardChargeMoviments] (
    [IdVisitorsCardChargeMoviments] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME NULL,
    [CardNumber] NVARCHAR(MAX) NULL,
    [Value] NVARCHAR(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorsDoors] (
    [IdVisitorsDoors] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [IdDoor] UNIQUEIDENTIFIER NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorsInDevice] (
    [IdVisitorsInDevice] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [DoorsInBio] INT NULL,
    [Privilege] INT NULL,
    [HasPassword] INT NULL,
    [HasCard] INT NULL,
    [HasFingerPrint] INT NULL,
    [HasFace] INT NULL,
    [HasPalm] INT NULL,
    [Enable] INT NULL,
    [Number] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorsNotification] (
    [IdVisitorsNotification] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [DateNotify] DATETIME NULL,
    [Notify] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorsPicture] (
    [IdVisitorsPictures] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [ImageName] NVARCHAR(MAX) NULL,
    [ImageBytes] VARBINARY(MAX) NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorsPrintTickets] (
    [IdVisitorsPrintTickets] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [TicketNumber] NVARCHAR(MAX) NULL,
    [IdDevices] UNIQUEIDENTIFIER NULL,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [DatePrint] DATETIME NULL,
    [AlreadyEnter] INT NULL,
    [AlreadyExit] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorsPrintTicketsLastNumber] (
    [TicketNumber] NVARCHAR(MAX) NULL
);

CREATE TABLE [VisitorsQrCode] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [QrCode] NVARCHAR(MAX) NULL,
    [GenerationDate] DATETIME NULL,
    [Used] BIT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorsSport] (
    [IdVisitorsSport] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [StartDate] DATETIME NULL,
    [EndDate] DATETIME NULL,
    [DaillyEntries] INT NULL,
    [WeekEntries] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorsSportAccessZones] (
    [IdVisitorsSportAccessZones] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [IdAccessZones] UNIQUEIDENTIFIER NULL,
    [IdType] UNIQUEIDENTIFIER NULL,
    [Type] INT NULL,
    [StartDate] DATETIME NULL,
    [EndDate] DATETIME NULL,
    [Balance] NVARCHAR(MAX) NULL,
    [ClassesLimit] INT NULL,
    [DailyEntries] INT NULL,
    [WeekEntries] INT NULL,
    [MonthEntries] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorsSportClasses] (
    [IdVisitorsSportClasses] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [IdSportClasses] UNIQUEIDENTIFIER NULL,
    [Start] DATETIME NULL,
    [Stop] DATETIME NULL,
    [ClassesLimit] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [VisitorsSportTeamClasses] (
    [IdVisitorsSportTeamClasses] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdVisitors] UNIQUEIDENTIFIER NULL,
    [IdSportTeamClasses] UNIQUEIDENTIFIER NULL,
    [Start] DATETIME NULL,
    [Stop] DATETIME NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [Warnings] (
    [IdWarnings] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [title] NVARCHAR(500) NULL,
    [description] NVARCHAR(MAX) NULL,
    [publishDate] DATETIME NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL
);

CREATE TABLE [WarningsDepartments] (
    [IdWarningsDepartments] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [WarningsDocuments] (
    [IdWarningsDocuments] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idWarnings] UNIQUEIDENTIFIER NULL,
    [documentBytes] VARBINARY(MAX) NULL,
    [documentName] NVARCHAR(500) NULL
);

CREATE TABLE [WarningsDocumentsEmployees] (
    [IdWarningsDocumentsEmployees] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [idWarningsDocuments] UNIQUEIDENTIFIER NULL,
    [idEmployees] UNIQUEIDENTIFIER NULL,
    [readed] BIT NULL,
    [readDate] DATETIME NULL,
    [downloaded] BIT NULL,
    [downloadDate] DATETIME NULL
);

CREATE TABLE [WorkInformation] (
    [IdWorkInformation] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL
);

CREATE TABLE [WorkResume] (
    [IdWorkResume] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AbsenceDescription] NVARCHAR(MAX) NULL,
    [AbsenceDescriptionCode] NVARCHAR(MAX) NULL,
    [AbsenceDescriptionDetails] NVARCHAR(MAX) NULL,
    [AbsenceDescriptionOnlyName] NVARCHAR(MAX) NULL,
    [AbsenceHours] INT NULL,
    [AbsenceMinutes] INT NULL,
    [BackColor] NVARCHAR(MAX) NULL,
    [BreakHours] DATETIME NULL,
    [ChangedSchedule] BIT NULL,
    [Closed] BIT NULL,
    [Comments] NVARCHAR(MAX) NULL,
    [CompensatoryBreak] DATETIME NULL,
    [CompensatoryBreakSeconds] INT NULL,
    [Date] DATETIME NULL,
    [Day] INT NULL,
    [DriveHour] BIT NULL,
    [EfectiveWorkHours] DATETIME NULL,
    [EndOfDay] DATETIME NULL,
    [ExpectedBreakHours] DATETIME NULL,
    [ExtraDiurnal] DATETIME NULL,
    [ExtraEnd] DATETIME NULL,
    [ExtraHours] DATETIME NULL,
    [ExtraHoursAproved] BIT NULL,
    [ExtraHoursManual] BIT NULL,
    [ExtraHoursManualValue] DATETIME NULL,
    [ExtraHoursOriginalValue] DATETIME NULL,
    [ExtraHoursToDisplay] NVARCHAR(MAX) NULL,
    [ExtraNight] DATETIME NULL,
    [ExtraNightEnd] DATETIME NULL,
    [ExtraNightStart] DATETIME NULL,
    [ExtraStart] DATETIME NULL,
    [Fault] BIT NULL,
    [FullEfectiveWorkHours] DATETIME NULL,
    [HasAbsencesToApprove] BIT NULL,
    [HasExceptions] INT NULL,
    [HasHoursPackageToApprove] BIT NULL,
    [HasMovementsToApprove] BIT NULL,
    [HasVacationsToApprove] BIT NULL,
    [HolidayAfter8h] DATETIME NULL,
    [HolidayUntil8h] DATETIME NULL,
    [IdEmployee] UNIQUEIDENTIFIER NULL,
    [IdSchedule] UNIQUEIDENTIFIER NULL,
    [IdWorkInformation] UNIQUEIDENTIFIER NULL,
    [IsHoliday] BIT NULL,
    [IsOnAbsences] BIT NULL,
    [IsOnVacancies] BIT NULL,
    [IsPackageHoursDay] INT NULL,
    [Isento] BIT NULL,
    [Late] BIT NULL,
    [LateTime] DATETIME NULL,
    [M1] DATETIME NULL,
    [M10] DATETIME NULL,
    [M2] DATETIME NULL,
    [M3] DATETIME NULL,
    [M4] DATETIME NULL,
    [M5] DATETIME NULL,
    [M6] DATETIME NULL,
    [M7] DATETIME NULL,
    [M8] DATETIME NULL,
    [M9] DATETIME NULL,
    [Meal] INT NULL,
    [MinWorkHours] DATETIME NULL,
    [Month] INT NULL,
    [NightWork] DATETIME NULL,
    [NotTratedExceptions] BIT NULL,
    [RemoveBreakHour] BIT NULL,
    [StartOfDay] DATETIME NULL,
    [TextColor] NVARCHAR(MAX) NULL,
    [WeeklyComplementaryBreakAfter8h] DATETIME NULL,
    [WeeklyComplementaryBreakUntil8h] DATETIME NULL,
    [WeeklyRequiredBreakAfter8h] DATETIME NULL,
    [WeeklyRequiredBreakUntil8h] DATETIME NULL,
    [Year] INT NULL,
    [CreatedAt] DATETIME NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [closedToEmployees] BIT NULL,
    [earlyLeave] BIT NULL,
    [efectiveWorkHoursManual] BIT NULL,
    [efectiveWorkHoursManualValue] DATETIME NULL,
    [validatedForExport] BIT NULL DEFAULT 0,
    [validationObs] NVARCHAR(MAX) NULL,
    [compensation] NVARCHAR(200) NULL,
    [fundament] NVARCHAR(MAX) NULL
);

CREATE TABLE [WorkResumeExtraHours] (
    [IdWorkResumeExtraHours] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdWorkResume] UNIQUEIDENTIFIER NULL,
    [ExtraStart] DATETIME NULL,
    [ExtraEnd] DATETIME NULL,
    [ExtraHours] DATETIME NULL,
    [ValidationObs] NVARCHAR(MAX) NULL,
    [ExtraHoursApproved] BIT NULL,
    [Compensation] NVARCHAR(MAX) NULL,
    [Fundament] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL
);

CREATE TABLE [Zones] (
    [IdZones] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [IdEmployees] UNIQUEIDENTIFIER NULL,
    [StartHour] DATETIME NULL,
    [EndHour] DATETIME NULL,
    [Radius] NVARCHAR(MAX) NULL,
    [Coordinates] NVARCHAR(MAX) NULL,
    [Active] BIT NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL
);

CREATE TABLE [ZonesGeofences] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdPolygons] UNIQUEIDENTIFIER NULL,
    [IdZones] UNIQUEIDENTIFIER NULL,
    [Type] NVARCHAR(MAX) NULL,
    [Radius] NVARCHAR(MAX) NULL,
    [Coordinates] NVARCHAR(MAX) NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL
);

CREATE TABLE [ZonesTaskManagement] (
    [IdZonesTaskManagement] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IdZones] UNIQUEIDENTIFIER NULL,
    [IdTaskManagement] UNIQUEIDENTIFIER NULL,
    [UpdatedAt] DATETIME NULL,
    [DeletedAt] DATETIME NULL,
    [CreatedAt] DATETIME NULL
);

-- The BI dashboard's data sources (DashboardBI) read these views; EXEC keeps each CREATE VIEW alone in its batch.
EXEC('CREATE VIEW DashboardMovements AS SELECT m.idMoviments, m.date, e.number, e.name, d.name AS department, dev.name AS device, m.isAccessMoviment FROM Moviments m INNER JOIN Employees e ON e.idEmployees = m.idEmployee LEFT JOIN Department d ON d.idDepartment = e.idDepartment LEFT JOIN Devices dev ON dev.idDevices = m.device WHERE m.deletedAt IS NULL AND m.ignored = 0 AND e.deletedAt IS NULL');
EXEC('CREATE VIEW DashboardZoneMovements AS SELECT m.idMoviments, m.date, az.name AS zone, dev.name AS device, e.number, e.name FROM Moviments m INNER JOIN Employees e ON e.idEmployees = m.idEmployee INNER JOIN AccessZonesDevices azd ON azd.idDevices = m.device AND azd.deletedAt IS NULL INNER JOIN AccessZones az ON az.idAccessZones = azd.idAccessZones LEFT JOIN Devices dev ON dev.idDevices = m.device WHERE m.deletedAt IS NULL AND m.ignored = 0 AND az.deletedAt IS NULL');
EXEC('CREATE VIEW DashboardStatistics AS SELECT date, employeesIn, employeesLate, employeesLateOut, employeesOnBreak, employeesFault, employeesVacation, employeesAbsences, employeesExtraHours, connectedDevices, employeesOthers FROM Statistics WHERE deletedAt IS NULL');
EXEC('CREATE VIEW DashboardWarnings AS SELECT w.idWarnings, w.title, w.description, w.publishDate, e.name AS author FROM Warnings w LEFT JOIN Employees e ON e.idEmployees = w.idEmployees WHERE w.deletedAt IS NULL');
EXEC('CREATE VIEW DashboardCommunications AS SELECT cd.idCommandsDevices, dev.name AS device, t.name AS command, cd.requestDate, cd.conclusionDate, cd.done FROM CommandsDevices cd LEFT JOIN Devices dev ON dev.idDevices = cd.idDevices LEFT JOIN CommandsDevicesType t ON t.idCommandsDevicesType = cd.idCommandsDevicesType WHERE cd.deletedAt IS NULL');
EXEC('CREATE VIEW DashboardOccupationDevice AS SELECT dev.idDevices, dev.name AS device, CAST(m.date AS DATE) AS day, COUNT(DISTINCT m.idEmployee) AS employees FROM Moviments m INNER JOIN Devices dev ON dev.idDevices = m.device WHERE m.deletedAt IS NULL AND m.ignored = 0 GROUP BY dev.idDevices, dev.name, CAST(m.date AS DATE)');
EXEC('CREATE VIEW DashboardOccupationZone AS SELECT az.idAccessZones, az.name AS zone, l.actualCapacity, l.actualMaxCapacity, l.status, l.createdAt AS date FROM AccessZonesCapacityLog l INNER JOIN AccessZones az ON az.idAccessZones = l.idAccessZones WHERE l.deletedAt IS NULL AND az.deletedAt IS NULL');
