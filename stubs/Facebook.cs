// Stand-in for the Facebook SDK: the game only names its namespace, so the namespace is all there is.
namespace Facebook.Unity
{
}
