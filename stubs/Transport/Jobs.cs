// Stand-in for Unity's job system (Unity.Jobs) as far as the scripts use it: the JobHandle a network
// driver update returns. The stand-in does its work when the job is scheduled, so Complete has nothing left to do.
namespace Unity.Jobs
{
    public struct JobHandle
    {
        public void Complete() { }
    }
}
