// Stand-in for the Firebase Unity SDK's FirebaseApp dependency check (no Google Play services: the check answers Available and is counted).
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
        public static int DependencyChecks;

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            DependencyChecks++;
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
