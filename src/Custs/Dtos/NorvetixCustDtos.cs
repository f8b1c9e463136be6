/*
 * Declares the data shapes for people. NorvetixCustDto is what reads and writes return, keyed by
 * long. UpdateNorvetixCustDto holds the editable fields, and CreateNorvetixCustDto adds AsyncId to
 * them. The list input is an empty paged-and-sorted request.
 */
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Face.Norvetix.Custs.Dtos
{
    /// <summary>
    /// No input type has Ver, and only the create input has AsyncId, so both come back from the
    /// service but only AsyncId can be sent, and only on create.
    /// </summary>
    public class NorvetixCustDto : EntityDto<long>
    {
        public string CustName { get; set; }
        public string CustCode { get; set; }
        public int CustSex { get; set; }
        public string CardNo { get; set; }
        public long FaceId { get; set; }
        public string AsyncId { get; set; }
        public int Ver { get; set; }
        public string FaceImageUrl { get; set; }
    }

    public class UpdateNorvetixCustDto
    {
        public string CustName { get; set; }
        public string CustCode { get; set; }
        public int CustSex { get; set; }
        public string CardNo { get; set; }
        public long FaceId { get; set; }
        public string FaceImageUrl { get; set; }
    }

    // Derives from the update DTO: NorvetixCustAppService.CreateAsync passes it to UpdateAsync.
    public class CreateNorvetixCustDto : UpdateNorvetixCustDto
    {
        public string AsyncId { get; set; }
    }

    public class NorvetixCustPagedAndSortedResultRequestDto : PagedAndSortedResultRequestDto
    {
    }
}
