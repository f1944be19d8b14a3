// Stand-in for the phone: starts the app, then runs the commands typed one a line on standard input.
using System;
using Host;

var phone = new Phone();
phone.Start();
string line;
while ((line = Console.ReadLine()) != null && phone.Execute(line))
{
}
phone.Stop();
