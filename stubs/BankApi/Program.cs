// Stand-in for the bank's API server (api.bankhub.example), which can't be reached from here. It
// answers the six actions that the app sends, from seed data of its own (seed.json) whose state it
// keeps while it runs, and appends its texts to customers to the SMS outbox file
// (BANK_SMS_OUTBOX). It serves HTTPS on 127.0.0.1:443 with a self-signed certificate for
// api.bankhub.example, which it writes to BANK_CERT_FILE once it listens.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;

var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
var institutions = seed["institutions"].AsArray();
var customers = seed["customers"].AsArray();
var activations = seed["activations"].AsArray();
var sessions = new Dictionary<string, JsonNode>();
var outbox = Environment.GetEnvironmentVariable("BANK_SMS_OUTBOX") ?? "sms-outbox.txt";
var certFile = Environment.GetEnvironmentVariable("BANK_CERT_FILE") ?? "bank.pem";

using var key = RSA.Create(2048);
var request = new CertificateRequest("CN=api.bankhub.example", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
var names = new SubjectAlternativeNameBuilder();
names.AddDnsName("api.bankhub.example");
request.CertificateExtensions.Add(names.Build());
using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, 443,
    listen => listen.UseHttps(X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pkcs12), null))));
var app = builder.Build();
app.Lifetime.ApplicationStarted.Register(() => File.WriteAllText(certFile, certificate.ExportCertificatePem()));
app.MapPost("/api/AppAuth/", async (HttpRequest http) => Answer(await http.ReadFormAsync(), "activateApp", "login", "resetPassword", "changePassword"));
app.MapPost("/api/App/", async (HttpRequest http) => Answer(await http.ReadFormAsync(), "transList", "ViewSchedule"));
app.Run();

IResult Answer(IFormCollection form, params string[] actions)
{
    string F(string name) => form[name].ToString();
    var action = F("action");
    lock (seed)
    {
        if (!actions.Contains(action))
            return Error("Unknown action \"" + action + "\".");
        switch (action)
        {
            case "activateApp":
                return ActivateApp(F("InstCode"), F("ActivationCode"), F("CustomerID"));
            case "login":
                return Login(F("username"), F("pswd"), F("ShortName"));
            case "resetPassword":
                return ResetPassword(F("customer"), F("ShortName"));
            case "changePassword":
                return ChangePassword(F("username"), F("pswd"), F("NewPassword"), F("RePassword"));
        }
        if (!sessions.TryGetValue(F("ApiKey"), out var customer) || S(customer, "userID") != F("userID"))
            return Error("Your session has expired. Please sign in again.");
        return action == "transList" ? TransList(customer, F("AccNumber")) : ViewSchedule(customer, F("AccNumber"));
    }
}

IResult ActivateApp(string instCode, string activationCode, string phone)
{
    var institution = institutions.FirstOrDefault(i => S(i, "InstCode") == instCode);
    if (institution == null)
        return Error("Unknown institution code.");
    var code = activations.FirstOrDefault(a => S(a, "InstCode") == instCode && S(a, "CustomerID") == phone && S(a, "ActivationCode") == activationCode);
    if (code == null)
        return Error("Wrong activation code for this phone number.");
    activations.Remove(code);
    var customer = Customer(S(institution, "ShortName"), phone);
    if (customer != null)
        customer["Activated"] = "yes";
    return Success("The app is activated for " + S(institution, "InstName") + ".",
        Field(institution, "ShortName"), Field(institution, "Logo"), Field(institution, "InstName"));
}

IResult Login(string phone, string password, string shortName)
{
    var customer = Customer(shortName, phone);
    if (customer == null)
        return Error("Unknown account: no customer of this institution has that phone number.");
    if (S(customer, "Password") != password)
        return Error("Wrong password.");
    if (S(customer, "Activated") != "yes")
        return Error("The app is not activated for this customer.");
    foreach (var old in sessions.Where(s => s.Value == customer).ToList())
        sessions.Remove(old.Key);
    var apiKey = Guid.NewGuid().ToString("N");
    sessions[apiKey] = customer;
    var institution = institutions.First(i => S(i, "ShortName") == shortName);
    var data = new JsonObject
    {
        ["CASA"] = customer["CASA"].DeepClone(),
        ["Loans"] = Pick(customer["Loans"], "AccNumber", "PrdName", "LoanAmount", "EPEDate"),
        ["Invest"] = customer["Invest"].DeepClone(),
        ["Profile"] = Pick(new JsonArray(customer.DeepClone()), "FullName", "CustImg", "Branch"),
    };
    return Success("Welcome, " + S(customer, "FullName") + ".", ("ApiKey", apiKey), Field(customer, "userID"),
        Field(institution, "Logo"), Field(institution, "InstName"), ("data", data.ToJsonString()));
}

IResult ResetPassword(string phone, string shortName)
{
    var customer = Customer(shortName, phone);
    if (customer == null)
        return Error("Unknown account: no customer of this institution has that phone number.");
    var password = RandomNumberGenerator.GetString("ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789", 8);
    customer["Password"] = password;
    File.AppendAllText(outbox, "Your temporary password: " + password + " Please change it after you sign in.\n");
    return Success("A temporary password has been sent to " + phone + " by SMS.");
}

IResult ChangePassword(string phone, string password, string newPassword, string retyped)
{
    var customer = customers.FirstOrDefault(c => S(c, "Phone") == phone);
    if (customer == null)
        return Error("Unknown account: no customer has that phone number.");
    if (S(customer, "Password") != password)
        return Error("Wrong current password.");
    if (newPassword.Length < 8 || newPassword != retyped)
        return Error("The new password must have 8 characters or more and match the retyped one.");
    customer["Password"] = newPassword;
    return Success("Your password has been changed. Please sign in with the new one.");
}

IResult TransList(JsonNode customer, string account)
{
    if (!customer["CASA"].AsArray().Any(a => S(a, "AccNumber") == account))
        return Error("Account " + account + " is not one of yours.");
    var rows = new JsonArray(customer["Transactions"].AsArray().Where(t => S(t, "AccNumber") == account).Select(t => t.DeepClone()).ToArray());
    return Success("", ("data", rows.ToJsonString()));
}

IResult ViewSchedule(JsonNode customer, string account)
{
    var loan = customer["Loans"].AsArray().FirstOrDefault(l => S(l, "AccNumber") == account);
    if (loan == null)
        return Error("Loan " + account + " is not one of yours.");
    var info = new JsonObject
    {
        ["AccName"] = S(customer, "FullName"),
        ["AccNumber"] = S(loan, "LSAccount"),
        ["Branch"] = S(customer, "Branch"),
        ["loanAmount"] = S(loan, "LoanAmount"),
    };
    foreach (var name in new[] { "PrdName", "LTermPeriod", "interestRate", "interestAmount", "totalOutstanding", "EPSDate", "EPEDate", "terms", "loanFee" })
        info[name] = S(loan, name);
    return Success("", ("data", new JsonObject { ["loanInfo"] = new JsonArray(info) }.ToJsonString()));
}

JsonNode Customer(string shortName, string phone)
{
    return customers.FirstOrDefault(c => S(c, "ShortName") == shortName && S(c, "Phone") == phone);
}

JsonArray Pick(JsonNode rows, params string[] fields)
{
    return new JsonArray(rows.AsArray().Select(r => (JsonNode)new JsonObject(fields.Select(f => KeyValuePair.Create(f, (JsonNode)S(r, f))))).ToArray());
}

static string S(JsonNode node, string name)
{
    return node[name]?.GetValue<string>() ?? "";
}

static (string, string) Field(JsonNode node, string name)
{
    return (name, S(node, name));
}

static IResult Error(string message)
{
    return Reply("error", message);
}

static IResult Success(string message, params (string, string)[] fields)
{
    return Reply("success", message, fields);
}

static IResult Reply(string status, string message, params (string, string)[] fields)
{
    var answer = new Dictionary<string, string> { ["status"] = status, ["message"] = message };
    foreach (var (name, value) in fields)
        answer[name] = value;
    return Results.Json(answer);
}
