// Stand-in for UnityThreading's Task (the UnityThreadHelper package, not available here): src/ only names the
// type (in its TaskEndedEventHandler delegate); nothing in src/ creates or runs one.
namespace UnityThreading
{
    public class Task
    {
    }
}
