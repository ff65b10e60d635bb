/*
 * Named event parameter holding one value: each constructor sets Id and exactly one of the string,
 * long or double fields, and leaves the others null.
 */
namespace TalriLia.Analytics
{
    public class Parameter
    {
        public string Id;
        public string StringValue;
        public long? LongValue;
        public double? DoubleValue;

        public Parameter(string id, string value)
        {
            Id = id;
            StringValue = value;
        }

        public Parameter(string id, long value)
        {
            Id = id;
            LongValue = value;
        }

        public Parameter(string id, double value)
        {
            Id = id;
            DoubleValue = value;
        }
    }
}
