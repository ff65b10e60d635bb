// Stand-in for Unity's UnityException, the engine's own exception type.
using System;

namespace UnityEngine
{
    public class UnityException : Exception
    {
    }
}
