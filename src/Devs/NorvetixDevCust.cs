/*
 * Defines the stored link between one device, by DevSn, and one person, by CustId. It is keyed by
 * Guid and carries a status, a version, and name, face, sex and card fields that NorvetixCust also
 * has.
 */
using System;
using Volo.Abp.Domain.Entities;
using Zalvotia.Ics.Face.Norvetix.Enums;

namespace Zalvotia.Ics.Face.Norvetix.Devs
{
    public class NorvetixDevCust : Entity<Guid>
    {
        public string DevSn { get; set; }
        public long CustId { get; set; }
        public string CustName { get; set; }
        public long FaceId { get; set; }
        public int CustSex { get; set; }
        public string CardNo { get; set; }
        public NorvetixDevCustEnum Status { get; set; }
        public int Ver { get; set; }
        public DateTime LastUpdateTime { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
