// Stand-in for Firebase (Firebase): FirebaseApp's dependency check, completed at once with Available. Not the real service.
using System.Threading.Tasks;

namespace Firebase;

public enum DependencyStatus
{
    Available,
    UnavailableOther
}

public sealed class FirebaseApp
{
    public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
}
