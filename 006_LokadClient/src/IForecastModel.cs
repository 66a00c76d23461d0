using System.Collections.Generic;
using Lokad.Client.Events;

namespace Lokad.Client
{
	/// <summary>An item to forecast (a queue, a SKU) with its tags and events</summary>
	public interface IForecastModel
	{
		string Identifier { get; }
		string Name { get; set; }
		string[] Tags { get; set; }
		EventModel[] Events { get; set; }
	}

	/// <summary>The items of a report</summary>
	public interface IForecastModels
	{
		IEnumerable<IForecastModel> Items { get; }
		/// <summary>False when the events come from the data source and cannot be edited by hand</summary>
		bool CanEditEvents { get; }
	}

	/// <summary>Edits a copy of the original; an error when the edit is refused</summary>
	public delegate Result<T> EditRequest<T>(T original);

	/// <summary>Component that starts working once it is wired</summary>
	public interface IStartable
	{
		void StartUp();
	}

	/// <summary>View that edits the proxy settings</summary>
	public interface IProxyEditView
	{
		/// <summary>Raised to ask for the system proxy; the handler calls back with it</summary>
		event System.Action<System.Action<string>> AutoConfigureClick;
		void BindModel(Maybe<ProxyConnection> connection);
		/// <summary>The edited settings, empty for no proxy, or an error when the rule refuses them</summary>
		Result<Maybe<ProxyConnection>> GetModel(Lokad.Rules.Rule<ProxyConnection> rule);
	}
}
