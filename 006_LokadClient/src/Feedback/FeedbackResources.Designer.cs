namespace Lokad.Client.Feedback {
	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class FeedbackResources {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					resourceMan = new global::System.Resources.ResourceManager("Lokad.Client.Feedback.FeedbackResources", typeof(FeedbackResources).Assembly);
				}
				return resourceMan;
			}
		}
		
		internal static string AskForExceptionDetails {
			get {
				return ResourceManager.GetString("AskForExceptionDetails");
			}
		}
		
		internal static string AskForFeedback {
			get {
				return ResourceManager.GetString("AskForFeedback");
			}
		}
	}
}
