// Does the ERP's part: one subcommand a job; each creates the library's class, calls it and
// prints what comes back. A subcommand is a static method marked [Command("name")] taking the
// remaining arguments.
using System;
using System.Linq;
using System.Reflection;

namespace Example
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class CommandAttribute : Attribute
	{
		public CommandAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			var commands = typeof(Program).Assembly.GetTypes()
				.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.SelectMany(m => m.GetCustomAttributes<CommandAttribute>().Select(c => new { c.Name, Method = m }))
				.ToDictionary(c => c.Name, c => c.Method);
			if (args.Length == 0 || !commands.ContainsKey(args[0]))
			{
				Console.Error.WriteLine("usage: Example.exe COMMAND [ARGS]; commands: " + string.Join(", ", commands.Keys.OrderBy(k => k)));
				return 1;
			}
			try
			{
				return (int)commands[args[0]].Invoke(null, new object[] { args.Skip(1).ToArray() });
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
				return 2;
			}
		}
	}
}
