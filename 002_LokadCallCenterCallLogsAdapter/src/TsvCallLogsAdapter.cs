/*
 * Reads call-center data from a tab-separated text file whose path is the connection string. The
 * first call to any getter loads the whole file into in-memory lists of queue definitions, call
 * logs, agent counts and events. Later calls only filter and page those lists, so edits to the
 * file afterwards are not seen. Loading checks a header line, groups the remaining lines under '#'
 * block headers, then parses each block with a fixed field count, wrapping parse errors with the
 * line number. Call and agent logs are sorted at load so paging runs over a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Lokad.Client.Events;

namespace Lokad.CallCenter.CallLogsAdapter
{
    public class TsvCallLogsAdapter : CallLogsAdapterBase
    {
        /// <summary>
        /// In-memory row of the queue definition block: a queue identifier and its display name,
        /// both kept exactly as read.
        /// </summary>
        class QueueDefinition
        {
            public string Identifier { get; set; }
            public string Name { get; set; }

            public QueueDefinition(string identifier, string name)
            {
                Identifier = identifier;
                Name = name;
            }
        }

        /// <summary>
        /// Required first line, compared ignoring case. Block headers are different: they must
        /// equal the constants below exactly, because blocks are keyed by the whole header line.
        /// </summary>
        private const string DeclarationLine = "# Lokad.CallCenter.TsvCallCenterAdapter 1.0";
        private const string QueueDeclarationLine = "# QueueDefinition";
        private const string QueueCalls = "# QueueCalls";
        private const string QueueAgentCounts = "# QueueAgentCounts";
        /// <summary>
        /// Lines starting with this, and empty lines, are skipped wherever they appear, including
        /// inside a block.
        /// </summary>
        private const string CommentPrefix = "//";
        /// <summary>
        /// Any non-comment line starting with this opens a block; headers not named by these
        /// constants are collected but never used.
        /// </summary>
        private const string BlockPrefix = "#";
        private const string EventDefinitionLine = "# EventDefition";
        private const string QueueEventsLine = "# QueueEvents";

        /// <summary>
        /// Set only after Load returns without throwing, so a failed load is retried on the next
        /// getter call; Load clears the lists first.
        /// </summary>
        private bool fileWasLoaded;
        private readonly List<QueueDefinition> _queueDefinitions = new List<QueueDefinition>();
        private readonly List<QueueCallLog> _queueCallLogs = new List<QueueCallLog>();
        private readonly List<QueueAgentLog> _queueAgentLogs = new List<QueueAgentLog>();
        private readonly List<QueueEvent> _events = new List<QueueEvent>();

        public TsvCallLogsAdapter(ICallLogsAdapterDefinition definition, CallLogsAdapterSettings settings)
        {
            Enforce.Arguments(() => definition, () => settings);

            Definition = definition;
            Settings = settings;
            fileWasLoaded = false;
        }

        public override bool IsQueueAgentLogAvailable
        {
            get { return true; }
        }

        /// <summary>
        /// Connection string used as the file path; empty when settings or the string is null,
        /// which LoadIfNeeded rejects.
        /// </summary>
        protected string FilePath
        {
            get { return Settings != null ? Settings.ConnectionString ?? string.Empty : string.Empty; }
        }

        /// <summary>
        /// Builds one QueueName per definition in file order, then sorts with QueueName's own
        /// ordering; duplicate identifiers are not checked and both are returned.
        /// </summary>
        public override QueueName[] GetQueueNames()
        {
            LoadIfNeeded();

            var pairs = new QueueName[_queueDefinitions.Count];
            for (int i = 0; i < _queueDefinitions.Count; i++)
            {
                pairs[i] = new QueueName(_queueDefinitions[i].Identifier, _queueDefinitions[i].Name);
            }

            Array.Sort(pairs);

            return pairs;
        }

        /// <summary>
        /// Selects calls with start &lt;= CallTime &lt; end, keeping the load-time order, then
        /// returns the page beginning at index. Example: 25 matches, index 20, pageSize 10 gives
        /// Min(10, 25-20) = 5 logs, and index 25 or more gives an empty array. A negative index or
        /// page size makes GetRange throw.
        /// </summary>
        public override QueueCallLog[] GetQueueCallLogs(int index, int pageSize, DateTime start, DateTime end)
        {
            LoadIfNeeded();

            var lst = _queueCallLogs.FindAll(
                log => start.CompareTo(log.CallTime) <= 0 && end.CompareTo(log.CallTime) > 0);

            if (index >= lst.Count)
            {
                return new List<QueueCallLog>().ToArray();
            }

            return lst.GetRange(index, Math.Min(pageSize, Math.Max(lst.Count - index, 0))).ToArray();
        }

        /// <summary>
        /// Same half-open time window and paging as GetQueueCallLogs, applied to the agent count
        /// entries.
        /// </summary>
        public override QueueAgentLog[] GetQueueAgentLogs(int index, int pageSize, DateTime start, DateTime end)
        {
            LoadIfNeeded();

            var lst = _queueAgentLogs.FindAll(
                log => start.CompareTo(log.CallTime) <= 0 && end.CompareTo(log.CallTime) > 0);

            if (index >= lst.Count)
            {
                return new List<QueueAgentLog>().ToArray();
            }

            return lst.GetRange(index, Math.Min(pageSize, Math.Max(lst.Count - index, 0))).ToArray();
        }

        public override bool IsTestConnectionSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Only checks that the file exists; its contents are not read or validated until a getter
        /// loads it.
        /// </summary>
        public override bool TestConnection()
        {
            return File.Exists(FilePath);
        }

        /// <summary>
        /// Events are not paged: only the parameterless GetEvents is overridden, and it returns
        /// every loaded event regardless of time.
        /// </summary>
        public override bool IsEventPagingNotSupported
        {
            get { return true; }
        }

        public override bool IsEventsAvailable
        {
            get { return true; }
        }

        public override QueueEvent[] GetEvents()
        {
            LoadIfNeeded();

            return _events.ToArray();
        }

        /// <summary>
        /// Path checks run before the file is opened, and the flag is set only once Load has
        /// returned.
        /// </summary>
        void LoadIfNeeded()
        {
            if (fileWasLoaded)
            {
                return;
            }

            if (string.IsNullOrEmpty(FilePath))
            {
                throw new InvalidOperationException("Please provide name of the file to load");
            }

            if (!File.Exists(FilePath))
            {
                throw new InvalidOperationException("File cannot be found: " + FilePath);
            }

            using (var reader = new StreamReader(FilePath))
            {
                Load(reader);
                fileWasLoaded = true;
            }
        }

        void Load(TextReader reader)
        {
            CheckSignature(reader);

            _events.Clear();
            _queueAgentLogs.Clear();
            _queueCallLogs.Clear();
            _queueDefinitions.Clear();

            // Lookup from header line to its data tuples (line number, header, raw text); a header
            // repeated in the file merges all its lines into one group.
            var lines = LoadBlocks(reader);

            Enforce.That(lines.Contains(QueueDeclarationLine));
            LoadQueueDefinitions(lines[QueueDeclarationLine]);

            Enforce.That(lines.Contains(QueueCalls));
            LoadQueueCalls(lines[QueueCalls]);

            Enforce.That(lines.Contains(QueueAgentCounts));
            LoadQueueAgentCounts(lines[QueueAgentCounts]);

            var hasEvents = lines.Contains(EventDefinitionLine);
            Enforce.That(hasEvents == lines.Contains(QueueEventsLine),
                string.Format("'{0}' and '{1}' must either be present or absent at once", EventDefinitionLine,
                              QueueEventsLine));

            if (hasEvents)
            {
                LoadQueueEvents(lines[EventDefinitionLine], lines[QueueEventsLine]);
            }
        }

        /// <summary>
        /// Event definitions have five tab fields: id, date, a text field, a number and an optional
        /// second date, where empty becomes DateTime.MinValue. Each binding line, event id then
        /// queue id, yields one QueueEvent sharing that definition's info. An event bound to three
        /// queues therefore appears three times.
        /// </summary>
        private void LoadQueueEvents(IEnumerable<Tuple<int, string, string>> definitions, IEnumerable<Tuple<int, string, string>> bindings)
        {
            var eventTuples = ProcessBlock(definitions, 5, (i, strings) => new
            {
                Info = new EventModel(GetDate(strings[1]), strings[2], GetDouble(strings[3]),
                    string.IsNullOrEmpty(strings[4]) ? DateTime.MinValue : GetDate(strings[4]), new string[0]),
                EventId = strings[0],
                LineNumber = i
            });

            var firstDup = eventTuples.GroupBy(s => s.EventId).FirstOrDefault(g => g.Count() > 1);
            if (firstDup != null)
            {
                var dups = firstDup.Select(n => n.LineNumber.ToString()).Join(",");
                throw InvalidData("Duplicate definitions are not allowed. Sku '{0}' is defined at lines {1}", firstDup.Key,
                                  dups);
            }

            var eventDict = eventTuples.ToDictionary(e => e.EventId);

            var eventBindings = ProcessBlock(bindings, 2, (i, strings) => new
            {
                EventId = strings[0],
                QueueId = strings[1],
            });

            // Lazy; runs during AddRange. A binding naming an undefined event id makes the
            // dictionary indexer throw KeyNotFoundException outside ProcessBlock, so that error
            // carries no line number.
            var queueEvents = eventBindings.Select(b =>
                {
                    var evt = eventDict[b.EventId];

                    return new QueueEvent(b.QueueId, evt.Info);
                });

            this._events.AddRange(queueEvents);
            // Sorted by QueueEvent's own ordering, so GetEvents does not return file order.
            this._events.Sort();
        }

        /// <summary>
        /// Three fields per line: queue id, date, numeric agent count; sorted with the comparer so
        /// paging sees a fixed order.
        /// </summary>
        private void LoadQueueAgentCounts(IEnumerable<Tuple<int, string, string>> tuples)
        {
            var log = ProcessBlock(tuples, 3, (i, strings) =>
                new QueueAgentLog(strings[0], GetDate(strings[1]), GetDouble(strings[2])));

            _queueAgentLogs.AddRange(log);
            _queueAgentLogs.Sort(QueueAgentLogComparer.Default);
        }

        /// <summary>
        /// Three fields per line: queue id, call time, numeric value; sorted with the comparer so
        /// paging in GetQueueCallLogs sees a fixed order.
        /// </summary>
        private void LoadQueueCalls(IEnumerable<Tuple<int, string, string>> tuples)
        {
            var log = ProcessBlock(tuples, 3, (i, strings) =>
                new QueueCallLog(strings[0], GetDate(strings[1]), GetDouble(strings[2])));

            _queueCallLogs.AddRange(log);
            _queueCallLogs.Sort(QueueCallLogComparer.Default);
        }

        /// <summary>
        /// Two fields per line, identifier and name; kept in file order and sorted only when
        /// GetQueueNames copies them.
        /// </summary>
        private void LoadQueueDefinitions(IEnumerable<Tuple<int, string, string>> tuples)
        {
            var definitions = ProcessBlock(tuples, 2, (i, strings) =>
                new QueueDefinition(strings[0], strings[1]));
            
            _queueDefinitions.AddRange(definitions);
        }

        private static double GetDouble(string value)
        {
            // Invariant culture: a point is the decimal separator, so fractional counts and
            // durations such as 0.5 parse.
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Invariant culture, so date text is read the same way whatever the machine's regional
        /// settings.
        /// </summary>
        private static DateTime GetDate(string @string)
        {
            return DateTime.Parse(@string, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        /// <summary>
        /// Reads exactly one line; an empty file gives null, which also fails the comparison.
        /// </summary>
        private static void CheckSignature(TextReader reader)
        {
            var line = reader.ReadLine();

            if (!DeclarationLine.Equals(line, StringComparison.InvariantCultureIgnoreCase))
            {
                throw new InvalidDataException("File does not start with TsvInventoryAdapter header.");
            }
        }

        /// <summary>
        /// Groups every data line under the most recent '#' header. At least one data line is
        /// required. A data line before the first header carries the empty block name and is
        /// rejected.
        /// </summary>
        static ILookup<string, Tuple<int, string, string>> LoadBlocks(TextReader reader)
        {
            var tuples = new List<Tuple<int, string, string>>();

            var lineNumber = 1;
            string block = string.Empty;

            while (true)
            {
                lineNumber++;
                var line = reader.ReadLine();
                if (null == line)
                    break;

                if (IsLineIgnored(line))
                {
                    continue;
                }

                // The whole line, trailing spaces included, becomes the block name, so a header is
                // found only if it equals a constant exactly.
                if (line.StartsWith(BlockPrefix))
                {
                    block = line;
                    continue;
                }

                tuples.AddTuple(lineNumber, block, line);
            }

            Enforce.That(tuples.Count > 0, "There should be non-empty data lines in the file");

            var lines = tuples.ToLookup(l => l.Item2);

            Enforce.That(!lines.Contains(string.Empty), "All data lines should be prefixed by blocks");

            return lines;
        }

        static bool IsLineIgnored(string line)
        {
            return string.IsNullOrEmpty(line) || line.StartsWith(CommentPrefix, StringComparison.InvariantCultureIgnoreCase);
        }

        static T[] ProcessBlock<T>(IEnumerable<Tuple<int, string, string>> tuples, int tokenCount, Func<int, string[], T> processor)
        {
            var definitions = new List<T>();

            foreach (var tuple in tuples)
            {
                try
                {
                    var strings = tuple.Item3.Split(new[] { "\t" }, StringSplitOptions.None);

                    Enforce.That(strings.Length == tokenCount, string.Format("{0} tokens are expected", tokenCount));

                    definitions.Add(processor(tuple.Item1, strings));
                }
                catch (Exception ex)
                {
                    throw new InvalidDataException(string.Format("Problem at line {0}: '{1}'", tuple.Item1, ex.Message),
                                                   ex);
                }
            }

            return definitions.ToArray();
        }

        /// <summary>
        /// Only formats the message and returns the exception; callers throw it themselves.
        /// </summary>
        static InvalidDataException InvalidData(string format, params object[] args)
        {
            return new InvalidDataException(string.Format(format, args));
        }
    }
}
