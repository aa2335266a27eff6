using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Melbenex {
	/// <summary>Common extension methods.</summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public static class CommonExtensions {

		/// <summary>
		/// Gets the full message of an exception, also that of all inner exceptions and
		/// source information.
		/// </summary>
		/// <param name="exception">The exception to get the message for.</param>
		/// <returns>A string that contains the message.</returns>
		static string FullMessage(this AggregateException exception) {
			// Flatten pulls nested aggregates into one flat list. A single inner exception is
			// reported without a number.
			var innerExceptions = exception.Flatten().InnerExceptions;
			if (innerExceptions.Count == 1)
				return innerExceptions[0].FullMessage();
			// Each inner message starts on its own indented, numbered line. Two exceptions give a
			// newline, "   1. first", then a newline and "   2. second".
			return string.Concat(innerExceptions.Select((ex, i) => Environment.NewLine + "   " + (i + 1) + ". " + ex.FullMessage()));
		}

		/// <summary>Gets the full message of this exception including source location.</summary>
		/// <param name="ex">This exception.</param>
		/// <returns>The message including all inner messages and source location.</returns>
		public static string FullMessage(this Exception ex) {
			if (ex == null)
				throw new ArgumentNullException("ex");
			// Aggregates go to the overload that lists every inner exception, because
			// InnerException alone holds only the first.
			var aex = ex as AggregateException;
			if (aex != null)
				return aex.FullMessage();
			var sb = new StringBuilder();
			var source = ex.Source;
			if (source != null) {
				bool sourceIsOtherAssembly;
				// The Source prefix is written only when it names an assembly other than the one
				// whose method is on the top frame. With no frames, as for an exception never
				// thrown, the prefix is always written.
				var st = new StackTrace(ex, fNeedFileInfo: false);
				if (st.FrameCount > 0) {
					var topMethod = st.GetFrame(0).GetMethod();
					var topAssemblyName = topMethod.Module.Assembly.GetName().Name;
					sourceIsOtherAssembly = source != topAssemblyName;
				} else
					sourceIsOtherAssembly = true;
				if (sourceIsOtherAssembly)
					sb.Append(source + ": ");
			}
			sb.Append(ex.Message);
			// Inner messages are appended recursively after a space, so the chain reads from the
			// outermost exception inward.
			if (ex.InnerException != null)
				sb.Append(" " + ex.InnerException.FullMessage());
			return sb.ToString();
		}

		/// <summary>Joins an enumerable sequence of exceptions in aggregate exception when it is non-empty; otherwise <c>null</c>.</summary>
		/// <typeparam name="TException">Type of exception.</typeparam>
		/// <param name="exceptions">This enumerable.</param>
		/// <returns>An aggregate exception that is not empty, or <c>null</c>.</returns>
		public static AggregateException Combine<TException>(this IEnumerable<TException> exceptions)
			where TException : Exception {
			// The sequence is enumerated twice, so it should yield the same items each time.
			// OfType drops null entries, and an empty or all-null sequence yields null.
			if (exceptions == null)
				throw new ArgumentNullException("exceptions");
			// If we encounter a non-empty exception, join all exceptions into an aggregate exception.
			return exceptions.FirstOrDefault(ex => ex != null) == null ? null : new AggregateException(exceptions.OfType<Exception>());
		}


		/// <summary>
		/// Filters all non-empty exceptions from the enumerable sequence of exceptions
		/// and throws the exception that <paramref name="resultCreator"/> creates from that aggregate exception.
		/// </summary>
		/// <typeparam name="TException">Type of exception.</typeparam>
		/// <param name="exceptions">This enumerable.</param>
		/// <param name="resultCreator">A function that creates an exception from an aggregate exception.</param>
		/// <remarks>
		/// <para>Filtered exceptions are joined in an aggregate exception.</para>
		/// <para>When the sequence doesn't contain a non-empty exception, it is a no operation.</para>
		/// </remarks>
		[DebuggerHidden]
		public static void ThrowCombined<TException>(this IEnumerable<TException> exceptions, Func<AggregateException, Exception> resultCreator)
			where TException : Exception {
			// When Combine yields null, nothing is thrown and resultCreator is never called.
			if (exceptions == null)
				throw new ArgumentNullException("exceptions");
			if (resultCreator == null)
				throw new ArgumentNullException("resultCreator");
			// If we encounter a non-empty exception, join all exceptions into an aggregate exception.
			var aggregateException = exceptions.Combine();
			// And throw.
			if (aggregateException != null)
				throw resultCreator(aggregateException);
		}

		/// <summary>
		/// The <c>Math.DivRem</c> method to use on int type.
		/// </summary>
		/// <param name="dividend">The dividend.</param>
		/// <param name="divisor">The divisor.</param>
		/// <param name="remainder">The remainder value.</param>
		/// <returns>The computed quotient.</returns>
		public static int DivRem(this int dividend, int divisor, out int remainder) {
			// Math.DivRem truncates toward zero: -7 and 2 give -3 with remainder -1. A zero
			// divisor throws DivideByZeroException.
			return Math.DivRem(dividend, divisor, out remainder);
		}

		/// <summary>
		/// Returns the absolute path for a given assembly.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <returns>The absolute path of the given assembly.</returns>
		public static string GetPath(this Assembly assembly) {
			if (assembly == null)
				throw new ArgumentNullException("assembly");

			// This returns the directory that holds the assembly, not the file path.
			return Path.GetDirectoryName(assembly.GetLocation());
		}

		/// <summary>
		/// The string is escaped first so characters such as spaces do not break Uri parsing. A
		/// non-empty host is put back as a "//host/" prefix. The fragment is appended again because
		/// Uri splits a path at '#'.
		/// </summary>
		internal static string GetPathFromUri(this string uriString) {
			var uri = new Uri(Uri.EscapeUriString(uriString));
			var host = uri.Host;
			if (host.Length > 0)
				host = @"//" + host + @"/";
			return Path.GetFullPath(host + Uri.UnescapeDataString(uri.PathAndQuery) + Uri.UnescapeDataString(uri.Fragment));
		}

		/// <summary>
		/// Returns the location of a given assembly.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <returns>The absolute path of the given assembly.</returns>
		public static string GetLocation(this Assembly assembly) {
			if (assembly == null)
				throw new ArgumentNullException("assembly");

			// CodeBase is a URI, so it has to be turned into a local path.
			return assembly.CodeBase.GetPathFromUri();
		}
	}
}
