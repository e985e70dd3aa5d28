namespace EvbeMex
{
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), DebuggerNonUserCode]
    internal sealed class LocalizedStrings
    {

        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal LocalizedStrings()
        {
        }

        internal static ResourceManager GetResourceManager()
        {
            if (object.ReferenceEquals(resourceMan, null))
            {
                ResourceManager temp = new ResourceManager(ResourceStrings.GetString(-99000332), typeof(LocalizedStrings).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }

        internal static CultureInfo GetCulture()
        {
            return resourceCulture;
        }

        internal static void SetCulture(CultureInfo culture)
        {
            resourceCulture = culture;
        }
    }
}
