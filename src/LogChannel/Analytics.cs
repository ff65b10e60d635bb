/*
 * Declares Analytics as an empty subclass of LogChannelBase that adds no members.
 */
using JetBrains.Annotations;

namespace LogChannel
{
    public class Analytics : LogChannelBase
    {
    }
}
