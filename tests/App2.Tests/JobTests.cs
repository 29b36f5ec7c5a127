using System;
using System.IO;
using System.Text.Json;
using Xunit;

namespace App2.Tests
{
    /// <summary>One test a job, as a person does it on the phone.</summary>
    public class JobTests : PhoneSession
    {
        [Fact]
        public void Start_ShowsTheSplashThenTheLoginPage()
        {
            var printed = Start();
            // Carriage returns are stripped first so the check passes with either line ending, and
            // the splash must be the very first thing printed.
            Assert.StartsWith("==  ==\n(my_pulse_logo.png)\n", printed.Replace("\r", ""));
            Assert.Contains("<Login>", printed);
            // Back on the login page leaves it: the splash does not come back to open a new one.
            Assert.DoesNotContain("[Loading...]", Do("back"));
        }

        [Fact]
        public void LogIn_OpensTheDashboard()
        {
            Assert.Contains("== Dashboard ==", LogIn());
        }

        [Fact]
        public void RememberedLogin_SkipsTheLoginPageAtTheNextStart()
        {
            LogIn();
            Do("quit");
            // The second Start reads the login kept from the first run, and the absent empty Email
            // field shows the login page was never drawn.
            var printed = Start();
            Assert.Contains("== Dashboard ==", printed);
            Assert.DoesNotContain("[Email: ]", printed);
        }

        [Fact]
        public void SignUp_ThenTheNewUserLogsIn()
        {
            // The server keeps users in memory and answers signup with a conflict for a known
            // email or phone, so a random address lets the test run again against the same server.
            var email = Guid.NewGuid().ToString("N") + "@example.com";
            Assert.Contains("ALERT Success: Registered Successfully", SignUp(email, "secret1"));
            Assert.Contains("== Dashboard ==", Screen($"type Email {email}", "type Password secret1", "click Login"));
        }

        [Fact]
        public void ForgotPassword_SaysWhereTheLinkWent()
        {
            Start();
            // A phone number typed in the Email field still works, because the server matches
            // emailormobile against both email and phone and then reports the account's email.
            Assert.Contains("ALERT Success: A password reset link has been sent to john@example.com",
                Do("tap Forgot Password?", "type Email 9000000001", "click Forgot Password"));
        }

        [Fact]
        public void Dashboard_ShowsTheCountsOfThePortal()
        {
            var dir = AppContext.BaseDirectory;
            // Walks up from the test binary folder to the folder holding App2.sln, the root from
            // which the data file path is built.
            while (!File.Exists(Path.Combine(dir, "App2.sln")))
                dir = Path.GetDirectoryName(dir);
            var data = JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "stubs/PortalServer/data.json"))).RootElement;
            var screen = LogIn();
            // Expected counts are read from the same data.json the server loads, so the test
            // follows edits to that file. The server's POSTs add only users and appointments, so
            // these four counts stay as loaded. Each count and its label must sit on consecutive
            // lines.
            foreach (var (table, label) in new[] { ("hospitals", "Hospitals"), ("doctors", "Doctors"), ("medicallabs", "Medical Labs"), ("medicalstores", "Medical Stores") })
                Assert.Contains($"\n{data.GetProperty(table).GetArrayLength()}\n{label}\n", screen);
        }

        [Fact]
        public void SideMenu_OpensPagesAndTellsWhatIsNotReady()
        {
            LogIn();
            Assert.Contains("== Doctors ==", Screen("menu Doctors"));
            Do("back");
            Assert.Contains("ALERT Info: Work in Progress", Do("menu Medical Labs"));
            // The notice leaves a modal copy of the dashboard, whose menu must still open pages.
            Assert.Contains("== Basic Info ==", Screen("menu Profile"));
            Assert.Contains("== Messages ==", Screen("toolbar messages"));
        }

        [Fact]
        public void Hospitals_ListThenDetails()
        {
            LogIn();
            // The number before the colon is the row's position in the list, and select MyListView
            // 1 opens that same row.
            Assert.Contains("1: Hospital: Lakeside Clinic", Screen("tap Hospitals"));
            var details = Screen("select MyListView 1");
            Assert.Contains("== Hospital Details ==", details);
            Assert.Contains("Family clinic", details);
        }

        [Fact]
        public void Doctors_ListThenAnActiveDoctorsDetails()
        {
            LogIn();
            Assert.Contains("0: Doctor ID: DOC0001 Doctor Name: Dr. Ravi Kumar", Screen("tap Doctor"));
            var details = Screen("select MyListView 0");
            Assert.Contains("== Doctor Details ==", details);
            Assert.Contains("Cardiology", details);
        }

        [Fact]
        public void MedicalStores_ListAndPullToRefresh()
        {
            LogIn();
            Assert.Contains("1: Store Name: Lakeside Medicals", Screen("tap Store"));
            var refreshed = Screen("refresh MyListView");
            Assert.DoesNotContain("(refreshing)", refreshed);
            Assert.Contains("1: Store Name: Lakeside Medicals", refreshed);
        }

        [Fact]
        public void Appointments_UpcomingRecommendedDetailsAndHistory()
        {
            LogIn();
            var upcoming = Screen("click Appointments");
            // The server lists as upcoming only appointments dated today or later, so APT0002
            // shows here while APT0001 does not. APT0001 does show under Recommended, which lists
            // appointments that have a next appointment set.
            Assert.Contains("0: Appointment NO: APT0002", upcoming);
            Assert.DoesNotContain("APT0001", upcoming);
            Assert.Contains("0: Appointment NO: APT0001", Screen("tab Recommended"));
            Do("tab Upcoming");
            // The details are opened from Upcoming, so row 0 is APT0002 and its history is the one
            // checked next.
            Assert.Contains("Dr. Anita Menon", Screen("select MyListView 0"));
            var history = Screen("click Appointment History");
            Assert.Contains("APT0002", history);
            Assert.Contains("Action: Booked Message: Fever", history);
        }

        [Fact]
        public void BookAppointment_ThenItIsUpcoming()
        {
            LogIn("mary@example.com", "mary123");
            // The far future date keeps the booking upcoming. The server refuses a slot already
            // booked for that doctor and day, and a third booking by one user on one day. Bookings
            // stay in the server's memory, so running the test again against the same server
            // offers fewer free slots.
            Assert.Contains("ALERT Success: Appointment Created Successfully", Do("click Book Appointment", "pick Doctor 1",
                "date Appointment 2098-01-15", "tap selectlabel", "pick Timeslots 2", "type Reason Cough", "click Book  Appointment"));
            // The time slot string is split on its dash into start and end times, which come back
            // here as 15:00 To 15:30.
            Assert.Contains("Doctor: Dr. Anita Menon Hospital: Lakeside Clinic Date 2098-01-15 Time Slot: 15:00 To 15:30", Screen("click Appointments"));
        }

        [Fact]
        public void OutstandingPrescriptions_MedicinesAndTests()
        {
            LogIn();
            Assert.Contains("0: Prescription NO: 1 Prescription Name: Heart care", Screen("click Prescription"));
            Assert.Contains("0: Medicine: Aspirin 75mg Dosage: 1 tablet after dinner", Screen("select MyListView 0"));
            Do("back", "tab Medical Tests");
            // MyListView1 is the list on the Medical Tests tab, and row 1 is its second
            // prescription.
            Assert.Contains("0: Test: Allergy panel Instructions:", Screen("select MyListView1 1"));
        }

        [Fact]
        public void Profile_ShownUpdatedAndShownAgain()
        {
            LogIn("mary@example.com", "mary123");
            Assert.Contains("[First: Mary]", Screen("menu Profile"));
            // The server stores only its editable profile keys that the form sends, and past
            // medical history is one of them.
            Assert.Contains("ALERT Info: Profile Updated Successfully", Do("tab Health Info", "type Past_medical_History Asthma", "click Update Profile"));
            Do("back");
            // Reopening the profile loads it from the server again, so the typed value must have
            // been saved and not just left on the page.
            Assert.Contains("[Past_medical_History: Asthma]", Screen("menu Profile", "tab Health Info"));
        }

        [Fact]
        public void ChangePassword_ThenTheNewOneLogsIn()
        {
            var email = Guid.NewGuid().ToString("N") + "@example.com";
            // A fresh account is used so that changing its password leaves the shared test logins
            // alone.
            SignUp(email, "old123");
            Do($"type Email {email}", "type Password old123", "click Login");
            Assert.Contains("ALERT Success: Password Updated Successfully", Do("toolbar Change Password",
                "type Password old123", "type newPassword new123", "type Confirm new123", "click Submit"));
            Assert.Contains("== Dashboard ==", Screen($"type Email {email}", "type Password new123", "click Login"));
        }

        [Fact]
        public void SignOut_ReturnsToLoginAndIsNotRemembered()
        {
            LogIn();
            // The empty Email field shows the login page is drawn with nothing kept from the
            // signed-in user.
            Assert.Contains("[Email: ]", Screen("toolbar Signout"));
            Do("quit");
            Assert.DoesNotContain("== Dashboard ==", Start());
            // Back on the login page does not return to the page signed out from.
            Do("type Email john@example.com", "type Password john123", "click Login", "click Appointments", "toolbar Signout");
            Assert.Contains("[Email: ]", Screen("back"));
            // This is a deeper stack, Dashboard to Appointments to details to history, and signing
            // out from its top still leaves nothing for Back to return to.
            Do("type Email john@example.com", "type Password john123", "click Login", "click Appointments",
                "select MyListView 0", "click Appointment History", "toolbar Signout");
            Assert.Contains("[Email: ]", Screen("back"));
        }

        [Fact]
        public void Notifications_ListThenDetails()
        {
            LogIn();
            Assert.Contains("1: Title: Lab report ready", Screen("toolbar Notify"));
            var details = Screen("select MyListView 1");
            Assert.Contains("== Notification Details ==", details);
            Assert.Contains("Your lipid profile report is ready to collect.", details);
        }

        [Fact]
        public void Messages_ListThenDetails()
        {
            LogIn();
            Assert.Contains("0: Title: Diet advice From: Dr. Ravi Kumar", Screen("toolbar messages"));
            Assert.Contains("Please cut down on salt and fried food.", Screen("select MyListView 0"));
        }

        [Fact]
        public void About_TellsWhatTheAppIs()
        {
            LogIn();
            Assert.Contains("Patient Portal", Screen("menu About"));
        }

        [Fact]
        public void BackButton_OnOutstandingPrescriptionsReturnsToTheDashboard()
        {
            LogIn();
            Do("click Prescription");
            // Appointments opened from here go back here, not to a new copy of themselves.
            Assert.Contains("== Medicines ==", Screen("click Appointments", "back"));
            // After Appointments closes, a second Back leaves Medicines and returns to the
            // dashboard.
            Assert.Contains("== Dashboard ==", Screen("back"));
        }
    }
}
