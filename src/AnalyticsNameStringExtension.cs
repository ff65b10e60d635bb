/*
 * Extension that turns an enum value into its analytics name: the Tag of an
 * AanalyticsNameAttribute on the member if there is one, otherwise the member name in lowercase.
 */
using System;
using System.Reflection;

public static class AnalyticsNameStringExtension
{
    public static string GetAnalyticsName(this Enum en)
    {
        var type = en.GetType();
        var memInfo = type.GetMember(en.ToString());

        if (memInfo != null && memInfo.Length > 0)
        {
            var attrs = memInfo[0].GetCustomAttributes(typeof (AanalyticsNameAttribute), false);
            if (attrs != null && attrs.Length > 0)
            {
                return ((AanalyticsNameAttribute) attrs[0]).Tag;
            }
        }

        // Fallback when there is no attribute: for example, a member named Level without a tag
        // yields "level".
        return en.ToString().ToLowerInvariant();
    }
}
