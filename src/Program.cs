/*
 * Starts a web host around the ABP module tree and serves the Norvetix app services as JSON routes
 * under /api/app. Each request first passes an error handler that turns exceptions into a JSON
 * message. It then reaches a route that resolves the service from DI and calls one of its methods.
 * CRUD services get five routes and read-only ones two, with extra routes added by hand; list
 * input is read from the query string by reflection.
 */
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Entities;
using Zalvotia.Ics.Face.Norvetix;
using Zalvotia.Ics.Face.Norvetix.Custs;
using Zalvotia.Ics.Face.Norvetix.Custs.Dtos;
using Zalvotia.Ics.Face.Norvetix.Devs;
using Zalvotia.Ics.Face.Norvetix.Devs.Dtos;
using Zalvotia.Ics.Face.Norvetix.Files;
using Zalvotia.Ics.Face.Norvetix.Files.Dtos;
using Zalvotia.Ics.Face.Norvetix.Records;
using Zalvotia.Ics.Face.Norvetix.Records.Dtos;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddApplication<NorvetixHostModule>();
var app = builder.Build();
// Runs the modules' initialization, which includes creating the database in NorvetixHostModule; it
// has to come after Build and before Run so that the routes find everything ready.
app.Services.GetRequiredService<IAbpApplicationWithExternalServiceProvider>().Initialize(app.Services);

// An error answers with its message, as ABP's { error: { message } }.
app.Use(async (context, next) =>
{
    try
    {
        await next();
    }
    catch (Exception ex)
    {
        // EntityNotFoundException, which the repository's GetAsync throws for a missing id,
        // answers 404; any other exception answers 500.
        context.Response.StatusCode = ex is EntityNotFoundException ? 404 : 500;
        await context.Response.WriteAsJsonAsync(new { error = new { message = ex.Message } });
    }
});

// The routes that ABP's automatic API would give the app services.
MapCrud<INorvetixCustAppService, NorvetixCustDto, long, NorvetixCustPagedAndSortedResultRequestDto,
    CreateNorvetixCustDto, UpdateNorvetixCustDto>("norvetix-cust");
MapCrud<INorvetixDevAppService, NorvetixDevDto, string, PagedAndSortedResultRequestDto,
    CreateNorvetixDevDto, UpdateNorvetixDevDto>("norvetix-dev");
MapCrud<INorvetixFileAppService, NorvetixFileDto, long, PagedAndSortedResultRequestDto,
    CreateUpdateNorvetixFileDto, CreateUpdateNorvetixFileDto>("norvetix-file");
MapReadOnly<INorvetixDevCustAppService, NorvetixDevCustDto, Guid, NorvetixDevCustPagedAndSortedResultRequestDto>("norvetix-dev-cust");
app.MapPost("/api/app/norvetix-dev-cust", (CreateNorvetixDevCustDto input, INorvetixDevCustAppService service) => service.CreateAsync(input));
// The literal all-list segment outranks the {id} parameter of the read-only route, so this path is
// never taken as an id. devSn is bound from the query string, as in all-list?devSn=A1.
app.MapGet("/api/app/norvetix-dev-cust/all-list", (string devSn, INorvetixDevCustAppService service) => service.GetAllListAsync(devSn));
MapReadOnly<INorvetixRecordAppService, NorvetixRecordDto, Guid, PagedAndSortedResultRequestDto>("norvetix-record");
app.MapPost("/api/app/norvetix-record", (CreateUpdateNorvetixRecordDto input, INorvetixRecordAppService service) => service.CreateAsync(input));

app.Run();

void MapReadOnly<TService, TDto, TKey, TGetListInput>(string name)
    where TService : IReadOnlyAppService<TDto, TKey, TGetListInput>
    where TGetListInput : new()
{
    // The doubled braces leave a literal {id} in the template, so the name norvetix-cust gives
    // /api/app/norvetix-cust/{id}.
    app.MapGet($"/api/app/{name}/{{id}}", (TKey id, TService service) => service.GetAsync(id));
    // FromQuery builds the list input instead of the framework binding it, so any settable
    // property of the input type can come from the query.
    app.MapGet($"/api/app/{name}", (HttpRequest request, TService service) => service.GetListAsync(FromQuery<TGetListInput>(request)));
}

void MapCrud<TService, TDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(string name)
    where TService : ICrudAppService<TDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    where TGetListInput : new()
{
    MapReadOnly<TService, TDto, TKey, TGetListInput>(name);
    app.MapPost($"/api/app/{name}", (TCreateInput input, TService service) => service.CreateAsync(input));
    // The id comes from the path and the update input from the JSON body.
    app.MapPut($"/api/app/{name}/{{id}}", (TKey id, TUpdateInput input, TService service) => service.UpdateAsync(id, input));
    app.MapDelete($"/api/app/{name}/{{id}}", (TKey id, TService service) => service.DeleteAsync(id));
}

// The list input from the query string: SkipCount, MaxResultCount, Sorting and any filter such as DevSn.
static T FromQuery<T>(HttpRequest request) where T : new()
{
    var input = new T();
    foreach (var property in typeof(T).GetProperties())
    {
        // Query keys match case-insensitively, so ?skipCount=20 sets SkipCount; a property with no
        // key keeps the value that new T() gave it.
        if (request.Query.TryGetValue(property.Name, out var value))
        {
            // Converts the text to the property's type, so MaxResultCount=5 becomes the int 5. A
            // repeated key joins its values with commas, so "5,6" fails to convert and the error
            // handler answers 500.
            property.SetValue(input, Convert.ChangeType(value.ToString(), property.PropertyType));
        }
    }
    return input;
}
