// Stand-in for the portal server that the app talks to (it is outside this project): it answers
// every endpoint of shared/API.md from data.json, kept in memory and changed by the POSTs.
// HTTPS on 127.0.0.1:443 with its own certificate (cert.pem, key.pem) for every API host.
using System.Globalization;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, 443, l =>
    l.UseHttps(X509Certificate2.CreateFromPemFile(Path.Combine(AppContext.BaseDirectory, "cert.pem"), Path.Combine(AppContext.BaseDirectory, "key.pem")))));
var app = builder.Build();

var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();
JsonArray Table(string name) => data[name].AsArray();
string Str(JsonNode node, string key) => node[key]?.GetValue<string>() ?? "";
JsonObject Find(string table, string key, string value) => Table(table).FirstOrDefault(n => Str(n, key) == value)?.AsObject();
IEnumerable<JsonNode> OfUser(string table, string userId) => Table(table).Where(n => Str(n, "user_id") == userId);
JsonObject Pick(JsonNode node, params string[] keys)
{
    var result = new JsonObject();
    foreach (var key in keys) result[key] = node[key]?.DeepClone() ?? "";
    return result;
}
JsonObject Body(string key, JsonNode value) => new JsonObject { [key] = value };
JsonArray List(IEnumerable<JsonNode> nodes) => new JsonArray(nodes.ToArray());
IResult Json(JsonNode node) => Results.Text(node.ToJsonString(), "application/json");
IResult Message(string text) => Json(Body("message", text));
DateTime Day(string text) => DateTime.Parse(text, CultureInfo.InvariantCulture).Date;

string[] profileKeys = { "user_id", "unique_id", "name", "mname", "lname", "description", "email", "phone", "gender", "dob",
    "address", "country_id", "state_id", "district_id", "city_id", "blood_group", "age", "height", "weight", "blood_pressure",
    "sugar_level", "health_insurance_provider", "health_insurance_id", "family_history", "country_name",
    "past_medical_history", "state_name", "district_name", "city_name" };
string[] editableKeys = { "name", "mname", "lname", "description", "gender", "dob", "address", "country_name", "state_name",
    "district_name", "city_name", "blood_group", "age", "height", "weight", "blood_pressure", "sugar_level",
    "health_insurance_provider", "health_insurance_id", "family_history", "past_medical_history" };

string HospitalName(JsonNode row) => Str(Find("hospitals", "hospital_id", Str(row, "hospital_id")) ?? new JsonObject(), "name");
JsonObject Appointment(JsonNode a)
{
    var doctor = Find("doctors", "doctor_id", Str(a, "doctor_id"));
    var result = Pick(a, "appointment_id", "appointment_number", "doctor_id", "appointment_date", "appointment_time_start",
        "appointment_time_end", "next_appointment");
    result["doctor_name"] = Str(doctor, "name");
    result["hospital_name"] = HospitalName(doctor);
    result["branch_name"] = Str(doctor, "branch_name");
    return result;
}
IEnumerable<string> FreeSlots(JsonNode doctor, DateTime date) =>
    doctor["slots"].AsArray().Select(s => s.GetValue<string>()).Where(slot => !Table("appointments").Any(a =>
        Str(a, "doctor_id") == Str(doctor, "doctor_id") && Day(Str(a, "appointment_date")) == date
        && Str(a, "appointment_time_start") + " - " + Str(a, "appointment_time_end") == slot));
JsonArray Prescriptions(string userId, string part) =>
    List(OfUser("prescriptions", userId).Where(p => p[part].AsArray().Count > 0)
        .Select(p => Pick(p, "prescription_id", "prescription_title", "created_at")));

// Some pages call HOST//api/index/NAME: the doubled slash is the same endpoint.
app.Use((context, next) =>
{
    context.Request.Path = new PathString("/" + context.Request.Path.Value.TrimStart('/'));
    return next();
});
app.UseRouting();

var get = new Dictionary<string, Func<IQueryCollection, IResult>>
{
    ["dashboard"] = q => Json(new JsonObject
    {
        ["hospitals_count"] = Table("hospitals").Count,
        ["doctors_count"] = Table("doctors").Count,
        ["medicalstores_count"] = Table("medicalstores").Count,
        ["medicallabs_count"] = Table("medicallabs").Count,
        ["appointments_count"] = OfUser("appointments", q["user_id"]).Count(),
    }),
    ["hospitals"] = q => Json(Body("hospitals", List(Table("hospitals").Select(h => Pick(h, "hospital_id", "name", "address", "phone_number"))))),
    ["Hospital"] = q => Find("hospitals", "hospital_id", q["hospital_id"]) is { } h
        ? Json(Body("hospitals", Pick(h, "name", "email", "phone_number", "address", "description", "md_name", "md_contact_number",
            "country_name", "state_name", "district_name", "city_name")))
        : Results.NotFound(),
    ["doctors"] = q => Json(Body("doctors", List(Table("doctors").Select(d =>
    {
        var row = Pick(d, "doctor_id", "unique_id", "name", "branch_name", "department_name", "status");
        row["hospital_name"] = HospitalName(d);
        return row;
    })))),
    ["doctor"] = q =>
    {
        var d = Find("doctors", "doctor_id", q["doctor_id"]);
        if (d == null) return Results.NotFound();
        var row = Pick(d, "doctor_id", "unique_id", "name", "email", "phone", "qualification", "specialisation",
            "department_name", "branch_name", "availability", "status");
        row["hospital_name"] = HospitalName(d);
        return Json(Body("doctor", row));
    },
    ["doctorsForAppointment"] = q => Json(Body("doctors", List(Table("doctors").Where(d => Str(d, "status") == "Active")
        .Select(d => Pick(d, "doctor_id", "unique_id", "name", "availability", "branch_address"))))),
    ["medicalstores"] = q => Json(Body("stores", List(Table("medicalstores").Select(s =>
    {
        var row = Pick(s, "name", "owner_mobile", "address", "branch_name");
        row["hospital_name"] = HospitalName(s);
        return row;
    })))),
    ["upcomingAppointments"] = q => Json(Body("upcoming_appointments", List(OfUser("appointments", q["user_id"])
        .Where(a => Day(Str(a, "appointment_date")) >= DateTime.Today).Select(Appointment)))),
    ["recommendAppointments"] = q => Json(Body("recommend_appointments", List(OfUser("appointments", q["user_id"])
        .Where(a => Str(a, "next_appointment") != "").Select(Appointment)))),
    ["appointmentHistory"] = q =>
    {
        var a = Find("appointments", "appointment_id", q["appointment_id"]);
        if (a == null) return Results.NotFound();
        return Json(Body("appointment_history", List(a["history"].AsArray().Select(h =>
        {
            var row = Pick(h, "date", "time", "role", "user_name", "action", "reason");
            row["appointment_number"] = Str(a, "appointment_number");
            return row;
        }))));
    },
    ["OutstandingMedicines"] = q => Json(Body("outstanding_prescriptions", Prescriptions(q["user_id"], "medicines"))),
    ["OutstandingTests"] = q => Json(Body("outstanding_prescriptions", Prescriptions(q["user_id"], "tests"))),
    ["prescription"] = q =>
    {
        var p = Find("prescriptions", "prescription_id", q["prescription_id"]);
        if (p == null) return Results.NotFound();
        var row = Pick(p, "prescription_id", "prescription_title", "created_at", "medicines", "tests");
        row["doctor_name"] = Str(Find("doctors", "doctor_id", Str(p, "doctor_id")), "name");
        return Json(Body("prescription", row));
    },
    ["userProfile"] = q => Find("users", "user_id", q["user_id"]) is { } u ? Json(Body("user", Pick(u, profileKeys))) : Results.NotFound(),
    ["notifications"] = q => Json(Body("notifications", List(OfUser("notifications", q["user_id"]).Select(n => Pick(n, "title", "text", "created_at"))))),
    ["messages"] = q => Json(Body("messages", List(OfUser("messages", q["user_id"]).Select(m => Pick(m, "title", "from", "message", "created_at"))))),
};

var post = new Dictionary<string, Func<IFormCollection, IResult>>
{
    ["login"] = f =>
    {
        var u = Table("users").FirstOrDefault(n => (Str(n, "email") == f["emailormobile"] || Str(n, "phone") == f["emailormobile"])
            && Str(n, "password") == f["password"]);
        return u == null ? Results.StatusCode(401) : Json(Body("data", Pick(u, "user_id", "unique_id", "name")));
    },
    ["signup"] = f =>
    {
        if (Table("users").Any(n => Str(n, "email") == f["email"] || Str(n, "phone") == f["mobile"])) return Results.Conflict();
        var id = (Table("users").Max(n => int.Parse(Str(n, "user_id"))) + 1).ToString();
        var user = new JsonObject();
        foreach (var key in profileKeys) user[key] = "";
        user["user_id"] = id;
        user["unique_id"] = "PAT" + id.PadLeft(4, '0');
        user["name"] = f["name"].ToString();
        user["email"] = f["email"].ToString();
        user["phone"] = f["mobile"].ToString();
        user["password"] = f["password"].ToString();
        Table("users").Add(user);
        return Message("Registered Successfully, please login");
    },
    ["forgotPassword"] = f =>
    {
        var u = Table("users").FirstOrDefault(n => Str(n, "email") == f["emailormobile"] || Str(n, "phone") == f["emailormobile"]);
        return u == null ? Results.NotFound() : Message("A password reset link has been sent to " + Str(u, "email"));
    },
    ["changePassword"] = f =>
    {
        var u = Find("users", "user_id", f["user_id"]);
        if (u == null || Str(u, "password") != f["password"]) return Results.BadRequest();
        u["password"] = f["new_password"].ToString();
        return Message("Password Updated Successfully");
    },
    ["updateProfile"] = f =>
    {
        var u = Find("users", "user_id", f["user_id"]);
        if (u == null) return Results.NotFound();
        foreach (var key in editableKeys.Where(f.ContainsKey)) u[key] = f[key].ToString();
        return Message("Profile Updated Successfully");
    },
    ["availableTimeSlot"] = f =>
    {
        var d = Find("doctors", "doctor_id", f["doctor_id"]);
        var free = d == null ? new List<string>() : FreeSlots(d, Day(f["date"])).ToList();
        return free.Count == 0 ? Results.NotFound() : Json(Body("available_time_slot", new JsonArray(free.Select(s => (JsonNode)s).ToArray())));
    },
    ["addAppointment"] = f =>
    {
        var date = Day(f["appointment_date"]);
        var user = Find("users", "user_id", f["user_id"]);
        var d = Find("doctors", "doctor_id", f["doctor_id"]);
        if (user == null || d == null) return Results.NotFound();
        if (OfUser("appointments", f["user_id"]).Count(a => Day(Str(a, "appointment_date")) == date) >= 2) return Results.BadRequest();
        if (!FreeSlots(d, date).Contains(f["available_slot"].ToString())) return Results.Conflict();
        var times = f["available_slot"].ToString().Split(" - ");
        var id = (Table("appointments").Max(n => int.Parse(Str(n, "appointment_id"))) + 1).ToString();
        var now = DateTime.Now;
        Table("appointments").Add(new JsonObject
        {
            ["appointment_id"] = id, ["appointment_number"] = "APT" + id.PadLeft(4, '0'), ["user_id"] = Str(user, "user_id"),
            ["doctor_id"] = Str(d, "doctor_id"), ["appointment_date"] = date.ToString("yyyy-MM-dd"),
            ["appointment_time_start"] = times[0], ["appointment_time_end"] = times[1], ["next_appointment"] = "",
            ["history"] = new JsonArray(new JsonObject
            {
                ["date"] = now.ToString("yyyy-MM-dd"), ["time"] = now.ToString("HH:mm"), ["role"] = "Patient",
                ["user_name"] = Str(user, "name"), ["action"] = "Booked", ["reason"] = f["reason"].ToString(),
            }),
        });
        return Message("Appointment Created Successfully");
    },
};

app.MapGet("/api/index/{name}", (string name, HttpRequest request) =>
    get.TryGetValue(name, out var handler) ? handler(request.Query) : Results.NotFound());
app.MapPost("/api/index/{name}", async (string name, HttpRequest request) =>
    post.TryGetValue(name, out var handler) ? handler(await request.ReadFormAsync()) : Results.NotFound());

app.Run();
