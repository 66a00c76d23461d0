/*
 * Bundles the per-setting validation results for the Lokad connection settings: the five results
 * go to the composite base, which gives the combined outcome, and each is also kept in its own
 * field so callers can see which setting failed through the matching property.
 */
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.Validators
{
	public class LokadSettingsValidationResult : CompositeValidationResult
	{
		private readonly ValidationResultBase userName;
		private readonly ValidationResultBase userPassword;
		private readonly ValidationResultBase wsdlUrl;
        private readonly ValidationResultBase seriePrefix;
	    private readonly ValidationResultBase taskName;

        /// <summary>
        /// Internal, so only code in this assembly, such as LokadSettingsValidator, can build one;
        /// the five results must come in this exact order.
        /// </summary>
        internal LokadSettingsValidationResult(ValidationResultBase userName, ValidationResultBase userPassword, ValidationResultBase wsdlUrl, ValidationResultBase seriePrefix, ValidationResultBase taskName)
			: base(userName, userPassword, wsdlUrl, seriePrefix, taskName)
		{
			this.userName = userName;
			this.userPassword = userPassword;
			this.wsdlUrl = wsdlUrl;
            this.seriePrefix = seriePrefix;
            this.taskName = taskName;
		}

		public ValidationResultBase UserName
		{
			get { return userName; }
		}

		public ValidationResultBase UserPassword
		{
			get { return userPassword; }
		}

		public ValidationResultBase WsdlUrl
		{
			get { return wsdlUrl; }
		}

        public ValidationResultBase SeriePrefix
        {
            get { return seriePrefix; }
        }

	    public ValidationResultBase TaskName
	    {
	        get { return taskName; }
	    }
	}
}
