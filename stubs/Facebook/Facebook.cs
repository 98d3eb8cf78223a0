// Stand-in for the Facebook SDK: the game only names its namespace (Facebook.Unity) and uses nothing
// of it, so this holds one empty type to make the namespace exist.
namespace Facebook.Unity
{
    internal class Placeholder { }
}
