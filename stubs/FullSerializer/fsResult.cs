// Stand-in for the FullSerializer library that hands on to Newtonsoft.Json.
using System;

namespace FullSerializer
{
    /// <summary>Outcome of a serializer call: success, or failure with a message. There are no warnings.</summary>
    public struct fsResult
    {
        private readonly string _message;
        private readonly bool _failed;

        private fsResult(bool failed, string message)
        {
            _failed = failed;
            _message = message;
        }

        public static readonly fsResult Success = new fsResult(false, null);

        public static fsResult Fail(string message)
        {
            return new fsResult(true, message ?? "failed");
        }

        public bool Succeeded => !_failed;

        public string FormattedMessages => _message ?? string.Empty;

        public fsResult AssertSuccess()
        {
            if (_failed) throw new Exception(FormattedMessages);
            return this;
        }

        public fsResult AssertSuccessWithoutWarnings()
        {
            return AssertSuccess();
        }

        public override string ToString()
        {
            return _failed ? "Failed: " + FormattedMessages : "Succeeded";
        }
    }
}
