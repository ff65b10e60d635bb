// Stand-in for Firebase.FirebaseApp of the Firebase Unity SDK: the dependency check answers Available at once.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public sealed class FirebaseApp
    {
        FirebaseApp()
        {
        }

        /// <summary>A completed task: every dependency is present.</summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
