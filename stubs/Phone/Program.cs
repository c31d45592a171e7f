// The start command's program: the phone stand-in boots and runs the app, and the user drives it
// with a command a line on standard input.
using System;
using System.Threading;
using Host;

// Runs one input line at a time until end of input or quit; errors print after "!", and the phone
// settles before the loop and after each line.
var phone = new Phone(Environment.GetEnvironmentVariable("PHONE_DATA") ?? "phone-data",
    Environment.GetEnvironmentVariable("BANK_SMS_OUTBOX")).Start();
Console.WriteLine("commands: show | tap <text> | type <placeholder>=<text> | pick <text> | back | wait <seconds> | quit");
phone.Settle();
for (string line; (line = Console.ReadLine()?.Trim()) != null && line != "quit";)
{
    var space = line.IndexOf(' ');
    var command = space < 0 ? line : line.Substring(0, space);
    var argument = space < 0 ? "" : line.Substring(space + 1).Trim();
    try
    {
        switch (command)
        {
            case "show":
                Console.WriteLine(phone.Show());
                break;
            case "tap":
                phone.Tap(argument);
                break;
            case "type":
                var equals = argument.IndexOf('=');
                phone.Type(argument.Substring(0, equals).Trim(), argument.Substring(equals + 1));
                break;
            case "pick":
                phone.Pick(argument);
                break;
            case "back":
                phone.Back();
                break;
            case "wait":
                Thread.Sleep(TimeSpan.FromSeconds(double.Parse(argument)));
                break;
            case "":
                break;
            default:
                Console.WriteLine("! unknown command: " + command);
                break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("! " + e.Message);
    }
    phone.Settle();
}
phone.Stop();
