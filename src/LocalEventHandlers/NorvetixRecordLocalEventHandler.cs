/*
 * Handles each newly created NorvetixRecord by looking up its customer and that customer's face
 * image, then storing the image URL on the record. If the record's device has an AsyncUrl, it
 * posts the recognition details there as multipart form data. Any failure along the way is caught
 * and only logged, so it never reaches the code that created the record. Such failures include a
 * missing entity, a non-numeric customer code or an unsuccessful HTTP response.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Face.Norvetix.Custs;
using Zalvotia.Ics.Face.Norvetix.Devs;
using Zalvotia.Ics.Face.Norvetix.Files;
using Zalvotia.Ics.Face.Norvetix.Records;
using Microsoft.Extensions.Logging;
using RestSharp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus;
using Volo.Abp.Domain.Entities.Events;

namespace Zalvotia.Ics.Face.Norvetix.LocalEventHandlers
{
    public class NorvetixRecordLocalEventHandler : ILocalEventHandler<EntityCreatedEventData<NorvetixRecord>>,
        ITransientDependency
    {
        private readonly ILogger<NorvetixRecordLocalEventHandler> _logger;
        private readonly INorvetixDevRepository _norvetixDevRepository;
        private readonly INorvetixCustRepository _norvetixCustRepository;
        private readonly INorvetixFileRepository _norvetixFileRepository;
        private readonly INorvetixRecordRepository _norvetixRecordRepository;

        public NorvetixRecordLocalEventHandler(ILogger<NorvetixRecordLocalEventHandler> logger,
            INorvetixDevRepository norvetixDevRepository, INorvetixCustRepository norvetixCustRepository,
            INorvetixFileRepository norvetixFileRepository, INorvetixRecordRepository norvetixRecordRepository)
        {
            _logger = logger;
            _norvetixDevRepository = norvetixDevRepository;
            _norvetixCustRepository = norvetixCustRepository;
            _norvetixFileRepository = norvetixFileRepository;
            _norvetixRecordRepository = norvetixRecordRepository;
        }

        // 记录执行完后处理器
        public async Task HandleEventAsync(EntityCreatedEventData<NorvetixRecord> eventData)
        {
            var record = eventData.Entity;
            try
            {
                var srcFaceImageUrl = "";
                // The customer id is the numeric customer code minus 100000; for example, CustCode
                // "100042" gives id 42. GetAsync throws if no customer has that id.
                var custId = Convert.ToInt32(record.CustCode) - 100000;
                NorvetixCust norvetixCust = await _norvetixCustRepository.GetAsync(custId);
                // A FaceId of zero or less means no face file is linked, so srcFaceImageUrl stays
                // empty in the posted form.
                if (norvetixCust.FaceId > 0)
                {
                    NorvetixFile faceFile = await _norvetixFileRepository.GetAsync(norvetixCust.FaceId);
                    if (!string.IsNullOrEmpty(faceFile.ImageUrl))
                    {
                        srcFaceImageUrl = faceFile.ImageUrl;
                        record.Back1 = srcFaceImageUrl;
                    }
                }

                // The update is issued before the device lookup and HTTP call, so Back1 is written
                // whether or not the sync succeeds.
                await _norvetixRecordRepository.UpdateAsync(record);
                // Devices are fetched using the record's DevSn as their key.
                NorvetixDev norvetixDev = await _norvetixDevRepository.GetAsync(record.DevSn);
                if (!string.IsNullOrEmpty(norvetixDev.AsyncUrl))
                {
                    RestClient client = new RestClient(norvetixDev.AsyncUrl);
                    client.Timeout = -1;
                    RestRequest request = new RestRequest(Method.POST);
                    request.AddHeader("Content-Type", "multipart/form-data");
                    request.AlwaysMultipartFormData = true;
                    // Similarity and RecognizedType are sent as the constant 1 for every record.
                    request.AddParameter("Similarity", 1);
                    request.AddParameter("Name", norvetixCust.CustName);
                    request.AddParameter("RecognizedType", 1);
                    request.AddParameter("PersonNumber", norvetixCust.CustCode);
                    request.AddParameter("DeviceNumber", record.DevSn);
                    // RecordTime is turned into Unix milliseconds through DateTimeOffset, which
                    // treats a DateTime of unspecified kind as local time.
                    request.AddParameter("RecognizeTime", new DateTimeOffset(record.RecordTime).ToUnixTimeMilliseconds());
                    request.AddParameter("FaceImageUrl", record.FaceImageUrl);
                    request.AddParameter("SrcFaceImageUrl", srcFaceImageUrl);
                    request.AddParameter("AsyncId", norvetixCust.AsyncId);
                    var response = await client.ExecuteAsync(request);
                    // A non-success response is turned into an exception so it reaches the same
                    // error log. The message is the transport error message or, if that is null,
                    // the HTTP status description.
                    if (!response.IsSuccessful)
                    {
                        throw new Exception(response.ErrorMessage ?? response.StatusDescription);
                    }
                    _logger.LogInformation("数据同步成功：" + norvetixDev.AsyncUrl);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("数据同步异常：" + ex.Message);
            }
        }
    }
}
