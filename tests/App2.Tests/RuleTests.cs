/*
 * Checks the refusals and error paths that the app's main flows depend on, by driving the app
 * through the inherited PhoneSession helpers and matching the text it prints. Each test starts a
 * fresh phone through LogIn or Start, which first resets the app's static state. Later commands in
 * a test continue on that same phone, so their order is part of what is tested.
 */
using System;
using Xunit;

namespace App2.Tests
{
    /// <summary>The rules and error paths that the jobs rest on.</summary>
    public class RuleTests : PhoneSession
    {
        [Fact]
        public void LogIn_WrongPasswordIsRefused()
        {
            var printed = LogIn(password: "wrong");
            Assert.Contains("ALERT Alert: Incorrect Username Or Password", printed);
            Assert.DoesNotContain("== Dashboard ==", printed);
        }

        [Fact]
        public void SignUp_AndForgotPassword_RefuseWhatTheyDoNotKnow()
        {
            Assert.Contains("ALERT Alert: Email Or Mobile Already Registered", SignUp("john@example.com", "x"));
            Assert.Contains("ALERT Alert: No User Found With That Email Or Mobile",
                Do("click Cancel", "tap forgot", "type Email nobody@example.com", "click Forgot Password"));
        }

        [Fact]
        public void Doctors_AnInactiveDoctorDoesNotOpen()
        {
            LogIn();
            Do("tap Doctor");
            // Row 2 of the doctor list is expected to be inactive, so selecting it alerts and
            // never reaches the details page.
            var printed = Do("select MyListView 2");
            Assert.Contains("ALERT Info: Doctor Is   Inactive", printed);
            Assert.DoesNotContain("== Doctor Details ==", printed);
        }

        [Fact]
        public void BookAppointment_RefusesWhatItCannotBook()
        {
            LogIn("mary@example.com", "mary123");
            // "Book Appointment" opens the page and "Book  Appointment", with two spaces, submits
            // it.
            Assert.Contains("ALERT Required: Please Select Doctors", Do("click Book Appointment", "click Book  Appointment"));
            Assert.Contains("ALERT Required: Please Select  Timeslots", Do("pick Doctor 0", "type Reason Pain", "click Book  Appointment"));
            Assert.Contains("ALERT Info: Sorry can't Book an Appointment For the Date You have selected", Do("date Appointment 2020-01-01"));
            // Two bookings on one far-future day succeed, so the third, even with another doctor,
            // hits the limit of two per day.
            foreach (var slot in new[] { "0", "1" })
                Assert.Contains("ALERT Success", Do("click Book Appointment", "pick Doctor 2", "date Appointment 2098-02-15",
                    "tap selectlabel", $"pick Timeslots {slot}", "type Reason Rash", "click Book  Appointment"));
            Assert.Contains("ALERT Alert: You Can not Book More Than 2 Appointments Per Day", Do("click Book Appointment", "pick Doctor 0",
                "date Appointment 2098-02-15", "tap selectlabel", "pick Timeslots 0", "type Reason Rash", "click Book  Appointment"));
        }

        [Fact]
        public void ChangePassword_RefusesAMismatchAndAWrongCurrentPassword()
        {
            LogIn();
            Assert.Contains("ALERT Validation: Please Make Sure New Password and Confirm Password is same", Do("toolbar Change Password",
                "type Password john123", "type newPassword a1", "type Confirm b2", "click Submit"));
            // The new password and its confirmation now match as a1, so only the wrong current
            // password is left to refuse.
            Assert.Contains("ALERT Error: Password Update Failed", Do("type Password wrong", "type Confirm a1", "click Submit"));
        }

        [Fact]
        public void Profile_EachTabsToolbarOpensItsPageOrSignsOut()
        {
            LogIn();
            Do("menu Profile");
            Assert.Contains("== Notifications ==", Screen("toolbar Notify1"));
            Assert.Contains("== Change Password ==", Screen("back", "toolbar changepasss1"));
            Assert.Contains("== Change Password ==", Screen("back", "tab Health Info", "toolbar changepasss2"));
            // Signing out lands on the login screen, which shows an empty Email field.
            Assert.Contains("[Email: ]", Screen("back", "tab Basic Info", "toolbar signout1"));
        }

        [Fact]
        public void LoadingDialog_IsDownOnceAListHasLoaded()
        {
            LogIn();
            Do("tap Doctor");
            Assert.False(phone.LoadingShown);
        }
    }
}
