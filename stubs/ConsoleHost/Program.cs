// Stand-in for the phone: runs the real App2.App on a console, reading commands from standard
// input (a file or a pipe works too). The first argument, if any, is the file that keeps
// Application.Properties between starts.
using System;

var phone = new ConsoleHost.Phone(Console.Out, args.Length > 0 ? args[0] : "app.properties.json");
phone.Run(Console.In);
