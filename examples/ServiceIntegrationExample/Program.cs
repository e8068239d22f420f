using System;
using System.Linq;
using Newtonsoft.Json;
using Talneren.SMSSender.ServiceIntegration.Dtos;
using Talneren.SMSSender.ServiceIntegration.Services;

// Drives the running service as the CRM does: adds an active provider that points at the SMSC
// stand-in, lists the providers, edits it, stops a bulk and deletes the provider.
var address = args.FirstOrDefault() ?? "http://127.0.0.1:5080";
var providers = new ProviderServices(address);

var provider = new SmsProviderDto
{
    Id = Guid.NewGuid(),
    Active = true,
    Name = "SMSC stand-in",
    Host = "127.0.0.1",
    Port = 2775,
    Login = "talneren",
    Password = "smpp-secret",
    SmppVersionId = new Guid("783DDDE5-D4B5-460A-B5E4-6321F988FF6B"),
    SmppNPIId = new Guid("552AE25D-1D98-46CE-84FE-27FBFCC69E76"),
    SmppTONId = new Guid("D6570A0B-C26A-4D3D-9DA2-75098A79BA93"),
    SmsEncodingId = new Guid("67608F1C-D05E-4F20-B7DD-6A3E96E9C74F"),
    Throttling = 10
};

Console.WriteLine($"AddSmsProvider {provider.Id}: '{await providers.AddSmsProvider(provider)}'");
Console.WriteLine($"GetSmsProviders: {JsonConvert.SerializeObject(await providers.GetSmsProviders())}");
provider.Name = "SMSC stand-in, edited";
Console.WriteLine($"EditSmsProvider: '{await providers.EditSmsProvider(provider)}'");
var bulkId = Guid.NewGuid();
Console.WriteLine($"StopBulk {bulkId}: '{await new SmsBulkService(address).StopBulk(bulkId)}'");
Console.WriteLine($"DeleteSmsProvider: '{await providers.DeleteSmsProvider(provider.Id)}'");
