/*
 * Builds plain-text exception and feedback reports, and sends issue reports to a service. Each
 * Draft method hands a list of section writers to PrintBlocks, which runs them in order against
 * one StringWriter. Each section opens with WriteHeader, and disposing its result closes the
 * section with a blank line. Report objects are printed through a per-type reflection cache of
 * public members, and null values are skipped. ReportService picks a connection from an optional
 * sender name and an optional context, then returns either the service's issue id or the exception
 * that was caught.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using Lokad.Diagnostics;
using Lokad.Diagnostics.Persist;
using Lokad.Quality;
using Tuple = Lokad.Tuple;

namespace Lokad.Client.Feedback
{
	/// <summary>
	/// Helper methods in locating the system exception report.
	/// </summary>
	public static class FeedbackHelper
	{
		/// <summary>
		/// Holds the public instance properties and fields of TReport. The static constructor looks
		/// them up once for each closed generic type, so later reports of the same type reuse the
		/// lookup.
		/// </summary>
		static class PropertyCache<TReport>
		{
			static readonly PropertyInfo[] Properties;
			static readonly FieldInfo[] Fields;
			static PropertyCache()
			{
				Properties =
					typeof (TReport).GetProperties(BindingFlags.Instance | BindingFlags.Public);
				Fields =
					typeof (TReport).GetFields(BindingFlags.Instance | BindingFlags.Public);
			}

			/// <summary>
			/// Yields all properties first and then all fields, as name/value pairs, skipping any
			/// member whose value is null. Only property values pass through UnwrapValue, so array
			/// fields are printed with the array's own ToString.
			/// </summary>
			internal static IEnumerable<Pair<string, object>> ListMembers(TReport report)
			{
				foreach (var property in Properties)
				{
					var value = property.GetValue(report, null);
					if (null != value)
					{
						yield return Tuple.From(property.Name, UnwrapValue(value));
					}
				}

				foreach (var field in Fields)
				{
					var value = field.GetValue(report);
					if (null != value)
					{
						yield return Tuple.From(field.Name, value);
					}
				}
			}

			/// <summary>
			/// An array becomes a comma-joined list of its items' ToString output, so the int array
			/// {1, 2} becomes "1,2". Any other value is returned unchanged.
			/// </summary>
			static object UnwrapValue(object obj)
			{
				var type = obj.GetType();
				if (!type.IsArray) return obj;
				var array = (Array) obj;
				return array.Cast<object>().ToArray(o => o.ToString()).Join(",");
			}
		}

		/// <summary>
		/// Produces the textual feedback model for a thrown exception.
		/// </summary>
		/// <param name="exception">The exception.</param>
		/// <param name="optionalData">The optional data.</param>
		/// <returns>Feedback model from the exception</returns>
		public static FeedbackModel DraftExceptionReport(Exception exception,
			params FeedbackTextData[] optionalData)
		{
			// The sections appear in this order: the current exception, then system and
			// assemblies, then the recorded exception history, then performance counters, then the
			// caller's text blocks.
			var details = PrintBlocks(
				WriteCurrentException(exception),
				WriteSystemReport,
				WriteExceptionStatistics,
				WriteExecutionStatistics,
				w => AppendTextBlocks(w, optionalData));

			var systemDesc = SystemDescriptor.Default;
			// For example, an ArgumentException in a system named App with version 1.2 gives the
			// subject "ArgumentException in App 1.2".
			var subject = string.Format("{0} in {1} {2}", exception.GetType().Name, systemDesc.Name, systemDesc.Version);
			return new FeedbackModel(subject, FeedbackResources.AskForExceptionDetails, details);
		}

		/// <summary>
		/// Produces the textual feedback model for a params.
		/// </summary>
		/// <param name="optionalData">The optional data.</param>
		/// <returns>feedback model</returns>
		public static FeedbackModel DraftFeedbackReport(params FeedbackTextData[] optionalData)
		{
			// Uses the same sections as the exception report, without the current-exception
			// section.
			var details = PrintBlocks(
				WriteSystemReport,
				WriteExceptionStatistics,
				WriteExecutionStatistics,
				w => AppendTextBlocks(w, optionalData));

			var systemDesc = SystemDescriptor.Default;
			var subject = string.Format("Feedback on {0} {1}", systemDesc.Name, systemDesc.Version);
			return new FeedbackModel(subject, FeedbackResources.AskForFeedback, details);
		}

		/// <summary>
		/// Writes one member per line, in the form name = "value".
		/// </summary>
		static void Print<TReport>(TReport report, TextWriter builder)
		{
			PropertyCache<TReport>.ListMembers(report)
				.ForEach(info => builder.WriteLine("{0} = \"{1}\"", info.Key, info.Value));
		}

		/// <summary>
		/// Writes all members on a single line as space-separated name="value" pairs, then ends the
		/// line.
		/// </summary>
		static void PrintLine<TReport>(TReport report, TextWriter builder)
		{
			PropertyCache<TReport>.ListMembers(report)
				.ForEach(info => builder.Write("{0}=\"{1}\" ", info.Key, info.Value));
			builder.WriteLine();
		}

		static void WriteExceptionStatistics(TextWriter writer)
		{
			var data = ExceptionCounters.Default.GetHistory().ToArray().ToPersistence();
			// When no exceptions have been recorded, the whole section is left out, header
			// included.
			if (data.Length == 0) return;
			using (WriteHeader(writer, "Exceptions"))
			{
				foreach (var statistics in data)
				{
					Print(statistics, writer);
				}
			}
		}

		/// <summary>
		/// Returns a deferred writer so the exception can be passed to PrintBlocks as its first
		/// section. The exception is wrapped in a new statistics record with a fresh id and a count
		/// of one.
		/// </summary>
		static Action<TextWriter> WriteCurrentException(Exception exception)
		{
			return  writer =>
			{
				using (WriteHeader(writer, "Exception Report"))
				{
					var data = new ExceptionStatistics(Guid.NewGuid(), 1, exception);
					Print(data, writer);
				}
			};
		}

		/// <summary>
		/// Runs the actions in argument order, all against one shared StringWriter, and returns the
		/// accumulated text. An empty list gives an empty string.
		/// </summary>
		static string PrintBlocks(params Action<TextWriter>[] writer)
		{
			using (var builder = new StringWriter())
			{
				foreach (var action in writer)
				{
					action(builder);
				}
				return builder.GetStringBuilder().ToString();
			}
		}

		static void WriteSystemReport(TextWriter writer)
		{
			var sysInfo = SystemDescriptor.Default;
			// The property names of this anonymous object, such as UtcNow, OSVersion,
			// ProcessorCount and ClrVersion, become the printed keys through the reflection cache.
			var reportSystem = new {SystemUtil.UtcNow, Environment.OSVersion, Environment.ProcessorCount, ClrVersion = Environment.Version, sysInfo.Configuration, sysInfo.Instance, sysInfo.Name, sysInfo.Version};

			using (WriteHeader(writer, "System"))
			{
				Print(reportSystem, writer);
			}

			using (WriteHeader(writer, "Assemblies"))
			{
				// Writes one "Name, Version" line for each assembly loaded in the current
				// AppDomain, sorted by name.
				var libraries = AppDomain
					.CurrentDomain.GetAssemblies()
					.Select(n => n.GetName())
					.OrderBy(n => n.Name);

				foreach (var lib in libraries)
				{
					writer.WriteLine("{0}, {1}", lib.Name, lib.Version);
				}
			}
		}

		/// <summary>
		/// Underlines the title with '=' characters of the same length, so "System" gets six.
		/// Disposing the returned object writes an empty line, which ends a using-wrapped section
		/// with a blank line.
		/// </summary>
		static IDisposable WriteHeader(TextWriter writer, string name)
		{
			writer.WriteLine(name);
			writer.WriteLine(new string('=', name.Length));
			return new DisposableAction(writer.WriteLine);
		}

		static void WriteExecutionStatistics(TextWriter writer)
		{
			// Only counters opened at least once are reported; when there are none, no Performance
			// header is written.
			var data = ExecutionCounters.Default.ToList().Where(s => s.OpenCount > 0).ToArray();
			if (!data.Any())
				return;

			using (WriteHeader(writer, "Performance"))
			{
				foreach (var statistics in data.ToPersistence())
				{
					PrintLine(statistics, writer);
				}
			}
		}

		/// <summary>
		/// Each text block gets its own header from its title. The content is written as-is, with
		/// no newline added before the blank closing line.
		/// </summary>
		static void AppendTextBlocks(TextWriter writer, IEnumerable<FeedbackTextData> optionalData)
		{
			foreach (var datum in optionalData)
			{
				using (WriteHeader(writer, datum.Title))
				{
					writer.Write(datum.Content);
				}
			}
		}
	}

	/// <summary>
	/// Sends an issue report through a service that the factory builds for the connection chosen by
	/// DeriveConnection.
	/// </summary>
	[UsedImplicitly]
	public sealed class ReportService : IReportService
	{
		readonly Func<Api.ServiceConnection, Api.ILokadService> _factory;
		readonly Optional<Api.ServiceConnection> _context;

		/// <summary>
		/// Fallback connection, used when there is neither a sender name nor a context.
		/// </summary>
		internal static readonly Api.ServiceConnection AnonymousReporter =
			new Api.ServiceConnection("anonymous@reports.example", "REPORT_KEY_PLACEHOLDER",
				Api.ServiceFactory.ProductionServerUrl);

		public ReportService(Func<Api.ServiceConnection, Api.ILokadService> factory,
			Optional<Api.ServiceConnection> context)
		{
			_factory = factory;
			_context = context;
		}

		/// <summary>
		/// An exception thrown by the service call is returned as the failure side of the result
		/// instead of being rethrown. DeriveConnection and the factory call run outside the try
		/// block.
		/// </summary>
		Result<Guid, Exception> IReportService.ReportIssue(Api.Report report, Maybe<string> sender)
		{
			var context = DeriveConnection(sender, _context);

			var service = _factory(context);
			try
			{
				return service.ReportIssue(report);
			}
			catch (Exception ex)
			{
				return ex;
			}
		}

		/// <summary>
		/// With a sender and a context whose username matches it (ignoring case), the context
		/// itself is used. With a sender and a context that does not match, a new connection is
		/// made for the sender on the context's endpoint. With a sender and no context, a new
		/// connection is made for the sender on the production server. With no sender, the context
		/// is used if present; otherwise AnonymousReporter is used.
		/// </summary>
		internal static Api.ServiceConnection DeriveConnection(Maybe<string> sender,
			Optional<Api.ServiceConnection> optionalContext)
		{
			var subscription = AnonymousReporter;
			sender.Apply(senderName =>
				{
					optionalContext
						.Invoke()
						.Apply(context =>
							{
								if (context.Username.Equals(senderName, StringComparison.InvariantCultureIgnoreCase))
									subscription = context;
								else
									subscription = new Api.ServiceConnection(
										senderName, "REPORT_KEY_PLACEHOLDER", context.Endpoint);
							})
						.Handle(
							() => subscription = new Api.ServiceConnection(senderName,
								"REPORT_KEY_PLACEHOLDER", Api.ServiceFactory.ProductionServerUrl));
				}).Handle(() => optionalContext.Invoke().Apply(sc => subscription = sc));

			return subscription;
		}
	}
}
