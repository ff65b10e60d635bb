// Stand-in for the FullSerializer library that hands on to Newtonsoft.Json.
using System;

namespace FullSerializer
{
    /// <summary>The member is neither written nor read.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsIgnoreAttribute : Attribute
    {
    }

    /// <summary>
    /// The member is serialized, even when it is not public; <see cref="Name"/>, when set, is its JSON key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsPropertyAttribute : Attribute
    {
        public string Name { get; set; }

        public fsPropertyAttribute()
        {
        }
    }
}
