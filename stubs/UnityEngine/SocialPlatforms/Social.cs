// Stand-in for UnityEngine.SocialPlatforms' IScore and IAchievement (the engine is not available here).
namespace UnityEngine.SocialPlatforms
{
    public interface IScore
    {
        long value { get; }
        int rank { get; }
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
    }
}
