/*
 * Base class for the module's application services that binds them to the Norvetix localization
 * resource and this module's object-mapping configuration.
 */
using Zalvotia.Ics.Face.Norvetix.Localization;
using Volo.Abp.Application.Services;


namespace Zalvotia.Ics.Face.Norvetix;

/* Inherit your application services from this class.
 */
public abstract class NorvetixAppService : ApplicationService
{
    protected NorvetixAppService()
    {
        LocalizationResource = typeof(NorvetixResource);
        ObjectMapperContext = typeof(NorvetixApplicationModule);
    }
}
