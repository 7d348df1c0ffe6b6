/*
 * Collects, as GUID text, the fixed ids that the library uses to name particular stored rows:
 * audit types, movement types, absence reasons, extra-hour types, work information, an exception
 * type, device types and one device, a schedule, a profile, a country, portal functions and the
 * administrator user. Nothing here checks that such rows exist, so each constant means something
 * only while the database holds a row with exactly that id. In the shown code, Parameters puts
 * oidUsers into UserAutentication.IdUser as the default acting user. dbEmployees keeps its own
 * copy of oidTypeExtraHoursOnDayOff and matches it against idTypeExtraHours in SQL.
 */
namespace time.track.logic
{
    /// <summary>
    /// Every member is a const string, so C# copies the literal into each assembly that reads it
    /// when that assembly is compiled; a changed value reaches another assembly only after that
    /// assembly is rebuilt.
    /// </summary>
    public static class Oids
    {
        // audit types
        public const string oidSystemAuditTypeAction = "ac981d1c-f776-4eda-9a88-4d4bdcb525a9";
        public const string oidSystemAuditTypeCreate = "36c59e2e-8031-4420-98f1-87ddc1a57511";
        public const string oidSystemAuditTypeRead = "81a97220-a6a5-4e93-9d30-8eebc497bfa8";
        public const string oidSystemAuditTypeUpdate = "dca0d5c0-bdc1-49ba-bd9a-8abc154ba243";

        // movement types
        public const string oidMovimentsTypeEntryWork = "e8691285-8421-47e9-b67b-36dc8bba6cd2";
        /// <summary>
        /// The movement types pair up as entry and exit (work, break, extra hours) and as task
        /// start and stop, with access-allowed on its own; changing one of these ids means the
        /// stored movement-type row must carry the new id too.
        /// </summary>
        public const string oidMovimentsTypeExitWork = "499691c5-dd0e-4f0c-81c1-86c204488a1e";
        public const string oidMovimentsTypeEntryAfterBreak = "510ae038-d327-4c07-8ef9-6e18024919fe";
        public const string oidMovimentsTypeExitForBreak = "a2392c7a-d419-4c04-833a-7489fdb35095";
        public const string oidMovimentsTypeEntryExtraHours = "8c7dc7d1-ffe4-4f51-b5d7-270d5989e1d2";
        public const string oidMovimentsTypeExitExtraHours = "6f991b29-8827-488c-93a6-7117804c8d41";
        public const string oidMovimentsTypeAccessAllowed = "cf7983d5-935f-4c10-b746-907525b937a1";
        public const string oidMovimentsTypeTaskStart = "1a805cc8-990e-482c-ad66-f5e379210f74";
        public const string oidMovimentsTypeTaskStop = "652d3730-9139-4144-9a07-8e8894cf5849";

        // reasons
        public const string oidReasonsFault = "f9de1fc0-b234-4b10-bd8f-d35f9cc9beef";
        public const string oidReasonsFaultFixedSchedule = "6a0abb78-43c9-4049-b021-f5ec9b0c4522";
        public const string oidReasonsLate = "1ae4d48b-9fd1-4fb5-a7e2-ac2cf1045782";

        // extra-hour types
        public const string oidTypeExtraHoursOnDayOff = "0a564f9e-3df5-4233-9642-11abd7d69b9e";
        /// <summary>
        /// The constant just above, oidTypeExtraHoursOnDayOff, is repeated as dbEmployees.OnDayOff.
        /// DelExtraHoursFromEmployeeOnDate uses that copy to remove day-off extra hours on the days
        /// next to a date, so the two literals must stay equal or that delete stops finding those
        /// rows.
        /// </summary>
        public const string oidTypeExtraHoursHolidays = "1436eeba-a534-4064-b7e2-5f300d3096f3";
        public const string oidTypeExtraHoursSaturdays = "1001a35f-0c3f-468b-8d0e-778fad46756f";
        public const string oidTypeExtraHoursSundays = "5f49ff37-b555-4349-b2ec-589105db96a2";
        public const string oidTypeExtraHoursUntilLimit = "ea9a9e04-cb10-4381-9523-842b42b41aa7";
        public const string oidTypeExtraHoursAfterLimit = "d5c2e4d0-e111-4709-a995-8883a7f8fa2a";
        public const string oidTypeExtraHoursNight = "c5a17e89-1fc0-4c30-a8ab-f568f853a727";
        public const string oidTypeExtraHoursNocturnal = "0cab6df8-f7db-4bdc-abdf-fdf8b1beb16b";
        public const string oidTypeExtraHoursWorkOnHolidays = "da31182f-59ab-4144-9ba9-3152aa044fc8";
        public const string oidTypeExtraHoursThirdExtraHour = "29dbb26b-cc72-47ce-86db-d18305c9d2bc";
        public const string oidTypeExtraHoursSecondExtraHour = "d5397e44-0101-4df1-a241-9e71b9d0122f";
        public const string oidTypeExtraHoursDay = "b107c6f1-4bb6-4eb3-aa65-aef02be4cd5e";
        public const string oidTypeExtraHoursFirstExtraHour = "de2f6528-9377-4b1c-842e-a4d47c36ea10";
        public const string oidTypeExtraHoursDefault = "e285e404-c2e1-48ca-aa38-dbed370eb046";

        // work information
        public const string oidWorkInformationDefault = "a878aeb3-2f39-4e81-9718-33d7847dd149";
        public const string oidWorkInformationExtraHours = "3387b02e-fc21-4127-87ca-29a9324c8f97";

        // exception types
        public const string oidExceptionTypeExtraHours = "9dd5ef24-38f7-4eda-bbe5-547566333e80";

        // device types and the server device
        public const string oidDevicesType = "0f885543-0885-4345-9a14-6091102871c8";
        public const string oidDevicesTypeSuprema2 = "fc6519d3-7f2f-422c-b7a9-837957aced4f";
        public const string oidDevicesTypeSupremaBioEntry = "3d1ff7f6-1db4-4ae9-b4fc-aab950066db9";
        public const string oidDevicesTypeSupremaBioEntryW = "2b95cfea-9c58-4938-a74a-a518a7249d7b";
        public const string oidDevicesTypeSupremaBiolite = "fb4b5829-18bc-4074-8c68-163d727ad09e";
        public const string oidDevicesTypeSupremaBiostation = "43d43c9b-13d6-4296-a4bb-f0ea7cc4dc8a";
        public const string oidDevicesTypeSupremaBiostation2 = "29677a55-e06f-4fb8-8208-ee0d59e9a866";
        public const string oidDevicesTypeSupremaDStation = "5d2bb5bf-93ef-4ac3-815e-3c442426c522";
        public const string oidDevicesTypeSupremaFacestation = "328fb95f-bdd8-42fd-ad9b-85e819270979";
        public const string oidDevicesTypeSupremaXPass = "e8108e83-f1f4-4b45-99ce-32a464fe2918";
        public const string oidDevicesTypeSupremaXPassSlim = "264eee2b-3db4-4f1f-96dd-8742e8186f44";
        public const string oidDevicesTypeSupremaXStation = "37dcbc42-10ce-448d-8b9b-a9de542f3f3a";
        public const string oidDevices = "a00aae15-5e46-4cea-a7c3-43ae542c360c";

        // schedule, profile, country
        public const string oidSchedules = "5f0ba941-2748-4376-bf09-1fc35adda6e8";
        public const string oidProfile = "d15f299f-b6bf-4e55-8dcb-496e78303891";
        public const string oidCountry = "546db608-3ab4-44ae-ab5c-9e6daf3d15e6";

        // portal functions
        public const string oidFunctionstimetrackPortalZonesCreate = "08158b20-6352-4c79-bc49-ef95f54429c1";
        public const string oidFunctionstimetrackPortalZonesUpdate = "ebc6f9eb-c299-44eb-8308-5b8e2dde3fea";
        public const string oidFunctionstimetrackPortalBuildScales = "d6ab4dbb-c340-4feb-95bd-481bb9525f7f";

        // administrator user
        public const string oidUsers = "dd47d51d-88b0-4b88-bbf8-6aba1a292bfc";
    }
}
