/*
 * Holds one queue's settings. Identifier and name are fixed at construction. Each settable
 * property raises PropertyChanged using the matching public name constant.
 */
using System;
using System.ComponentModel;

namespace Lokad.CallCenter
{
	/// <summary>
	/// 	<para>Contains settings specific to a single queue.</para>
	/// </summary>
	public class CallQueueSettings : ICallQueueSettings, INotifyPropertyChanged
	{
		/// <summary>
		/// Raised by each settable property through NotifyPropertyChanged.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		string identifier;
		string name;
		
		public CallQueueSettings(string identifier, string name)
		{
			this.identifier = identifier;
			this.name = name;
		}

		public string Identifier
		{
			get { return identifier; }
		}

		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// These constants are the exact names sent in change notifications, so subscribers can
		/// compare against them instead of repeating literals.
		/// </summary>
		public const string MapePropertyName = "Mape";
		double mape;
		
		public double Mape
		{
			get { return mape; }
			set
			{
				// The notification fires on every set, even when the new value equals the old one.
				mape = value;
				NotifyPropertyChanged(MapePropertyName);
			}
		}

		public const string ServiceLevelPropertyName = "ServiceLevel";

		double serviceLevel;

		public double ServiceLevel
		{
			get { return serviceLevel; }
			set
			{
				serviceLevel = value;
				NotifyPropertyChanged(ServiceLevelPropertyName);
			}
		}

		public const string AverageSpeedOfAnswerPropertyName = "AverageSpeedOfAnswer";

		TimeSpan averageSpeedOfAnswer;

		public TimeSpan AverageSpeedOfAnswer
		{
			get { return averageSpeedOfAnswer; }
			set
			{
				averageSpeedOfAnswer = value;
				NotifyPropertyChanged(AverageSpeedOfAnswerPropertyName);
			}
		}

		public const string AverageCallDurationPropertyName = "AverageCallDuration";

		TimeSpan averageCallDuration;

		public TimeSpan AverageCallDuration
		{
			get { return averageCallDuration; }
			set
			{
				averageCallDuration = value;
				NotifyPropertyChanged(AverageCallDurationPropertyName);
			}
		}		

		public const string AverageWrapUpDurationPropertyName = "AverageWrapUpDuration";

		TimeSpan averageWrapUpDuration;

		public TimeSpan AverageWrapUpDuration
		{
			get { return averageWrapUpDuration; }
			set
			{
				averageWrapUpDuration = value;
				NotifyPropertyChanged(AverageWrapUpDurationPropertyName);
			}
		}

		public const string IsForecastedPropertyName = "IsForecasted";
		bool isForecasted;

		public bool IsForecasted
		{
			get { return isForecasted; }
			set
			{
				isForecasted = value;
				NotifyPropertyChanged(IsForecastedPropertyName);
			}
		}

		/// <summary>
		/// Fires only when there are subscribers; with none, a property set just stores the value.
		/// </summary>
		protected void NotifyPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}
	}
}
