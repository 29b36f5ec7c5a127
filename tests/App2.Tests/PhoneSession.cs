using System;
using System.IO;
using ConsoleHost;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace App2.Tests
{
    /// <summary>
    /// Starts the real App on the console host's Phone and gives back what each step printed.
    /// The app's state is static, so a start first clears it, as a new process on the phone would.
    /// </summary>
    public class PhoneSession
    {
        readonly StringWriter screen = new StringWriter();
        readonly string properties = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".properties.json");
        protected Phone phone;

        protected string Start()
        {
            Restapi.userDetails.Id = "";
            Restapi.userDetails.UId = "";
            Restapi.Temp.loggedin = false;
            Restapi.Temp.signupcout = 0;
            phone = new Phone(screen, properties);
            phone.Start();
            return Take();
        }

        /// <summary>Runs the commands and returns all they printed.</summary>
        protected string Do(params string[] commands)
        {
            foreach (var command in commands)
                phone.Command(command);
            return Take();
        }

        /// <summary>The screen printed after the last of the commands.</summary>
        protected string Screen(params string[] commands)
        {
            var printed = Do(commands);
            return printed.Substring(printed.LastIndexOf("\n> ", StringComparison.Ordinal) + 1);
        }

        protected string LogIn(string email = "john@example.com", string password = "john123")
        {
            Start();
            return Screen($"type Email {email}", $"type Password {password}", "click Login");
        }

        protected string SignUp(string email, string password)
        {
            Start();
            var mobile = DateTime.UtcNow.Ticks.ToString().Substring(8);
            return Do("click Sign Up", "type Name Test", $"type Email {email}", $"type Mobile {mobile}",
                $"type Password {password}", "click Sign Up");
        }

        string Take()
        {
            var text = screen.ToString();
            screen.GetStringBuilder().Clear();
            return text;
        }
    }
}
