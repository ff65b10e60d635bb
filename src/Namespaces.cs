// Namespaces that files name only in using lines.
namespace S3 { }
namespace UserInfo { }
namespace CommonSolution { }
namespace UnityEngine.Networking { }
