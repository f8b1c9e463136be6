/*
 * Declares file DTOs: one input serves both create and update and carries raw FileData bytes,
 * which neither the output DTO nor the NorvetixFile entity has.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Face.Norvetix.Files.Dtos
{
    public class NorvetixFileDto : EntityDto<long>
    {
        public string FileName { get; set; }
        public string ImageUrl { get; set; }
        public DateTime CreateTime { get; set; }
    }

    public class CreateUpdateNorvetixFileDto
    {
        public string FileName { get; set; }
        public string ImageUrl { get; set; }
        public byte[] FileData { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
