/*
 * Defines the stored record row: DevSn, CustCode, RecordTime, FaceImageUrl and Back1, keyed by
 * Guid.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.Face.Norvetix.Records
{
    public class NorvetixRecord : Entity<Guid>
    {
        public string DevSn { get; set; }
        public string CustCode { get; set; }
        public DateTime RecordTime { get; set; }
        public string FaceImageUrl { get; set; }
        public string Back1 { get; set; }
    }
}
