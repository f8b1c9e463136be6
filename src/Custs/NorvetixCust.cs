/*
 * Defines the stored person row, keyed by long; the repository also looks one up by AsyncId, and
 * NorvetixDbContext stores it as NorvetixCusts.
 */
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.Face.Norvetix.Custs
{
    public class NorvetixCust : Entity<long>
    {
        public string CustName { get; set; }
        public string CustCode { get; set; }
        public int CustSex { get; set; }
        public string CardNo { get; set; }
        public long FaceId { get; set; }
        public string AsyncId { get; set; }
        public int Ver { get; set; }
    }
}
