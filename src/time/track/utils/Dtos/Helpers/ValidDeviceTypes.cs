/*
 * Holds the fixed set of device type ids, taken from Oids, that the application accepts. Callers
 * check a device type against ValidTypes. Lookup uses the id's hash, so the order of the entries
 * has no meaning.
 */
using System;
using System.Collections.Generic;
using time.track.logic;

namespace time.track.utils.Dtos.Helpers
{
    /// <summary>
    /// Helper class to validate allowed device types (Oids).
    /// Centralizes authorized device type validation.
    /// </summary>
    public class ValidDeviceTypes
    {
        /// <summary>
        /// Built once, when the class is first used. The collection initializer calls HashSet.Add
        /// for each entry, and Add ignores an id that is already present, so a repeated entry
        /// changes neither the set nor its Count.
        /// </summary>
        public static readonly HashSet<Guid> ValidTypes = new HashSet<Guid>
        {
            Oids.idDevicesTypeZKRFID,
            Oids.idDevicesTypeZKBio,
            Oids.idDevicesTypeZKBioRFID,
            Oids.idDevicesTypeZKiClock,
            Oids.idDevicesTypeZKiClockWorkCode,
            Oids.idDevicesTypeAnviz,
            Oids.idDevicesTypeAnvizT50,
            Oids.idDevicesTypeSupremaBioEntry,
            Oids.idDevicesTypeSupremaBiolite,
            Oids.idDevicesTypeSuprema2,
            Oids.idDevicesTypeZKWorkCode,
            Oids.idDevicesTypeT58,
            Oids.idDevicesTypeZKiFace,
            Oids.idDevicesTypeSupremaBioEntry,
            Oids.idDevicesTypeSupremaXPass,
            Oids.idDevicesTypeMobile,
            Oids.idDevicesTypeSupremaBioEntryW,
            Oids.idDevicesTypeSupremaXPassSlim,
            Oids.idDevicesTypeSupremaBiostation,
            Oids.idDevicesTypeSupremaBiostation2,
            Oids.idDevicesTypeZKInbio,
            Oids.idDevicesTypeZKC3,
            Oids.idDevicesTypeZkUniversal,
            Oids.idDevicesTypeSupremaFacestation,
            Oids.idDevicesTypeT53,
            Oids.idDevicesTypeSupremaXStation,
            Oids.idDevicesTypeTA50,
            Oids.idDevicesTypeSupremaDStation,
            Oids.idDevicesTypeVirdi
        };
    }
}
