/*
 * Defines the stored file row: name, image URL and creation time, keyed by long.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.Face.Norvetix.Files
{
    public class NorvetixFile : Entity<long>
    {
        public string FileName { get; set; }
        public string ImageUrl { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
