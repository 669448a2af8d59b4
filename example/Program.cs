// Does the host's part (Crystal Reports or a COM client): creates the named *Fonts class,
// calls one of its functions by name with the given strings and prints what it returns.
// Usage: dotnet run --project example -- <full class name> <function> <arguments...>
using System;
using System.Linq;

if (args.Length < 2)
{
    Console.Error.WriteLine("usage: <full class name> <function> <arguments...>");
    return 2;
}

Type type = typeof(RalbeLia.Code128Fonts).Assembly.GetType(args[0]);
if (type == null)
{
    Console.Error.WriteLine("no class " + args[0]);
    return 2;
}

object fonts = Activator.CreateInstance(type);
string[] arguments = args.Skip(2).ToArray();
var function = type.GetMethod(args[1], arguments.Select(a => typeof(string)).ToArray());
if (function == null)
{
    Console.Error.WriteLine("no function " + args[1] + " taking " + arguments.Length + " strings");
    return 2;
}

Console.WriteLine(function.Invoke(fonts, arguments));
return 0;
