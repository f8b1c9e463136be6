// Stand-in for Zalvotia.Abp.Upload, the maker's own upload module: saves a file into the folder that the
// setting Upload:Folder names.
using System.IO;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Volo.Abp.DependencyInjection;

namespace Zalvotia.Abp.Upload.Uploads
{
    public interface IUploadFileAppService
    {
        Task SaveImageAsync(string fileName, byte[] fileData);
    }

    public class UploadFileAppService : IUploadFileAppService, ITransientDependency
    {
        private readonly IConfiguration _configuration;

        public UploadFileAppService(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public Task SaveImageAsync(string fileName, byte[] fileData)
        {
            var folder = Directory.CreateDirectory(_configuration["Upload:Folder"] ?? "uploads").FullName;
            return File.WriteAllBytesAsync(Path.Combine(folder, fileName), fileData);
        }
    }
}
