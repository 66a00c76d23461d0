namespace Lokad.SafetyStock.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;

    [CompilerGenerated]
    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager resourceManager = new ResourceManager("Lokad.SafetyStock.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = resourceManager;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string OrderDateShouldNotContainTime
        {
            get
            {
                return ResourceManager.GetString("OrderDateShouldNotContainTime", resourceCulture);
            }
        }

        internal static string SkuShouldBeNotNull
        {
            get
            {
                return ResourceManager.GetString("SkuShouldBeNotNull", resourceCulture);
            }
        }

        internal static string SkuValidationFailed
        {
            get
            {
                return ResourceManager.GetString("SkuValidationFailed", resourceCulture);
            }
        }

        internal static string SkuValidationWarning
        {
            get
            {
                return ResourceManager.GetString("SkuValidationWarning", resourceCulture);
            }
        }
    }
}
