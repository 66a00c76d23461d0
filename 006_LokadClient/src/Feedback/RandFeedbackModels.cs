/*
 * Generates random feedback models, feedback view models and text blocks. Each string gets a GUID
 * suffix, so every generated value is distinct.
 */
using Lokad.Api;

namespace Lokad.Client.Feedback
{
	public static class RandFeedbackModels
	{
		public static FeedbackModel NextFeedback()
		{
			var subject = "Issue_" + Rand.NextGuid();
			var sysInfo = "SystemInfo_" + Rand.NextGuid();
			var message = "Message_" + Rand.NextGuid();
			return new FeedbackModel(subject, sysInfo, message);
		}

		public static FeedbackViewModel NextFeedbackView()
		{
			// The username is present or empty at random.
			return new FeedbackViewModel(NextFeedback(), Rand.NextMaybe(RandApiModels.NextUsername()));
		}

		public static FeedbackTextData NextTextData()
		{
			var title = "TextBlock_" + Rand.NextGuid();
			var text = new System.Text.StringBuilder();
			// Each block holds numbered lines, "Details specifics_0" upward, and the line count
			// comes from Rand.Next(2, 10).
			for (int i = 0, count = Rand.Next(2, 10); i < count; i++)
				text.AppendLine("Details specifics_" + i);
			return new FeedbackTextData(title, text.ToString());
		}

		public static FeedbackTextData[] NextTextDatas(int lowerBound, int upperBound)
		{
			return Range.Array(Rand.Next(lowerBound, upperBound), n => NextTextData());
		}
	}
}
