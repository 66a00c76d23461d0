/*
 * Describes an adapter for display and setup: its name, help texts, whether a connection option is
 * needed, and a page size.
 */
namespace Lokad.CallCenter.CallLogsAdapter
{
    public interface ICallLogsAdapterDefinition
    {
        string DisplayName { get; }
        string AdapterDescription { get; }
        string ConnectionStringHelp { get; }
        bool IsConnectionOptionRequired { get; }
        string ConnectionOptionHelp { get; }
        int SuggestedPageSize { get; }
    }
}
