/*
 * Declares record DTOs. Reads return the stored fields plus Back1, keyed by Guid. The single input
 * type, used by create, has every field except Back1 and the id.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Face.Norvetix.Records.Dtos
{
    public class NorvetixRecordDto : EntityDto<Guid>
    {
        public string DevSn { get; set; }
        public string CustCode { get; set; }
        public DateTime RecordTime { get; set; }
        public string FaceImageUrl { get; set; }
        public string Back1 { get; set; }
    }

    public class CreateUpdateNorvetixRecordDto
    {
        public string DevSn { get; set; }
        public string CustCode { get; set; }
        public DateTime RecordTime { get; set; }
        public string FaceImageUrl { get; set; }
    }
}
