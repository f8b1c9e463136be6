/*
 * Creates file records and reuses an existing record when the input's ImageUrl is already stored.
 * Otherwise it requires raw file bytes, saves them through the upload service, and lets the CRUD
 * base class insert the record.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Abp.Upload.Uploads;
using Zalvotia.Ics.Face.Norvetix.Files.Dtos;

namespace Zalvotia.Ics.Face.Norvetix.Files
{
    public class NorvetixFileAppService : CrudAppService<NorvetixFile,
        NorvetixFileDto, long,
        PagedAndSortedResultRequestDto, CreateUpdateNorvetixFileDto, CreateUpdateNorvetixFileDto>,
        INorvetixFileAppService
    {
        private readonly INorvetixFileRepository _repository;
        private readonly IUploadFileAppService _uploadFileAppService;
        public NorvetixFileAppService(INorvetixFileRepository repository, IUploadFileAppService uploadFileAppService) : base(repository)
        {
            _repository = repository;
            _uploadFileAppService = uploadFileAppService;
        }
        
        public override async Task<NorvetixFileDto> CreateAsync(CreateUpdateNorvetixFileDto input)
        {
            if (string.IsNullOrEmpty(input.FileName))
            {
                throw new Exception("文件名不能为空");
            }

            // With an ImageUrl the record points at an image that already exists, so no bytes are
            // needed or saved. A duplicate URL returns the stored record instead of inserting a
            // second one.
            if (!string.IsNullOrEmpty(input.ImageUrl))
            {
                var existing = await _repository.FindAsync(x => x.ImageUrl == input.ImageUrl);
                if (existing != null)
                {
                    return await GetAsync(existing.Id);
                }

                return await base.CreateAsync(input);
            }

            // The bytes are saved before the insert, so a failed save leaves no record behind.
            if (input.FileData == null || input.FileData.Length < 1)
            {
                throw new Exception("文件内容不能为空");
            }

            await _uploadFileAppService.SaveImageAsync(input.FileName, input.FileData);

            return await base.CreateAsync(input);
        }

    }
}
