/*
 * Fills an object's properties from command-line words by reflection: each public property with an
 * ArgumentAttribute is an option, and the one with a DefaultArgumentAttribute takes the words that
 * name no option. ParseArguments first gathers each word's value into its Argument. Then, in a
 * second pass, it checks the required arguments and writes values, defaults or arrays into the
 * properties. A fault is written to the error output without stopping, so every fault is reported
 * and the properties that did parse are still set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Melbenex.CommandLine.Parser {
	/// <summary>Sets the properties of an argument object from the command line, by their <see cref="ArgumentAttribute"/>.</summary>
	static class Parser {
		sealed class Argument {
			internal PropertyInfo Property;
			internal ArgumentAttribute Attribute;
			/// <summary>
			/// Every value parsed for this argument, in command-line order; a second one is a fault
			/// unless the argument is Multiple.
			/// </summary>
			internal readonly List<object> Values = new List<object>();
			/// <summary>
			/// Without a LongName the property name in lower case is used, so a property OutputFile
			/// is matched by -outputfile or, since case is ignored, by -OutputFile.
			/// </summary>
			internal string LongName => Attribute.LongName ?? Property.Name.ToLowerInvariant();
			internal bool IsDefault => Attribute is DefaultArgumentAttribute;
			internal bool IsMultiple => (Attribute.Type & ArgumentType.Multiple) != 0;
			internal bool Names(string name) =>
				string.Equals(name, LongName, StringComparison.OrdinalIgnoreCase) || string.Equals(name, Attribute.ShortName, StringComparison.OrdinalIgnoreCase);
		}

		static List<Argument> ArgumentsOf(Type type) =>
			type.GetProperties()
				.Select(property => new Argument { Property = property, Attribute = property.GetCustomAttribute<ArgumentAttribute>(true) })
				.Where(argument => argument.Attribute != null)
				.ToList();

		/// <summary>Prints the program's name, version and copyright unless the nologo switch is given.</summary>
		public static void ParseLogo(string[] args) {
			// Only the exact word -nologo or /nologo, in any case, suppresses the logo; -nologo+
			// or -nologo:true do not.
			if (args.Any(arg => arg.Length > 1 && (arg[0] == '-' || arg[0] == '/') && string.Equals(arg.Substring(1), "nologo", StringComparison.OrdinalIgnoreCase)))
				return;
			var assembly = Assembly.GetEntryAssembly() ?? typeof(Parser).Assembly;
			Console.WriteLine("{0} version {1}", assembly.GetName().Name, assembly.GetName().Version);
			Console.WriteLine(assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright);
			Console.WriteLine();
		}

		/// <summary>Parses, and prints the usage when parsing fails.</summary>
		public static bool ParseArgumentsWithUsage(string[] args, object destination) {
			if (ParseArguments(args, destination))
				return true;
			Console.WriteLine();
			Console.WriteLine("Usage:");
			Console.WriteLine(ArgumentsUsage(destination.GetType()));
			return false;
		}

		/// <summary>Sets the properties of destination; each fault is written to the error output and gives false.</summary>
		public static bool ParseArguments(string[] args, object destination) {
			var arguments = ArgumentsOf(destination.GetType());
			var defaultArgument = arguments.FirstOrDefault(argument => argument.IsDefault);
			var succeeded = true;
			bool Fail(string message) {
				Console.Error.WriteLine(message);
				return succeeded = false;
			}
			foreach (var arg in args) {
				Argument argument = null;
				string value = arg;
				if (arg.Length > 1 && (arg[0] == '-' || arg[0] == '/')) {
					var separator = arg.IndexOf(':');
					var name = separator < 0 ? arg.Substring(1) : arg.Substring(1, separator - 1);
					value = separator < 0 ? null : arg.Substring(separator + 1);
					argument = arguments.FirstOrDefault(candidate => !candidate.IsDefault && candidate.Names(name));
					// No option has that exact name, so a word such as -verbose- is retried as the
					// bool option verbose with the value "-".
					if (argument == null && value == null && (name.EndsWith("+") || name.EndsWith("-"))) {
						argument = arguments.FirstOrDefault(candidate => !candidate.IsDefault && candidate.Property.PropertyType == typeof(bool) && candidate.Names(name.Substring(0, name.Length - 1)));
						value = name.Substring(name.Length - 1);
					}
					// Example: /usr/lib/a.dll has a slash after its first character, so the whole
					// word goes to the default argument, while -foo has none and is not a file, so
					// it is unknown.
					if (argument == null) {
						// A word that names no option, such as an absolute path, is a plain argument.
						if (!File.Exists(arg) && !Directory.Exists(arg) && arg.IndexOfAny(new[] { '/', '\\', '.' }, 1) < 0) {
							Fail("Unknown option '" + arg + "'.");
							continue;
						}
						value = arg;
					}
				}
				argument = argument ?? defaultArgument;
				if (argument == null) {
					Fail("Unexpected argument '" + arg + "'.");
					continue;
				}
				object parsed;
				var elementType = argument.IsMultiple ? argument.Property.PropertyType.GetElementType() : argument.Property.PropertyType;
				if (elementType == typeof(bool)) {
					// A bool given without a value, as -name, is true; any other text goes to
					// bool.TryParse, which takes true or false in any case.
					if (value == null || value == "+")
						parsed = true;
					else if (value == "-")
						parsed = false;
					else if (bool.TryParse(value, out var flag))
						parsed = flag;
					else {
						Fail("Option '" + argument.LongName + "' takes + or -, not '" + value + "'.");
						continue;
					}
				} else if (value == null) {
					Fail("Option '" + argument.LongName + "' needs a value, as in -" + argument.LongName + ":value.");
					continue;
				} else
					parsed = value;
				// Values of other types stay strings. A repeated single-valued argument keeps its
				// first value, and uniqueness compares the strings exactly, so a and A are both
				// kept.
				if (!argument.IsMultiple && argument.Values.Count > 0)
					Fail("Argument '" + argument.LongName + "' is given more than once.");
				else if ((argument.Attribute.Type & ArgumentType.Unique) != 0 && argument.Values.Contains(parsed))
					Fail("Duplicate '" + value + "' for argument '" + argument.LongName + "'.");
				else
					argument.Values.Add(parsed);
			}
			foreach (var argument in arguments) {
				if (argument.Values.Count == 0) {
					// An absent optional argument with no DefaultValue leaves the property as it
					// was.
					if ((argument.Attribute.Type & ArgumentType.Required) != 0)
						Fail("Missing required argument '" + argument.LongName + "'.");
					else if (argument.Attribute.DefaultValue != null)
						argument.Property.SetValue(destination, argument.Attribute.DefaultValue);
				} else if (argument.IsMultiple) {
					// The collected values are copied into a new array of the property's element
					// type, so -in:a -in:b gives a string array of two items.
					var array = Array.CreateInstance(argument.Property.PropertyType.GetElementType(), argument.Values.Count);
					((ICollection)argument.Values).CopyTo(array, 0);
					argument.Property.SetValue(destination, array);
				} else
					argument.Property.SetValue(destination, argument.Values[0]);
			}
			return succeeded;
		}

		/// <summary>One line for each argument: its form, its help text and its short name.</summary>
		public static string ArgumentsUsage(Type argumentType) =>
			string.Join(Environment.NewLine, ArgumentsOf(argumentType).OrderBy(argument => argument.IsDefault).Select(argument => {
				// OrderBy is stable and puts the default argument last, after the options in the
				// order that GetProperties returned them.
				string form;
				if (argument.IsDefault)
					form = "<" + argument.LongName + ">" + (argument.IsMultiple ? "..." : "");
				else if (argument.Property.PropertyType == typeof(bool))
					form = "-" + argument.LongName + (argument.Attribute is SwitchArgumentAttribute ? "" : "[+|-]");
				else
					form = "-" + argument.LongName + ":<value>" + (argument.IsMultiple ? "..." : "");
				var shortName = argument.Attribute.ShortName != null ? " (short form -" + argument.Attribute.ShortName + ")" : "";
				// The form is padded to 24 columns, so the help texts line up unless a form is
				// longer.
				return string.Format("    {0,-24} {1}{2}", form, argument.Attribute.HelpText, shortName);
			}));
	}
}
