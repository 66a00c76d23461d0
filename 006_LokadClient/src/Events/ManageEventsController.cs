using System.Linq;
using Lokad.Shared.Forms;

namespace Lokad.Client.Events
{
	/// <summary>Dialog that lists and edits the events held by a <see cref="ManageEventsController"/></summary>
	public interface IManageEventsView
	{
		/// <summary>Shows the events of the item named <paramref name="title"/>; true when the user accepts the edits</summary>
		bool ShowEvents(ManageEventsController controller, string title, bool canEdit);
	}

	/// <summary>
	/// Edits the events of one forecast item (a queue or a SKU) and hands them back to it
	/// </summary>
	[Guidelines.Controller]
	public sealed class ManageEventsController
	{
		readonly IManageEventsView _view;
		EventModel[] _events = new EventModel[0];

		public ManageEventsController(IViewspace viewspace)
			: this(new ManageEventsView(viewspace))
		{
		}

		public ManageEventsController(IManageEventsView view)
		{
			_view = view;
		}

		/// <summary>The events being edited, as rows of the view</summary>
		public EventViewBinding[] Rows
		{
			get { return _events.Convert(e => new EventViewBinding(e)); }
		}

		public void Add(EventModel model)
		{
			_events = _events.Concat(new[] { model }).ToArray();
		}

		public void Replace(EventModel original, EventModel edited)
		{
			_events = _events.Replace(original, edited);
		}

		public void Remove(EventModel model)
		{
			_events = _events.Remove(model);
		}

		/// <summary>
		/// Shows the events of <paramref name="model"/> (read-only when the collection cannot edit
		/// events); true when the user changed and accepted them, which are then set on the model
		/// </summary>
		public bool ManageEvents(IForecastModels models, IForecastModel model)
		{
			var original = model.Events ?? new EventModel[0];
			_events = original;
			if (!_view.ShowEvents(this, model.Name, models.CanEditEvents) || ReferenceEquals(original, _events))
				return false;
			model.Events = _events;
			return true;
		}
	}
}
