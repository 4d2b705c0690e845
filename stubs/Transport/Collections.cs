// Stand-in for Unity.Collections: the scripts only import the namespace; this gives it a type.
namespace Unity.Collections
{
    public enum Allocator { }
}
