/*
 * Defines the stored device row with per-device counts, version numbers, and heartbeat and
 * creation times; the repository also finds it by DevSn.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.Face.Norvetix.Devs
{
    // Id is the device's serial number, DevSn.
    public class NorvetixDev : Entity<string>
    {
        public string DevSn { get; set; }
        public string AsyncUrl { get; set; }
        public long CompanyId { get; set; }
        public int Status { get; set; }
        public int CustVer { get; set; }
        public int CustCount { get; set; }
        public int FaceCount { get; set; }
        public int CardCount { get; set; }
        public int CustPlanVer { get; set; }
        public int AcePlanVer { get; set; }
        public int ParamVer { get; set; }
        public string App_ver { get; set; }
        public string Back1 { get; set; }
        public string Back2 { get; set; }
        /// <summary>
        /// Unlike CreateTime, this is nullable, so a device row can exist with no heartbeat time
        /// set.
        /// </summary>
        public DateTime? LastHeartBeatTime { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
